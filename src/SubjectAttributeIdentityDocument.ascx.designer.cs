namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectAttributeIdentityDocument
    {
        protected global::Framework.Web.UI.WebControls.GridView IdentityDocumentGrid;
    }
}
