namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectDetailBeneficialOwner
    {
        protected global::Framework.Web.UI.WebControls.GridView BeneficialOwnerGrid;
    }
}
