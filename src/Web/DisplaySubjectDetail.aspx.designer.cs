namespace Web
{
    public partial class DisplaySubjectDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::SubjectDirectory.WebUserControl.SubjectDetail SubjectDetail;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary;
        protected global::System.Web.UI.WebControls.CheckBox IgnoreWarningCheckBox;
        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
