/*
 * Opens one subject by the SubjectId query value and saves it through the embedded SubjectDetail
 * control. Save failures are reported by adding validators that are always invalid, each carrying
 * one message, so they show in the page's validation summary. Warnings also reveal a checkbox that
 * lets the next save ignore them.
 */
using Framework;
using Framework.BusinessLogic;
using SubjectDirectory.Base.BusinessLogic;
using SubjectDirectory.Model;
using MessageList = SubjectDirectory.Model.MessageList;
using Message = SubjectDirectory.Model.Message;
using System;
using System.Configuration;
using System.Web.UI;

namespace Web
{
    public partial class DisplaySubjectDetail : System.Web.UI.Page
    {
        public DisplaySubjectDetail()
        {
            Load += OnLoad;
        }

        protected void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Without SubjectId nothing is loaded. A non-numeric value makes Convert.ToInt32
                // throw a FormatException.
                string subjectIdString = Request.QueryString["SubjectId"];
                if (!string.IsNullOrEmpty(subjectIdString))
                {
                    if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                    {
                        Subject subject = SubjectBLC.Instance.Get(Convert.ToInt32(subjectIdString));
                        // An unknown id loads an empty Subject instead of failing.
                        if (subject == null)
                            subject = new Subject();
                        this.SubjectDetail.LoadSubject(subject);
                    }
                }
            }
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            this.SubjectDetail.Validate();
            // Validators run first, and any failure stops the save before anything is written.
            if (!this.Page.IsValid)
                return;

            MessageList messages;
            bool result = this.SubjectDetail.SaveSubject(this.IgnoreWarningCheckBox.Checked, out messages);

            if (!result)
            {
                if (messages != null)
                {
                    // Errors go in unchanged and warnings get a "[warning] " prefix, so the
                    // summary tells them apart.
                    foreach (Message message in messages.Errors())
                        this.Page.Validators.Add(new DummyValidator(message.Text));

                    bool hasWarning = false;
                    foreach (Message message in messages.Warnings())
                    {
                        this.Page.Validators.Add(new DummyValidator("[warning] " + message.Text));
                        hasWarning = true;
                    }
                    // Only warnings reveal the checkbox. Ticking it and saving again passes
                    // ignoreWarning as true to the panels.
                    if (hasWarning)
                        this.IgnoreWarningCheckBox.Visible = true;
                }
            }
        }

        /// <summary>
        /// Always reports invalid and keeps its message, so adding one marks the page invalid and
        /// shows the text in the validation summary. Validate does nothing, and setting IsValid is
        /// ignored.
        /// </summary>
        internal class DummyValidator : IValidator
        {
            public string ErrorMessage { get; set; }

            public DummyValidator(string message)
            {
                this.ErrorMessage = message;
            }

            #region Validator members implementation

            public bool IsValid
            {
                get
                {
                    return false;
                }
                set
                {
                }
            }

            public void Validate()
            {
            }

            #endregion
        }
    }
}
