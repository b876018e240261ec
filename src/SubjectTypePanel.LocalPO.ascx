<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectTypePanelLocalPO.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectTypePanelLocalPO" %>
<table>
    <tr>
        <td>IČ</td>
        <td>
            <fw:TextBox ID="ICTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="ICRequiredFieldValidator" runat="server" ControlToValidate="ICTextBox" Display="Dynamic" ErrorMessage="Není vyplněno IČ." ValidationGroup="SubjectTypePanelLocalPO" />
            <asp:RegularExpressionValidator ID="ICRegularExpressionValidator" runat="server" ControlToValidate="ICTextBox" Display="Dynamic" ErrorMessage="IČ není ve správném formátu." ValidationGroup="SubjectTypePanelLocalPO" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="RCLabel" runat="server" Text="Rodné číslo" /></td>
        <td>
            <fw:TextBox ID="RCTextBox" runat="server" />
            <asp:RegularExpressionValidator ID="RCRegularExpressionValidator" runat="server" ControlToValidate="RCTextBox" Display="Dynamic" ErrorMessage="Rodné číslo není ve správném formátu." ValidationGroup="SubjectTypePanelLocalPO" />
        </td>
    </tr>
    <tr>
        <td>Obchodní název</td>
        <td>
            <fw:TextBox ID="TradenameTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="TradenameRequiredFieldValidator" runat="server" ControlToValidate="TradenameTextBox" Display="Dynamic" ErrorMessage="Není vyplněn obchodní název." ValidationGroup="SubjectTypePanelLocalPO" />
        </td>
    </tr>
    <tr>
        <td>Právní forma</td>
        <td>
            <fw:DropDownList ID="LegalFormDropDownList" runat="server" AppendDataBoundItems="true" DataTextField="Name" DataValueField="Code">
                <asp:ListItem Value="NONE" Text="" />
            </fw:DropDownList>
            <asp:RequiredFieldValidator ID="LegalFormRequiredFieldValidator" runat="server" ControlToValidate="LegalFormDropDownList" InitialValue="NONE" Display="Dynamic" ErrorMessage="Není vybrána právní forma." ValidationGroup="SubjectTypePanelLocalPO" />
        </td>
    </tr>
    <tr>
        <td>Rejstříkový soud</td>
        <td>
            <fw:DropDownList ID="RegistrationCourtDropDownList" runat="server" AppendDataBoundItems="true" DataTextField="Name" DataValueField="Code">
                <asp:ListItem Value="NONE" Text="" />
            </fw:DropDownList>
        </td>
    </tr>
    <tr>
        <td>Spisová značka – oddíl</td>
        <td><fw:TextBox ID="RegistrationFileCoverSectionTextBox" runat="server" /></td>
    </tr>
    <tr>
        <td>Spisová značka – číslo</td>
        <td><fw:TextBox ID="RegistrationFileCoverNumberTextBox" runat="server" /></td>
    </tr>
</table>
