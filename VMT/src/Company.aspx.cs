/*
 * Maintains the company list: the grid shows all companies, selecting a row loads one into the
 * edit boxes, and the same form inserts, updates or deletes through a single stored procedure. The
 * selected row's id lives in hdn_keyid, and the Add button's caption switches between "Add New"
 * and "Update" to mark which operation a click means. clearfields returns the form to insert mode
 * and getdetail reloads the selected company. After a successful change the grid is rebound and
 * the form cleared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using DataAccess;
using System.Net.Mail;

namespace VMT
{
    public partial class Company : System.Web.UI.Page
    {
       
          private string m_SP_VDM_COMPANY_INS_UPD = Properties.Settings.Default.SP_VDM_COMPANY_INS_UPD;
          private string m_SP_SELECT_COMPANY = Properties.Settings.Default.SP_SELECT_COMPANY;
          private string m_SP_SELECT_COMPANY_DETAIL = Properties.Settings.Default.SP_SELECT_COMPANY_DETAIL;

        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Companies";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //---------------get userrole start
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                // A role of "0" goes to the default page; Response.Redirect ends the response
                // here, so the grid is not bound.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                
                //---------------get userrole end
                bindGrid();
                // New and Delete buttons show only while a row is selected.
                btn_create.Visible = false;
                btn_delete.Visible = false;  
            }
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            // The caption set by row selection or clearfields decides the operation.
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
           
            // The name check runs for every operation, including DELETE, so an empty name box also
            // blocks a delete.
            if (txt_CompanyName.Text.Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Company name could not be blank!')", true);
                txt_CompanyName.Focus();
            }
            else
            {
                int companyid = 0;
                if (strOperation == "INSERT")
                {
                    companyid = 0;
                }
                else
                {
                    // For UPDATE and DELETE the id comes from the value stored in hdn_keyid when
                    // the row was selected.
                    companyid = int.Parse(hdn_keyid.Value);
                }

                int result = 0;

                try
                {   
                    
                    List<OleDbParameter> cmdList = new List<OleDbParameter>();
                    cmdList.Add(new OleDbParameter("V_OPERATION", strOperation));
                    cmdList.Add(new OleDbParameter("V_COMPANY_NAME", txt_CompanyName.Text.Trim()));
                    cmdList.Add(new OleDbParameter("V_COMPANY_ID", companyid));
                    cmdList.Add(new OleDbParameter("V_COMPANY_ADDRESS", txt_CompanyAddr.Text.Trim()));
                    cmdList.Add(new OleDbParameter("V_COMPANY_EMAIL", txt_CompanyEmail.Text.Trim()));
                    cmdList.Add(new OleDbParameter("V_COMPANY_PHONE", txt_CompanyPhone.Text.Trim()));
                    // The user id is the identity name with a fixed domain prefix removed,
                    // upper-cased.
                    cmdList.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                    result = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_COMPANY_INS_UPD, cmdList);

                }
                catch
                {
                    // After an exception result stays 0, so only this failure alert shows.
                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('" + strOperation + " failed')", true);
                }
                finally
                {
                }

                // Codes from the procedure are 1 for success, -1 for a duplicate name and -3 for a
                // company that still has employees; any other value shows no further message.
                if (result == 1)
                {
                    bindGrid();
                    clearfields();
              
                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('" + strOperation + " successful')", true);
                }
                else if (result == -1)
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Company name already exists')", true);
                }
                else if (result == -3)
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Company could not be deleted as it has employees')", true);
                }
            }
        }

        private void bindGrid()
        {
            try
            {
                DataAccessUtility.BindGridViewViaProcedure(m_SP_SELECT_COMPANY, gdv_Company);

                // Clearing the selected index leaves no row highlighted after a reload.
                this.gdv_Company.SelectedIndex = -1;
            }
            catch
            {
                gdv_Company.DataSource = null;
                gdv_Company.DataBind();
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Cell 1 holds the company id read here; gdv_Company_RowCreated hides that cell in every
        /// row.
        /// </summary>
        protected void gdv_Company_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridViewRow row = gdv_Company.Rows[e.NewSelectedIndex];
            hdn_keyid.Value = row.Cells[1].Text;
            btn_add.Text = "Update";
            btn_create.Visible = true;
            btn_delete.Visible = true;
            getdetail();
        }

        protected void btn_create_Click(object sender, EventArgs e)
        {
            clearfields();
        }

        /// <summary>
        /// Fetches one company by the id in hdn_keyid and copies the first row's fields into the
        /// text boxes. If no row comes back, indexing throws and the boxes are blanked; the DataSet
        /// is disposed either way.
        /// </summary>
        private void getdetail()
        {
            DataSet ds = new DataSet();
            List<OleDbParameter> cmdList = new List<OleDbParameter>();
            try
            {
                cmdList.Add(new OleDbParameter("V_COMPANY_ID", hdn_keyid.Value));
                ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SELECT_COMPANY_DETAIL, cmdList);


                txt_CompanyName.Text = ds.Tables[0].Rows[0]["COMPANY_NAME"].ToString();
                txt_CompanyAddr.Text = ds.Tables[0].Rows[0]["COMPANY_ADDRESS"].ToString();
                txt_CompanyEmail.Text = ds.Tables[0].Rows[0]["COMPANY_EMAIL"].ToString();
                txt_CompanyPhone.Text = ds.Tables[0].Rows[0]["COMPANY_PHONE"].ToString();

            }
            catch
            {
                txt_CompanyName.Text = "";
                txt_CompanyAddr.Text = "";
                txt_CompanyEmail.Text = "";
                txt_CompanyPhone.Text = "";
            }
            finally
            {
                ds.Clear();
                ds.Dispose();
            }
        }

        /// <summary>
        /// Returns the form to insert mode: no key, the "Add New" caption, empty boxes and the
        /// extra buttons hidden.
        /// </summary>
        private void clearfields()
        {
            btn_create.Visible = false;
            btn_delete.Visible = false;
            hdn_keyid.Value = "";
            btn_add.Text = "Add New";
            txt_CompanyName.Text = "";
            txt_CompanyAddr.Text = "";
            txt_CompanyEmail.Text = "";
            txt_CompanyPhone.Text = "";
        }

        /// <summary>
        /// Discards edits: with no selection the form is cleared, otherwise the selected company is
        /// reloaded from the database.
        /// </summary>
        protected void btn_reset_Click(object sender, EventArgs e)
        {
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
            AddUpdate("DELETE");
        }  

        protected void gdv_Company_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                MailAddress m = new MailAddress(email);

                return m.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Warns and moves focus back to the box; AddUpdate does not repeat this check when saving.
        /// </summary>
        protected void txt_CompanyEmail_TextChanged(object sender, EventArgs e)
        {
            if (txt_CompanyEmail.Text.Trim() != "")
            {
                if (!IsValidEmail(txt_CompanyEmail.Text.Trim()))
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Not a Valid Email Address!')", true);
                    txt_CompanyEmail.Focus();
                }
            }
        }

    }
}
