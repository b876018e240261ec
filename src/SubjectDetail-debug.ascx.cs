/*
 * Shows one subject's details and edits it through child panels. On every request OnInit loads one
 * panel per subject type into a placeholder and hands this control to each panel and to the fixed
 * child panels. On the first request OnLoad binds the lookup lists and fills the fields, and it
 * needs LoadSubject to have run first. OnPreRender then copies Enabled and ReadOnly onto the
 * children. The subject is held in session, under an id kept in view state. When the
 * "WorkDBDisconnected" setting is "true", loading, validation and saving are skipped and a notice
 * panel is shown instead.
 */
namespace SubjectDirectory.WebUserControl
{
    #region Using Directives
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;
    using System.Reflection;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Framework;
    using Framework.BusinessLogic;
    using log4net;
    using SubjectDirectory.Base.BusinessLogic;
    using SubjectDirectory.Base.BusinessLogic.DataType;
    using SubjectDirectory.Model;

    #endregion

    public partial class SubjectDetail : UserControl, ISubjectDetail
    {
        #region Private Fields

        /// <summary>
        /// Used only by RefreshButton_Click, to record the exceptions it catches and does not
        /// rethrow.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Properties

        /// <summary>
        /// Code of the external system used by LoadSubject when an identifier's source is "LOCAL";
        /// that path checks it with CheckForEmptyString before the lookup.
        /// </summary>
        public string ExternalSystem
        {
            get;
            set;
        }

        /// <summary>
        /// OnPreRender copies this onto the type drop-down and the child panels; when false,
        /// SaveSubject returns false without saving anything.
        /// </summary>
        public bool Enabled
        {
            get;
            set;
        }

        public bool ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// When true, OnPreRender hides the refresh button whatever the subject's state.
        /// </summary>
        public bool DisableRefresh
        {
            get;
            set;
        }

        #endregion

        #region Constructor and Event Handlers

        /// <summary>
        /// The defaults leave the control editable with refresh allowed; the page events are wired
        /// here rather than through auto-wiring.
        /// </summary>
        public SubjectDetail()
        {
            Enabled = true;
            ReadOnly = false;
            DisableRefresh = false;

            Init += new EventHandler(OnInit);
            Load += new EventHandler(OnLoad);
            PreRender += new EventHandler(OnPreRender);
        }

        /// <summary>
        /// Runs on every request, postbacks included, because dynamically loaded controls must
        /// exist again before view state and post data are applied. The path is built from the type
        /// code, so a code "X1" loads "SubjectTypePanel.X1.ascx", and loaded controls that are not
        /// ISubjectDetailControl are discarded.
        /// </summary>
        protected void OnInit(object sender, EventArgs e)
        {
            SubjectTypePanelPlaceHolder.Controls.Clear();
            foreach (SubjectType subjectType in SubjectTypeBLC.Instance.GetList(true))
            {
                Control control = LoadControl("SubjectTypePanel." + subjectType.Code + ".ascx");


                if (control != null && control is ISubjectDetailControl)
                {
                    // The ID must equal the type code, because the SubjectTypePanel property finds
                    // the active panel by that code.
                    control.ID = subjectType.Code;
                    SubjectTypePanelPlaceHolder.Controls.Add(control);
                    ((ISubjectDetailControl)control).InitPanel(this);
                }
            }

            // The fixed child panels get this control as their ISubjectDetail, so they can read
            // ActualSubject through it.
            SubjectIdentifier.InitPanel(this);
            ResidenceAddress.InitPanel(this);
            IdentityDocument.InitPanel(this);
            BeneficialOwner.InitPanel(this);
            SubjectAttribute.InitPanel(this);
            
        }

        protected void OnLoad(object sender, EventArgs e)
        {
            // The lists are bound and the fields filled only on the first request; postbacks keep
            // these values through view state.
            if (!Page.IsPostBack)
            {
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    // Without a subject the fields cannot be filled, so LoadSubject must run
                    // before this Load.
                    if (ActualSubject == null)
                    {
                        throw new NotSupportedException("ActualSubject == null");
                    }

                    // Both lists are bound before LoadData, so that the OriginalSelectedValue set
                    // there has items to match.
                    CountryOfRiskDropDownList.DataSource = CountryBLC.Instance.GetList(false);
                    CountryOfRiskDropDownList.DataBind();

                    CRSStatusDropDownList.DataSource = CreditRiskStatusBLC.Instance.GetList(false);
                    CRSStatusDropDownList.DataBind();

                    LoadData();
                }
            }
        }

