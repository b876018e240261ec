/*
 * Shows a subject's identity documents read-only in a grid. On the first request, LoadData turns
 * each "IdentityDocument" attribute value of the subject from XML into a Document and stores the
 * list in Session. PreRender binds the grid to that list on every request, so postbacks redraw
 * from Session without reading the subject again. InitPanel must run before Load, because every
 * subject lookup goes through the panel it stores. Rows whose Primary field is true get a
 * highlighted CSS class.
 */
using Framework.BusinessLogic;
using Framework.Common;
using SubjectDirectory.Base.BusinessLogic;
using SubjectDirectory.Base.BusinessLogic.DataType;
using SubjectDirectory.Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SubjectDirectory.WebUserControl
{
    public partial class SubjectAttributeIdentityDocument : System.Web.UI.UserControl, ISubjectDetailControl
    {
        /// <summary>
        /// Set by InitPanel. ActualSubject dereferences it, so nothing here works before that call.
        /// </summary>
        private ISubjectDetail subjectDetail;

        #region Properties

        private Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        /// <summary>
        /// The list lives in Session under the subject's id, so it survives postbacks and each
        /// subject open in the session keeps its own.
        /// </summary>
        private List<Document> IdentityDocumentList
        {
            // For subject 42 the key is "IdentityDocumentList42". With no subject the key ends in
            // 0, so every panel without a subject shares one entry.
            get { return (List<Document>)Session["IdentityDocumentList" + (ActualSubject != null ? ActualSubject.Id : 0)]; }
            set { Session["IdentityDocumentList" + (ActualSubject != null ? ActualSubject.Id : 0)] = value; }
        }

        #region ISubjectDetailControl members implementation

        public bool Enabled { get; set; }
        public bool ReadOnly { get; set; }

        #endregion

        #endregion

        #region Constructor

        public SubjectAttributeIdentityDocument()
        {
            Load += OnLoad;
            PreRender += OnPreRender;

            this.Enabled = true;
            this.ReadOnly = false;
        }

        #endregion

        #region Event handler

        private void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Skipped when the setting is exactly "true". The Session list then stays as it
                // was, and PreRender binds whatever is there.
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    LoadData();
                }
            }
        }

        private void OnPreRender(object sender, EventArgs e)
        {
            this.IdentityDocumentGrid.DataSource = this.IdentityDocumentList;
            this.IdentityDocumentGrid.DataBind();
        }

        #endregion

        #region ISubjectDetailControl implementation

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        public void LoadData()
        {
            // A fresh list replaces any earlier one, so calling LoadData again drops old entries
            // instead of adding duplicates.
            this.IdentityDocumentList = new List<Document>();
            if (ActualSubject != null)
            {
                // Each attribute under this name yields one document. Null means the subject has
                // none, which leaves the list empty.
                IList<SubjectAttribute> attributeList = ActualSubject.Attributes["IdentityDocument"];
                if (attributeList != null)
                {
                    foreach (SubjectAttribute attribute in attributeList)
                    {
                        Document identityDocument = Utils.DeserializeFromXmlString<Document>(attribute.Value);
                        IdentityDocumentList.Add(identityDocument);
                    }
                }
            }
        }

        public void Validate()
        {
        }

        /// <summary>
        /// This panel edits nothing, so saving always succeeds with no messages.
        /// </summary>
        public bool TryUpdateSubject(bool ignoreWarning, out Framework.MessageList messages)
        {
            messages = new Framework.MessageList();
            return true;
        }

        #endregion

        protected void IdentityDocumentGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
			if (e.Row.RowType == DataControlRowType.DataRow)
			{
                // Only primary documents change style. The "_sel" suffix goes on the class the row
                // would have had: for example, "row" becomes "row_sel", and the alternating class
                // gets the same suffix.
                if (Convert.ToBoolean(DataBinder.Eval(e.Row.DataItem, "Primary")))
				{
					if (e.Row.RowState == DataControlRowState.Alternate)
					{
						e.Row.CssClass = this.IdentityDocumentGrid.AlternatingRowStyle.CssClass + "_sel";
					}
					else
					{
						e.Row.CssClass = this.IdentityDocumentGrid.RowStyle.CssClass + "_sel";
					}
				}
			}
        }
    }
}
