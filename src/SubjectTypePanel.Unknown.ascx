<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectTypePanelUnknown.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectTypePanelUnknown" %>
<table>
    <tr>
        <td><asp:Label ID="RCLabel" runat="server" Text="Rodné číslo" /></td>
        <td>
            <fw:TextBox ID="RCTextBox" runat="server" />
            <asp:ImageButton ID="RCImageButton" runat="server" ImageUrl="~/rc.gif" AlternateText="Doplnit z RČ" OnClick="RCImageButton_Click" CausesValidation="false" />
            <asp:RequiredFieldValidator ID="RCRequiredFieldValidator" runat="server" ControlToValidate="RCTextBox" Display="Dynamic" ErrorMessage="Není vyplněno rodné číslo." ValidationGroup="SubjectTypePanelLocalFO" />
            <asp:RegularExpressionValidator ID="RCRegularExpressionValidator" runat="server" ControlToValidate="RCTextBox" Display="Dynamic" ErrorMessage="Rodné číslo není ve správném formátu." ValidationGroup="SubjectTypePanelLocalFO" />
            <asp:CustomValidator ID="RCCustomValidator" runat="server" ControlToValidate="RCTextBox" Display="Dynamic" ErrorMessage="Rodné číslo není platné." ValidationGroup="SubjectTypePanelLocalFO" OnServerValidate="RCCustomValidator_ServerValidate" />
        </td>
    </tr>
    <tr>
        <td>Příjmení</td>
        <td>
            <fw:TextBox ID="SurnameTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="SurnameRequiredFieldValidator" runat="server" ControlToValidate="SurnameTextBox" Display="Dynamic" ErrorMessage="Není vyplněno příjmení." ValidationGroup="SubjectTypePanelLocalFO" />
        </td>
    </tr>
    <tr>
        <td>Jméno</td>
        <td>
            <fw:TextBox ID="ForenameTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="ForenameRequiredFieldValidator" runat="server" ControlToValidate="ForenameTextBox" Display="Dynamic" ErrorMessage="Není vyplněno jméno." ValidationGroup="SubjectTypePanelLocalFO" />
        </td>
    </tr>
    <tr>
        <td>Titul před</td>
        <td><fw:TextBox ID="TitleBeforeTextBox" runat="server" /></td>
    </tr>
    <tr>
        <td>Titul za</td>
        <td><fw:TextBox ID="TitleAfterTextBox" runat="server" /></td>
    </tr>
    <tr>
        <td>Pohlaví</td>
        <td>
            <fw:DropDownList ID="SexDropDownList" runat="server">
                <asp:ListItem Value="NONE" Text="" />
                <asp:ListItem Value="M" Text="Muž" />
                <asp:ListItem Value="F" Text="Žena" />
            </fw:DropDownList>
        </td>
    </tr>
    <tr>
        <td>Datum narození</td>
        <td>
            <fw:TextBox ID="BirthDateTextBox" runat="server" />
            <asp:RegularExpressionValidator ID="BirthDateRegularExpressionValidator" runat="server" ControlToValidate="BirthDateTextBox" Display="Dynamic" ErrorMessage="Datum narození není ve správném formátu." ValidationGroup="SubjectTypePanelLocalFO" />
            <asp:CompareValidator ID="BirthDateCompareValidator" runat="server" ControlToValidate="BirthDateTextBox" Operator="DataTypeCheck" Type="Date" Display="Dynamic" ErrorMessage="Datum narození není platné." ValidationGroup="SubjectTypePanelLocalFO" />
        </td>
    </tr>
    <tr>
        <td>Místo narození</td>
        <td><fw:TextBox ID="BirthPlaceTextBox" runat="server" /></td>
    </tr>
</table>
