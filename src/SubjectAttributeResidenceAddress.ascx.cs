/*
 * Shows and edits a subject's residence address: street, house number, postal code, city and
 * country. On the first request, unless the disconnected setting is "true", it fills the country
 * list. LoadData then copies the stored Address attribute into each field's OriginalText or
 * OriginalSelectedValue. PreRender pushes the panel's Enabled and ReadOnly flags onto all five
 * fields. InitPanel must supply the subject detail before Load runs, and TryUpdateSubject writes
 * nothing back.
 */
using Framework.BusinessLogic;
using SubjectDirectory.Base.BusinessLogic;
using SubjectDirectory.Base.BusinessLogic.DataType;
using SubjectDirectory.Model;
using System;
using System.Configuration;
using System.Web.UI;

namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectAttributeResidenceAddress : System.Web.UI.UserControl, ISubjectDetailControl
    {
        /// <summary>
        /// Given by InitPanel. ActualSubject reads the subject through it.
        /// </summary>
        private ISubjectDetail subjectDetail;

        #region Properties

        private Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        #region ISubjectDetailControl members implementation

        public bool Enabled { get; set; }
        public bool ReadOnly { get; set; }

        #endregion

        #endregion

        #region Constructor

        public SubjectAttributeResidenceAddress()
        {
            Load += OnLoad;
            PreRender += OnPreRender;

            // Fields start editable. The hosting page may change these flags before PreRender
            // copies them onto the fields.
            this.Enabled = true;
            this.ReadOnly = false;
        }

        #endregion

        #region Event handler

        private void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    // The country list is bound before LoadData, so its items exist when the
                    // stored country code is selected.
                    this.CountryDropDownList.DataSource = CountryBLC.Instance.GetList(false);
                    this.CountryDropDownList.DataBind();

                    LoadData();
                }
            }
        }

        /// <summary>
        /// Fields take the panel flags on every request, so a later request can enable them again.
        /// </summary>
        private void OnPreRender(object sender, EventArgs e)
        {
            this.StreetTextBox.Enabled = this.Enabled;
            this.StreetTextBox.ReadOnly = this.ReadOnly;
            this.HouseNumberTextBox.Enabled = this.Enabled;
            this.HouseNumberTextBox.ReadOnly = this.ReadOnly;
            this.PostalCodeTextBox.Enabled = this.Enabled;
            this.PostalCodeTextBox.ReadOnly = this.ReadOnly;
            this.CityTextBox.Enabled = this.Enabled;
            this.CityTextBox.ReadOnly = this.ReadOnly;
            this.CountryDropDownList.Enabled = this.Enabled;
            this.CountryDropDownList.ReadOnly = this.ReadOnly;
        }

        #endregion

        #region ISubjectDetailControl implementation

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        public void LoadData()
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
            {
                // Returns null when the subject holds no residence address, which the else branch
                // handles.
                Address address = ActualSubject.GetAttributeValue<Address>("ResidenceAddress");
                if (address != null)
                {
                    // Null parts of the address load as empty strings rather than null.
                    this.StreetTextBox.OriginalText = address.Street ?? string.Empty;
                    this.HouseNumberTextBox.OriginalText = address.HouseNumber ?? string.Empty;
                    this.PostalCodeTextBox.OriginalText = address.PostalCode ?? string.Empty;
                    this.CityTextBox.OriginalText = address.City ?? string.Empty;
                    // A null or empty country code selects "NONE", the same value used when no
                    // address exists at all.
                    this.CountryDropDownList.OriginalSelectedValue = !string.IsNullOrEmpty(address.CountryCode) ? address.CountryCode : "NONE";
                }
                else
                {
                    // Without an address every field is cleared explicitly, so a reload never
                    // leaves values behind from before.
                    this.StreetTextBox.OriginalText = string.Empty;
                    this.HouseNumberTextBox.OriginalText = string.Empty;
                    this.PostalCodeTextBox.OriginalText = string.Empty;
                    this.CityTextBox.OriginalText = string.Empty;
                    this.CountryDropDownList.OriginalSelectedValue = "NONE";
                }
            }
        }

        public void Validate()
        {
        }

        /// <summary>
        /// This panel saves nothing. It returns true with an empty message list, so edits made here
        /// are not written to the subject.
        /// </summary>
        public bool TryUpdateSubject(bool ignoreWarning, out Framework.MessageList messages)
        {
            messages = new Framework.MessageList();
            return true;
        }

        #endregion
    }
}
