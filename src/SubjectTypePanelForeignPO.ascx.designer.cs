namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelForeignPO
    {
        protected global::Framework.Web.UI.WebControls.TextBox ICTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator TradenameRequiredFieldValidator;

        protected global::Framework.Web.UI.WebControls.TextBox TradenameTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator CountryRequiredFieldValidator;

        protected global::Framework.Web.UI.WebControls.DropDownList CountryDropDownList;
    }
}