        /// <summary>
        /// Hides every type panel, then shows and loads only the one whose ID matches the current
        /// subject's type; if there is no subject, no type or no matching panel, all stay hidden.
        /// </summary>
        private void SetSubjectTypePanel()
        {
            foreach (Control control in SubjectTypePanelPlaceHolder.Controls)
            {
                control.Visible = false;
            }

            if (SubjectTypePanel != null)
            {
                ((Control)SubjectTypePanel).Visible = true;
                SubjectTypePanel.LoadData();
            }
        }

        /// <summary>
        /// Runs after the postback event handlers, so a type change or a save made in this request
        /// is already reflected in what is shown.
        /// </summary>
        private void OnPreRender(object sender, EventArgs e)
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] == "true")
            {
                SubjectTypeDropDownList.Enabled = false;
                WorkDBDisconnectedPanel.Visible = true;
            }
            else
            {
                if (ActualSubject != null && ActualSubject.SubjectType != null)
                {
                    // Set on every request, so a later request can enable the list again.
                    SubjectTypeDropDownList.Enabled = Enabled;
                    SubjectTypeDropDownList.ReadOnly = ReadOnly;
                    // The first item stands for "no type"; it is disabled once a type is set, and
                    // the change handler ignores index 0 anyway, so a type cannot be cleared from
                    // the list.
                    SubjectTypeDropDownList.Items[0].Enabled = false;

                    SubjectDetailPanel.Visible = true;
                    if (SubjectTypePanel != null)
                    {
                        SubjectTypePanel.Enabled = Enabled;
                        SubjectTypePanel.ReadOnly = ReadOnly;
                    }

                    SubjectIdentifier.Enabled = Enabled;
                    SubjectIdentifier.ReadOnly = ReadOnly;

                    ResidenceAddress.Enabled = Enabled;
                    ResidenceAddress.ReadOnly = ReadOnly;

                    IdentityDocument.Enabled = Enabled;
                    IdentityDocument.ReadOnly = ReadOnly;

                    BeneficialOwner.Enabled = Enabled;
                    BeneficialOwner.ReadOnly = ReadOnly;
                }
                else
                {
                    // With no subject or no type, the list is reset to its first entry and the
                    // details and refresh button are hidden.
                    SubjectTypeDropDownList.SelectedIndex = 0;

                    SubjectDetailPanel.Visible = false;
                    RefreshButton.Visible = false;
                }

                // Checked last so that it overrides the visibility set in either branch above.
                if (DisableRefresh)
                {
                    RefreshButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// Called from OnLoad, after a successful save and after a refresh. The child panels reload
        /// first, then the fields of this control are filled from the session-held subject.
        /// </summary>
        public void LoadData()
        {
            SetSubjectTypePanel();

            SubjectIdentifier.LoadData();
            ResidenceAddress.LoadData();
            IdentityDocument.LoadData();
            BeneficialOwner.LoadData();
            SubjectAttribute.LoadData();

            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
            {
                if (ActualSubject != null)
                {
                    // A subject without a type selects the empty value.
                    SubjectTypeDropDownList.SelectedValue = ActualSubject.SubjectType != null ? ActualSubject.SubjectType.Code : String.Empty;

                    NameTextBox.OriginalText = ActualSubject.Name;
                    CodeTextBox.OriginalText = ActualSubject.Code;
                    // Only the exact value "ACTIVE" gives the first text; any other value, null
                    // included, gives the second text in red.
                    StatusTextBox.OriginalText = ActualSubject.Status == "ACTIVE" ? "Aktivní" : "Neaktivní";
                    if (ActualSubject.Status != "ACTIVE") StatusTextBox.ForeColor = Color.Red;
                    StatusDateTextBox.OriginalText = ActualSubject.StatusDate.ToString();

                    // A missing attribute is shown as an empty string rather than left unset.
                    SegmentTextBox.OriginalText = ActualSubject.GetAttributeValue("Segment") ?? String.Empty;
                    SubsegmentTextBox.OriginalText = ActualSubject.GetAttributeValue("Subsegment") ?? String.Empty;
                    RatingModelTextBox.OriginalText = ActualSubject.GetAttributeValue("Rating.RatingModel") ?? String.Empty;
                    ApprovedRatingTextBox.OriginalText = ActualSubject.GetAttributeValue("Rating.ApprovedRating") ?? String.Empty;
                    ApprovalDateTextBox.OriginalText = ActualSubject.GetAttributeValue("Rating.ApprovalDate") ?? String.Empty;
                    CustomerTypeTextBox.OriginalText = ActualSubject.GetAttributeValue("CustomerType") ?? String.Empty;

                    CocunutTextBox.OriginalText = ActualSubject.GetAttributeValue("SubjectIdentifier.TIGER") ?? String.Empty;
                    LEITextBox.OriginalText = ActualSubject.GetAttributeValue("LEI") ?? String.Empty;                    

                    EmailAddressTextBox.OriginalText = ActualSubject.GetAttributeValue("PrefferedCommunication.EmailAddress") ?? String.Empty;
                    LandlineNumberTextBox.OriginalText = ActualSubject.GetAttributeValue("PrefferedCommunication.LandlineNumber") ?? String.Empty;
                    MobileNumberTextBox.OriginalText = ActualSubject.GetAttributeValue("PrefferedCommunication.MobileNumber") ?? String.Empty;
                    FaxNumberTextBox.OriginalText = ActualSubject.GetAttributeValue("PrefferedCommunication.FaxNumber") ?? String.Empty;

                    // For these yes/no attributes, "Y" gives the first text and any other
                    // non-empty value gives the second; an empty or missing value leaves the text
                    // box as it was.
                    if (!String.IsNullOrEmpty(ActualSubject.GetAttributeValue("StockExchangeListedCompany")))
                    {
                        QuotedTextBox.OriginalText = ActualSubject.GetAttributeValue("StockExchangeListedCompany") == "Y" ? "Ano" : "Ne";
                    }

                    if (!String.IsNullOrEmpty(ActualSubject.GetAttributeValue("ContractsRegister")))
                    {
                        ContractsRegisterTextBox.OriginalText = ActualSubject.GetAttributeValue("ContractsRegister") == "Y" ? "Ano" : "Ne";
                    }

                    if (!String.IsNullOrEmpty(ActualSubject.GetAttributeValue("ShadowBankingElement")))
                    {
                        SbeTextBox.OriginalText = ActualSubject.GetAttributeValue("ShadowBankingElement") == "Y" ? "Ano" : "Ne";
                    }

                    PAMTextBox.OriginalText = ActualSubject.GetAttributeValue("PAM") ?? String.Empty;
                    PAMUnitTextBox.OriginalText = ActualSubject.GetAttributeValue("PAMUnit") ?? String.Empty;
                    if (!String.IsNullOrEmpty(ActualSubject.GetAttributeValue("PAM_TORTELIX")))
                    {
                        PAMRBCZTextBox.OriginalText = ActualSubject.GetAttributeValue("PAM_TORTELIX") == "Y" ? "Ano" : "Ne";
                    }

                    if (!String.IsNullOrEmpty(ActualSubject.GetAttributeValue("GAMS")))
                    {
                        GAMSKlientTextBox.OriginalText = ActualSubject.GetAttributeValue("GAMS") == "Y" ? "Ano" : "Ne";
                    }

                    // An empty or missing value selects "NONE".
                    CountryOfRiskDropDownList.OriginalSelectedValue = !String.IsNullOrEmpty(ActualSubject.GetAttributeValue("CountryOfRisk")) ? ActualSubject.GetAttributeValue("CountryOfRisk") : "NONE";
                    CRSStatusDropDownList.OriginalSelectedValue = !String.IsNullOrEmpty(ActualSubject.GetAttributeValue("CreditRiskStatus")) ? ActualSubject.GetAttributeValue("CreditRiskStatus") : "NONE";

                    // Code and name are joined with " - " only when both are non-empty: Code "E12"
                    // with Name "N1" gives "E12 - N1", a null code with Name "N1" gives "N1", and
                    // an empty name gives just the code. A missing employee leaves the text box
                    // unchanged.
                    Employee objPrimaryCareBusiness = ActualSubject.GetAttributeValue<Employee>("PrimaryCare.Business");
                    if (objPrimaryCareBusiness != null)
                    {
                        String textPrimaryCareBusiness = objPrimaryCareBusiness.Code != null ? objPrimaryCareBusiness.Code : String.Empty;
                        if (!String.IsNullOrEmpty(objPrimaryCareBusiness.Name))
                        {
                            if (!String.IsNullOrEmpty(textPrimaryCareBusiness))
                                textPrimaryCareBusiness += " - ";
                            textPrimaryCareBusiness += objPrimaryCareBusiness.Name;
                        }
                        PrimaryCareBusinessTextBox.OriginalText = textPrimaryCareBusiness;
                    }

                    Employee objPrimaryCareRiskAnalyst = ActualSubject.GetAttributeValue<Employee>("PrimaryCare.RiskAnalyst");
                    if (objPrimaryCareRiskAnalyst != null)
                    {
                        String textPrimaryCareRiskAnalyst = objPrimaryCareRiskAnalyst.Code != null ? objPrimaryCareRiskAnalyst.Code : String.Empty;
                        if (!String.IsNullOrEmpty(objPrimaryCareRiskAnalyst.Name))
                        {
                            if (!String.IsNullOrEmpty(textPrimaryCareRiskAnalyst))
                                textPrimaryCareRiskAnalyst += " - ";
                            textPrimaryCareRiskAnalyst += objPrimaryCareRiskAnalyst.Name;
                        }
                        PrimaryCareRiskAnalystTextBox.OriginalText = textPrimaryCareRiskAnalyst;
                    }

                    Employee objPrimaryCareRiskManager = ActualSubject.GetAttributeValue<Employee>("PrimaryCare.RiskManager");
                    if (objPrimaryCareRiskManager != null)
                    {
                        String textPrimaryCareRiskManager = objPrimaryCareRiskManager.Code != null ? objPrimaryCareRiskManager.Code : String.Empty;
                        if (!String.IsNullOrEmpty(objPrimaryCareRiskManager.Name))
                        {
                            if (!String.IsNullOrEmpty(textPrimaryCareRiskManager))
                                textPrimaryCareRiskManager += " - ";
                            textPrimaryCareRiskManager += objPrimaryCareRiskManager.Name;
                        }
                        PrimaryCareRiskManagerTextBox.OriginalText = textPrimaryCareRiskManager;
                    }
                }
            }
        }

        /// <summary>
        /// In disconnected mode nothing is validated; otherwise the check is left to the active
        /// type panel, if there is one.
        /// </summary>
        public void Validate()
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] == "true")
            {
                return;
            }

            if (SubjectTypePanel != null)
                SubjectTypePanel.Validate();
        }

        /// <summary>
        /// Only a real type (index above 0) is applied; it is set on the session-held subject and
        /// the matching panel is shown and loaded at once.
        /// </summary>
        protected void SubjectTypeDropDownList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SubjectTypeDropDownList.SelectedIndex > 0)
            {
                ActualSubject.SubjectType = SubjectTypeBLC.Instance.Get(SubjectTypeDropDownList.SelectedValue);
                SetSubjectTypePanel();
            }
        }
        #endregion

        #region ISubjectDetail Members

        /// <summary>
        /// A null subject is stored under id 0.
        /// </summary>
        public void LoadSubject(Subject subject)
        {
            ActualSubject = subject;
        }

        /// <summary>
        /// Wraps the source and value into an identifier and resolves it through the overload
        /// below.
        /// </summary>
        public void LoadSubject(String source, String identifier)
        {
            var subjectIdentifier = new SubjectIdentifier() { Source = source, Value = identifier };

            LoadSubject(subjectIdentifier);
        }

        /// <summary>
        /// An empty source means Value is the internal numeric id, and Convert.ToInt32 throws on
        /// non-numeric text. "LOCAL" looks the value up as an id in the ExternalSystem named by the
        /// property. Any other source is matched as a subject identifier. In disconnected mode
        /// ActualSubject is left unchanged.
        /// </summary>
        public void LoadSubject(Model.SubjectIdentifier identifier)
        {
            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] == "true")
            {
                return;
            }

            Subject subject = null;

            if (String.IsNullOrEmpty(identifier.Source))
            {
                subject = SubjectBLC.Instance.Get(Convert.ToInt32(identifier.Value));
            }
            else
            {
                switch (identifier.Source)
                {
                    case "LOCAL":
                        ArgumentValidation.CheckForEmptyString(ExternalSystem, "ExternalSystem");
                        SubjectDirectory.Model.ExternalSystem ext = ExternalSystemBLC.Instance.Get(ExternalSystem);
                        subject = SubjectBLC.Instance.GetByExternalIdentifier(ext, identifier.Value);
                        break;
                    default:
                        subject = SubjectBLC.Instance.GetBySubjectIdentifier(identifier, false);
                        break;
                }
            }

            LoadSubject(subject);
        }

        /// <summary>
        /// Calls the framework overload, then copies each message into a model list by matching
        /// severity names; Enum.Parse throws if a name has no model counterpart. A null framework
        /// list yields an empty model list.
        /// </summary>
        public Boolean SaveSubject(Boolean ignoreWarning, out Model.MessageList messages)
        {
            Framework.MessageList frameworkMessages;
            Boolean ret = SaveSubject(ignoreWarning, out frameworkMessages);

            messages = new Model.MessageList();
            if (frameworkMessages != null)
            {
                foreach (Framework.Message message in frameworkMessages)
                {
                    messages.Add((Model.Message.MessageSeverity)Enum.Parse(typeof(Model.Message.MessageSeverity), message.Severity.ToString()), message.Code, message.Text);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true without saving in disconnected mode. It returns false when disabled, when
        /// there is no type panel, or when the panel rejects the update; in those cases messages
        /// may still be null.
        /// </summary>
        public Boolean SaveSubject(Boolean ignoreWarning, out Framework.MessageList messages)
        {
            Boolean ret = false;
            messages = null;

            if (ConfigurationManager.AppSettings["WorkDBDisconnected"] == "true")
            {
                messages = null;
                return true;
            }
            
            if (Enabled)
            {
                if (SubjectTypePanel != null)
                {
                    // The type panel first writes its edits into ActualSubject; only if that
                    // succeeds is the subject saved, with the same message list passed on by ref.
                    if (SubjectTypePanel.TryUpdateSubject(ignoreWarning, out messages))
                    {
                        ret = SubjectBLC.Instance.Save(ActualSubject, ignoreWarning, ref messages);

                        if (ret)
                        {
                            // Reloads so that the fields show the values as saved.
                            LoadData();
                        }
                    }
                }
            }

            return ret;
        }

        #region Session

        /// <summary>
        /// Kept in session so it survives postbacks, under the subject's id that the view state
        /// keeps, so each subject open in the session keeps its own.
        /// </summary>
        public Subject ActualSubject
        {
            // The session key joins the prefix with the id kept in view state: a subject with Id
            // 42 uses "ActualSubject42". Before any set the id is missing, so the key is just
            // "ActualSubject". Two pages with different subjects therefore do not clash, while two
            // pages with the same subject share one object.
            get { return Session["ActualSubject" + ViewState["ActualSubjectId"]] as Subject; }
            set
            {
                ViewState["ActualSubjectId"] = value != null ? value.Id : 0;
                Session["ActualSubject" + ViewState["ActualSubjectId"]] = value;
            }
        }

        /// <summary>
        /// Null when there is no subject, no type, or no control with that code's ID that
        /// implements ISubjectDetailControl.
        /// </summary>
        private ISubjectDetailControl SubjectTypePanel
        {
            get
            {
                ISubjectDetailControl retControl = null;

                if (ActualSubject != null && ActualSubject.SubjectType != null)
                {
                    retControl = SubjectTypePanelPlaceHolder.FindControl(ActualSubject.SubjectType.Code) as ISubjectDetailControl;                    
                }

                return retControl;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Does nothing for a subject without a code. Otherwise it imports the subject by code,
        /// copies the import into a fresh copy of the stored subject, saves it, reads it back into
        /// the session and refills the fields. Exceptions are only logged, so on failure the page
        /// keeps showing the old data.
        /// </summary>
        protected void RefreshButton_Click(object sender, ImageClickEventArgs e)
        {
            if (ActualSubject != null && !String.IsNullOrEmpty(ActualSubject.Code))
            {
                try
                {
                    Subject sbj = SubjectBLC.Instance.Import("SubjectIdentifier.SIEBEL", ActualSubject.Code);

                    if (sbj != null)
                    {
                        Subject actualSbj = SubjectBLC.Instance.Get(ActualSubject.Id);
                        
                        SubjectBLC.Instance.UpdateSubject(actualSbj, sbj);

                        SubjectBLC.Instance.Save(actualSbj);

                        // Replaces the session entry with the copy read back after saving, so
                        // later edits start from the stored state.
                        LoadSubject(SubjectBLC.Instance.Get(actualSbj.Id));
                        LoadData();
                    }                    
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            }
        }
    }
}
