<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectDetailSubjectAttribute.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectDetailSubjectAttribute" %>
<fw:GridView ID="SubjectAttributeGrid" runat="server" AutoGenerateColumns="false" OnRowDeleting="SubjectAttributeGrid_RowDeleting" OnRowDataBound="SubjectAttributeGrid_RowDataBound">
    <RowStyle CssClass="row" />
    <AlternatingRowStyle CssClass="altrow" />
    <Columns>
        <asp:TemplateField HeaderText="Atribut">
            <ItemTemplate><%# Eval("Attribute.Name") %></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Value" HeaderText="Hodnota" />
        <asp:CommandField ShowDeleteButton="true" DeleteText="Smazat" CausesValidation="false" />
    </Columns>
</fw:GridView>
<asp:Table ID="Table1" runat="server">
    <asp:TableRow runat="server">
        <asp:TableCell runat="server">Atribut</asp:TableCell>
        <asp:TableCell runat="server">
            <fw:DropDownList ID="AttributeDropDownList" runat="server" DataTextField="Name" DataValueField="Code" />
        </asp:TableCell>
        <asp:TableCell runat="server">Hodnota</asp:TableCell>
        <asp:TableCell runat="server">
            <fw:TextBox ID="ValueTextBox" runat="server" />
            <asp:CustomValidator ID="ValueCustomValidator" runat="server" ControlToValidate="ValueTextBox" ValidateEmptyText="true" Display="Dynamic" Text="*" ErrorMessage="Hodnota není ve správném formátu." ValidationGroup="SubjectDetailSubjectAttribute" OnServerValidate="ValueCustomValidator_ServerValidate" />
        </asp:TableCell>
        <asp:TableCell ID="TableCell1" runat="server">
            <asp:Button ID="AddButton" runat="server" Text="Přidat" OnClick="AddButton_Click" CausesValidation="false" />
        </asp:TableCell>
    </asp:TableRow>
</asp:Table>
<asp:ValidationSummary ID="ValidationSummary" runat="server" ValidationGroup="SubjectDetailSubjectAttribute" />
