namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectDetail
    {
        protected global::Framework.Web.UI.WebControls.DropDownList SubjectTypeDropDownList;

        protected global::Framework.Web.UI.WebControls.TextBox NameTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox QuotedTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox CodeTextBox;

        protected global::System.Web.UI.WebControls.ImageButton RefreshButton;

        protected global::Framework.Web.UI.WebControls.TextBox StatusDateTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox StatusTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox ContractsRegisterTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox SbeTextBox;

        protected global::System.Web.UI.WebControls.Panel SubjectDetailPanel;

        protected global::System.Web.UI.WebControls.PlaceHolder SubjectTypePanelPlaceHolder;

        protected global::SubjectDirectory.WebUserControl.SubjectAttributeResidenceAddress ResidenceAddress;

        protected global::Framework.Web.UI.WebControls.TextBox EmailAddressTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox LandlineNumberTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox MobileNumberTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox FaxNumberTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox SegmentTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox SubsegmentTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox RatingModelTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox ApprovedRatingTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox ApprovalDateTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox CustomerTypeTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox CocunutTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox LEITextBox;

        protected global::Framework.Web.UI.WebControls.TextBox PAMTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox PAMUnitTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox PAMRBCZTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox GAMSKlientTextBox;

        protected global::Framework.Web.UI.WebControls.DropDownList CRSStatusDropDownList;

        protected global::Framework.Web.UI.WebControls.DropDownList CountryOfRiskDropDownList;

        protected global::Framework.Web.UI.WebControls.TextBox PrimaryCareBusinessTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox PrimaryCareRiskAnalystTextBox;

        protected global::Framework.Web.UI.WebControls.TextBox PrimaryCareRiskManagerTextBox;

        protected global::SubjectDirectory.WebUserControl.SubjectAttributeIdentityDocument IdentityDocument;

        protected global::SubjectDirectory.WebUserControl.SubjectDetailSubjectIdentifier SubjectIdentifier;

        protected global::SubjectDirectory.WebUserControl.SubjectDetailBeneficialOwner BeneficialOwner;

        protected global::SubjectDirectory.WebUserControl.SubjectDetailSubjectAttribute SubjectAttribute;

        protected global::System.Web.UI.WebControls.Panel WorkDBDisconnectedPanel;
    }
}
