/*
 * Lists the persons recorded as beneficial owners of the current subject in a grid. LoadData asks
 * a service for the subject's beneficial-owner relations and maps each one to a
 * BeneficialOwnerDetail with party id, name and identifier. It keeps the list in Session, keyed by
 * subject id. PreRender binds the grid to that list on every request, so postbacks redraw from
 * Session. InitPanel must run before Load, because the subject is read through the stored panel;
 * nothing in the grid is edited or saved.
 */
using cz.belletix.ISRCorporateBase;
using Framework.BusinessLogic;
using NORSATIX.Isor.Common.Services;
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SubjectDirectory.WebUserControl
{
	public partial class SubjectDetailBeneficialOwner : System.Web.UI.UserControl, ISubjectDetailControl
    {
        private ISubjectDetail subjectDetail;

        #region Properties

        #region ISubjectDetailControl members implementation

        public bool Enabled { get; set; }
        public bool ReadOnly { get; set; }

        #endregion

        #endregion

        #region Properties

        private SubjectDirectory.Model.Subject ActualSubject
        {
            get { return subjectDetail.ActualSubject; }
        }

        /// <summary>
        /// Session key of the subject's id, as for the identity documents; the list persists across
        /// postbacks until LoadData runs again.
        /// </summary>
        private List<cz.belletix.ISRCorporateBase.BeneficialOwnerDetail> BeneficialOwnerList
        {
            // Key is "BeneficialOwnerList" plus the subject id, or 0 without a subject, so each
            // subject in the session keeps its own list.
            get { return (List<cz.belletix.ISRCorporateBase.BeneficialOwnerDetail>)Session["BeneficialOwnerList" + (ActualSubject != null ? ActualSubject.Id : 0)]; }
            set { Session["BeneficialOwnerList" + (ActualSubject != null ? ActualSubject.Id : 0)] = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Enabled and ReadOnly are not set here, so they keep their default false unless the host
        /// sets them.
        /// </summary>
        public SubjectDetailBeneficialOwner()
        {
            Load += OnLoad;
            PreRender += OnPreRender;
        }

        #endregion

        #region Event handler

        private void OnLoad(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (ConfigurationManager.AppSettings["WorkDBDisconnected"] != "true")
                {
                    LoadData();
                }
            }
        }

        private void OnPreRender(object sender, EventArgs e)
        {
            this.BeneficialOwnerGrid.DataSource = this.BeneficialOwnerList;
            this.BeneficialOwnerGrid.DataBind();
        }

        #endregion

        #region ISubjectDetailControl implementation

        public void InitPanel(ISubjectDetail subjectDetail)
        {
            this.subjectDetail = subjectDetail;
        }

        public void LoadData()
        {
            // The list is replaced first, so each load starts empty and a repeated call never
            // duplicates rows.
            this.BeneficialOwnerList = new List<BeneficialOwnerDetail>();
            try
            {
                // The call gets a connection from GetConnectionDB, the subject's id and the
                // literal "SD". Any exception it throws, including one from a null subject, lands
                // in the catch below.
                List<PartnerRelation> beneficialOwnerPersons = NORSATIX.Isor.Common.Services.SubjectDirectory.GetBeneficialOwnerPersons(cz.belletix.isor.Frame.Db.GetConnectionDB(), ActualSubject.Id, "SD");
                if (beneficialOwnerPersons.Count > 0)
                {
                    foreach (PartnerRelation subject in beneficialOwnerPersons)
                    {
                        this.BeneficialOwnerList.Add(new BeneficialOwnerDetail { PartyID = subject.PartyId, SubjectName = subject.Name, SubjectIcRc = subject.Ident });
                    }
                }
                else
                {
                    // An empty result still gives the grid one row, whose name is a non-breaking
                    // space. The grid then draws a blank line instead of nothing.
                    this.BeneficialOwnerList.Add(new BeneficialOwnerDetail { SubjectName = "&nbsp;" });
                }
            }
            catch (Exception)
            {
                // Any failure ends in the same blank row, and no message reaches the page.
                this.BeneficialOwnerList.Add(new BeneficialOwnerDetail { SubjectName = "&nbsp;" });
            }
        }

        public void Validate()
        {
        }

        /// <summary>
        /// Read-only panel, so saving always succeeds with no messages.
        /// </summary>
        public bool TryUpdateSubject(bool ignoreWarning, out Framework.MessageList messages)
        {
            messages = new Framework.MessageList();
            return true;
        }

        #endregion

        protected void BeneficialOwnerGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if ((e != null) && (BeneficialOwnerList != null))
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                }
            }
        }
    }
}
