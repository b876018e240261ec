/*
 * Shows and edits a bank-type subject's IC, RC, trade name, legal form, registration court and the
 * two parts of the register file reference. The first request fills both dropdowns and takes the
 * IC and RC validator patterns from their attribute definitions; LoadData then stores each saved
 * value as the field's original. On save, the host calls Validate, then TryUpdateSubject. That
 * method checks RC and the register fields against the chosen legal form and, if the checks pass,
 * writes back each changed field before reloading.
 */
using Framework.Common;
using SubjectDirectory.Base.BusinessLogic;
using SubjectDirectory.Base.BusinessLogic.DataType;
using SubjectDirectory.Model;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace SubjectDirectory.WebUserControl
{
	public partial class SubjectTypePanelBank : System.Web.UI.UserControl, ISubjectDetailControl
	{
        /// <summary>
        /// Set by InitPanel before Load. Every access to the subject goes through it.
        /// </summary>
        private ISubjectDetail subjectDetail;

		#region Properties

		#region ISubjectDetailControl members implementation

		public bool Enabled { get; set; }
		public bool ReadOnly { get; set; }

		#endregion

		#region private

		private Subject ActualSubject
		{
			get { return subjectDetail.ActualSubject; }
		}
		#endregion

		#endregion

		#region Constructor

		public SubjectTypePanelBank()
		{
            Load += OnLoad;
            PreRender += OnPreRender;
		}

		#endregion

		#region Event handler

		protected void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    // Both lists are bound before LoadData, so the stored legal form and court can
                    // be selected among their items.
                    LegalFormDropDownList.DataSource = LegalFormBLC.Instance.GetList(false);
                    LegalFormDropDownList.DataBind();
                    RegistrationCourtDropDownList.DataSource = RegistrationCourtBLC.Instance.GetList(false);
                    RegistrationCourtDropDownList.DataBind();

                    // The patterns come from the RC and IC attribute definitions, so page
                    // validation uses the regex stored with each attribute.
                    RCRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("RC").ValidatorRegex.ToString();
                    ICRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("IC").ValidatorRegex.ToString();

                    LoadData();
                }
            }
        }

        /// <summary>
        /// The fields take the panel flags on every request, so a later request can enable them again.
        /// </summary>
        protected void OnPreRender(object sender, EventArgs e)
        {
            this.ICTextBox.Enabled = this.Enabled;
            this.ICTextBox.ReadOnly = this.ReadOnly;
            this.RCTextBox.Enabled = this.Enabled;
            this.RCTextBox.ReadOnly = this.ReadOnly;
            this.TradenameTextBox.Enabled = this.Enabled;
            this.TradenameTextBox.ReadOnly = this.ReadOnly;
            this.LegalFormDropDownList.Enabled = this.Enabled;
            this.LegalFormDropDownList.ReadOnly = this.ReadOnly;
            this.RegistrationCourtDropDownList.Enabled = this.Enabled;
            this.RegistrationCourtDropDownList.ReadOnly = this.ReadOnly;
            this.RegistrationFileCoverSectionTextBox.Enabled = this.Enabled;
            this.RegistrationFileCoverSectionTextBox.ReadOnly = this.ReadOnly;
            this.RegistrationFileCoverNumberTextBox.Enabled = this.Enabled;
            this.RegistrationFileCoverNumberTextBox.ReadOnly = this.ReadOnly;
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
                // Missing attributes load as empty text, and a missing legal form or court selects
                // "NONE", so no original value is null.
                this.ICTextBox.OriginalText = ActualSubject.GetAttributeValue("IC") ?? string.Empty;
                this.RCTextBox.OriginalText = ActualSubject.GetAttributeValue("RC") ?? string.Empty;
                this.TradenameTextBox.OriginalText = ActualSubject.GetAttributeValue("Tradename") ?? string.Empty;
                this.LegalFormDropDownList.OriginalSelectedValue = ActualSubject.GetAttributeValue("LegalForm") ?? "NONE";
                this.RegistrationCourtDropDownList.OriginalSelectedValue = ActualSubject.GetAttributeValue("CompanyRegister.RegistrationCourt") ?? "NONE";

                // The file reference is one attribute holding both section and number. Without it,
                // both boxes load empty.
                FileCover registrationFileCover = ActualSubject.GetAttributeValue<FileCover>("CompanyRegister.RegistrationFileCover");
                if (registrationFileCover != null)
                {
                    this.RegistrationFileCoverSectionTextBox.OriginalText = registrationFileCover.Section ?? string.Empty;
                    this.RegistrationFileCoverNumberTextBox.OriginalText = registrationFileCover.Number ?? string.Empty;
                }
                else
                {
                    this.RegistrationFileCoverSectionTextBox.OriginalText = string.Empty;
                    this.RegistrationFileCoverNumberTextBox.OriginalText = string.Empty;
                }
            }
		}

		public void Validate()
		{
			// Runs only the validators in the "SubjectTypePanelLocalPO" group. The host checks
			// Page.IsValid afterwards.
			Page.Validate("SubjectTypePanelLocalPO");
		}

        public bool TryUpdateSubject(bool ignoreWarning, out Framework.MessageList messages)
        {
            bool result = true;
            messages = new Framework.MessageList();

            // For a legal form in this list, an empty RC is an error, which makes the result false
            // whatever ignoreWarning says. For example, form "102" with a blank RC gives one error
            // and no save.
            List<string> requiredRcLegalForms = new List<string> { "101", "102", "103", "104", "105", "106", "107", "108" };
            if (requiredRcLegalForms.Contains(this.LegalFormDropDownList.SelectedValue))
            {
                if (string.IsNullOrEmpty(this.RCTextBox.Text.Trim()))
                {
                    result = false;
                    messages.Add(Framework.Message.MessageSeverity.Error, "Není vyplněno rodné číslo.");
                }
            }
            else
            {
                // For a legal form outside that list, a filled RC is only a warning. With
                // ignoreWarning false it blocks the save; with true it is reported, but the save
                // goes on.
                if (!string.IsNullOrEmpty(this.RCTextBox.Text.Trim()))
                {
                    // result is ANDed, so a warning ignored never clears an earlier error.
                    result &= ignoreWarning;
                    messages.Add(Framework.Message.MessageSeverity.Warning, "Je vyplněno rodné číslo, ale právní forma neodpovídá fyzické osobě.");
                }
            }

            // Forms outside this list need the register data. For example, "102" needs an RC and
            // all three register fields, while "101" needs only an RC.
            List<string> notRequiredCompanyRegisterLegalForms = new List<string> { "101", "103", "105", "107" };
            if (!notRequiredCompanyRegisterLegalForms.Contains(this.LegalFormDropDownList.SelectedValue))
            {
                // Index 0 counts as no court chosen, the same position that is saved as empty
                // below.
                if (this.RegistrationCourtDropDownList.SelectedIndex == 0)
                {
                    result &= ignoreWarning;
                    messages.Add(Framework.Message.MessageSeverity.Warning, "Není vybrán rejstříkový soud.");
                }
                if (string.IsNullOrEmpty(this.RegistrationFileCoverSectionTextBox.Text.Trim()))
                {
                    result &= ignoreWarning;
                    messages.Add(Framework.Message.MessageSeverity.Warning, "Není vyplněn oddíl spisové značky.");
                }
                if (string.IsNullOrEmpty(this.RegistrationFileCoverNumberTextBox.Text.Trim()))
                {
                    result &= ignoreWarning;
                    messages.Add(Framework.Message.MessageSeverity.Warning, "Není vyplněno číslo spisové značky.");
                }
            }

            // Nothing is written unless every check passed, or every failure was a warning the
            // user chose to ignore.
            if (result)
            {
                bool isReload = false;

                // Text fields compare trimmed current text with trimmed original text, so changes
                // that only add or remove surrounding spaces are not saved.
                if (this.ICTextBox.Text.Trim() != this.ICTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("IC"), this.ICTextBox.Text.Trim());
                    isReload = true;
                }

                if (this.RCTextBox.Text.Trim() != this.RCTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("RC"), this.RCTextBox.Text.Trim());
                    isReload = true;
                }

                if (this.TradenameTextBox.Text.Trim() != this.TradenameTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Tradename"), this.TradenameTextBox.Text.Trim());
                    isReload = true;
                }

                // Dropdowns compare positions, not values. Position 0 is saved as an empty string.
                if (this.LegalFormDropDownList.SelectedIndex != this.LegalFormDropDownList.OriginalSelectedIndex)
                {
                    string value = this.LegalFormDropDownList.SelectedIndex > 0 ? this.LegalFormDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("LegalForm"), value);
                    isReload = true;
                }

                if (this.RegistrationCourtDropDownList.SelectedIndex != this.RegistrationCourtDropDownList.OriginalSelectedIndex)
                {
                    string value = this.RegistrationCourtDropDownList.SelectedIndex > 0 ? this.RegistrationCourtDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("CompanyRegister.RegistrationCourt"), value);
                    isReload = true;
                }

                // A change to either part rewrites the whole reference as XML holding both trimmed
                // parts.
                if ((this.RegistrationFileCoverSectionTextBox.Text.Trim() != this.RegistrationFileCoverSectionTextBox.OriginalText.Trim()) ||
                    (this.RegistrationFileCoverNumberTextBox.Text.Trim() != this.RegistrationFileCoverNumberTextBox.OriginalText.Trim()))
                {
                    FileCover registrationFileCover = new FileCover();
                    registrationFileCover.Section = this.RegistrationFileCoverSectionTextBox.Text.Trim();
                    registrationFileCover.Number = this.RegistrationFileCoverNumberTextBox.Text.Trim();
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("CompanyRegister.RegistrationFileCover"), Utils.SerializeToXmlDocument(registrationFileCover).DocumentElement.OuterXml);
                    isReload = true;
                }

                // LoadData reads the originals from the subject again, so later comparisons start
                // from its current state.
                if (isReload)
                {
                    LoadData();
                }
            }
            // True can still come with warning messages when ignoreWarning was set.
            return result;
        }

		#endregion
	}
}
