namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelUnknown
    {
        protected global::System.Web.UI.WebControls.Label RCLabel;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RCRequiredFieldValidator;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RCRegularExpressionValidator;

        protected global::System.Web.UI.WebControls.CustomValidator RCCustomValidator;

        protected global::Framework.Web.UI.WebControls.TextBox RCTextBox;

        protected global::System.Web.UI.WebControls.ImageButton RCImageButton;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator SurnameRequiredFieldValidator;

        protected global::Framework.Web.UI.WebControls.TextBox SurnameTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ForenameRequiredFieldValidator;

        protected global::Framework.Web.UI.WebControls.TextBox ForenameTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox TitleBeforeTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox TitleAfterTextBox;

        protected global::Framework.Web.UI.WebControls.DropDownList SexDropDownList;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator BirthDateRegularExpressionValidator;

        protected global::Framework.Web.UI.WebControls.TextBox BirthDateTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox BirthPlaceTextBox;
    }
}
