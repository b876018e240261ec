namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelLocalPO
    {
        protected global::System.Web.UI.WebControls.RequiredFieldValidator ICRequiredFieldValidator;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator ICRegularExpressionValidator;
        protected global::Framework.Web.UI.WebControls.TextBox ICTextBox;
        protected global::System.Web.UI.WebControls.Label RCLabel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RCRegularExpressionValidator;
        protected global::Framework.Web.UI.WebControls.TextBox RCTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator TradenameRequiredFieldValidator;
        protected global::Framework.Web.UI.WebControls.TextBox TradenameTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator LegalFormRequiredFieldValidator;
        protected global::Framework.Web.UI.WebControls.DropDownList LegalFormDropDownList;
        protected global::Framework.Web.UI.WebControls.DropDownList RegistrationCourtDropDownList;
        protected global::Framework.Web.UI.WebControls.TextBox RegistrationFileCoverSectionTextBox;
        protected global::Framework.Web.UI.WebControls.TextBox RegistrationFileCoverNumberTextBox;
    }
}
