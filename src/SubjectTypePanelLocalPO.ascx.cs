/*
 * Edits the company attributes of one Subject: IC, RC, trade name, legal form, registration court
 * and the two-part registration file cover. InitPanel must supply the owning ISubjectDetail first,
 * and LoadData fills the controls' original values that TryUpdateSubject compares against. On the
 * first request, unless the work database is disconnected, OnLoad binds the legal form and court
 * lists, sets the IC and RC patterns from the attribute definitions and loads the data.
 * TryUpdateSubject first collects warnings that depend on the selected legal form. It writes
 * changed attributes through SubjectBLC only when no warning blocks it.
 */
using Framework;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using SubjectDirectory.Model;
using MessageList = Framework.MessageList;
using Message = Framework.Message;
using SubjectDirectory.Base.BusinessLogic;
using SubjectDirectory.Base.BusinessLogic.DataType;
using Framework.Model;

namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelLocalPO : System.Web.UI.UserControl, ISubjectDetailControl
    {
        ISubjectDetail subjectDetail;

        public bool Enabled { get; set; }
        public bool ReadOnly { get; set; }

        Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        public SubjectTypePanelLocalPO()
        {
            Load += OnLoad;
            PreRender += OnPreRender;
        }

        protected void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    // The same GetList(false) calls are repeated in LoadData whenever DataSource
                    // is unset.
                    LegalFormDropDownList.DataSource = LegalFormBLC.Instance.GetList(false);
                    LegalFormDropDownList.DataBind();
                    RegistrationCourtDropDownList.DataSource = RegistrationCourtBLC.Instance.GetList(false);
                    RegistrationCourtDropDownList.DataBind();

                    RCRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("RC").ValidatorRegex.ToString();
                    ICRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("IC").ValidatorRegex.ToString();

                    // Here LoadData is reached only when connected and only on the first request.
                    LoadData();
                }
            }
        }

        protected void OnPreRender(object sender, EventArgs e)
        {
            ICTextBox.Enabled = this.Enabled;
            ICTextBox.ReadOnly = this.ReadOnly;

            RCTextBox.Enabled = this.Enabled;
            RCTextBox.ReadOnly = this.ReadOnly;

            TradenameTextBox.Enabled = this.Enabled;
            TradenameTextBox.ReadOnly = this.ReadOnly;
            LegalFormDropDownList.Enabled = this.Enabled;
            LegalFormDropDownList.ReadOnly = this.ReadOnly;
            RegistrationCourtDropDownList.Enabled = this.Enabled;
            RegistrationCourtDropDownList.ReadOnly = this.ReadOnly;
            RegistrationFileCoverSectionTextBox.Enabled = this.Enabled;
            RegistrationFileCoverSectionTextBox.ReadOnly = this.ReadOnly;
            RegistrationFileCoverNumberTextBox.Enabled = this.Enabled;
            RegistrationFileCoverNumberTextBox.ReadOnly = this.ReadOnly;
        }

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        public void LoadData()
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
            {
                ICTextBox.OriginalText = ActualSubject.GetAttributeValue("IC") ?? String.Empty;
                RCTextBox.OriginalText = ActualSubject.GetAttributeValue("RC") ?? String.Empty;
                TradenameTextBox.OriginalText = ActualSubject.GetAttributeValue("Tradename") ?? String.Empty;
                // DataSource is set only by OnLoad on the first request. On any other call the
                // list is fetched again, so the stored code can still be checked against it.
                LegalFormDropDownList.OriginalSelectedValue = GetValidAttributeValue("LegalForm", (LegalFormDropDownList.DataSource ?? LegalFormBLC.Instance.GetList(false)) as IEnumerable<ICodebookItem>);
                RegistrationCourtDropDownList.OriginalSelectedValue = GetValidAttributeValue("CompanyRegister.RegistrationCourt", (RegistrationCourtDropDownList.DataSource ?? RegistrationCourtBLC.Instance.GetList(false)) as IEnumerable<ICodebookItem>);

                // The file cover is a single attribute read as a FileCover. With none stored, both
                // boxes get empty originals, and a null part also becomes empty.
                FileCover regFileCover = ActualSubject.GetAttributeValue<FileCover>("CompanyRegister.RegistrationFileCover");
                if (regFileCover != null)
                {
                    RegistrationFileCoverSectionTextBox.OriginalText = regFileCover.Section ?? string.Empty;
                    RegistrationFileCoverNumberTextBox.OriginalText = regFileCover.Number ?? string.Empty;
                }
                else
                {
                    RegistrationFileCoverSectionTextBox.OriginalText = string.Empty;
                    RegistrationFileCoverNumberTextBox.OriginalText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the stored code only if some list item has the same Code. A missing attribute,
        /// or a stored 999 when no item has Code 999, yields NONE.
        /// </summary>
        private string GetValidAttributeValue(string attributeCode, IEnumerable<ICodebookItem> validValues)
        {
            string value = ActualSubject.GetAttributeValue(attributeCode);
            if (value == null || !validValues.Any(n => n.Code == value))
            {
                value = "NONE";
            }

            return value;
        }

        public void Validate()
        {
            Page.Validate("SubjectTypePanelLocalPO");
        }

        /// <summary>
        /// Every warning sets isValid to ignoreWarning. With false, the method returns false and
        /// writes nothing; with true, the warnings stay in messages but the updates run and the
        /// result is true. All checks finish before the first write, so a blocked call changes no
        /// attribute.
        /// </summary>
        public bool TryUpdateSubject(bool ignoreWarning, out MessageList messages)
        {
            bool isValid = true;
            messages = new MessageList();

            // VALIDACE

            List<string> rcLegalFormCodes = new List<string>()
            {
                "101", "102", "103", "104", "105", "106", "107",
                "108"
            };

            // A filled RC warns only when the selected legal form is not one of these codes; an
            // empty RC never warns.
            if (!rcLegalFormCodes.Contains(LegalFormDropDownList.SelectedValue) && !String.IsNullOrEmpty(RCTextBox.Text.Trim()))
            {
                isValid = ignoreWarning;
                messages.Add(Message.MessageSeverity.Warning, "Je vyplněno rodné číslo, ale právní forma neodpovídá fyzické osobě.");
            }

            List<string> notRequiredRegistrationCourtLegalFormCodes = new List<string>()
            {
                "101", "103", "105", "107"
            };

            // For any other legal form, a court and both file cover parts are expected, and index
            // 0 counts as no court. For example, code 102 with RC filled passes the first check,
            // but with court index 0 and empty boxes it adds three warnings.
            if (!notRequiredRegistrationCourtLegalFormCodes.Contains(LegalFormDropDownList.SelectedValue))
            {
                if (RegistrationCourtDropDownList.SelectedIndex == 0)
                {
                    isValid = ignoreWarning;
                    messages.Add(Message.MessageSeverity.Warning, "Není vybrán rejstříkový soud.");
                }

                if (String.IsNullOrEmpty(RegistrationFileCoverSectionTextBox.Text.Trim()))
                {
                    isValid = ignoreWarning;
                    messages.Add(Message.MessageSeverity.Warning, "Není vyplněn oddíl spisové značky.");
                }
                if (String.IsNullOrEmpty(RegistrationFileCoverNumberTextBox.Text.Trim()))
                {
                    isValid = ignoreWarning;
                    messages.Add(Message.MessageSeverity.Warning, "Není vyplněno číslo spisové značky.");
                }
            }

            if (isValid)
            {
                bool changed = false;

                if (ICTextBox.Text.Trim() != ICTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("IC"), ICTextBox.Text.Trim());
                    changed = true;
                }

                if (RCTextBox.Text.Trim() != RCTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("RC"), RCTextBox.Text.Trim());
                    changed = true;
                }

                if (TradenameTextBox.Text.Trim() != TradenameTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Tradename"), TradenameTextBox.Text.Trim());
                    changed = true;
                }

                if (LegalFormDropDownList.SelectedIndex != LegalFormDropDownList.OriginalSelectedIndex)
                {
                    // Index 0 is written as an empty string, the same rule the court uses below.
                    string legalForm = LegalFormDropDownList.SelectedIndex > 0 ? LegalFormDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("LegalForm"), legalForm);
                    changed = true;
                }

                if (RegistrationCourtDropDownList.SelectedIndex != RegistrationCourtDropDownList.OriginalSelectedIndex)
                {
                    string regCourt = RegistrationCourtDropDownList.SelectedIndex > 0 ? RegistrationCourtDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("CompanyRegister.RegistrationCourt"), regCourt);
                    changed = true;
                }

                // Both parts form one attribute, so a change to either writes the whole FileCover,
                // serialized to the outer XML of its document element.
                if (RegistrationFileCoverSectionTextBox.Text.Trim() != RegistrationFileCoverSectionTextBox.OriginalText.Trim() ||
                    RegistrationFileCoverNumberTextBox.Text.Trim() != RegistrationFileCoverNumberTextBox.OriginalText.Trim())
                {
                    FileCover regFileCover = new FileCover();
                    regFileCover.Section = RegistrationFileCoverSectionTextBox.Text.Trim();
                    regFileCover.Number = RegistrationFileCoverNumberTextBox.Text.Trim();
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("CompanyRegister.RegistrationFileCover"), Framework.Common.Utils.SerializeToXmlDocument(regFileCover).DocumentElement.OuterXml);
                    changed = true;
                }

                if (changed)
                {
                    // Takes the originals from ActualSubject again, so the next call compares
                    // against what it then holds.
                    LoadData();
                }
            }
            return isValid;
        }

    }
}
