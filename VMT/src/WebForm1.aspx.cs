using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;
using System.Data.OleDb;
using System.Data;
using VMT;

namespace VMT
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        private string m_SP_FLT_SELECT_BU = Properties.Settings.Default.SP_FLT_SELECT_BU;
        private string m_SP_FLT_SELECT_YEAR_BU = Properties.Settings.Default.SP_FLT_SELECT_YEAR_BU;
        private string m_SP_FLT_SELECT_EVENT_CODE = Properties.Settings.Default.SP_FLT_SELECT_EVENT_CODE;
        private string m_SP_FLT_SELECT_WA_DETAIL = Properties.Settings.Default.SP_FLT_SELECT_WA_DETAIL;
        private string m_SP_FLT_SELECT_WA_STATUS = Properties.Settings.Default.SP_FLT_SELECT_WA_STATUS;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Flight Project Status";

        #region Control Events
       
        protected void Page_Load(object sender, EventArgs e)
        {
           
            //Register the Export Button for using in anywhere
            ScriptManager scrMgr = ScriptManager.GetCurrent(this.Page);
            // Export writes the Excel file straight to the response. That needs a full postback,
            // because an UpdatePanel partial postback cannot carry a file download.
            scrMgr.RegisterPostBackControl(btnExportExcel);

            //Initial Page Load
            if (!Page.IsPostBack)
            {
                //Role based security
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                // Role "0" is redirected away. Any other role gets the same read-only view.
                if (userRole == "0")
                {
                    //If user doesn't have right. Take him to Default.aspx page
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                // Binding the business units can cascade through the DataBound handlers. The year
                // is bound again below so it follows the selected unit.
                BindBusinessUnit();
                BindYear();
                // The year list values are two-digit years. For example, 2024 becomes "24". If the
                // current year is not in the list, the first (newest) year stays selected.
                ddlYear.SelectedIndex = ddlYear.Items.IndexOf(ddlYear.Items.FindByValue(DateTime.Now.Year.ToString().Substring((DateTime.Now.Year.ToString().Length) - 2)));
                // This rebinds the status list for the year that was just selected. Its DataBound
                // handler then loads the event codes and the grid.
                BindWorkAreaStatus();
                
            }
        }

        /// <summary>
        /// binding the Business units in ddlBUnit
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_FLT_SELECT_BU, ddlBUnit);
            }
            catch
            { }
        }

        /// <summary>
        /// binding the Year in ddlYear
        /// </summary>

        private void BindYear()
        {
            try
            {
                List<OleDbParameter> parList = new List<OleDbParameter>();
                parList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddlBUnit.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_FLT_SELECT_YEAR_BU, parList, ddlYear);
            }
            catch
            {
                ddlYear.Items.Clear();
            }
        }

        /// <summary>
        /// binding the Status of work area in  ddlBidStatus
        /// </summary>

        private void BindWorkAreaStatus()
        {
            // If either value does not parse or the query fails, the status list is emptied.
            int businessUnitId = 0, year = 0;
            try
            {
                businessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                year = Convert.ToInt32(ddlYear.SelectedValue);
                List<OleDbParameter> parList = new List<OleDbParameter>();
                parList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitId));
                parList.Add(new OleDbParameter("V_YEAR", year));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_FLT_SELECT_WA_STATUS, parList, ddlBidStatus);
            }
            catch
            {
                ddlBidStatus.Items.Clear();
            }
            
        }

        /// <summary>
        /// When the Bid Status changed event code will be loaded
        /// </summary>
        protected void ddlBidStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// Binding Event Code in ddlEventCode
        /// </summary>
        private void BindEventCode()
        {
            int businessUnitId = 0, year = 0, statusId = 0;
            try
            {
                businessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                year = Convert.ToInt32(ddlYear.SelectedValue);
                statusId = Convert.ToInt32(ddlBidStatus.SelectedValue);
                List<OleDbParameter> parList = new List<OleDbParameter>();
                parList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitId));
                parList.Add(new OleDbParameter("V_YEAR", year));
                parList.Add(new OleDbParameter("V_STATUS", statusId));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_FLT_SELECT_EVENT_CODE, parList, ddlEventCode);
            }
            catch
            {
                // The grid is bound when the event codes are, so it is emptied with them.
                ddlEventCode.Items.Clear();
                gdvWorkArea.DataSource = null;
                gdvWorkArea.DataBind();
                ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
            }
        }
        /// <summary>
        /// Sorting in GridView
        /// </summary>

        protected void gdvWorkArea_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Sorting uses the DataSet saved in ViewState by BindBidGrid, so the grid must have
            // been bound at least once in an earlier request.
            VDMUtil.GridviewSorting(gdvWorkArea, e.SortExpression, (DataSet)ViewState["dataTable"]); 
        }

        /// <summary>
        /// Excel Report Generation on Button Press
        /// </summary>
      
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> headerItems = new Dictionary<string, string>();
            // These header lines go into the Excel file above the grid. SelectedItem is null on an
            // empty list, so every dropdown must hold an item.
            headerItems.Add("Business Unit", ddlBUnit.SelectedItem.Text);
            headerItems.Add("Year", ddlYear.SelectedItem.Text);
            headerItems.Add("Bid Status", ddlBidStatus.SelectedItem.Text);
            headerItems.Add("Event Code", ddlEventCode.SelectedItem.Text);
            VDMUtil.ExportGridToExcel(gdvWorkArea, "Flight Project Status", "Flight Project Status", headerItems, null);
        }

        /// <summary>
        /// Exporting renders the GridView outside the page form. This empty override stops the
        /// runtime check that would throw otherwise.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /* Verifies that the control is rendered */
        }
        /// <summary>
        /// On Selection of Year
        /// </summary>

        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event codes depend on the status, so the status is rebound before them.
            BindWorkAreaStatus();
            BindEventCode();
        }
    /// <summary>
    /// On Selection of Business Unit
    /// </summary>
      
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each level is rebuilt top-down because each bind reads the selection of the level
            // above it.
            BindYear();
            BindWorkAreaStatus();
            BindEventCode();
        }
    /// <summary>
    /// When Work Area Status is loaded
    /// </summary>
        protected void ddlBidStatus_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// When Event Code is loaded
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindBidGrid();
        }

        /// <summary>
        /// If Event Code is changed
        /// </summary>
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindBidGrid();
        }

        /// <summary>
        /// Year control is Loaded
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindWorkAreaStatus();
        }

        /// <summary>
        /// Binding GridView
        /// </summary>
        private void BindBidGrid()
        {
            try
            {
                int _BU = int.Parse(ddlBUnit.SelectedValue.ToString());
                int _Year = int.Parse(ddlYear.SelectedValue.ToString());
                int _Status = int.Parse(ddlBidStatus.SelectedValue.ToString()); ;
                int _Event;

                // An empty event code is sent as 0 rather than failing the parse.
                if (ddlEventCode.SelectedValue.Trim() == "") _Event = 0;
                else _Event = int.Parse(ddlEventCode.SelectedValue.ToString());

                List<OleDbParameter> parList = new List<OleDbParameter>();
                parList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", _BU));
                parList.Add(new OleDbParameter("V_YEAR", _Year));
                parList.Add(new OleDbParameter("V_STATUS", _Status));
                parList.Add(new OleDbParameter("V_EVTCODE", _Event));
                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_FLT_SELECT_WA_DETAIL, parList, gdvWorkArea);

                // The DataSet is kept in ViewState so that sorting can rebind on later postbacks
                // without querying again.
                ViewState["dataTable"] = gdvWorkArea.DataSource as DataSet;

                // The export button is shown only when the grid has rows.
                if (gdvWorkArea.Rows.Count > 0) btnExportExcel.Visible = true;
                else btnExportExcel.Visible = false;
            }
            catch
            {
                gdvWorkArea.DataSource = null;
                gdvWorkArea.DataBind();
                ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
            }
            
        }
        #endregion
    }
        

    
}
