/*
 * Edits a subject's IC, trade name and country through three inputs. On the first request, with
 * the database connected, OnLoad fills the country list, and LoadData records each attribute's
 * current value as the baseline of its input. TryUpdateSubject writes only the inputs that differ
 * from their baseline and then reloads the baselines. PreRender copies this control's Enabled and
 * ReadOnly onto all three inputs on every request, and the owner must call InitPanel before Load
 * so that ActualSubject can be read.
 */
using Framework;
using Framework.BusinessLogic;
using Framework.Web.UI;
using Framework.Web.UI.WebControls;
using SubjectDirectory.Model;
using MessageList = Framework.MessageList;
using System;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using SubjectDirectory.Base;
using SubjectDirectory.Base.BusinessLogic;

namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectTypePanelForeignPO : UserControl, ISubjectDetailControl
    {
        #region Fields

        /// <summary>
        /// Set by InitPanel; LoadData and TryUpdateSubject read the subject through it via
        /// ActualSubject.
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

        public SubjectTypePanelForeignPO()
        {
            this.Load += new EventHandler(OnLoad);
            this.PreRender += new EventHandler(OnPreRender);
        }

        #endregion Ctor



        #region Events subscribed (SubjectTypePanel_ForeignPO)

        protected void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // LoadData runs only when the setting is not "true", and it checks the same
                // setting again itself.
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {             
                    CountryDropDownList.DataSource = CountryBLC.Instance.GetList(false);
                    CountryDropDownList.DataBind();

                    LoadData();
                }
            }
        }

        protected void OnPreRender(object sender, EventArgs e)
        {
            //Lock
            ICTextBox.Enabled = this.Enabled;
            ICTextBox.ReadOnly = this.ReadOnly;
            TradenameTextBox.Enabled = this.Enabled;
            TradenameTextBox.ReadOnly = this.ReadOnly;
            CountryDropDownList.Enabled = this.Enabled;
            CountryDropDownList.ReadOnly = this.ReadOnly;
        }

        #endregion Events subscribed (SubjectTypePanel_ForeignPO)



        #region ISubjectDetailControl implementation

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        public void LoadData()
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
            {
                // Null becomes the empty string so TryUpdateSubject can trim every baseline; a
                // missing country becomes the selected value "NONE".
                ICTextBox.OriginalText = string.IsNullOrEmpty(ActualSubject.GetAttributeValue("IC")) ? string.Empty : ActualSubject.GetAttributeValue("IC");
                CountryDropDownList.OriginalSelectedValue = ActualSubject.GetAttributeValue("Country") ?? "NONE";
                TradenameTextBox.OriginalText = string.IsNullOrEmpty(ActualSubject.GetAttributeValue("Tradename")) ? string.Empty : ActualSubject.GetAttributeValue("Tradename");
            }
        }

        public void Validate()
        {
            Page.Validate("SubjectTypePanelLocalPO");
        }

        public bool TryUpdateSubject(bool ignoreWarning, out MessageList messages)
        {
            // success never turns false, so the method returns true with an empty message list,
            // and ignoreWarning is not read.
            bool success = true;

            messages = new MessageList();


            if (success)
            {
                bool isRefreshRequired = false;

                // IC
                if (ICTextBox.Text.Trim() != ICTextBox.OriginalText.Trim())
                {
                    // Trimmed text is compared with the trimmed baseline, so whitespace-only edits
                    // write nothing.
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("IC"), ICTextBox.Text.Trim());
                    isRefreshRequired = true;
                }

                // Country
                if (CountryDropDownList.SelectedIndex != CountryDropDownList.OriginalSelectedIndex)
                {
                    // Index 0 counts as no country and is written as an empty string. The change
                    // test compares indices, not values.
                    string newValue = CountryDropDownList.SelectedIndex > 0 ? CountryDropDownList.SelectedValue : "";
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Country"), newValue);
                    isRefreshRequired = true;
                }

                //Tradename
                if (TradenameTextBox.Text.Trim() != TradenameTextBox.OriginalText.Trim())
                {
                    SubjectBLC.Instance.UpdateAttribute(ActualSubject, AttributeBLC.Instance.Get("Tradename"), TradenameTextBox.Text.Trim());
                    isRefreshRequired = true;
                }

                // Reloading makes the written values the new baselines, so repeating the call
                // without edits writes nothing.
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
