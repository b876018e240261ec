<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectAttributeResidenceAddress.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectAttributeResidenceAddress" %>
<table>
    <tr>
        <td>Ulice</td>
        <td><fw:TextBox ID="StreetTextBox" runat="server" /></td>
        <td>Číslo domu</td>
        <td><fw:TextBox ID="HouseNumberTextBox" runat="server" /></td>
    </tr>
    <tr>
        <td>PSČ</td>
        <td><fw:TextBox ID="PostalCodeTextBox" runat="server" /></td>
        <td>Obec</td>
        <td><fw:TextBox ID="CityTextBox" runat="server" /></td>
    </tr>
    <tr>
        <td>Stát</td>
        <td colspan="3">
            <fw:DropDownList ID="CountryDropDownList" runat="server" AppendDataBoundItems="true" DataTextField="Name" DataValueField="Code">
                <asp:ListItem Value="NONE" Text="" />
            </fw:DropDownList>
        </td>
    </tr>
</table>
