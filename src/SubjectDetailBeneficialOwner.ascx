<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectDetailBeneficialOwner.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectDetailBeneficialOwner" %>
<fw:GridView ID="BeneficialOwnerGrid" runat="server" AutoGenerateColumns="false" OnRowDataBound="BeneficialOwnerGrid_RowDataBound">
    <RowStyle CssClass="row" />
    <AlternatingRowStyle CssClass="altrow" />
    <Columns>
        <asp:BoundField DataField="SubjectName" HeaderText="Název / jméno" HtmlEncode="false" />
        <asp:BoundField DataField="SubjectIcRc" HeaderText="IČ/RČ" />
    </Columns>
</fw:GridView>
