/*
 * Lets a user pick a business unit, event code and work area from three cascading drop-down lists,
 * then view, sort, edit, delete and export the matching work notes in a grid. The first request
 * fills only the business-unit list. Each list's DataBound and SelectedIndexChanged handlers then
 * rebind the next list, so one bind ripples down to the grid. Every query and change goes through
 * stored procedures named in application settings, with parameters read from the current list
 * selections. The grid's data set is kept in ViewState between postbacks so sorting can be handed
 * the last loaded data.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using DataAccess;

namespace VMT
{
    public partial class WorkComments : System.Web.UI.Page
    {
        /// <summary>
        /// Stored procedure names are read from application settings, so pointing at a different
        /// procedure means changing configuration, not this class.
        /// </summary>
        private string m_SP_WC_SEL_EVENT_CODE = Properties.Settings.Default.SP_WC_SEL_EVENT_CODE;
        private string m_SP_WC_SEL_WORK_AREA = Properties.Settings.Default.SP_WC_SEL_WORK_AREA;
        private string m_SP_WC_SEL_WORK_COMMENTS = Properties.Settings.Default.SP_WC_SEL_WORK_COMMENTS;
        private string m_SP_WC_SELECT_BUSINESS_UNIT = Properties.Settings.Default.SP_WC_SELECT_BUSINESS_UNIT;
        private string m_SP_WC_WORKCOMMENTS_UPD_DEL = Properties.Settings.Default.SP_WC_WORKCOMMENTS_UPD_DEL;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Work Notes";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The page or its master must host a ScriptManager, otherwise GetCurrent returns null
            // and this line throws. Registering the export button as a full postback control makes
            // its click skip the partial-page update, which a file download response needs.
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            scriptManager.RegisterPostBackControl(this.btnExportExcel);

            if (!this.Page.IsPostBack)
            {
                // Only the first request binds business units. On postbacks the lists keep their
                // view-state values, and downstream lists are rebuilt only when a selection
                // changes or a parent list rebinds.
                this.BindBusinessUnit();
            }
        }

        private void BindBusinessUnit()
        {
            try
            {
                // A failure here is caught and ignored, so the page still renders with whatever
                // the list holds.
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(this.m_SP_WC_SELECT_BUSINESS_UNIT, this.ddlBUnit);
            }
            catch
            {
            }
        }

        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindEventCode();
        }

        /// <summary>
        /// Fires after the business-unit list binds, so the initial load also fills event codes for
        /// the first unit without any user selection.
        /// </summary>
        protected void ddlBUnit_DataBound(object sender, EventArgs e)
        {
            this.BindEventCode();
        }

        private void BindEventCode()
        {
            int BusinessCode = 0;
            try
            {
                // SelectedValue must parse as an integer. An empty list gives an empty string,
                // Convert.ToInt32 throws a FormatException, and the catch leaves the event-code
                // list as it was.
                BusinessCode = Convert.ToInt32(this.ddlBUnit.SelectedValue);
                List<OleDbParameter> m_Sp_Params = new List<OleDbParameter>();
                m_Sp_Params.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", BusinessCode));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(this.m_SP_WC_SEL_EVENT_CODE, m_Sp_Params, this.ddlEventCode);
            }
            catch
            { 
            }
        }
        
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindWorkArea();
        }

        /// <summary>
        /// Runs when event codes rebind after a business-unit change, which keeps the work-area
        /// list in step with both parent selections.
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            this.BindWorkArea();
        }

        private void BindWorkArea()
        {
            int BusinessCode = 0;
            int EventCode = 0;
            try
            {
                BusinessCode = Convert.ToInt32(this.ddlBUnit.SelectedValue);
                EventCode = Convert.ToInt32(this.ddlEventCode.SelectedValue);
                List<OleDbParameter> m_Sp_Params = new List<OleDbParameter>();
                // OleDb matches parameters by position, so this order must follow the procedure's
                // parameter order. For example, unit 5 and event 12 send V_BUSINESS_UNIT_ID=5 and
                // then V_EVENT_CODE_ID=12.
                m_Sp_Params.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", BusinessCode));
                m_Sp_Params.Add(new OleDbParameter("V_EVENT_CODE_ID", EventCode));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(this.m_SP_WC_SEL_WORK_AREA, m_Sp_Params, this.ddlWorkArea);
            }
            catch
            {
            }
        }

        protected void ddlWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindWorkComments();
        }

        /// <summary>
        /// This is the end of the cascade: once work areas bind, the grid is reloaded for all three
        /// selections.
        /// </summary>
        protected void ddlWorkArea_DataBound(object sender, EventArgs e)
        {
            this.BindWorkComments();
        }

        private void BindWorkComments()
        {
            try
            {
                List<OleDbParameter> m_Sp_Params = new List<OleDbParameter>();
                // int.Parse throws on any empty selection, and the catch then leaves the grid and
                // export button as they were.
                m_Sp_Params.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", int.Parse(this.ddlBUnit.SelectedValue)));
                m_Sp_Params.Add(new OleDbParameter("V_EVENT_CODE_ID", int.Parse(this.ddlEventCode.SelectedValue)));
                m_Sp_Params.Add(new OleDbParameter("V_WORK_AREA_ID", int.Parse(this.ddlWorkArea.SelectedValue)));
                DataAccessUtility.BindGridViewWithConditionViaProcedure(this.m_SP_WC_SEL_WORK_COMMENTS, m_Sp_Params, this.gdvBidProcess);
                // The bound data set is saved under "dataTable" so the sorting handler can reuse
                // it on a later postback. If the data source is not a DataSet, the stored value is
                // null.
                this.ViewState["dataTable"] = this.gdvBidProcess.DataSource as DataSet;
                // Clears any row selection left over from before the rebind.
                this.gdvBidProcess.SelectedIndex = -1;
                // Export is offered only when the grid shows at least one row.
                if (this.gdvBidProcess.Rows.Count > 0)
                    this.btnExportExcel.Visible = true;
                else
                    this.btnExportExcel.Visible = false;
            }
            catch (System.Exception)
            {
            }
        }

        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> headerList = new Dictionary<string, string>();
                headerList.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                headerList.Add("Event Code", ddlEventCode.SelectedItem.Text);
                headerList.Add("Work Area", ddlWorkArea.SelectedItem.Text);
                // Column index 3 is passed as the only column to format as a number in the export.
                List<int> numbericFormatColoumnIndexList = new List<int> { 3 };
                VDMUtil.ExportGridToExcel(this.gdvBidProcess, "Work Notes", "Work Notes", headerList, numbericFormatColoumnIndexList);
            }
            catch
            {
            }
        }

        /// <summary>
        /// An empty override turns off ASP.NET's check that server controls render inside a form
        /// tag. Rendering the grid for export would otherwise trip that check.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        protected void gdvBidProcess_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Sorts against the data set saved by BindWorkComments. Before any grid bind, the
                // ViewState entry is missing and the cast yields null.
                VDMUtil.GridviewSorting(this.gdvBidProcess, e.SortExpression, (DataSet)this.ViewState["dataTable"]);
            }
            catch
            {
            }
        }

        #region Editing 

        protected void gdvBidProcess_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex alone does not redraw the grid; the rebind is what switches the
            // row to its edit template.
            this.gdvBidProcess.EditIndex = e.NewEditIndex;
            this.BindWorkComments();
        }

        protected void gdvBidProcess_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An EditIndex of -1 means no row is in edit mode.
            this.gdvBidProcess.EditIndex = -1;
            this.BindWorkComments();
        }

        protected void gdvBidProcess_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            GridViewRow row = this.gdvBidProcess.Rows[e.RowIndex];
            try
            {
                // The note's key is read from the lbl_WORKCOMMENT_ID label in the row template,
                // not from DataKeys.
                Int32 V_WORKCOMMENTS_ID = Convert.ToInt32(((Label)row.FindControl("lbl_WORKCOMMENT_ID")).Text);

                // Delete sends a null comment text, since only the id is needed.
                this.EditDelete("DELETE", V_WORKCOMMENTS_ID, null);
                this.BindWorkComments();
            }
            catch (System.Exception)
            { 
            }
        }

        protected void gdvBidProcess_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow row = this.gdvBidProcess.Rows[e.RowIndex];
            try
            {
                Int32 V_WORKCOMMENTS_ID = Convert.ToInt32(((Label)row.FindControl("lbl_WORKCOMMENT_ID")).Text);
                // The new text comes from the second control of the fifth cell, so the edit
                // template must keep its TextBox at that position.
                String V_COMMENT_TEXT = ((TextBox)(((DataControlFieldCell)(this.gdvBidProcess.Rows[e.RowIndex].Cells[4])).Controls[1])).Text.ToString();

                // A blank or whitespace-only note is not saved: the text box gets focus and the
                // row stays in edit mode.
                if (V_COMMENT_TEXT.Trim() == "")
                {
                    ((TextBox)(((DataControlFieldCell)(this.gdvBidProcess.Rows[e.RowIndex].Cells[4])).Controls[1])).Focus();
                    return;
                }

                this.EditDelete("UPDATE", V_WORKCOMMENTS_ID, V_COMMENT_TEXT);
                // Leaving edit mode before rebinding shows the updated row in read-only form.
                this.gdvBidProcess.EditIndex = -1;
                this.BindWorkComments();
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Sends one update or delete for a work note through a single stored procedure, choosing
        /// the action with V_OPERATION, and reports success with a browser alert.
        /// </summary>
        private void EditDelete(string strOperation, Int32 V_WORKCOMMENTS_ID, string V_COMMENT_TEXT)
        {
            Int32 finalOutput = 0;

            try
            {
                List<OleDbParameter> m_Sp_Params = new List<OleDbParameter>();

                m_Sp_Params.Add(new OleDbParameter("V_OPERATION", strOperation));
                m_Sp_Params.Add(new OleDbParameter("V_WORKCOMMENT_ID", V_WORKCOMMENTS_ID));
                m_Sp_Params.Add(new OleDbParameter("V_COMMENT_TEXT", V_COMMENT_TEXT));
                // The user id is the login name with a fixed domain prefix removed, then
                // upper-cased; for example, that prefix followed by abc becomes ABC.
                m_Sp_Params.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                finalOutput = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_WC_WORKCOMMENTS_UPD_DEL, m_Sp_Params);
            }
            catch
            {
            }
            finally
            { 
            
            }
            // Only a result of 1 shows a message, for example "delete successful.". If the call
            // throws, finalOutput stays 0 and nothing is shown.
            if (finalOutput == 1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation.ToLower() + " successful.')", true);
            }
            else if (finalOutput == -1)
            {
            }
        }

        protected void gdvBidProcess_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Command buttons can sit in any cell, so every control of every data-row cell is
                // checked.
                foreach (DataControlFieldCell cell in e.Row.Cells)
                {
                    foreach (Control control in cell.Controls)
                    {
                        ImageButton button = control as ImageButton;
                        // Returning false from the client click cancels the postback when the user
                        // declines, so RowDeleting never runs.
                        if (button != null && button.CommandName == "Delete")
                            button.OnClientClick = "if (!confirm('Are you sure you want to delete this Note?')) return false;";
                    }
                }
            }
        }
        #endregion
    }
}
