/*
 * Lets a user review bids filtered by business unit, year, status and description, then close or
 * delete them through stored procedures. The four filter lists cascade: each bind or selection
 * change rebinds the next list, and binding descriptions ends in BindBidGrid, which fills the
 * work-area grid and decides which buttons show. Close runs UpdateDelete with UPDATE for every
 * grid row, and the row delete link runs it with DELETE for one row. The delete button removes the
 * whole bid by its description value. The user's role is fetched on each grid bind and row bind,
 * and the grid's DataSet is kept in view state for sorting and export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using DataAccess;

namespace VMT
{
    public partial class Spray_CloseBid : System.Web.UI.Page
    {
        /// <summary>
        /// Stored procedure names and default selections read from application settings.
        /// </summary>
        private string m_SP_SPR_BID_STATUS_UPD_DEL_S = VMT.Properties.Settings.Default.SP_SPR_BID_STATUS_UPD_DEL;
        private string m_SP_SPR_SELECT_BID_DESC_S = VMT.Properties.Settings.Default.SP_SPR_SELECT_BID_DESC;
        private string m_SP_SPR_SELECT_BID_WORKAREA_S = VMT.Properties.Settings.Default.SP_SPR_SELECT_BID_WORKAREA;
        private string m_SP_SPR_BID_HEADER_DEL_ALL_S = VMT.Properties.Settings.Default.SP_SPR_BID_HEADER_DEL_ALL;
        private string m_SP_SPR_SELECT_BID_STATUS_S = VMT.Properties.Settings.Default.SP_SPR_SELECT_BID_STATUS;
        private string m_SELECTED_BID_STATUS = VMT.Properties.Settings.Default.SELECTED_BID_STATUS;
        private string m_SP_SPR_SELECT_YEAR_BU_BC_S = VMT.Properties.Settings.Default.SP_SPR_SELECT_YEAR_BU_BC;
        private string m_SP_SPR_SELECT_BSUNIT_BO_S = VMT.Properties.Settings.Default.SP_SPR_SELECT_BSUNIT_BO;
        //Fetching the current logged user name 
        private string prinorixId = HttpContext.Current.User.Identity.Name.ToUpper();

        /// <summary>
        /// Role string refreshed from DataAccessUtility.GetCurrentUserRoles before each use; "Edit"
        /// shows close and delete, and "View" hides row delete links.
        /// </summary>
        private string userRole = string.Empty;
       


        protected void Page_Load(object sender, EventArgs e)
        {

            // Export writes a file to the response, which an asynchronous partial postback cannot
            // deliver, so its button is registered for a full postback on every request.
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            scriptManager.RegisterPostBackControl(this.btnExportExcel);
            if (!this.Page.IsPostBack)
            {
                // The default business unit is applied after binding; setting SelectedValue to a
                // value absent from the bound items throws, so SELECTED_BUNIT must be one of them.
                this.BindBusinessUnit();
                //Setting selected Business Unit ID
                this.ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                // Years are rebound for the chosen default unit, then the current two-digit year
                // is selected, and that year must also be in the list.
                this.BindYear();
                //Setting current year to default selected year
                this.ddlYear.SelectedValue = (DateTime.Now.Year.ToString()).Substring(DateTime.Now.Year.ToString().Length - 2);
                //Bind Bid Status DropDown
                this.BindBidStatus();
                //Bind Bid Description DropDown 
                this.BindBidDescription();
                //Selecting the corresponding Bid Status 
                if (this.ddlBidStatus.Items.Count > 0)
                {
                    // FindByValue checks the configured status first, so a missing value is
                    // skipped instead of throwing; descriptions are then reloaded for that status.
                    ListItem bidStatusItem = this.ddlBidStatus.Items.FindByValue(m_SELECTED_BID_STATUS);
                    if (bidStatusItem != null)
                    {
                        this.ddlBidStatus.SelectedValue = m_SELECTED_BID_STATUS;
                        this.BindBidDescription();
                    }
                }

            }


        }


        /// <summary>
        /// Unlike the other binders, a failure here shows an alert.
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(
                            m_SP_SPR_SELECT_BSUNIT_BO_S, this.ddlBUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        /// <summary>
        /// This method used to bind drop down list 
        /// </summary>
        private void BindYear()
        {
            // Loads the years available to the selected business unit; a non-numeric unit or a
            // data error is swallowed by the inner catch, and the year list keeps its items.
            try
            {
                int BusinessUnitID = 0;
                try
                {
                    BusinessUnitID = System.Convert.ToInt32(ddlBUnit.SelectedValue);
                    List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                    bindConJobCode.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitID));
                    DataAccessUtility.BindDropdownListWithConditionViaProcedure(this.m_SP_SPR_SELECT_YEAR_BU_BC_S,
                        bindConJobCode, this.ddlYear);
                }
                catch
                {
                }
            }
            catch
            {

            }
            finally
            {
            }
        }

        //Binding Year based on Bunit selection
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinding years lets ddlYear_DataBound refresh statuses and descriptions for the new
            // unit.
            this.BindYear();
        }


        //Binding Bid Desc Based on Year Selection
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Statuses are rebound before descriptions because the description query reads the
            // status selection.
            this.BindBidStatus();
            this.BindBidDescription();
        }


        /// <summary>
        /// Loads bid descriptions filtered by unit, year and status. int.Parse throws on an empty
        /// selection, for example when no statuses exist for the year. The catch then empties the
        /// description list and rebinds the grid, which reads the empty selection as bid ID 0.
        /// </summary>
        private void BindBidDescription()
        {
            try
            {

                List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                bindConJobCode.Add(new OleDbParameter("V_BUNIT", int.Parse(ddlBUnit.SelectedValue.ToString())));
                bindConJobCode.Add(new OleDbParameter("V_YEAR", int.Parse(ddlYear.SelectedValue.ToString())));
                bindConJobCode.Add(new OleDbParameter("V_BID_STATUS", int.Parse(ddlBidStatus.SelectedValue.ToString())));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(this.m_SP_SPR_SELECT_BID_DESC_S,
                    bindConJobCode, this.ddlBidDesc);
            }
            catch
            {
                //No bids of an earlier selection may stay to be closed or deleted
                this.ddlBidDesc.Items.Clear();
                this.BindBidGrid();
            }
        }



        //Binding Bid status based on Year Selection

        private void BindBidStatus()
        {
            // Loads the statuses present for the unit and year; on failure the list keeps its
            // earlier items.
            try
            {
                List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                bindConJobCode.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", int.Parse(ddlBUnit.SelectedValue.ToString())));
                bindConJobCode.Add(new OleDbParameter("V_YEAR_ID", int.Parse(ddlYear.SelectedValue.ToString())));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(this.m_SP_SPR_SELECT_BID_STATUS_S,
                    bindConJobCode, this.ddlBidStatus);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebinds the grid for the selected bid and sets button visibility from its rows, the
        /// selected status and the user's role; any error is caught and leaves the grid and buttons
        /// as they were.
        /// </summary>
        private void BindBidGrid()
        {
            // The role is looked up on every call because userRole is an instance field and does
            // not persist between requests.
            userRole = DataAccessUtility.GetCurrentUserRoles(prinorixId);
            int iBidEventID;
            try
            {

                //Check if Bid Description selected Value is empty 
                if (ddlBidDesc.SelectedValue == "")
                    iBidEventID = 0;
                else
                    iBidEventID = int.Parse(this.ddlBidDesc.SelectedValue.ToString());

                List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                bindConJobCode.Add(new OleDbParameter("V_BID_ID", iBidEventID));
                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPR_SELECT_BID_WORKAREA_S, bindConJobCode, this.gdvBidClose);

                // Keeps the bound DataSet for gdvBidClose_Sorting; the as-cast stores null if the
                // helper left a data source that is not a DataSet.
                this.ViewState["dataTable"] = this.gdvBidClose.DataSource as DataSet;
                this.gdvBidClose.SelectedIndex = -1;

                if (this.gdvBidClose.Rows.Count > 0)
                {
                    btnExportExcel.Visible = true;

                    // Close and delete appear only for status "2" with the "Edit" role, matching
                    // the status check in btnCloseBid_Click.
                    if (ddlBidStatus.SelectedValue.ToString() == "2" && userRole == "Edit")
                    {
                        this.btnCloseBid.Visible = true;
                        this.btnDeleteBid.Visible = true;
                    }
                    else
                    {
                        this.btnCloseBid.Visible = false;
                        this.btnDeleteBid.Visible = false;
                    }
                }
                else
                {
                    btnExportExcel.Visible = false;
                    this.btnCloseBid.Visible = false;
                    this.btnDeleteBid.Visible = false;
                }


            }
            catch
            {
 

            }
        }

        /// <summary>
        /// For each data row, hides its delete link and the header's delete cell when the row's
        /// work status is 3 or the user only has "View"; otherwise both show. The role is looked up
        /// again for every row, and Convert.ToInt32 throws if the hidden status field is empty.
        /// </summary>
        protected void gdvBidClose_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            userRole = DataAccessUtility.GetCurrentUserRoles(prinorixId);
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton lkbDelete = (LinkButton)e.Row.FindControl("lkBtnDelete");
                HiddenField wrkStatusID = (HiddenField)e.Row.FindControl("hdn_WkStsID");

                if (Convert.ToInt32(wrkStatusID.Value) == 3 || userRole == "View")
                {
                    if (this.gdvBidClose.Rows.Count == 0)
                        this.gdvBidClose.Columns[1].Visible = false;
                    lkbDelete.Visible = false;
                    gdvBidClose.HeaderRow.Cells[1].Visible = false;

                }
                else
                {
                    this.gdvBidClose.Columns[1].Visible = true;
                    lkbDelete.Visible = true;
                    gdvBidClose.HeaderRow.Cells[1].Visible = true;
                }
            }
        }


        /*
         *User selection on Bid Description 
         *
         */

        protected void ddlBidDesc_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindBidGrid();
        }

        //check all or uncheck all 
        protected void chkboxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            //Get selected checkbox from header using FindControl() function 
            CheckBox chkBxHeader = (CheckBox)gdvBidClose.HeaderRow.FindControl("cbSelectAll");

            // Copies the header checkbox state to each row's cbSelect box.
            foreach (GridViewRow row in gdvBidClose.Rows)
            {
                CheckBox chkBxItem = (CheckBox)row.FindControl("cbSelect");

                if (chkBxHeader.Checked == true)
                {
                    chkBxItem.Checked = true;
                }
                else
                {
                    chkBxItem.Checked = false;
                }
            }
        }



        /// <summary>
        /// Closes every bid row in the grid, checked or not; nothing is closed unless a description
        /// is selected and the status is "2".
        /// </summary>
        protected void btnCloseBid_Click(object sender, EventArgs e)
        {
            try
            {
                
                if (ddlBidDesc.SelectedValue == "" || ddlBidStatus.SelectedValue != "2")
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Could not able to close the Bid ')", true);
                }
                else
                {
                    //read through the grid view and fetch the relevant data 
                    foreach (GridViewRow row in gdvBidClose.Rows)
                    {

                        // Each row carries its bid and event code IDs in hidden fields; a missing
                        // or non-numeric value throws, and the catch ends the loop with earlier
                        // rows already closed.
                        int V_BID_ID = Convert.ToInt32(((HiddenField)row.FindControl("hdn_BidID")).Value);
                        int V_EVENT_CODE_ID = Convert.ToInt32(((HiddenField)row.FindControl("hdn_EVENT_CODE_ID")).Value);

                        //call the update method and pass the paramters over it 
                        UpdateDelete("UPDATE", V_BID_ID, V_EVENT_CODE_ID);

                    }
                }
            }
            catch
            {

            }
            finally
            {
                
            }


        }

        /// <summary>
        /// Deletes the whole bid selected in ddlBidDesc, sending the description value as
        /// V_EVENT_CODE_ID. A result of 1 counts as success and refreshes the description list and
        /// grid; any other result shows an alert.
        /// </summary>
        protected void btnDeleteBid_Click(object sender, EventArgs e)
        {

            int idel = 0;
            List<OleDbParameter> parDeleteBid = new List<OleDbParameter>();
            try
            {
                if (ddlBidDesc.SelectedValue == "")
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('could not able to delete the Bid ')", true);
                }
                else
                {
                    parDeleteBid.Add(new OleDbParameter("V_EVENT_CODE_ID", int.Parse(ddlBidDesc.SelectedValue)));

                    idel = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(this.m_SP_SPR_BID_HEADER_DEL_ALL_S,
                        parDeleteBid);

                    if (idel == 1)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Bid details deleted successfully')", true);
                        this.BindBidDescription();
                        this.BindBidGrid();
                        
                    }
                    else

                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('could not able to delete the Bid ')", true);



                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Deletes the single row whose link was used, reading its IDs from the hidden fields of
        /// the row at e.RowIndex.
        /// </summary>
        protected void gdvBidClose_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                GridViewRow row = gdvBidClose.Rows[e.RowIndex];
                int V_BID_ID = Convert.ToInt32(((HiddenField)row.FindControl("hdn_BidID")).Value);
                int V_EVENT_CODE_ID = Convert.ToInt32(((HiddenField)row.FindControl("hdn_EVENT_CODE_ID")).Value);

                UpdateDelete("DELETE", V_BID_ID, V_EVENT_CODE_ID);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends one close (UPDATE) or row delete (DELETE) to the status procedure and reacts to
        /// its result code. A result of 1 counts as success; -1 shows a failure such as "could not
        /// able to update"; 2 reports a deletion and rebinds descriptions and grid. Count is local,
        /// so it is at most 1 per call, and in the close loop every successful row triggers its own
        /// alert and rebind.
        /// </summary>
        private void UpdateDelete(string strOperation, int V_BID_ID, int V_EVENT_CODE_ID)
        {
            int iUpdate = 0;

            int Count = 0;
            //to preserved the selected index for further use 
            int bidIndex = this.ddlBidDesc.SelectedIndex;

            try
            {
                List<OleDbParameter> parUpdateBidStatus = new List<OleDbParameter>();
                parUpdateBidStatus.Add(new OleDbParameter("V_OPERATION", strOperation));
                parUpdateBidStatus.Add(new OleDbParameter("V_BID_ID", V_BID_ID));
                parUpdateBidStatus.Add(new OleDbParameter("V_EVENT_CODE_ID", V_EVENT_CODE_ID));
                // The audit user ID is the login name with a fixed domain prefix removed,
                // upper-cased; all four parameters are bound by position.
                parUpdateBidStatus.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));

                iUpdate = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(this.m_SP_SPR_BID_STATUS_UPD_DEL_S,
                    parUpdateBidStatus);

                if (iUpdate == 1)
                    Count += 1;
                else if (iUpdate == -1)
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('could not able to " + strOperation.ToLower() + "')", true);
                else if (iUpdate == 2)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Bid detail deleted successfully')", true);
                    this.BindBidDescription();
                    this.BindBidGrid();
                }

                if (Count > 0 && strOperation == "UPDATE")
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Bid closed successfully')", true);

                    this.BindBidDescription();

                    // Restores the earlier description by position, not by value; if the rebound
                    // list is too short for that index, the assignment throws and the catch skips
                    // the grid rebind.
                    this.ddlBidDesc.SelectedIndex = bidIndex;
                    this.BindBidGrid();
                }
                else if (Count > 0 && strOperation == "DELETE")
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Bid detail deleted successfully')", true);
                    this.BindBidGrid();
                }
            }
            catch
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// A new status changes which bid descriptions match.
        /// </summary>
        protected void ddlBidStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindBidDescription();
        }

        /// <summary>
        /// Rebinding descriptions refreshes the grid for the resulting selection.
        /// </summary>
        protected void ddlBidDesc_DataBound(object sender, EventArgs e)
        {
            this.BindBidGrid();
        }

        /// <summary>
        /// Hands the DataSet saved by BindBidGrid to VDMUtil for sorting; a missing view state
        /// entry or any sort error is ignored.
        /// </summary>
        protected void gdvBidClose_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                VDMUtil.GridviewSorting(this.gdvBidClose, e.SortExpression, (DataSet)this.ViewState["dataTable"]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Export the data grid data into excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            // Builds filter labels from the four lists' selected texts and passes an empty list of
            // columns to hide. An empty list has no SelectedItem, and the resulting exception
            // shows "Export failed".
            try
            {
                Dictionary<string, string> fillters = new Dictionary<string, string>();
                fillters.Add("Business Unit", this.ddlBUnit.SelectedItem.Text);
                fillters.Add("Year", this.ddlYear.SelectedItem.Text);
                fillters.Add("Bid Status", this.ddlBidStatus.SelectedItem.Text);
                fillters.Add("Bid Description", this.ddlBidDesc.SelectedItem.Text);
                List<int> hideColIndex = new List<int>();

                VDMUtil.ExportGridToExcel(this.gdvBidClose, "Bid Maintain", "Bid_Maintain", fillters, hideColIndex);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Export failed')", true);
            }
        }
        /// <summary>
        /// Left empty so that rendering the grid outside the page form during export does not fail
        /// the server-form check.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        /// <summary>
        /// Binding the year list refreshes statuses and then descriptions for its selected year.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            this.BindBidStatus();
            this.BindBidDescription();
       }

        /// <summary>
        /// Binding the unit list rebinds the years, starting the cascade that runs from unit to
        /// grid.
        /// </summary>
        protected void ddlBUnit_DataBound(object sender, EventArgs e)
        {
            this.BindYear();
        }

        /// <summary>
        /// Binding statuses reloads descriptions for the selected status.
        /// </summary>
        protected void ddlBidStatus_DataBound(object sender, EventArgs e)
        {
            this.BindBidDescription();
        }
    }
}
