<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectTypePanelForeignFO.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectTypePanelForeignFO" %>
<table>
    <tr>
        <td><asp:Label ID="RCLabel" runat="server" Text="Rodné číslo" /></td>
        <td><fw:TextBox ID="RCTextBox" runat="server" /></td>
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
        <td>Stát</td>
        <td>
            <fw:DropDownList ID="CountryDropDownList" runat="server" AppendDataBoundItems="true" DataTextField="Name" DataValueField="Code">
                <asp:ListItem Value="NONE" Text="" />
            </fw:DropDownList>
            <asp:RequiredFieldValidator ID="CountryRequiredFieldValidator" runat="server" ControlToValidate="CountryDropDownList" InitialValue="NONE" Display="Dynamic" ErrorMessage="Není vybrán stát." ValidationGroup="SubjectTypePanelLocalFO" />
        </td>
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
            <asp:RequiredFieldValidator ID="BirthDateRequiredFieldValidator" runat="server" ControlToValidate="BirthDateTextBox" Display="Dynamic" ErrorMessage="Není vyplněno datum narození." ValidationGroup="SubjectTypePanelLocalFO" />
            <asp:RegularExpressionValidator ID="BirthDateRegularExpressionValidator" runat="server" ControlToValidate="BirthDateTextBox" Display="Dynamic" ErrorMessage="Datum narození není ve správném formátu." ValidationGroup="SubjectTypePanelLocalFO" />
            <asp:CompareValidator ID="BirthDateCompareValidator" runat="server" ControlToValidate="BirthDateTextBox" Operator="DataTypeCheck" Type="Date" Display="Dynamic" ErrorMessage="Datum narození není platné." ValidationGroup="SubjectTypePanelLocalFO" />
        </td>
    </tr>
</table>
