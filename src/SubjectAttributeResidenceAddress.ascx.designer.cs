namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectAttributeResidenceAddress
    {
        protected global::Framework.Web.UI.WebControls.TextBox StreetTextBox;
        protected global::Framework.Web.UI.WebControls.TextBox HouseNumberTextBox;
        protected global::Framework.Web.UI.WebControls.TextBox PostalCodeTextBox;
        protected global::Framework.Web.UI.WebControls.TextBox CityTextBox;
        protected global::Framework.Web.UI.WebControls.DropDownList CountryDropDownList;
    }
}
