<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectTypePanelForeignPO.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectTypePanelForeignPO" %>
<table>
    <tr>
        <td>IČ</td>
        <td><fw:TextBox ID="ICTextBox" runat="server" /></td>
    </tr>
    <tr>
        <td>Obchodní název</td>
        <td>
            <fw:TextBox ID="TradenameTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="TradenameRequiredFieldValidator" runat="server" ControlToValidate="TradenameTextBox" Display="Dynamic" ErrorMessage="Není vyplněn obchodní název." ValidationGroup="SubjectTypePanelLocalPO" />
        </td>
    </tr>
    <tr>
        <td>Stát</td>
        <td>
            <fw:DropDownList ID="CountryDropDownList" runat="server" AppendDataBoundItems="true" DataTextField="Name" DataValueField="Code">
                <asp:ListItem Value="NONE" Text="" />
            </fw:DropDownList>
            <asp:RequiredFieldValidator ID="CountryRequiredFieldValidator" runat="server" ControlToValidate="CountryDropDownList" InitialValue="NONE" Display="Dynamic" ErrorMessage="Není vybrán stát." ValidationGroup="SubjectTypePanelLocalPO" />
        </td>
    </tr>
</table>
