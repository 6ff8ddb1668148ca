/*
 * Maintains inspection issue status names through a grid plus one text box. The role from the
 * access check is kept in a hidden field and in ViewState, because only role "3" can switch a
 * selected row into edit mode. Insert, update and delete share AddUpdate and one procedure, which
 * answers 1 for success and -1 for a duplicate. The selected key lives in hdn_keyid and the mode
 * in the caption of btn_add.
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
    public partial class Inspection_issues : System.Web.UI.Page
    {
        private string m_SP_ISI_SEL_INS_ISSUE_STS = VMT.Properties.Settings.Default.SP_ISI_SEL_INS_ISSUE_STS;
        private string m_SP_ISI_INS_ISSUE_STS_INS_UPD = VMT.Properties.Settings.Default.SP_ISI_INS_ISSUE_STS_INS_UPD;
        private string m_SP_ISI_SEL_INS_ISSUESTS_DETAIL = VMT.Properties.Settings.Default.SP_ISI_SEL_INS_ISSUESTS_DETAIL;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Inspection Issue Status";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                // The userRole field resets on every request, so the role is kept here and in
                // ViewState for later postbacks.
                hdn_role.Value=userRole;
                this.ViewState["userRole"] = userRole;

                // Role "0" means no access for this page.
                if (userRole == "0")
                {
                    Response.Redirect(@"Default.aspx");
                }

                bindGrid();
  
                // Create and delete appear only after a role-"3" user selects a row.
                btn_create.Visible = false;
                btn_delete.Visible = false;
            }

        }
        
        private void bindGrid()
        {
            try
            {

                DataAccessUtility.BindGridViewViaProcedure(m_SP_ISI_SEL_INS_ISSUE_STS, gdv_list);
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

        protected void btn_create_Click(object sender, EventArgs e)
        {
            clearfields();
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
        /// Validates the name, picks the key (0 for INSERT, else hdn_keyid), calls the procedure
        /// and reacts to its result. DELETE also comes here, so a delete needs a non-empty name.
        /// </summary>
        private void AddUpdate(string strOperation)
        {

            // The untrimmed length is checked, so spaces alone pass and are sent trimmed to empty.
            if (txt_desc.Text.Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Inspection Issue Status could not be blank!')", true);
    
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
                    // With no row selected hdn_keyid is empty and Int32.Parse throws here, outside
                    // the try block below.
                    iKey = Int32.Parse(hdn_keyid.Value);
                }
                // Stays 0 if the call throws, so only the failure alert is shown.
                Int32 RetValue = 0;
                try
                {
                    //Listing the parameters 
                    List<OleDbParameter> OleDbparam = new List<OleDbParameter>();
                    // OleDb parameters bind by position, so this order must match the procedure.
                    OleDbparam.Add(new OleDbParameter("V_OPERATION", strOperation));
                    OleDbparam.Add(new OleDbParameter("V_ISSUE_STATUS_ID", iKey));
                    OleDbparam.Add(new OleDbParameter("V_ISSUE_STATUS_NAME", txt_desc.Text.Trim()));
                    // The updater is the login name with a fixed domain prefix removed,
                    // upper-cased.
                    OleDbparam.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace(@"PRINORIX\","").ToUpper()));

                    RetValue = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_ISI_INS_ISSUE_STS_INS_UPD, OleDbparam);

                }
                catch
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
                }
                finally
                {

                }

                // 1 means success and -1 a duplicate; other values give no message.
                if (RetValue == 1)
                {
                    bindGrid();
                    clearfields();
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('"+strOperation+" successful')", true);
                }
                else if (RetValue == -1)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Inspection Issue Status already exists')", true);

                }
            }
        }
        /// <summary>
        /// Back to insert mode with no key and an empty name.
        /// </summary>
        private void clearfields()
        {
            btn_create.Visible = false;
            btn_delete.Visible = false;
            hdn_keyid.Value = "";
            btn_add.Text = "Add New";
            txt_desc.Text = "";
        }

        protected void gdv_list_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridViewRow row1 = gdv_list.Rows[e.NewSelectedIndex];
            // Cell 1 holds the key, hidden from view by gdv_list_RowCreated.
            hdn_keyid.Value = row1.Cells[1].Text;
       
            // Read from ViewState, since the userRole field is empty on postbacks; other roles get
            // the key and details loaded but the buttons stay as they were.
            if (Convert.ToString(this.ViewState["userRole"]) == "3")
            {
                btn_add.Text = "Update";
                btn_create.Visible = true;
                btn_delete.Visible = true;
            
            }
            

            getdetail();
        }
        /// <summary>
        /// Reloads the status name for hdn_keyid from the first row of the detail procedure.
        /// </summary>
        private void getdetail()
        {
            DataSet ds1 = new DataSet();
            List<OleDbParameter> OleDbparam = new List<OleDbParameter>();


            try
            {

                OleDbparam.Add(new OleDbParameter("V_ISSUE_STATUS_ID", hdn_keyid.Value));
                ds1 = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_ISI_SEL_INS_ISSUESTS_DETAIL, OleDbparam);

                txt_desc.Text = ds1.Tables[0].Rows[0]["ISSUE_STATUS_NAME"].ToString();
             
            }
            catch
            {
                // No row or any other failure just blanks the text box.
                txt_desc.Text = "";
            }
            finally
            {
                // Runs on every path, so the DataSet is always released.
                ds1.Clear();
                ds1.Dispose();
            }
        }

        protected void btn_reset_Click(object sender, EventArgs e)
        {

            // No key clears the form; a key reloads the saved name, discarding edits.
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
            // Runs through the same checks as insert and update, using the selected key.
            AddUpdate("DELETE");
        }

        protected void gdv_list_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the key column in every row, the header included, while its text stays
            // readable on selection.
            e.Row.Cells[1].Visible = false;
            
        }


        

        
    }
}
