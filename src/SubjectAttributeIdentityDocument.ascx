<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectAttributeIdentityDocument.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectAttributeIdentityDocument" %>
<fw:GridView ID="IdentityDocumentGrid" runat="server" AutoGenerateColumns="false" OnRowDataBound="IdentityDocumentGrid_RowDataBound">
    <RowStyle CssClass="row" />
    <AlternatingRowStyle CssClass="altrow" />
    <Columns>
        <asp:BoundField DataField="Type" HeaderText="Typ dokladu" />
        <asp:BoundField DataField="Number" HeaderText="Číslo" />
        <asp:BoundField DataField="ValidTo" HeaderText="Platnost do" DataFormatString="{0:d}" />
        <asp:CheckBoxField DataField="Primary" HeaderText="Primární" />
    </Columns>
</fw:GridView>
