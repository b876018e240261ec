<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Register Src="~/SubjectDetail-debug.ascx" TagPrefix="sd" TagName="SubjectDetail" %>
<%-- A host page that places the control and loads the subject by identifier, as the README shows. --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        SubjectDetail.ExternalSystem = Request.QueryString["System"];
        SubjectDetail.Enabled = Request.QueryString["Enabled"] != "0";
        SubjectDetail.ReadOnly = Request.QueryString["ReadOnly"] == "1";
        SubjectDetail.DisableRefresh = Request.QueryString["DisableRefresh"] == "1";
        if (!IsPostBack)
            SubjectDetail.LoadSubject(Request.QueryString["Source"], Request.QueryString["Id"]);
    }

    protected void EditButton_Click(object sender, EventArgs e)
    {
        SubjectDetail.Enabled = true;
        SubjectDetail.ReadOnly = false;
    }

    protected void SaveButton_Click(object sender, EventArgs e)
    {
        SubjectDirectory.Model.MessageList messages;
        Result.Text = SubjectDetail.SaveSubject(false, out messages) ? "saved" : "not saved";
    }
</script>
<html>
<body>
    <form id="form1" runat="server">
        <sd:SubjectDetail ID="SubjectDetail" runat="server" />
        <asp:Button ID="EditButton" runat="server" Text="Upravit" OnClick="EditButton_Click" />
        <asp:Button ID="SaveButton" runat="server" Text="Uložit" OnClick="SaveButton_Click" />
        <asp:Label ID="Result" runat="server" />
    </form>
</body>
</html>
