<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectDetailSubjectIdentifier.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectDetailSubjectIdentifier" %>
<fw:GridView ID="SubjectIdentifierGrid" runat="server" AutoGenerateColumns="false" OnRowDeleting="SubjectIdentifierGrid_RowDeleting" OnRowDataBound="SubjectIdentifierGrid_RowDataBound">
    <RowStyle CssClass="row" />
    <AlternatingRowStyle CssClass="altrow" />
    <Columns>
        <asp:TemplateField HeaderText="Systém">
            <ItemTemplate><%# Eval("Attribute.Name") %></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Value" HeaderText="Hodnota" />
        <asp:CommandField ShowDeleteButton="true" DeleteText="Smazat" CausesValidation="false" />
    </Columns>
</fw:GridView>
<asp:Table ID="SubjectIdentifierInputTable" runat="server">
    <asp:TableRow runat="server">
        <asp:TableCell runat="server">Systém</asp:TableCell>
        <asp:TableCell runat="server">
            <fw:DropDownList ID="SystemDropDownList" runat="server" DataTextField="Name" DataValueField="Code" />
        </asp:TableCell>
        <asp:TableCell runat="server">Identifikátor</asp:TableCell>
        <asp:TableCell runat="server">
            <fw:TextBox ID="IdentifierTextBox" runat="server" />
            <asp:CustomValidator ID="IdentifierCustomValidator" runat="server" ControlToValidate="IdentifierTextBox" ValidateEmptyText="true" Display="Dynamic" Text="*" ErrorMessage="Identifikátor není ve správném formátu." ValidationGroup="SubjectDetailSubjectIdentifier" OnServerValidate="IdentifierCustomValidator_ServerValidate" />
        </asp:TableCell>
        <asp:TableCell ID="TableCell1" runat="server">
            <asp:Button ID="AddButton" runat="server" Text="Přidat" OnClick="AddButton_Click" CausesValidation="false" />
        </asp:TableCell>
    </asp:TableRow>
</asp:Table>
<asp:ValidationSummary ID="ValidationSummary" runat="server" ValidationGroup="SubjectDetailSubjectIdentifier" />
