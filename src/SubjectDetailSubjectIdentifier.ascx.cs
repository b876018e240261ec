/*
 * Shows and edits a subject's identifiers, each one an attribute from the "SubjectIdentifier"
 * category, inside a subject detail page. The owner calls InitPanel first, because every access to
 * ActualSubject goes through the stored ISubjectDetail. On the first request the system drop-down
 * is filled, and LoadData copies the subject's identifiers into a list held in session. On
 * postbacks that list is the only source: row deletion and AddButton_Click change it, and
 * PreRender binds the grid to it on each request. RowDataBound then styles each row by whether its
 * entry is new, marked invalid or shown read-only.
 */
using Framework.BusinessLogic;
using Framework.Web.UI;
using SubjectDirectory.Model;
using MessageList = Framework.MessageList;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using SubjectDirectory.Base;
using SubjectDirectory.Base.BusinessLogic;
using Framework;
using Attribute = SubjectDirectory.Model.Attribute;

namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectDetailSubjectIdentifier : System.Web.UI.UserControl, ISubjectDetailControl
    {
        #region Fields

        /// <summary>
        /// Set by InitPanel and null until then, so reading ActualSubject any earlier throws a
        /// NullReferenceException.
        /// </summary>
        private ISubjectDetail subjectDetail;

        #endregion



        #region Properties

        /// <summary>
        /// Plain auto-properties that are not kept across requests, so the owner has to set them on
        /// each request before PreRender reads them.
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

        public SubjectDetailSubjectIdentifier()
        {
            // The handlers are attached in the constructor so that both are in place before the
            // page raises Load and PreRender for this control.
            this.Load += OnLoad;
            this.PreRender += OnPreRender;
        }

        #endregion


        #region Events subscribed

        private void OnLoad(object sender, EventArgs e)
        {
            // Data comes from the business layer only on the first request. On postbacks the grid
            // is fed from the session list, and reloading here would replace that list and drop
            // its pending deletion marks.
            if (!Page.IsPostBack)
            {
                // When the app setting "WorkDBDisconnected" is "true", nothing is bound or loaded,
                // and the session list stays as it was, possibly null, which RowDataBound
                // tolerates.
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    AttributeCategory attributeCategory = AttributeCategoryBLC.Instance.Get("SubjectIdentifier");
                    // Each attribute in the identifier category becomes a drop-down item. The
                    // selected value is later passed to AttributeBLC.Instance.Get to pick both the
                    // validation regex and the attribute to add.
                    SystemDropDownList.DataSource = AttributeBLC.Instance.GetList(attributeCategory, true);
                    SystemDropDownList.DataBind();

                    LoadData();
                }
            }
        }

        private void OnPreRender(object sender, EventArgs e)
        {
            //Lock
            SubjectIdentifierInputTable.Visible = this.Enabled && !this.ReadOnly;

            //Data bind
            SubjectIdentifierGrid.DataSource = SubjectIdentifierList;
            SubjectIdentifierGrid.DataBind();
        }

        #endregion



        #region Services

        private List<SubjectAttribute> SubjectIdentifierList
        {
            // Kept in session so the list survives postbacks, under the subject's id so that each
            // subject open in the session keeps its own.
            get { return (List<SubjectAttribute>)Session["SubjectIdentifierList" + (ActualSubject != null ? ActualSubject.Id : 0)]; }
            // Example: a subject with Id 42 uses the key "SubjectIdentifierList42". With no
            // subject the key ends in 0, so every subject-less view in one session shares a single
            // list.
            set { Session["SubjectIdentifierList" + (ActualSubject != null ? ActualSubject.Id : 0)] = value; }
        }

        #endregion



        #region ISubjectDetailControl implementation

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            // Must run before Load, because OnLoad reads ActualSubject through this reference.
            this.subjectDetail = subjectDetail;
        }

		public void LoadData()
        {
            AttributeCategory attributeCategory = AttributeCategoryBLC.Instance.Get("SubjectIdentifier");

            // Replaces the session list with a fresh copy from the business layer, dropping any
            // deletion marks held in the old list.
            SubjectIdentifierList = new List<SubjectAttribute>(SubjectBLC.Instance.GetSubjectAttributeList(ActualSubject, attributeCategory, true));
        }

		/// <summary>
		/// No checks run here; the identifier input is validated under its own group in
		/// AddButton_Click.
		/// </summary>
		public void Validate()
        {
        }

        public bool TryUpdateSubject(bool ignoreWarning, out MessageList messages)
        {
            // Returns true with an empty message list. Additions are written in AddButton_Click,
            // and deletions only mark entries in the session list.
            messages = new MessageList();
            return true;
        }

        #endregion



        #region Events subscribed (SubjectIdentifierGrid)

        protected void SubjectIdentifierGrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Another handler may already have cancelled the delete; in that case the list is left
            // untouched.
            if (e.Cancel)
                return;

            // A missing list, or a row index past the end of the list, throws instead of marking
            // an entry.
            if (SubjectIdentifierList == null || SubjectIdentifierList.Count <= e.RowIndex)
                throw new NotImplementedException("SubjectIdentifierList == null || SubjectIdentifierList.Count <= e.RowIndex");

            // A stored entry is kept and only marked as invalid, valid until now, and modified.
            // RowDataBound then shows it with the "_del" style and without a delete link.
            SubjectIdentifierList[e.RowIndex].IsValid = false;
            SubjectIdentifierList[e.RowIndex].ValidTo = DateTime.Now;
            SubjectIdentifierList[e.RowIndex].IsModified = true;

            // An entry that was never stored is dropped from the list outright, and every entry
            // after it moves up one index.
            if (!SubjectIdentifierList[e.RowIndex].IsStored)
                SubjectIdentifierList.RemoveAt(e.RowIndex);
        }

        #endregion



        #region Events subscribed (SubjectIdentifierInputTable)

        protected void AddButton_Click(object sender, EventArgs e)
        {
            // Runs the validators of the "SubjectDetailSubjectIdentifier" group, but only the
            // custom validator's result decides whether the identifier is added.
            Page.Validate("SubjectDetailSubjectIdentifier");

            if (!IdentifierCustomValidator.IsValid)
                return;

            //Add
            Attribute attribute = AttributeBLC.Instance.Get(SystemDropDownList.SelectedValue);
            // The trimmed text is added to the subject under the attribute picked in the
            // drop-down.
            SubjectBLC.Instance.AddAttribute(ActualSubject, attribute, IdentifierTextBox.Text.Trim());

            //Refresh
            AttributeCategory attributeCategory = AttributeCategoryBLC.Instance.Get("SubjectIdentifier");
            // Same reload as in LoadData, so the new identifier appears in the grid at PreRender;
            // deletion marks in the old list are replaced along with it.
            SubjectIdentifierList = new List<SubjectAttribute>(SubjectBLC.Instance.GetSubjectAttributeList(ActualSubject, attributeCategory, true));
        }

        protected void IdentifierCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            Attribute attribute = AttributeBLC.Instance.Get(SystemDropDownList.SelectedValue);

            // The selected attribute's own regex decides the format, so each identifier system can
            // have its own rule. The same error text is set as both the validator's message and
            // its tooltip.
            args.IsValid = attribute.ValidatorRegex.IsMatch(args.Value);
            string errorMsg = "Identifikátor není ve správném formátu.";
            IdentifierCustomValidator.ErrorMessage = errorMsg;
            IdentifierCustomValidator.ToolTip = errorMsg;
        }

        #endregion

        protected void SubjectIdentifierGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The list can be null when nothing was loaded, for example with the database
            // disconnected; rows then get no styling.
            if (e != null && SubjectIdentifierList != null)
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    //Some rows are added by the web control itself
                    if (e.Row.RowIndex < SubjectIdentifierList.Count)
                    {
                        // Read-only styling follows the grid's own ReadOnly flag or this control's
                        // Enabled, not this control's ReadOnly property.
                        if (SubjectIdentifierGrid.ReadOnly || !Enabled)
                        {
                            //Skip adding of delete link column
                            e.Row.Cells[2].Text = string.Empty;

                            // A suffix is appended to the style's class: RowStyle.CssClass "row"
                            // gives "row_readonly". RowState is a flags value, so a row in a
                            // combined state such as Alternate plus Edit matches neither case and
                            // keeps its class.
                            switch (e.Row.RowState)
                            {
                                case DataControlRowState.Normal:
                                    e.Row.CssClass = SubjectIdentifierGrid.RowStyle.CssClass + "_readonly";
                                    break;

                                case DataControlRowState.Alternate:
                                    e.Row.CssClass = SubjectIdentifierGrid.AlternatingRowStyle.CssClass + "_readonly";
                                    break;
                            }
                        }
                        else
                        {
                            #region Define background color of TableRow

                            //New SubjectIdentifier
                            if (!SubjectIdentifierList[e.Row.RowIndex].IsStored)
                            {

                                // Entries not yet stored get the "_new" suffix and keep their
                                // delete link, so they can still be removed from the list.
                                switch (e.Row.RowState)
                                {
                                    case DataControlRowState.Normal:
                                        e.Row.CssClass = SubjectIdentifierGrid.RowStyle.CssClass + "_new";
                                        break;

                                    case DataControlRowState.Alternate:
                                        e.Row.CssClass = SubjectIdentifierGrid.AlternatingRowStyle.CssClass + "_new";
                                        break;
                                }
                            }
                            else
                            {
                                //Old rows that should be deleted
                                if (!SubjectIdentifierList[e.Row.RowIndex].IsValid)
                                {
                                    // Stored entries marked invalid by RowDeleting get "_del";
                                    // stored entries that are still valid keep the plain style and
                                    // their delete link.
                                    switch (e.Row.RowState)
                                    {
                                        case DataControlRowState.Normal:
                                            e.Row.CssClass = SubjectIdentifierGrid.RowStyle.CssClass + "_del";
                                            break;

                                        case DataControlRowState.Alternate:
                                            e.Row.CssClass = SubjectIdentifierGrid.AlternatingRowStyle.CssClass + "_del";
                                            break;
                                    }

                                    //Skip adding of delete link column
                                    e.Row.Cells[2].Text = string.Empty;
                                }
                            }
                            #endregion Define background color of TableRow

                        }
                    }
                }
            }
        }
    }
}
