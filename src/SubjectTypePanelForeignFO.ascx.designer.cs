namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelForeignFO
    {
        protected global::System.Web.UI.WebControls.Label RCLabel;

        protected global::Framework.Web.UI.WebControls.TextBox RCTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator SurnameRequiredFieldValidator;

        protected global::Framework.Web.UI.WebControls.TextBox SurnameTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ForenameRequiredFieldValidator;

        protected global::Framework.Web.UI.WebControls.TextBox ForenameTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox TitleBeforeTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox TitleAfterTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator CountryRequiredFieldValidator;

        protected global::Framework.Web.UI.WebControls.DropDownList CountryDropDownList;

        protected global::Framework.Web.UI.WebControls.DropDownList SexDropDownList;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator BirthDateRequiredFieldValidator;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator BirthDateRegularExpressionValidator;

        protected global::Framework.Web.UI.WebControls.TextBox BirthDateTextBox;
    }
}
