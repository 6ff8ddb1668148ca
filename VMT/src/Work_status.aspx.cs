/*
 * Maintains the list of work statuses. A grid lists them, and a single description box with
 * Add/Update, Delete, Reset and Create buttons inserts, edits or removes one entry. Access is
 * checked against the user's role on the first request. Selecting a grid row stores its id in a
 * hidden field and switches the form into update mode, and clearfields returns it to add mode. All
 * writes go through one stored procedure keyed by an operation name.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.OleDb;

using System.Web;

using System.Web.UI;

using System.Web.UI.WebControls;

using System.Web.Security;
using DataAccess;

using System.Web.UI.HtmlControls;


namespace VMT
{
    public partial class Work_status : System.Web.UI.Page
    {
        private string m_SP_SELECT_WORK_STATUS = Properties.Settings.Default.SP_SELECT_WORK_STATUS;
        private string m_SP_VDM_WORK_STATUS_INS_UPD = Properties.Settings.Default.SP_VDM_WORK_STATUS_INS_UPD;
        private string m_SP_SELECT_WORK_STATUS_DETAIL = Properties.Settings.Default.SP_SELECT_WORK_STATUS_DETAIL;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Work Status";
     
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // A role of "0" means no access. Response.Redirect ends the response, so such
                // users never reach the grid bind.
                this.userRole = UserRole.CallNewUserRoleWebService(this.m_SP_UR_GET_USER_ACCESS, this.pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (this.userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                this.bindGrid();
                // Create and Delete appear only while a row is selected.
                this.btn_create.Visible = false;
                this.btn_delete.Visible = false;
            }
        }

        private void bindGrid()
        {
            try
            {
                DataAccessUtility.BindGridViewViaProcedure(m_SP_SELECT_WORK_STATUS, gdv_list);
                gdv_list.SelectedIndex = -1;
            }
            catch
            {
            }
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            // The button caption doubles as the form mode: "Add New" inserts, and "Update" changes
            // the selected status.
            if (btn_add.Text == "Add New")
            {
                AddUpdate("INSERT");
            }
            else if (btn_add.Text == "Update")
            {
                AddUpdate("UPDATE");
            }
        }

        private void AddUpdate(string strOperation)
        {
            if (txt_desc.Text.Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Work Status could not be blank!')", true);
                return;
            }

            // Insert sends id 0. Update and delete take the selected row's id from hdn_keyid,
            // which must then hold an integer.
            int WORK_STATUSID = 0;

            if (strOperation == "INSERT")
            {
                WORK_STATUSID = 0;
            }
            else
            {
                WORK_STATUSID =int.Parse(hdn_keyid.Value.ToString());
            }

            Int32 finalOutput = 0;

            try
            {
                List<OleDbParameter> m_Sp_Params = new List<OleDbParameter>();

                m_Sp_Params.Add(new OleDbParameter("V_OPERATION", strOperation));
                m_Sp_Params.Add(new OleDbParameter("V_WORK_STATUS_ID", WORK_STATUSID));
                m_Sp_Params.Add(new OleDbParameter("V_WORK_STATUS_DESCRIPTION", txt_desc.Text.Trim()));
                // Strips the same fixed domain prefix from the login name and upper-cases it.
                m_Sp_Params.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                finalOutput = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_WORK_STATUS_INS_UPD, m_Sp_Params);
            }
            catch
            {
            }
            finally
            {
            }
            // 1 means success: the grid is reloaded, the form reset and an alert shown, for
            // example "UPDATE successful". A result of -1 is reported as a duplicate description.
            if (finalOutput == 1)
            {
                this.bindGrid();
                clearfields();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);

            }
            else if (finalOutput == -1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Work Status already exists')", true);
            }
        }
        private void clearfields()
        {
            btn_create.Visible = false;
            btn_delete.Visible = false;
            hdn_keyid.Value = "";
            this.btn_add.Text = "Add New";
            txt_desc.Text = "";
        }
        protected void gdv_list_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridViewRow row = gdv_list.Rows[e.NewSelectedIndex];
            // The id comes from cell 1, which gdv_list_RowCreated hides, so the key travels with
            // each row without being displayed.
            hdn_keyid.Value = row.Cells[1].Text;
            btn_add.Text = "Update";
            btn_create.Visible = true;
            btn_delete.Visible = true;
            getdetail();
             
        }
        private void getdetail()
        {
            DataSet ds = new DataSet();
            try
            {
                List<OleDbParameter> m_Sp_Params = new List<OleDbParameter>();
                m_Sp_Params.Add(new OleDbParameter("V_WORK_STATUS_ID",hdn_keyid.Value));
                ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SELECT_WORK_STATUS_DETAIL, m_Sp_Params);
                // Reads the description from the first row of the first table. If no row comes
                // back, the exception is caught and the text box keeps its current value.
                this.txt_desc.Text = ds.Tables[0].Rows[0]["WORK_STATUS_DESCRIPTION"].ToString();
            }
            catch
            {
            }
            finally
            {
                ds.Clear();
                ds.Dispose();
            }
        }
        protected void btn_reset_Click(object sender, EventArgs e)
        {
            // Reset restores the stored description while a row is being edited, or clears the
            // form when nothing is selected.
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
            // Delete reuses AddUpdate, so the description box must still be non-empty for the
            // delete to be sent.
            AddUpdate("DELETE");
        }
        protected void btn_create_Click(object sender, EventArgs e)
        {
            clearfields();
        }

        /// <summary>
        /// Runs for every row, header included, so the id column is hidden throughout the grid.
        /// </summary>
        protected void gdv_list_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //Hiding id cell
            e.Row.Cells[1].Visible = false;
        }
    }
}
