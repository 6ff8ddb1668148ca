/*
 * Lists spray events for a chosen business unit, year and event code in a grid, and lets users
 * with a suitable role set a new work status on the rows they check. On the first request
 * Page_Load resolves the user's role and stores it in hdn_role. It then binds the cascading
 * dropdowns in a fixed order (business unit, year, event code), because each bind reads the
 * previous dropdown's selected value, and finally calls BindGrid. BindGrid saves the bound DataSet
 * in ViewState for sorting and sets the visibility of the submit and export buttons from the row
 * count, the role and which row checkboxes are enabled. btnSubmit_Click updates each checked row
 * through a stored procedure, lists the event codes that failed, then rebinds while keeping the
 * current event code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using OfficeOpenXml;
using OfficeOpenXml.Drawing;
using System.Drawing.Imaging;

namespace VMT
{
    public class SprayCloseProject : System.Web.UI.Page
    {
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel2;
        protected DropDownList ddlBUnit;
        protected DropDownList ddlYear;
        protected DropDownList ddlEventCode;
        protected Button btnGo;
        protected HiddenField hdn_role;
        protected GridView gdvCloseProject;
        protected Button btnSubmit;
        protected Button btnExportExcel;

        /// <summary>
        /// Stored procedure names come from application settings; each bind or update below calls
        /// the procedure held in one of these fields.
        /// </summary>
        private string m_SP_SPRPI_VDM_SEL_BU = VMT.Properties.Settings.Default.SP_SPRPI_VDM_SEL_BU;
        private string m_SP_SPRPI_VDM_SEL_YEAR_CC = VMT.Properties.Settings.Default.SP_SPRPI_VDM_SEL_YEAR_CC;
        private string m_SP_SPRPI_VDM_SEL_EC = VMT.Properties.Settings.Default.SP_SPRPI_VDM_SEL_EC;
        private string m_SP_SPRPI_SEL_CLOSED_PROJECT_S = VMT.Properties.Settings.Default.SP_SPRPI_SEL_CLOSED_PROJECT;
        private string m_SP_SPRPI_UPD_STATUS_PJTCLOSE_S = VMT.Properties.Settings.Default.SP_SPRPI_UPD_STATUS_PJTCLOSE;
        /// <summary>
        /// Filled only on the first request; postbacks read the role from hdn_role.Value, because
        /// instance fields do not survive between requests.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// Passed to the role lookup so the access check is made for this page.
        /// </summary>
        private string pageName = "Close Spray Project/Event";

        /// <summary>
        /// Counts enabled row checkboxes inside BindGrid and is set back to 0 at its end, because
        /// BindGrid can run more than once in one request (for example ResertEventcode followed by
        /// BindGrid after a submit).
        /// </summary>
        int cnt = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            ScriptManager ScriptMgr = ScriptManager.GetCurrent(this.Page);
            // The export button must cause a full postback, since a partial UpdatePanel postback
            // cannot deliver the Excel file in the response.
            ScriptMgr.RegisterPostBackControl(btnExportExcel);

            if (!this.Page.IsPostBack)
            {



                // In the LOCAL environment the role is looked up for the account running the
                // process; elsewhere it uses the authenticated web user. Both names are uppercased
                // before the lookup.
                if (VMT.Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                {

                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Environment.UserName.ToUpper());

                }
                else {

                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                }

                // A role of "0" sends the user to Default.aspx; Response.Redirect ends the request
                // by default, so the binds below do not run.
                if (userRole == "0") {

                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                // The role is kept in a hidden field so BindGrid can check it on later postbacks
                // without calling the service again.
                hdn_role.Value = userRole;
                BindBusinessUnit();
                // The default business unit has to be selected before BindYear, which reads
                // ddlBUnit.SelectedValue.
                ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                BindYear();
                BindEventCode();
                BindGrid();
                
            }
        }
        
        //Method to bind Business Unit
        private void BindBusinessUnit()
        {
            // Fills ddlBUnit from a procedure with no parameters; any exception is caught and
            // ignored, so the list keeps whatever items it had.
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPRPI_VDM_SEL_BU, ddlBUnit);
            }
            catch (Exception ex)
            {
            }
        }

        //Method to Bind Year
        private void BindYear()
        {
            try
            {
                int businessUnitId = 0;

                // A selected value that is not a number makes Convert.ToInt32 throw, and the catch
                // then skips rebinding the year list.
                businessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);

                List<OleDbParameter> paramList_com = new List<OleDbParameter>();
                paramList_com.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitId));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRPI_VDM_SEL_YEAR_CC, paramList_com, ddlYear);
               
            }
            catch (Exception ex)
            {
            }
        }

        
        //Method to Bind Event Code
        private void BindEventCode()
        {
            try
            {
                int businessUnitId = 0;
                int year = 0;

                businessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                // Both the business unit and the year must be numeric; if either conversion
                // throws, ddlEventCode keeps its previous items.
                year = Convert.ToInt32(ddlYear.SelectedValue);

                List<OleDbParameter> paramList_com = new List<OleDbParameter>();
                paramList_com.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitId));
                paramList_com.Add(new OleDbParameter("V_YEAR", year));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRPI_VDM_SEL_EC, paramList_com, ddlEventCode);
            }
            catch (Exception ex)
            {
            }
        }


        //this is used to preserve the current state of event code when it is bind again
        //it will be continue from current state
        protected void ResertEventcode()
        {
            // The selected id is captured before rebinding, because BindEventCode replaces the
            // items and resets the selection. A non-numeric selected value throws here and is not
            // caught.
            int i = 0;
            i = Convert.ToInt32(ddlEventCode.SelectedValue);

            BindEventCode();
            // The old selection is restored only if it is still in the new list; for example id 42
            // stays selected when 42 comes back, otherwise the list keeps its default selection.
            if (ddlEventCode.Items.FindByValue(i.ToString()) != null)
            {
                ddlEventCode.SelectedValue = i.ToString();
            }

        }

        //Method to Bind Grid
        private void BindGrid()
        {
            // Index 0 in either dropdown counts as no selection: the grid is emptied and both
            // buttons are hidden.
            if (ddlYear.SelectedIndex == 0 || ddlEventCode.SelectedIndex == 0)
            {
                
                gdvCloseProject.DataSource = null;
                gdvCloseProject.DataBind();
                btnExportExcel.Visible = false;
                btnSubmit.Visible = false;
            }

            else
            {
                try
                {
                    int BusinessUnitID = 0;
                    int year = 0;
                    int eventcodeid = 0;
                    BusinessUnitID = Convert.ToInt32(ddlBUnit.SelectedValue);
                    year = Convert.ToInt32(ddlYear.SelectedValue);
                    eventcodeid = Convert.ToInt32(ddlEventCode.SelectedValue);

                    List<OleDbParameter> paramList_com = new List<OleDbParameter>();
                    paramList_com.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitID));
                    paramList_com.Add(new OleDbParameter("V_YEAR", year));
                    paramList_com.Add(new OleDbParameter("V_EVENT_CODE_ID", eventcodeid));
                    DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPRPI_SEL_CLOSED_PROJECT_S, paramList_com, gdvCloseProject);

                    // The bound DataSet is kept in ViewState so gdvCloseProject_Sorting can
                    // re-sort without another query; the as cast stores null if the data source is
                    // not a DataSet.
                    ViewState["dataTable"] = gdvCloseProject.DataSource as DataSet;

                    
                    gdvCloseProject.SelectedIndex = -1;
                }
                catch (Exception ex)
                {
                    // On any load failure the grid and its saved data are cleared before the user
                    // is alerted.
                    gdvCloseProject.DataSource = null;
                    gdvCloseProject.DataBind();
                    ViewState["dataTable"] = null;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
                }


            }

            // Export is offered only when the grid has rows.
            if (gdvCloseProject.Rows.Count > 0)
            {
                gdvCloseProject.SelectedIndex = -1;
                btnExportExcel.Visible = true;
            }
            else {
                btnExportExcel.Visible = false;
            }

            // Roles "2" and "3" show submit when there are rows, "1" hides it and "0" redirects.
            // With no rows and another role the earlier setting stands; the checkbox count below
            // decides the final state in every case that does not redirect.
            if (gdvCloseProject.Rows.Count > 0 && hdn_role.Value == "2") {

                btnSubmit.Visible = true;
            }
            else if (gdvCloseProject.Rows.Count > 0 && hdn_role.Value == "3")
            {
                btnSubmit.Visible = true;
            }
            else if (gdvCloseProject.Rows.Count > 0 && hdn_role.Value == "1")
            {
                btnSubmit.Visible = false;
            }
            else if (hdn_role.Value == "0") {
                Response.Redirect("Default.aspx");
            }


            //to make submit invisible row is blank or all the parent are locked
            //using checkbox enabled property

            foreach (GridViewRow row in gdvCloseProject.Rows)
            {
                // Rows whose cbSelect checkbox is disabled cannot be submitted, so only enabled
                // checkboxes are counted.
                if (((CheckBox)row.FindControl("cbSelect")).Enabled == true)
                {
                    cnt = cnt + 1;
                }
            }

            // If no row can be selected, submit is hidden for every role; for example five rows
            // with all checkboxes disabled give cnt 0 and no button even for role "2".
            if (cnt < 1)
            {
                btnSubmit.Visible = false;
                cnt = 0;
            }
            else
            {
                // Otherwise submit is shown only for roles "2" and "3".
                btnSubmit.Visible = hdn_role.Value == "2" || hdn_role.Value == "3";
                cnt = 0;
            }

        }

        //Event to handle change of Business Unit dropdown
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the year list is rebound here; ddlYear_DataBound, when it fires for the rebound
            // list, refreshes the event codes and the grid.
            BindYear();
        }

        //Event to handle change of Year dropdown
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
            BindGrid();
        }

        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            // After the year list gets new items, the event codes and grid are rebound so they do
            // not keep data from the old year.
            BindEventCode();
            BindGrid();
        }


        //Event to handle change of Event Code dropdown
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindGrid();
        }

        //Event to handle Go button
        protected void btnGo_Click(object sender, EventArgs e)
        {
            BindGrid();

        }

        //Event to handle Submit button
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            
                string data = string.Empty;
                int result = 0;
                // Every checked row is sent with this same work status id.
                int statusid = 7;
                int eventCodeId;
                string eventcode;

                foreach (GridViewRow row in gdvCloseProject.Rows)
                {
                    
                    // Only checked rows are updated; the event code text is kept for the failure
                    // message and the id is passed to the procedure.
                    if (((CheckBox)row.FindControl("cbSelect")).Checked == true)
                    {
                        eventcode = ((Label)row.FindControl("lbl_event_code")).Text;
                        eventCodeId = Convert.ToInt32(((Label)row.FindControl("lbl_event_code_id")).Text);

                        List<OleDbParameter> paramList_com = new List<OleDbParameter>();
                        paramList_com.Add(new OleDbParameter("V_EVENT_CODE_ID", eventCodeId));
                        paramList_com.Add(new OleDbParameter("V_WORK_STATUS_ID", statusid));
                        // The user name is sent with a fixed domain prefix removed and uppercased.
                        paramList_com.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                    result = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPRPI_UPD_STATUS_PJTCLOSE_S, paramList_com);

                        // A result of 2 counts as a failed update, and the code is appended with a
                        // leading comma.
                        if (result == 2)
                        {
                            data = data + "," + eventcode;
                        }


                    }

                }
                if (data != "")
                {
                    // Removes the leading comma, so ",A1,B2" becomes "A1,B2" for the alert.
                    data = data.Substring(1, data.Length - 1);

                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('The following event code could not be updated:" + data + "')", true);

                }
                else {

                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update successful')", true);

                }


                 // ResertEventcode runs first so BindGrid queries with the event code that was
                 // selected before the update.
                 ResertEventcode();
                  BindGrid();

              }



        //Event to handle ExportExcel button
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                //Title for Grid
                Dictionary<string, string> gridHeader = new Dictionary<string, string>();
                // SelectedItem is null when a list has no selection; the resulting exception is
                // caught and no file is produced.
                gridHeader.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                gridHeader.Add("Year", ddlYear.SelectedItem.Text);
                gridHeader.Add("Event Code", ddlEventCode.SelectedItem.Text);


                // The grid is exported with the three current selections passed as header entries.
                VDMUtil.ExportGridToExcel(gdvCloseProject, "Close Project", "Close_Project",gridHeader,null);

            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// The empty override keeps the page from throwing when the grid is rendered outside the
        /// server form during export.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /* Confirms that an HtmlForm control is rendered for the specified ASP.NET
            server control at run time. */
        }

        protected void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox allCheckBox;
            // The header checkbox state is copied to every row checkbox.
            allCheckBox = (CheckBox)gdvCloseProject.HeaderRow.FindControl("cbSelectAll");
            foreach (GridViewRow gridRow in gdvCloseProject.Rows)
            {
                CheckBox gridCheckBox = (CheckBox)gridRow.FindControl("cbSelect");
                // Disabled row checkboxes are left unchanged, so rows that cannot be submitted
                // never become checked.
                if (gridCheckBox.Enabled == true)
                {
                    if (allCheckBox.Checked == true)
                    {
                        gridCheckBox.Checked = true;
                    }
                    else
                    {
                        gridCheckBox.Checked = false;
                    }
                }
            }

        }

        //To sort the Gridview
        protected void gdvCloseProject_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Sorting uses the DataSet saved by BindGrid; if ViewState holds null, the
                // resulting exception is caught and the grid stays as it is.
                VDMUtil.GridviewSorting(gdvCloseProject, e.SortExpression, (DataSet)ViewState["dataTable"]);
            }
            catch (Exception ex)
            {
            }
        }

    }
}
