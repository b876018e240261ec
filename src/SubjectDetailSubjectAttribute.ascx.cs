/*
 * Child panel of the subject detail that lists the subject's attributes in a grid and lets the
 * user add values or mark them deleted. InitPanel must run before Load, because ActualSubject is
 * read through the parent set there. LoadData caches the attribute list in session per subject,
 * and each PreRender binds the grid to that cache. Deletions change the cached list, while
 * additions go to the subject through the business layer and then reload the list. Attributes
 * whose codes are in InvisibleAttributeCode are left out of both the drop-down and the list.
 */
namespace SubjectDirectory.WebUserControl
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Framework;
    using SubjectDirectory.Base.BusinessLogic;
    using SubjectDirectory.Model;
    using Attribute = SubjectDirectory.Model.Attribute;

    #endregion

    public partial class SubjectDetailSubjectAttribute : UserControl, ISubjectDetailControl
    {
        #region Private Fields

        /// <summary>
        /// Set by InitPanel; until then every access to ActualSubject fails with a null reference.
        /// </summary>
        private ISubjectDetail subjectDetail;

        #endregion

        #region Private Properties

        private Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Attribute codes to hide; null shows every attribute.
        /// </summary>
        public List<String> InvisibleAttributeCode { get; set; }

        #endregion

        #region Constructor and Event Handlers

        public SubjectDetailSubjectAttribute()
        {
            Load += new EventHandler(OnLoad);
            PreRender += new EventHandler(OnPreRender);
        }

        /// <summary>
        /// Fills the drop-down and the list only on the first request and only when not
        /// disconnected.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    List<Attribute> visibleAttributeList = new List<Attribute>(AttributeBLC.Instance.GetList(true));

                    AttributeDropDownList.DataSource = visibleAttributeList.FindAll(IsVisibleAttribute);
                    AttributeDropDownList.DataBind();

                    LoadData();
                }
            }
        }

        private Boolean IsVisibleAttribute(Attribute attribute)
        {
            return InvisibleAttributeCode == null || !InvisibleAttributeCode.Contains(attribute.Code);
        }

        /// <summary>
        /// Binding on every request, after the handlers have run, makes additions and deletions
        /// show in the same response.
        /// </summary>
        private void OnPreRender(object sender, EventArgs e)
        {
            SubjectAttributeGrid.DataSource = SubjectAttributeList;
            SubjectAttributeGrid.DataBind();
        }

        #region Session

        /// <summary>
        /// Kept in session under the subject's id, so each subject open in the session keeps its own.
        /// </summary>
        private List<SubjectAttribute> SubjectAttributeList
        {
            // The key carries the subject id, for example "SubjectAttributeList42", or id 0 when
            // there is no subject; it follows the parent's current subject at each access.
            get { return (List<SubjectAttribute>)Session["SubjectAttributeList" + (ActualSubject != null ? ActualSubject.Id : 0)]; }
            
            set { Session["SubjectAttributeList" + (ActualSubject != null ? ActualSubject.Id : 0)] = value; }
        }

        #endregion

        #endregion

        #region ISubjectDetailControl Members

        public Boolean Enabled { get; set; }
        public Boolean ReadOnly { get; set; }

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        /// <summary>
        /// Passes the ids of the visible attributes to the business layer and replaces the cached
        /// list with the result.
        /// </summary>
        public void LoadData()
        {
            List<Attribute> attributeList = new List<Attribute>(AttributeBLC.Instance.GetList(true));

            SubjectAttributeList =
                new List<SubjectAttribute>(SubjectBLC.Instance.GetSubjectAttributeList(ActualSubject, 
                    attributeList.FindAll(IsVisibleAttribute).ConvertAll<Int32> 
                    (delegate(Attribute attribute) 
                        { return attribute.Id; }), true));
        }

        public void Validate()
        {
        }

        /// <summary>
        /// Always succeeds with an empty message list.
        /// </summary>
        public Boolean TryUpdateSubject(Boolean ignoreWarning, out Framework.MessageList messages)
        {
            messages = new Framework.MessageList();
            return true;
        }

        #endregion

        #region Grid Event Handlers

        /// <summary>
        /// Grid row indexes match list indexes because the grid is bound to this list. A stored row
        /// is only flagged invalid with ValidTo set to now, so the grid shows it as deleted; a row
        /// not yet stored is removed outright.
        /// </summary>
        protected void SubjectAttributeGrid_RowDeleting(Object sender, GridViewDeleteEventArgs e)
        {
            if (e.Cancel) return;

            if (SubjectAttributeList == null || SubjectAttributeList.Count <= e.RowIndex)
            {
                throw new NotImplementedException("SubjectAttributeList == null || SubjectAttributeList.Count <= e.RowIndex");
            }
            
            SubjectAttributeList[e.RowIndex].IsValid = false;
            SubjectAttributeList[e.RowIndex].ValidTo = DateTime.Now;

            if (!SubjectAttributeList[e.RowIndex].IsStored)
            {
                SubjectAttributeList.RemoveAt(e.RowIndex);
            }
        }

        /// <summary>
        /// Adds nothing unless the value passes the attribute's format check; the trimmed text is
        /// added to the subject and the list is reloaded.
        /// </summary>
        protected void AddButton_Click(object sender, EventArgs e)
        {
            Page.Validate("SubjectDetailSubjectAttribute");

            if (!ValueCustomValidator.IsValid) return;

            Attribute attribute = AttributeBLC.Instance.Get(AttributeDropDownList.SelectedValue);
            SubjectBLC.Instance.AddAttribute(ActualSubject, attribute, ValueTextBox.Text.Trim());
            LoadData();
        }

        protected void ValueCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            Attribute attribute = AttributeBLC.Instance.Get(AttributeDropDownList.SelectedValue);

            // Tests the selected attribute's pattern against the raw text box value; the error
            // text is set whatever the result.
            args.IsValid = attribute.ValidatorRegex.IsMatch(args.Value);
            String errorMessage = "Hodnota není ve správném formátu.";
            ValueCustomValidator.ErrorMessage = errorMessage;
            ValueCustomValidator.ToolTip = errorMessage;
        }

        /// <summary>
        /// Rows not yet stored get the row style's class plus "_new" (e.g. "row" becomes
        /// "row_new"). Stored but invalid rows get "_del" and have their third cell cleared. Rows
        /// in combined states, such as in edit, match neither case and keep their class.
        /// </summary>
        protected void SubjectAttributeGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e != null && SubjectAttributeList != null)
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    if (e.Row.RowIndex < SubjectAttributeList.Count)
                    {
                        if (!SubjectAttributeList[e.Row.RowIndex].IsStored)
                        {
                            switch (e.Row.RowState)
                            {
                                case DataControlRowState.Normal:
                                    e.Row.CssClass = SubjectAttributeGrid.RowStyle.CssClass + "_new";
                                    break;
                                case DataControlRowState.Alternate:
                                    e.Row.CssClass = SubjectAttributeGrid.AlternatingRowStyle.CssClass + "_new";
                                    break;
                            }
                        }
                        else
                        {
                            if (!SubjectAttributeList[e.Row.RowIndex].IsValid)
                            {
                                switch (e.Row.RowState)
                                {
                                    case DataControlRowState.Normal:
                                        e.Row.CssClass = SubjectAttributeGrid.RowStyle.CssClass + "_del";
                                        break;
                                    case DataControlRowState.Alternate:
                                        e.Row.CssClass = SubjectAttributeGrid.AlternatingRowStyle.CssClass + "_del";
                                        break;
                                }

                                e.Row.Cells[2].Text = String.Empty;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
