namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectDetailSubjectIdentifier
    {
        protected global::Framework.Web.UI.WebControls.GridView SubjectIdentifierGrid;

        protected global::System.Web.UI.WebControls.Table SubjectIdentifierInputTable;

        protected global::Framework.Web.UI.WebControls.DropDownList SystemDropDownList;

        protected global::Framework.Web.UI.WebControls.TextBox IdentifierTextBox;

        protected global::System.Web.UI.WebControls.CustomValidator IdentifierCustomValidator;

        protected global::System.Web.UI.WebControls.Button AddButton;

        protected global::System.Web.UI.WebControls.TableCell TableCell1;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary;
    }
}
