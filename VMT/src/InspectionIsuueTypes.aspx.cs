/*
 * Maintains inspection issue types, each tied to an issue group and subgroup. On first load it
 * asks the user-role web service for access, sends role "0" back to Default.aspx, then fills the
 * grid, the group list and the subgroup list filtered by the chosen group. Picking a grid row
 * stores its key in hdn_keyid, turns btn_add into "Update" and loads the record; the caption of
 * btn_add is the page's mode flag. Insert, update and delete all go through AddUpdate to one
 * procedure, which answers 1 for success and -1 for a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using DataAccess;
using System.Data.SqlClient;


namespace VMT
{
   public partial class InspectionIsuueTypes : System.Web.UI.Page
    {
        /// <summary>
        /// Procedure names come from application settings and are passed as-is to
        /// DataAccessUtility.
        /// </summary>
        private string m_SP_IST_SEL_ISSUE_TYPES = VMT.Properties.Settings.Default.SP_IST_SEL_ISSUE_TYPES;
        private string m_SP_IST_ISSUE_TYPE_INS_UPD = VMT.Properties.Settings.Default.SP_IST_ISSUE_TYPE_INS_UPD;
        private string m_SP_IST_ISSUE_TYPE_DETAIL = VMT.Properties.Settings.Default.SP_IST_ISSUE_TYPE_DETAIL;
        private string m_SP_IST_SEL_ISSUE_GROUP = VMT.Properties.Settings.Default.SP_IST_SEL_ISSUE_GROUP;
        private string m_SP_IST_SEL_ISSUE_SUBGROUP = VMT.Properties.Settings.Default.SP_IST_SEL_ISSUE_SUBGROUP;
        /// <summary>
        /// Filled only on the first load and not stored anywhere, so it is empty again on every
        /// postback.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Inspection Issue Types";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The role is looked up for this page's title and the upper-cased login name; "0"
                // means no access.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());


                if (userRole == "0")
                {
                    Response.Redirect(@"Default.aspx");
                }

                // Groups must be bound before subgroups, because the subgroup query filters on
                // ddlIssueGroup.SelectedValue.
                BindGrid();
                BindIssueGroup();
                BindIssueSubGroup();
                // Create and delete stay hidden until a row is selected and the page is in update
                // mode.
                btn_create.Visible = false;
                btn_delete.Visible = false;
            }

        }
        private void BindIssueGroup()
        {
            try
            {
                // On failure the list is left as it was and only an alert is shown.
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_IST_SEL_ISSUE_GROUP, ddlIssueGroup);
            }
            catch 
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        private void BindIssueSubGroup()
        {
            try
            {
                
                List<OleDbParameter> OleDbparam = new List<OleDbParameter>();
                // Filters subgroups by the group selected at this moment, so this must run again
                // whenever the group changes.
                OleDbparam.Add(new OleDbParameter("V_issue_group", ddlIssueGroup.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_IST_SEL_ISSUE_SUBGROUP, OleDbparam, ddlIssueSubGroup);
            }
            catch
            {
                // Clearing the list keeps subgroups from another group from staying selectable
                // after a failed load.
                ddlIssueSubGroup.Items.Clear();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        protected void ddlIssueGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the subgroup list in step with the newly chosen group.
            BindIssueSubGroup();
        }
        protected void ddlIssueGroup_DataBound(object sender, EventArgs e)
        {
            // Refilters subgroups whenever the group list is rebound, since its selection may have
            // changed.
            BindIssueSubGroup();
        }

        private void BindGrid()
        {
            try
            {
                DataAccessUtility.BindGridViewViaProcedure(m_SP_IST_SEL_ISSUE_TYPES, gdv_list);
                // Clears any old highlight so the selected row never points at a different record
                // after the rebind.
                gdv_list.SelectedIndex = -1;
            }
            catch
            {
                // A null source followed by DataBind empties the grid instead of showing stale
                // rows.
                gdv_list.DataSource = null;
                gdv_list.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {


            // The button caption decides the operation: "Add New" inserts and "Update" updates;
            // any other caption does nothing.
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
        /// Validates the text, picks the key (0 for INSERT, else hdn_keyid), sends the operation
        /// with all fields, then acts on the result. DELETE also comes here, so deleting needs a
        /// non-empty issue type too. Example: after selecting row 42, hdn_keyid is "42" and UPDATE
        /// sends V_IST_ISSUE_ID 42.
        /// </summary>
        private void AddUpdate(string strOperation)
        {
            // The check uses the untrimmed text, so a value of spaces passes here and is sent as
            // an empty string after Trim.
            if (txtIssueType.Text.Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Issue type could not be blank!')", true);
                txtIssueType.Focus();
            }
            else
            {

                Int32 iIssueId;
                if (strOperation == "INSERT")
                {
                    iIssueId = 0;
                }
                else
                {
                    // UPDATE and DELETE need a row selected first; an empty or non-numeric key
                    // makes Int32.Parse throw here, before the try block below.
                    iIssueId = Int32.Parse(hdn_keyid.Value);
                }
                // Stays 0 when the call throws, so after the failure alert neither result branch
                // below runs.
                Int32 RetValue = 0;
                try
                {
                    List<OleDbParameter> OleDbparam = new List<OleDbParameter>();                    
                    // OleDb binds parameters by position, so this order must match the procedure's
                    // parameter order.
                    OleDbparam.Add(new OleDbParameter("V_OPERATION", strOperation));
                    OleDbparam.Add(new OleDbParameter("V_IST_ISSUE_ID",iIssueId));
                    OleDbparam.Add(new OleDbParameter("V_IST_ISSUE_TYPE", txtIssueType.Text.Trim()));
                    OleDbparam.Add(new OleDbParameter("V_IST_ISSUE_GROUP", ddlIssueGroup.SelectedValue));
                    OleDbparam.Add(new OleDbParameter("V_IST_ISSUE_SUBGROUP", ddlIssueSubGroup.SelectedValue));
                    // The login name is recorded as the last updater, with a fixed domain prefix
                    // removed and upper-cased.
                    OleDbparam.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace(@"PRINORIX\", "").ToUpper()));

                    RetValue = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_IST_ISSUE_TYPE_INS_UPD, OleDbparam);

                }
                catch
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
                }
                finally
                {

                }

                // 1 means success and -1 a duplicate; any other value gives no message and leaves
                // the form in its current mode.
                if (RetValue == 1)
                {
                    BindGrid();
                    clearfields();
                    // clearfields leaves the group as it is, so this rebinds subgroups for that
                    // group and drops the subgroup picked for the saved record.
                    BindIssueSubGroup();
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
                }
                else if (RetValue == -1)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Issue type already exists')", true);
                }
            }
        }
        protected void gdv_list_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 1 holds the record key; it is in the row but hidden by gdv_list_RowCreated.
            GridViewRow row1 = gdv_list.Rows[e.NewSelectedIndex];
            hdn_keyid.Value = row1.Cells[1].Text;
            btn_add.Text = "Update";
            btn_create.Visible = true;
            btn_delete.Visible = true;
            // Loads the record from the database rather than from the grid cells.
            getdetail();
            
        }
        /// <summary>
        /// Fills the form from the first row the detail procedure returns. The group is set first
        /// and subgroups rebound before the subgroup is chosen, because a SelectedValue that is not
        /// in the list throws.
        /// </summary>
        private void getdetail()
        {
            DataSet ds1 = new DataSet();
            List<OleDbParameter> OleDbparam = new List<OleDbParameter>();


            try
            {
                OleDbparam.Add(new OleDbParameter("V_ISSUE_ID", hdn_keyid.Value));
                ds1 = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_IST_ISSUE_TYPE_DETAIL, OleDbparam);

                txtIssueType.Text = ds1.Tables[0].Rows[0]["ISSUE_TYPE"].ToString();
                ddlIssueGroup.SelectedValue = ds1.Tables[0].Rows[0]["ISSUE_GROUP"].ToString();
                BindIssueSubGroup();
                ddlIssueSubGroup.SelectedValue = ds1.Tables[0].Rows[0]["ISSUE_SUBGROUP"].ToString();
            }
            catch
            {
                // Any failure, including no rows or a value missing from a list, clears only the
                // text box; the lists keep their previous state.
                txtIssueType.Text = "";
            }
            finally
            {
                // Runs on success and failure alike, so the DataSet is always released.
                ds1.Clear();
                ds1.Dispose();
            }
        }
      
        /// <summary>
        /// Returns the form to insert mode; the group and subgroup lists are left untouched.
        /// </summary>
        private void clearfields()
        {
            btn_create.Visible = false;
            btn_delete.Visible = false;
            hdn_keyid.Value = "";
            btn_add.Text = "Add New";
            txtIssueType.Text = "";
        }
        protected void btn_reset_Click(object sender, EventArgs e)
        {

            // With no key the form is blanked; with a key the saved values are reloaded,
            // discarding unsaved edits.
            if (hdn_keyid.Value == "")
            {
                clearfields();
            }
            else
            {
                getdetail();
            }


        }
        protected void btn_delete_Click(object sender, EventArgs e)
        {
            // Uses the same path as insert and update, so the key and non-empty text checks apply
            // to deletes as well.
            AddUpdate("DELETE");
        }
        protected void btn_create_Click(object sender, EventArgs e)
        {
            clearfields();
        }
        protected void gdv_list_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, the header included, so the key column is hidden while its text
            // stays readable on selection.
            e.Row.Cells[1].Visible = false;
            
        }
        
    }
}
