/*
 * Drives the tree removal report page, where business unit, year, event code, work area and
 * company dropdowns narrow a grid loaded by stored procedure, and the grid can be exported to
 * Excel. On the first request it looks up the caller's access for the page, redirects role "0" to
 * Default.aspx, then binds the units and preselects the configured unit and the current year. Each
 * bind method reads every selection above it, and the DataBound and SelectedIndexChanged handlers
 * pass each completed bind on to the next level, ending at the grid. The grid's DataSet is cached
 * in ViewState so sorting can reuse it on later postbacks.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data;

namespace VMT
{
    public partial class TreeRemovalView : System.Web.UI.Page
    {
        /// <summary>
        /// Stored procedure names come from application settings, one per dropdown level plus one
        /// for the grid rows, and each bind method hands its name to the shared data access helper.
        /// </summary>
        private string m_SP_TR_SELECT_BU = Properties.Settings.Default.SP_TR_SELECT_BU;
        private string m_SP_TR_SELECT_YEAR = Properties.Settings.Default.SP_TR_SELECT_YEAR;
        private string m_SP_TR_SELECT_EVENTCODE = Properties.Settings.Default.SP_TR_SELECT_EVENTCODE;
        private string m_SP_TR_SELECT_WA = Properties.Settings.Default.SP_TR_SELECT_WA;
        private string m_SP_TR_SELECT_COMPANY = Properties.Settings.Default.SP_TR_SELECT_COMPANY;
        private string m_SP_TR_SELECT_DETAILS = Properties.Settings.Default.SP_TR_SELECT_DETAILS;

        /// <summary>
        /// Holds the access level from the role lookup on first load; only the value "0" is acted
        /// on, by redirecting away.
        /// </summary>
        string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Tree Removal";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering the export button for full postback takes its click out of the
            // asynchronous partial update, so the Excel file written to the response can reach the
            // browser as a download.
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            scriptManager.RegisterPostBackControl(btnExportExcel);

            // Lists are bound only on the first request; on postbacks only the change and
            // DataBound handlers rebind them.
            if (!Page.IsPostBack)
            {
                // In the LOCAL environment the operating system user name identifies the caller,
                // elsewhere the authenticated request identity does, and both are upper-cased
                // before the lookup.
                if (VMT.Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Environment.UserName.ToUpper());
                }
                else
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                }

                // Response.Redirect ends the response here, so a user with role "0" never reaches
                // the binding below.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                BindBusinessUnit();
                // Setting SelectedValue in code raises no SelectedIndexChanged, so the years are
                // bound again on the next line for the configured unit.
                ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                BindYear();
                // Selects the last two characters of the four-digit current year, so the year list
                // is expected to hold two-digit strings; a year ending in 07 selects "07" with its
                // leading zero.
                ddlYear.SelectedValue = DateTime.Now.Year.ToString().Substring(DateTime.Now.Year.ToString().Length - 2);
                // Rebinding the event codes is needed because the year was also set in code; their
                // DataBound handler then carries on to work areas, companies and the grid.
                BindEventCode();
            }
        }
        /// <summary>
        /// To Bind Business Unit
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_TR_SELECT_BU, ddlBUnit);

            }
            catch { }
        }
        /// <summary>
        /// Event : Business unit change event
        /// Procedure: To bind year, event code and work area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new unit changes every level below it, so years, event codes and work areas are
            // all rebound here in top-down order.
            BindYear();
            BindEventCode();
            BindWorkArea();
        }

        /// <summary>
        /// Bind year details on individual year dropdown
        /// </summary>
        private void BindYear()
        {
            try
            {
                int i_BUSINESS_UNIT_ID = 0;
                // An empty or non-numeric unit value makes Convert.ToInt32 throw, and the empty
                // catch then leaves the year list with its earlier items.
                i_BUSINESS_UNIT_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", i_BUSINESS_UNIT_ID));
                }
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_TR_SELECT_YEAR, parameters1, ddlYear);
            }
            catch { }
        }
        /// <summary>
        /// Event : Business Unit Databound
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlBUnit_DataBound(object sender, EventArgs e)
        {
            BindYear();
        }

        /// <summary>
        /// A new year changes which event codes exist; their rebinding then drives the work area,
        /// company and grid levels.
        /// </summary>
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }
        /// <summary>
        /// Bind Event Code details on individual EC dropdown
        /// </summary>
        private void BindEventCode()
        {
            // Event codes depend on both business unit and year; a non-numeric value in either
            // empties the list.
            int i_BUSINESS_UNIT_ID = 0;
            int i_YEAR = 0;
            try
            {
                i_BUSINESS_UNIT_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                i_YEAR = Convert.ToInt32(ddlYear.SelectedValue);

                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", i_BUSINESS_UNIT_ID));
                    parameters1.Add(new OleDbParameter("V_YEAR", i_YEAR));
                }
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_TR_SELECT_EVENTCODE, parameters1, ddlEventCode);
            }
            catch
            {
                // With the list empty its SelectedValue is empty too, so a following work area
                // bind also fails its conversion and clears its own list.
                ddlEventCode.Items.Clear();
            }
        }
        /// <summary>
        /// Event: Year dropdown Databound 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }
        /// <summary>
        ///  Event: Event Code dropdown SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindWorkArea();
        }
        /// <summary>
        /// Event: Event Code dropdown Databound 
        /// Procedure: To bind workarea details based on businessunit,year and event code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindWorkArea();
        }

        /// <summary>
        /// Procedure: To bind workarea details based on businessunit,year and event code
        /// </summary>
        private void BindWorkArea()
        {
            // Work areas need unit, year and event code; if any of them is empty or not numeric
            // the catch empties the list rather than leave work areas for an older choice.
            int i_BUSINESS_UNIT_ID = 0;
            int i_YEAR = 0;
            int i_EVENT_CODE = 0;
            try
            {
                i_BUSINESS_UNIT_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                i_YEAR = Convert.ToInt32(ddlYear.SelectedValue);
                i_EVENT_CODE = Convert.ToInt32(ddlEventCode.SelectedValue);

                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", i_BUSINESS_UNIT_ID));
                    parameters1.Add(new OleDbParameter("V_YEAR", i_YEAR));
                    parameters1.Add(new OleDbParameter("V_EVENT_CODE_ID", i_EVENT_CODE));
                }
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_TR_SELECT_WA, parameters1, ddlWorkArea);
            }
            catch
            {
                ddlWorkArea.Items.Clear();
            }
        }

        /// <summary>
        /// Procedure: To bind company details based on businessunit,year,event code and work area
        /// </summary>
        private void BindCompany()
        {
            // Companies are filtered by all four choices above them; any non-numeric selection
            // empties the list.
            int i_BUSINESS_UNIT_ID = 0;
            int i_YEAR = 0;
            int i_EVENT_CODE = 0;
            int i_WORK_AREA = 0;

            try
            {
                i_BUSINESS_UNIT_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                i_YEAR = Convert.ToInt32(ddlYear.SelectedValue);
                i_EVENT_CODE = Convert.ToInt32(ddlEventCode.SelectedValue);
                i_WORK_AREA = Convert.ToInt32(ddlWorkArea.SelectedValue);

                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", i_BUSINESS_UNIT_ID));
                    parameters1.Add(new OleDbParameter("V_YEAR", i_YEAR));
                    parameters1.Add(new OleDbParameter("V_EVENT_CODE_ID", i_EVENT_CODE));
                    parameters1.Add(new OleDbParameter("V_WORK_AREA_ID", i_WORK_AREA));
                }
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_TR_SELECT_COMPANY, parameters1, ddlCompany);
            }
            catch
            {
                ddlCompany.Items.Clear();
            }
        }

        /// <summary>
        /// Event: WorkArea dropdown SelectedIndexChanged, DataBound 
        /// Procedure: To bind Company details based on businessunit,year,event code and Work Area combination
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindCompany();
        }
        protected void ddlWorkArea_DataBound(object sender, EventArgs e)
        {
            BindCompany();
        }
        /// <summary>
        /// Populates the gridview with details
        /// </summary>
        private void BindTreeRemoval()
        {
            // The grid query takes all five selections; int.Parse throws on an empty or
            // non-numeric value and the grid is then emptied.
            try
            {
                // OLE DB matches parameters by position rather than by name, so the order of these
                // Add calls must follow the procedure's inputs.
                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT", int.Parse(ddlBUnit.SelectedValue)));
                    parameters1.Add(new OleDbParameter("V_YEAR", int.Parse(ddlYear.SelectedValue)));
                    parameters1.Add(new OleDbParameter("V_EVENT_CODE", int.Parse(ddlEventCode.SelectedValue)));
                    parameters1.Add(new OleDbParameter("V_WORK_AREA", int.Parse(ddlWorkArea.SelectedValue)));
                    parameters1.Add(new OleDbParameter("V_COMPANY_ID", int.Parse(ddlCompany.SelectedValue)));
                }
                DataAccess.DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_TR_SELECT_DETAILS, parameters1, gdvBidProcess);
                // The cache lets the Sorting handler reorder the rows on later postbacks; it is
                // null if the helper's DataSource is not a DataSet.
                ViewState["dataTable"] = gdvBidProcess.DataSource as DataSet;
                gdvBidProcess.SelectedIndex = -1;
                // Export is offered only when the query returned at least one row.
                if (gdvBidProcess.Rows.Count > 0)
                    btnExportExcel.Visible = true;
                else
                    btnExportExcel.Visible = false;
            }
            catch
            {
                // On failure the grid is rebound to nothing and the cache and export button are
                // cleared, so sorting and export cannot act on an older result.
                gdvBidProcess.DataSource = null;
                gdvBidProcess.DataBind();
                ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
            }
        }
        /// <summary>
        /// Event Handler for Export to excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // Maps each filter caption to the text shown in its dropdown for the export
                // header; SelectedItem is null on an empty list, and the exception that follows is
                // swallowed, so nothing is exported.
                Dictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                parameterList.Add("Year", ddlYear.SelectedItem.Text);
                parameterList.Add("Event Code", ddlEventCode.SelectedItem.Text);
                parameterList.Add("Work Area", ddlWorkArea.SelectedItem.Text);
                // Column index 4 is handed to the export helper as the one column to disable.
                List<int> columnToDisable = new List<int>() { 4 };
                VDMUtil.ExportGridToExcel(gdvBidProcess, "Tree Removal", "Tree_Removal", parameterList, columnToDisable);
            }
            catch { }
        }

        /// <summary>
        /// Left empty so the base check, which throws when a server control renders outside a form
        /// with runat=server, does not stop the grid from being rendered on its own for export.
        /// </summary>
        public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
        {
        }

        protected void gdvBidProcess_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Sorts the cached DataSet instead of querying again; if the cache is null or the
                // helper throws, the empty catch leaves the grid as it was.
                VDMUtil.GridviewSorting(gdvBidProcess, e.SortExpression, (DataSet)ViewState["dataTable"]);
            }
            catch { }
        }

        protected void ddlCompany_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a company completes the filter, so the grid loads at once without a
            // separate button.
            BindTreeRemoval();
        }
        protected void ddlCompany_DataBound(object sender, EventArgs e)
        {
            // Runs after the company list binds, so a change higher up reaches the grid through
            // this chain.
            BindTreeRemoval();
        }
    }
}
