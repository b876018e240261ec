/*
 * Edits the personal attributes of one Subject in a web form: RC, names, titles, sex and birth
 * date. InitPanel must receive the owning ISubjectDetail before Load, because every read of
 * ActualSubject goes through it. LoadData puts the stored values into the controls' original
 * values. TryUpdateSubject compares each trimmed entry with its original, writes only the
 * attributes that differ through SubjectBLC, and reloads the originals when anything was written.
 * The RC button fills birth date and sex from the first six characters of RC once its three
 * validators pass, and PreRender copies the Enabled and ReadOnly flags onto every input.
 */
using Framework;
using System;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SubjectDirectory.Model;
using MessageList = Framework.MessageList;
using SubjectDirectory.Base.BusinessLogic;
using Framework.Web.UI.WebControls;


namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelLocalFO : System.Web.UI.UserControl, ISubjectDetailControl
    {
        /// <summary>
        /// Owner set by InitPanel; ActualSubject reads through it, so it must be set before Load
        /// runs.
        /// </summary>
        ISubjectDetail subjectDetail;

        public bool Enabled { get; set; }
        public bool ReadOnly { get; set; }

        Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        public SubjectTypePanelLocalFO()
        {
            Load += OnLoad;
            PreRender += OnPreRender;
        }

        protected void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // With the work database disconnected, the RC and birth date patterns are not loaded
                // from the attribute definitions and no subject data is bound.
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    // The patterns come from the attribute definitions, so changing them there
                    // changes what this form accepts.
                    RCRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("RC").ValidatorRegex.ToString();
                    BirthDateRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("BirthDate").ValidatorRegex.ToString();
                }
                // LoadData runs on the first request even when the work database is disconnected;
                // it checks the same setting itself and then binds nothing.
                LoadData();
            }
        }

        protected void OnPreRender(object sender, EventArgs e)
        {
            // The boxes take the panel flags on every request, so a later request can enable them
            // again.
            RCTextBox.Enabled = this.Enabled;
            RCTextBox.ReadOnly = this.ReadOnly;

            SurnameTextBox.Enabled = this.Enabled;
            SurnameTextBox.ReadOnly = this.ReadOnly;
            ForenameTextBox.Enabled = this.Enabled;
            ForenameTextBox.ReadOnly = this.ReadOnly;
            TitleBeforeTextBox.Enabled = this.Enabled;
            TitleBeforeTextBox.ReadOnly = this.ReadOnly;
            TitleAfterTextBox.Enabled = this.Enabled;
            TitleAfterTextBox.ReadOnly = this.ReadOnly;

            SexDropDownList.Enabled = this.Enabled;
            SexDropDownList.ReadOnly = this.ReadOnly;

            BirthDateTextBox.Enabled = this.Enabled;
            BirthDateTextBox.ReadOnly = this.ReadOnly;

            // The button that derives birth date and sex from RC is shown only when the panel is
            // enabled and not read-only.
            RCImageButton.Visible = Enabled && !ReadOnly;
        }

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        /// <summary>
        /// Sets the original values that TryUpdateSubject later compares against. A missing
        /// attribute becomes an empty string, or NONE for sex.
        /// </summary>
        public void LoadData()
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
            {
                RCTextBox.OriginalText = ActualSubject.GetAttributeValue("RC") ?? String.Empty;
                SurnameTextBox.OriginalText = ActualSubject.GetAttributeValue("Surname") ?? String.Empty;
                ForenameTextBox.OriginalText = ActualSubject.GetAttributeValue("Forename") ?? String.Empty;
                TitleBeforeTextBox.OriginalText = ActualSubject.GetAttributeValue("TitleBefore") ?? String.Empty;
                TitleAfterTextBox.OriginalText = ActualSubject.GetAttributeValue("TitleAfter") ?? String.Empty;
                SexDropDownList.OriginalSelectedValue = ActualSubject.GetAttributeValue("Sex") ?? "NONE";

                SubjectAttribute birthDateAtt = ActualSubject.GetAttribute("BirthDate");
                // Birth date is stored as yyyy-MM-dd and shown in the current culture's short date
                // pattern. A stored value in any other form makes ParseExact throw
                // FormatException.
                BirthDateTextBox.OriginalText = birthDateAtt != null ? DateTime.ParseExact(birthDateAtt.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("d") : String.Empty;
            }
        }

        public void Validate()
        {
            Page.Validate("SubjectTypePanelLocalFO");
        }

        /// <summary>
        /// isValid is never set to false and messages stays empty, so the result is true; this
        /// method only writes changed fields. Comparisons trim both sides, so adding only spaces
        /// around a stored value writes nothing.
        /// </summary>
        public bool TryUpdateSubject(bool ignoreWarning, out MessageList messages)
        {
            bool isValid = true;
            messages = new MessageList();

            if (isValid)
            {
                bool changed = false;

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

                if (SexDropDownList.SelectedIndex != SexDropDownList.OriginalSelectedIndex)
                {
                    // The first entry, index 0, is written as an empty string instead of its
                    // value.
                    string sex = SexDropDownList.SelectedIndex > 0 ? SexDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Sex"), sex);
                    changed = true;
                }

                if (BirthDateTextBox.Text.Trim() != BirthDateTextBox.OriginalText.Trim())
                {
                    // Parses the date as the current culture writes it, e.g. 20.1.1985 or
                    // 20.01.1985; text that is no date throws FormatException.
                    string birthDate = !String.IsNullOrEmpty(BirthDateTextBox.Text.Trim()) ?
                        DateTime.Parse(BirthDateTextBox.Text.Trim(), CultureInfo.CurrentCulture).ToString("yyyy-MM-dd") : String.Empty;
                    // The date is written back in the yyyy-MM-dd form that LoadData parses, e.g.
                    // 20.1.1985 becomes 1985-01-20. A cleared box writes an empty string.
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("BirthDate"), birthDate);
                    changed = true;
                }

                if (changed)
                {
                    // Takes the originals from ActualSubject again, so a later call compares
                    // against what it then holds.
                    LoadData();
                }
            }
            return isValid;
        }

        /// <summary>
        /// Accepts RC only when it has at least 7 characters and the text parses as a decimal once
        /// the character at index 6 is removed. For example, 850120/1234 becomes 8501201234 and
        /// passes, while 850120 fails on length.
        /// </summary>
        protected void RCCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = false;

            string rc = RCTextBox.Text.Trim();

            if (rc.Length < 7)
                return;

            decimal value;
            if (!decimal.TryParse(rc.Substring(0, 6) + rc.Substring(7), out value))
                return;

            args.IsValid = true;
        }

        /// <summary>
        /// Runs the required, pattern and custom RC validators in that order and stops at the first
        /// one that fails, so no date is derived from text they reject.
        /// </summary>
        protected void RCImageButton_Click(object sender, ImageClickEventArgs e)
        {
            RCRequiredFieldValidator.Validate();
            if (!RCRequiredFieldValidator.IsValid)
                return;

            RCRegularExpressionValidator.Validate();
            if (!RCRegularExpressionValidator.IsValid)
                return;

            RCCustomValidator.Validate();
            if (!RCCustomValidator.IsValid)
                return;

            string rc = RCTextBox.Text.Trim();

            if (rc.Length < 6)
                return;

            int year;
            if (!int.TryParse(rc.Substring(0, 2), out year))
                return;

            int month;
            if (!int.TryParse(rc.Substring(2, 2), out month))
                return;

            int day;
            if (!int.TryParse(rc.Substring(4, 2), out day))
                return;

            // A month above 12 marks F and has 50 taken off. For example, 855120 gives year 85 and
            // month 51, which yields F with month 1, and day 20.
            string sex = "M";
            if (month > 12)
            {
                sex = "F";
                month -= 50;
            }

            // Two-digit years below 20 go to the 2000s and the rest to the 1900s: 85 becomes 1985
            // and 05 becomes 2005.
            if (year < 20)
                year += 2000;
            else
                year += 1900;

            // If the DateTime constructor throws, the catch swallows it and neither control
            // changes. For example, month 30 becomes -20 after the subtraction, and 0231 would be
            // 31 February.
            try
            {
                DateTime date = new DateTime(year, month, day);

                // Written as d.M.yyyy without leading zeros, e.g. 20.1.1985.
                BirthDateTextBox.Text = date.ToString("d.M.yyyy");
                SexDropDownList.SelectedValue = sex;
            }
            catch { }
        }
    }
}
