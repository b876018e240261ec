/*
 * Edits the personal attributes of a subject obtained from an ISubjectDetail, which InitPanel must
 * supply before the Load event. On the first request the validator patterns are read from the
 * attribute definitions and LoadData fills each field's OriginalText from the subject. PreRender
 * applies the Enabled and ReadOnly flags to every input. TryUpdateSubject compares each field's
 * current text with its OriginalText, writes only changed attributes through SubjectBLC, and then
 * reloads. The RC button fills the birth date and sex fields from the first six characters of the
 * RC value.
 */
using Framework.Model;
using Framework.Web;
using Framework.Web.UI;
using Framework.Web.UI.WebControls;
using SubjectDirectory.Base;
using SubjectDirectory.Base.BusinessLogic;
using SubjectDirectory.Model;
using System;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Framework.BusinessLogic;

namespace SubjectDirectory.WebUserControl
{
    /// <summary>
    /// Panel pro editaci osoby nezname identity poskytovatele
    /// </summary>
    public partial class SubjectTypePanelUnknown : System.Web.UI.UserControl, ISubjectDetailControl
    {
        /// <summary>
        /// Null until InitPanel runs; ActualSubject, LoadData and TryUpdateSubject all dereference
        /// it.
        /// </summary>
        private ISubjectDetail subjectDetail;

        /// <summary>
        /// Vrati nebo nastavi, zda je komponenta enabled
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// Vrati nebo nastavi, zda je komponenta v readonly modu
        /// </summary>
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Vrati lokalni subjekt
        /// </summary>
        private Model.Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        #region Konstruktor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public SubjectTypePanelUnknown()
        {
            // Handlers are attached here so they run without markup wiring.
            Load += OnLoad;
            PreRender += OnPreRender;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Handling nacitani stranky
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
#pragma warning disable IDE0060 // Nepoužité parametry se odeberou
        protected void OnLoad(object sender, EventArgs e)
#pragma warning restore IDE0060
        {
            // On postbacks neither step runs, so LoadData is then reached only through
            // TryUpdateSubject.
            if (!Page.IsPostBack)
            {
                // The comparison is exact and case-sensitive: only "true" skips the step, and
                // "True" does not. When it is skipped, the validators keep their markup patterns.
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    RCRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("RC").ValidatorRegex.ToString();
                    BirthDateRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("BirthDate").ValidatorRegex.ToString();
                }

                LoadData();
            }
        }

        /// <summary>
        /// Handling PreRender stranky
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
#pragma warning disable IDE0060 // Nepoužité parametry se odeberou
        protected void OnPreRender(object sender, EventArgs e)
#pragma warning restore IDE0060
        {
            // These take the panel flags on every request, so a later request can enable or unlock
            // them again.
            RCTextBox.Enabled = Enabled;
            RCTextBox.ReadOnly = ReadOnly;
            SurnameTextBox.Enabled = Enabled;
            SurnameTextBox.ReadOnly = ReadOnly;
            ForenameTextBox.Enabled = Enabled;
            ForenameTextBox.ReadOnly = ReadOnly;
            TitleBeforeTextBox.Enabled = Enabled;
            TitleBeforeTextBox.ReadOnly = ReadOnly;
            TitleAfterTextBox.Enabled = Enabled;
            TitleAfterTextBox.ReadOnly = ReadOnly;
            SexDropDownList.Enabled = Enabled;
            SexDropDownList.ReadOnly = ReadOnly;
            BirthDateTextBox.Enabled = Enabled;
            BirthDateTextBox.ReadOnly = ReadOnly;
            BirthPlaceTextBox.Enabled = Enabled;
            BirthPlaceTextBox.ReadOnly = ReadOnly;

            // The RC button is shown only when the panel is enabled and not read-only.
            RCImageButton.Visible = Enabled && !ReadOnly;
        }

        #endregion

