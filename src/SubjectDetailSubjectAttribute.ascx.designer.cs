namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectDetailSubjectAttribute
    {
        protected global::Framework.Web.UI.WebControls.GridView SubjectAttributeGrid;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::Framework.Web.UI.WebControls.DropDownList AttributeDropDownList;

        protected global::Framework.Web.UI.WebControls.TextBox ValueTextBox;

        protected global::System.Web.UI.WebControls.CustomValidator ValueCustomValidator;

        protected global::System.Web.UI.WebControls.Button AddButton;

        protected global::System.Web.UI.WebControls.TableCell TableCell1;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary;
    }
}
