/*
 * Edits a subject's personal attributes on a form: RC, surname, forename, titles, sex, birth date
 * and country. On the first request OnLoad fills the country list, sets the birth-date regex from
 * the "BirthDate" attribute and calls LoadData, which records each attribute's current value as
 * the baseline of its input. TryUpdateSubject later compares every input with its baseline, writes
 * only the changed attributes through SubjectBLC, and reloads the baselines if anything was
 * written. PreRender copies this control's Enabled and ReadOnly onto every input on each request.
 */
using Framework;
using Framework.BusinessLogic;
using Framework.Web.UI;
using SubjectDirectory.Model;
using MessageList = Framework.MessageList;
using System;
using System.Configuration;
using System.Globalization;
using System.Web.UI;
using Framework.Web.UI.WebControls;
using System.Web.UI.WebControls;
using SubjectDirectory.Base;
using SubjectDirectory.Base.BusinessLogic;

namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelForeignFO : UserControl, ISubjectDetailControl
    {
        #region Fields

        /// <summary>
        /// Set by InitPanel; ActualSubject reads the subject through it, so InitPanel must run
        /// before Load.
        /// </summary>
        private ISubjectDetail subjectDetail;

        #endregion



        #region Properties

        /// <summary>
        /// Plain auto-properties that are not kept across requests; the owner sets them before
        /// PreRender copies them to the inputs.
        /// </summary>
        public bool Enabled { get; set; }

        public bool ReadOnly { get; set; }

        #endregion



        #region Properties (convenience)

        private Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        #endregion



        #region Ctor

        public SubjectTypePanelForeignFO()
        {
            this.Load += new EventHandler(OnLoad);
            this.PreRender += new EventHandler(OnPreRender);
        }

        #endregion Ctor



        #region Events subscribed (SubjectTypePanel_ForeignFO)

        protected void OnLoad(object sender, EventArgs e)
        {
            // Baselines are loaded only on the first request; reloading them on a postback would
            // reset them before TryUpdateSubject compares against them.
            if (!Page.IsPostBack)
            {
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    CountryDropDownList.DataSource = CountryBLC.Instance.GetList(false);
                    CountryDropDownList.DataBind();

                    // The birth-date input is checked against the pattern of the regex defined on
                    // the "BirthDate" attribute.
                    BirthDateRegularExpressionValidator.ValidationExpression = AttributeBLC.Instance.Get("BirthDate").ValidatorRegex.ToString();
                }

                // Called outside the setting check, but LoadData tests the same
                // "WorkDBDisconnected" setting itself and does nothing when it is "true".
                LoadData();
            }
        }

        protected void OnPreRender(object sender, EventArgs e)
        {
            //Lock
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
            CountryDropDownList.Enabled = Enabled;
            CountryDropDownList.ReadOnly = ReadOnly;
        }

        #endregion Events subscribed (SubjectTypePanel_ForeignFO)



        #region ISubjectDetailControl implementation

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        public void LoadData()
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
            {
                // Null becomes the empty string, so the trimmed comparisons in TryUpdateSubject
                // work on every baseline.
                RCTextBox.OriginalText = string.IsNullOrEmpty(ActualSubject.GetAttributeValue("RC")) ? string.Empty : ActualSubject.GetAttributeValue("RC");
                // A missing country, and likewise a missing sex, becomes the selected value "NONE"
                // instead of null.
                CountryDropDownList.OriginalSelectedValue = ActualSubject.GetAttributeValue("Country") ?? "NONE";
                SurnameTextBox.OriginalText = string.IsNullOrEmpty(ActualSubject.GetAttributeValue("Surname")) ? string.Empty : ActualSubject.GetAttributeValue("Surname");
                ForenameTextBox.OriginalText = string.IsNullOrEmpty(ActualSubject.GetAttributeValue("Forename")) ? string.Empty : ActualSubject.GetAttributeValue("Forename");
                TitleBeforeTextBox.OriginalText = string.IsNullOrEmpty(ActualSubject.GetAttributeValue("TitleBefore")) ? string.Empty : ActualSubject.GetAttributeValue("TitleBefore");
                TitleAfterTextBox.OriginalText = string.IsNullOrEmpty(ActualSubject.GetAttributeValue("TitleAfter")) ? string.Empty : ActualSubject.GetAttributeValue("TitleAfter");
                SexDropDownList.OriginalSelectedValue = ActualSubject.GetAttributeValue("Sex") ?? "NONE";
                SubjectAttribute birthDate = ActualSubject.GetAttribute("BirthDate");
                // The stored date is in "yyyy-MM-dd" form and is shown as the current culture's
                // short date, so "1980-03-15" shows as "3/15/1980" under en-US. A stored value in
                // any other form makes ParseExact throw.
                BirthDateTextBox.OriginalText = birthDate != null ? DateTime.ParseExact(birthDate.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("d") : string.Empty;
            }
        }

        public void Validate()
        {
            Page.Validate("SubjectTypePanelLocalFO");
        }

        public bool TryUpdateSubject(bool ignoreWarning, out MessageList messages)
        {
            // success is never set to false, so the method returns true with an empty message
            // list, and ignoreWarning is not read.
            bool success = true;

            messages = new MessageList();


            if (success)
            {
                bool isRefreshRequired = false;

                //RC
                if (RCTextBox.Text.Trim() != RCTextBox.OriginalText.Trim())
                {
                    // Trimmed text is compared with the trimmed baseline, so whitespace-only edits
                    // write nothing, and an emptied field is passed as an empty string.
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("RC"), RCTextBox.Text.Trim());
                    isRefreshRequired = true;
                }

                //Country
                if (CountryDropDownList.SelectedIndex != CountryDropDownList.OriginalSelectedIndex)
                {
                    // Index 0 counts as no choice and is written as an empty string. The change
                    // test compares indices, not values.
                    string newValue = CountryDropDownList.SelectedIndex > 0 ? CountryDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Country"), newValue);
                    isRefreshRequired = true;
                }

                //Surname
                if (SurnameTextBox.Text.Trim() != SurnameTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Surname"), SurnameTextBox.Text.Trim());
                    isRefreshRequired = true;
                }

                //Forename
                if (ForenameTextBox.Text.Trim() != ForenameTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Forename"), ForenameTextBox.Text.Trim());
                    isRefreshRequired = true;
                }

                //TitleBefore
                if (TitleBeforeTextBox.Text.Trim() != TitleBeforeTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("TitleBefore"), TitleBeforeTextBox.Text.Trim());
                    isRefreshRequired = true;
                }

                //TitleAfter
                if (TitleAfterTextBox.Text.Trim() != TitleAfterTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("TitleAfter"), TitleAfterTextBox.Text.Trim());
                    isRefreshRequired = true;
                }

                //Sex
                if (SexDropDownList.SelectedIndex != SexDropDownList.OriginalSelectedIndex)
                {
                    string newValue = SexDropDownList.SelectedIndex > 0 ? SexDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Sex"), newValue);
                    isRefreshRequired = true;
                }

                //DateOfBirth
                if (BirthDateTextBox.Text.Trim() != BirthDateTextBox.OriginalText.Trim())
                {
                    // Parsed in the current culture and stored as "yyyy-MM-dd", the reverse of
                    // LoadData: "3/15/1980" under en-US becomes "1980-03-15". Text that does not
                    // parse as a date throws a FormatException.
                    string birthDate = !String.IsNullOrEmpty(BirthDateTextBox.Text.Trim()) ?
                        DateTime.Parse(BirthDateTextBox.Text.Trim(), CultureInfo.CurrentCulture).ToString("yyyy-MM-dd") : String.Empty;
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("BirthDate"), birthDate);
                    isRefreshRequired = true;
                }

                // Reloading makes the written values the new baselines, so a second call without
                // edits writes nothing.
                if (isRefreshRequired)
                {
                    LoadData();
                }
            }

            return success;
        }

        #endregion
    }
}