        /// <summary>
        /// Inicializuje panel
        /// </summary>
        /// <param name="subjectDetail"></param>
        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        /// <summary>
        /// Nacita data
        /// </summary>
        public void LoadData()
        {
            // With the same setting at "true", OriginalText values are left untouched.
            if (System.Configuration.ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
            {
                RCTextBox.OriginalText = ActualSubject.GetAttributeValue("RC") ?? string.Empty;
                SurnameTextBox.OriginalText = ActualSubject.GetAttributeValue("Surname") ?? string.Empty;
                ForenameTextBox.OriginalText = ActualSubject.GetAttributeValue("Forename") ?? string.Empty;
                TitleBeforeTextBox.OriginalText = ActualSubject.GetAttributeValue("TitleBefore") ?? string.Empty;
                TitleAfterTextBox.OriginalText = ActualSubject.GetAttributeValue("TitleAfter") ?? string.Empty;
                // A subject without a Sex attribute gets "NONE" as the original selection.
                SexDropDownList.OriginalSelectedValue = ActualSubject.GetAttributeValue("Sex") ?? "NONE";
                SubjectDirectory.Model.SubjectAttribute birthDateAttr = ActualSubject.GetAttribute("BirthDate");
                // Stored dates are yyyy-MM-dd and shown in the current culture's short date
                // format. ParseExact throws if a stored value has any other form.
                BirthDateTextBox.OriginalText = (birthDateAttr != null) ? DateTime.ParseExact(birthDateAttr.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("d") : string.Empty;
                BirthPlaceTextBox.OriginalText = ActualSubject.GetAttributeValue("BirthPlace") ?? string.Empty;
            }
        }
        
        /// <summary>
        /// Validate stranky
        /// </summary>
        public void Validate()
        {
            // Runs only the validators of this named group, not the whole page.
            Page.Validate("SubjectTypePanelLocalFO");
        }

        /// <summary>
        /// Provede update subjektu, je-li neco editovano
        /// </summary>
        /// <param name="ignoreWarning">Flag ignorovani warningu</param>
        /// <param name="messages">Parametr pro predani zpravy</param>
        /// <returns>True u spesneho ulozeni</returns>
        public bool TryUpdateSubject(bool ignoreWarning, out Framework.MessageList messages)
        {
            bool ret = true;
            // In every path shown the method returns true and this empty list.
            messages = new Framework.MessageList();

            if (ret)
            {
                bool changed = false;
                // Both sides are trimmed, so edits that only add or remove surrounding spaces
                // write nothing.
                if (RCTextBox.Text.Trim() != RCTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("RC"), RCTextBox.Text.Trim());
                    changed = true;
                }

                if (SurnameTextBox.Text.Trim() != SurnameTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Surname"), SurnameTextBox.Text.Trim());
                    changed = true;
                }

                if (ForenameTextBox.Text.Trim() != ForenameTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Forename"), ForenameTextBox.Text.Trim());
                    changed = true;
                }

                if (TitleBeforeTextBox.Text.Trim() != TitleBeforeTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("TitleBefore"), TitleBeforeTextBox.Text.Trim());
                    changed = true;
                }

                if (TitleAfterTextBox.Text.Trim() != TitleAfterTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("TitleAfter"), TitleAfterTextBox.Text.Trim());
                    changed = true;
                }

                // Indexes are compared, not values. Index 0 counts as no selection and is stored
                // as an empty string.
                if (SexDropDownList.SelectedIndex != SexDropDownList.OriginalSelectedIndex)
                {
                    string selectedValue = (SexDropDownList.SelectedIndex > 0) ? SexDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Sex"), selectedValue);
                    changed = true;
                }

                if (BirthDateTextBox.Text.Trim() != BirthDateTextBox.OriginalText.Trim())
                {
                    // The entered text is parsed in the current culture and stored as yyyy-MM-dd.
                    // For example, "15.3.1985" under a day.month.year culture becomes
                    // "1985-03-15". Cleared text stores an empty string. Unparseable text throws
                    // here.
                    string birthDate = !String.IsNullOrEmpty(BirthDateTextBox.Text.Trim()) ?
                        DateTime.Parse(BirthDateTextBox.Text.Trim(), CultureInfo.CurrentCulture).ToString("yyyy-MM-dd") : String.Empty;
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("BirthDate"), birthDate);
                    changed = true;
                }

                if (BirthPlaceTextBox.Text.Trim() != BirthPlaceTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("BirthPlace"), BirthPlaceTextBox.Text.Trim());
                    changed = true;
                }

                // Reloading resets OriginalText to the stored values, so a later call writes only
                // newer edits.
                if (changed)
                {
                    LoadData();
                }
            }
            
            return ret;
        }

        protected void RCCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The value starts as invalid, so each early return fails validation.
            args.IsValid = false;

            string text = RCTextBox.Text.Trim();
            // At least seven characters are needed because the check below skips index 6.
            if (text.Length < 7)
            {
                return;
            }

            // The character at index 6 is dropped and the rest must parse as a decimal. For
            // example, "855315/1234" becomes "8553151234" and passes. With exactly seven
            // characters, only the first six are parsed.
            if (!decimal.TryParse(text.Substring(0, 6) + text.Substring(7), out decimal numValue))
            {
                return;
            }

            args.IsValid = true;
        }

        protected void RCImageButton_Click(object sender, ImageClickEventArgs e)
        {
            // Validate RC value.
            RCRequiredFieldValidator.Validate();
            // The three validators run in order and the first failure stops the fill. This
            // guarantees at least seven characters for the Substring calls below.
            if (!RCRequiredFieldValidator.IsValid)
            {
                return;
            }

            RCRegularExpressionValidator.Validate();
            if (!RCRegularExpressionValidator.IsValid)
            {
                return;
            }

            RCCustomValidator.Validate();
            if (!RCCustomValidator.IsValid)
            {
                return;
            }

            // Obtain values for BirthDate and Sex.
            string rcValue = RCTextBox.Text.Trim();
            if (!int.TryParse(rcValue.Substring(0, 2), out int year))
            {
                return;
            }

            if (!int.TryParse(rcValue.Substring(2, 2), out int month))
            {
                return;
            }

            if (!int.TryParse(rcValue.Substring(4, 2), out int day))
            {
                return;
            }

            string sexCode = "M";
            // A month above 12 marks F and has 50 subtracted. For example, "855315" gives year 85,
            // month 53 and day 15, which become F and 15.3.1985.
            if (month > 12)
            {
                sexCode = "F";
                month -= 50;
            }

            // Two-digit years below 20 fall in the 2000s, and the rest in the 1900s: "19" gives
            // 2019 and "20" gives 1920.
            if (year < 20)
            {
                year += 2000;
            }
            else
            {
                year += 1900;
            }

            // An impossible date, such as day 31 with month 4, makes the DateTime constructor
            // throw. The catch then leaves both fields unchanged.
            try
            {
                DateTime birthDate = new DateTime(year, month, day);
                // Only the text box changes here; the attribute is stored later by
                // TryUpdateSubject.
                BirthDateTextBox.Text = birthDate.ToString("d.M.yyyy");
                SexDropDownList.SelectedValue = sexCode;
            }
            catch
            {
                // do nothing
            }
        }
    }
}
