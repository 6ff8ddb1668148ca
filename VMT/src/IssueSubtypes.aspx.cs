/*
 * Maintains issue sub-types under a chosen issue type. The grid lists only sub-types of the type
 * chosen in ddlIssueTypeId and rebinds whenever that choice changes. Picking a row fills the form
 * straight from the grid cells, not from a detail query, and locks the type list while editing.
 * Insert, update and delete share AddUpdate and one procedure, which answers 1 for success and -1
 * for a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using DataAccess;
using System.Data.SqlClient;

namespace VMT
{
    public partial class IssueSubtypes : System.Web.UI.Page
    {
        private string m_SP_SELECT_INSP_ISSUE_TYPE = VMT.Properties.Settings.Default.SP_SELECT_INSP_ISSUE_TYPE;
        private string m_SP_INSP_ISSUE_SUBTYPE_INS_UPD = VMT.Properties.Settings.Default.SP_INSP_ISSUE_SUBTYPE_INS_UPD;
        private string m_SP_SELECT_INSP_ISSUE_SUB_TYPE = VMT.Properties.Settings.Default.SP_SELECT_INSP_ISSUE_SUB_TYPE;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Issue Sub-Type";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());


                // Role "0" means no access for this page.
                if (userRole == "0")
                {
                    Response.Redirect(@"Default.aspx");
                }

                // The type list must be bound first, because bindGrid filters on its selected
                // value.
                bindIssueType();
                bindGrid();
                
      
                // Create and delete are shown only once a row is selected.
                btn_create.Visible = false;
                btn_delete.Visible = false;
            }

        }
        
        private void bindIssueType()
        {
            try
            {

                // On failure the list stays as it was and an alert is shown.
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SELECT_INSP_ISSUE_TYPE, ddlIssueTypeId);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        private void bindGrid()
        {
            try
            {
                List<OleDbParameter> OleDbparam = new List<OleDbParameter>();
                // A blank selected value makes Convert.ToInt32 throw; the catch below then empties
                // the grid and alerts.
                OleDbparam.Add(new OleDbParameter("V_ISSUE_ID", Convert.ToInt32(ddlIssueTypeId.SelectedValue)));

                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SELECT_INSP_ISSUE_SUB_TYPE, OleDbparam, gdv_list);
                // Clears the old highlight so it cannot point at a different record after the
                // rebind.
                gdv_list.SelectedIndex = -1;
            }
            catch
            {
                gdv_list.DataSource = null;
                gdv_list.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {


            // "Add New" inserts and "Update" updates; any other caption does nothing.
            if (btn_add.Text == "Add New")
            {
                AddUpdate("INSERT");
            }
            else if (btn_add.Text == "Update")
            {
                AddUpdate("UPDATE");
            }



        }
        /// <summary>
        /// Checks the type and then the text, picks the key (0 for INSERT, else hdn_keyid), calls
        /// the procedure and reacts to its result. Deletes pass these same checks.
        /// </summary>
        private void AddUpdate(string strOperation)
        {
            // A selected value of "0" is rejected before anything is sent.
            if (ddlIssueTypeId.SelectedValue == "0")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Please select issue type!')", true);

            }
            else
            {
                // The untrimmed length is checked, so spaces alone pass and are sent trimmed to
                // empty.
                if (txtSubType.Text.Length == 0)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Issue Sub-type could not be blank!')", true);

                }
                else
                {

                    Int32 iKey;
                    if (strOperation == "INSERT")
                    {
                        iKey = 0;
                    }
                    else
                    {
                        // With no row selected hdn_keyid is empty and Int32.Parse throws here,
                        // outside the try block below.
                        iKey = Int32.Parse(hdn_keyid.Value);
                    }
                    // Stays 0 if the call throws, so only the failure alert is shown.
                    Int32 RetValue = 0;
                    try
                    {
                        List<OleDbParameter> OleDbparam = new List<OleDbParameter>();
                        // OleDb binds by position, so this order must match the procedure's
                        // parameters.
                        OleDbparam.Add(new OleDbParameter("V_OPERATION", strOperation));
                        OleDbparam.Add(new OleDbParameter("V_ISSUE_ID", ddlIssueTypeId.SelectedValue));
                        OleDbparam.Add(new OleDbParameter("V_ISSUE_SUBTYPE_ID", iKey));
                        OleDbparam.Add(new OleDbParameter("V_ISSUE_SUBTYPE", txtSubType.Text.Trim()));
                        // The updater is the login name with a fixed domain prefix removed,
                        // upper-cased.
                        OleDbparam.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace(@"PRINORIX\", "").ToUpper()));

                        RetValue = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_INSP_ISSUE_SUBTYPE_INS_UPD, OleDbparam);

                    }
                    catch
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
                    }
                    finally
                    {

                    }

                    // 1 rebinds the grid for the current type and resets the form; -1 reports a
                    // duplicate; other values give no message.
                    if (RetValue == 1)
                    {
                        bindGrid();
                        clearfields();
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
                    }
                    else if (RetValue == -1)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Issue Sub-type already exists')", true);

                    }
                }
            }
        }
        /// <summary>
        /// Returns to insert mode and unlocks the type list; ClearSelection drops the chosen type,
        /// so the list shows its first item.
        /// </summary>
        private void clearfields()
        {
            ddlIssueTypeId.Enabled = true;
            ddlIssueTypeId.ClearSelection();

            btn_create.Visible = false;
            btn_delete.Visible = false;
            hdn_keyid.Value = "";
            btn_add.Text = "Add New";
            txtSubType.Text = "";
        }

        protected void gdv_list_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridViewRow row1 = gdv_list.Rows[e.NewSelectedIndex];
            // Grid layout relied on here: cell 1 is the type id, cell 3 the sub-type text and cell
            // 4 the sub-type key; cells 1 and 4 are hidden in RowCreated.
            hdn_keyid.Value = row1.Cells[4].Text;
            ddlIssueTypeId.SelectedValue = row1.Cells[1].Text;
            // Cell text comes HTML-encoded, so for example "A &amp; B" is decoded back to "A & B"
            // before editing.
            txtSubType.Text = HttpUtility.HtmlDecode(row1.Cells[3].Text);
            
            // Locking the type keeps an update from moving the sub-type to a different type.
            ddlIssueTypeId.Enabled= false;
            btn_add.Text = "Update";
            btn_create.Visible = true;
            btn_delete.Visible = true;

          
        }
        

        protected void btn_reset_Click(object sender, EventArgs e)
        {
            // No key clears the form; with a key only the grid is rebound and its selection
            // cleared, and the form fields keep their current values.
            if (hdn_keyid.Value == "")
            {
                clearfields();
            }
            else
            {
                bindGrid();
            }
        }

        protected void btn_delete_Click(object sender, EventArgs e)
        {
            // Uses the same checks as insert and update, with the key from the selected row.
            AddUpdate("DELETE");
        }

        protected void btn_create_Click(object sender, EventArgs e)
        {
            clearfields();
        }

        protected void gdv_list_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the type id and key columns in every row, header included, while their text
            // stays readable on selection.
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[4].Visible = false;
        }

        protected void ddlIssueTypeId_SelectedIndexChanged(object sender, EventArgs e)
        {       
          
            // Shows only the sub-types of the newly chosen type.
            bindGrid();
           
        }
    }
}
