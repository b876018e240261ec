<%@ Page Language="C#" AutoEventWireup="false" CodeBehind="DisplaySubjectDetail.aspx.cs" Inherits="Web.DisplaySubjectDetail" %>
<%@ Register Src="~/SubjectDetail-debug.ascx" TagPrefix="sd" TagName="SubjectDetail" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Detail subjektu</title>
</head>
<body>
    <form id="form1" runat="server">
        <sd:SubjectDetail ID="SubjectDetail" runat="server" />
        <asp:ValidationSummary ID="ValidationSummary" runat="server" />
        <table>
            <tr>
                <td><asp:CheckBox ID="IgnoreWarningCheckBox" runat="server" Visible="false" Text="Ignorovat varování" /></td>
                <td><asp:Button ID="SaveButton" runat="server" Text="Uložit" OnClick="SaveButton_Click" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
