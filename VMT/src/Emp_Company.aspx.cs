/*
 * Maintains the employees of a company selected in a dropdown, after a role check on first load.
 * Filling ddl_c0mpany raises its DataBound event, which loads gdv_Company with that company's
 * employees. Changing the company clears the form and reloads the grid. Selecting a grid row
 * copies its hidden key into hdn_keyid, fetches that employee into the text boxes and switches
 * btn_add to "Update". The caption of btn_add and whether hdn_keyid is empty together record
 * whether the form is creating or editing. Every insert, update or delete goes through one
 * procedure chosen by an operation string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using DataAccess;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
namespace VMT
{
   public partial class Emp_Company : System.Web.UI.Page
    {

        // local variable for storing sp name 

        private string m_SP_SELECT_COMPANY = Properties.Settings.Default.SP_SELECT_COMPANY;
        /// <summary>
        /// One procedure serves insert, update and delete, and the V_OPERATION parameter chooses
        /// which.
        /// </summary>
        private string m_SP_VDM_EMP_COMPANY_INS_UPD = Properties.Settings.Default.SP_VDM_EMP_COMPANY_INS_UPD;
      
        private string m_SP_SELECT_EMP_FOR_COMPANY = Properties.Settings.Default.SP_SELECT_EMP_FOR_COMPANY;
        private string m_SP_SELECT_COMPANY_EMP_DETAIL = Properties.Settings.Default.SP_SELECT_COMPANY_EMP_DETAIL;

        private string userRole = string.Empty;
       
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Employee Company";
	
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The login name is uppercased for the access lookup, and a role of "0" sends the
                // user to Default.aspx before any data is loaded.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                // The grid is not bound here, because binding the company dropdown fires
                // ddl_c0mpany_DataBound, which loads it. Create and delete stay hidden until a row
                // is selected.
                bindCompany();
                btn_create.Visible = false;
                btn_delete.Visible = false;

            }
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {

        }

        private void bindCompany()
        {
            try
            {
	
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure
                        (m_SP_SELECT_COMPANY,ddl_c0mpany);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        /// <summary>
        /// Chooses the operation from btn_add's caption, which clearfields sets to "Add New" and
        /// row selection sets to "Update". Any other caption does nothing.
        /// </summary>
        protected void btn_add0_Click(object sender, EventArgs e)
        {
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
            // Length is taken before trimming, so a name of only spaces passes and is sent as an
            // empty string. This check also applies to DELETE.
            if (txt_EmployeeName.Text.Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Employee name could not be blank!')", true);
                txt_EmployeeName.Focus();
                return;
            }

      
            int iEmployee_ID = 0;
            if (strOperation == "INSERT")
            {
                iEmployee_ID = 0;

            }
            else
            {
                // Update and delete need hdn_keyid to hold the integer key copied from the
                // selected grid row.
                iEmployee_ID = Int32.Parse(hdn_keyid.Value);
            }
            int check = 0;
             #region "Execute Store Procedure for Emp_Company"

            try
            {
                var parameters = new List<OleDbParameter>()
                   {
                        new OleDbParameter("V_OPERATION", strOperation),
                     new OleDbParameter("V_COMPANY_ID", ddl_c0mpany.SelectedValue.ToString()),
                     new OleDbParameter("V_EMPLOYEE_ID", iEmployee_ID), //bind parametr for SP 
                     new OleDbParameter("V_EMPLOYEE_NAME", txt_EmployeeName.Text.Trim()), //bind parametr for SP 
                     new OleDbParameter("V_EMPLOYEE_EMAIL", txt_txtempemailid.Text.Trim()),     //bind parametr for SP 
                     new OleDbParameter("V_EMPLOYEE_NETWORK_ID", txt_empNetworkID.Text.Trim()),     //bind parametr for SP 
                     new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("CORPDOMAIN\\","").ToUpper())
                      };

                // The user ID drops the literal domain prefix and is uppercased, so
                // "CORPDOMAIN\abc" is sent as "ABC". The procedure's result then decides the
                // outcome below: 1 means success and -1 means the network ID is taken, and any
                // other value shows no message.
                check = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_EMP_COMPANY_INS_UPD, parameters);

                #endregion

            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            }
            // If the call threw, check is still 0, so only the failure alert is shown.
            if (check == 1)
            {
                clearfields();
                bindGrid();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
            }
            else if (check == -1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Employee Network ID already exists')", true);
            }
        }

        private void bindGrid()
        {

            try
            {
                var parameters = new List<OleDbParameter>()
                   {
                        new OleDbParameter("V_COMPANY_ID", ddl_c0mpany.SelectedValue)
                      };
                DataAccessUtility.BindGridViewWithConditionViaProcedure
                        (m_SP_SELECT_EMP_FOR_COMPANY,parameters, gdv_Company);
                // Clears the highlighted row, since the rebound rows may no longer match the old
                // selection.
                gdv_Company.SelectedIndex = -1;
            }
            catch
            {
                gdv_Company.DataSource = null;
                gdv_Company.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        private void clearfields()
        {
            btn_create.Visible = false;
            btn_delete.Visible = false;
            // An empty hdn_keyid marks new-record mode, and btn_reset_Click tests it.
            hdn_keyid.Value = "";
            btn_add.Text = "Add New";
            txt_EmployeeName.Text = "";
            txt_txtempemailid.Text = "";
            txt_empNetworkID.Text = "";
        }

        protected void gdv_Company_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridViewRow row = gdv_Company.Rows[e.NewSelectedIndex];
            // Cell 1 is the key column that gdv_Company_RowCreated hides. Its text becomes the key
            // for getdetail, update and delete.
            hdn_keyid.Value = row.Cells[1].Text;
            btn_add.Text = "Update";
            btn_create.Visible = true;
            btn_delete.Visible = true;
            getdetail();
        }

        private void getdetail()
        {
            DataSet ds = new DataSet();
            List<OleDbParameter> pCollection = new List<OleDbParameter>();
            try
            {
                pCollection.Add(new OleDbParameter("V_EMPLOYEE_ID", hdn_keyid.Value));
                ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SELECT_COMPANY_EMP_DETAIL, pCollection);
                // Reads the first row of the first table. If the procedure returns no row, the
                // indexer throws and the catch blanks the three fields.
                txt_EmployeeName.Text = ds.Tables[0].Rows[0]["EMPLOYEE_NAME"].ToString();
                txt_txtempemailid.Text = ds.Tables[0].Rows[0]["EMPLOYEE_EMAIL"].ToString();
                txt_empNetworkID.Text = ds.Tables[0].Rows[0]["EMPLOYEE_NETWORK_ID"].ToString();

               
            }
            catch
            {
                txt_EmployeeName.Text = "";
                txt_txtempemailid.Text = "";
                txt_empNetworkID.Text = "";
            }
        }

        protected void btn_reset_Click(object sender, EventArgs e)
        {
            // Reset discards edits. With no key it empties the form; otherwise it reloads the
            // stored values of the selected employee.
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

        protected void btn_create_Click(object sender, EventArgs e)
        {
            clearfields();
        }
        protected void gdv_Company_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;

        }
        protected void ddl_c0mpany_SelectedIndexChanged(object sender, EventArgs e)
        {
            clearfields();
            bindGrid();
        }
        protected void ddl_c0mpany_DataBound(object sender, EventArgs e)
        {
            bindGrid();
	
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        protected void txt_txtempemailid_TextChanged(object sender, EventArgs e)
        {
            // A blank email is allowed, and a valid one moves focus on to the network ID box.
            if (txt_txtempemailid.Text.Trim() != "")
            {
                if (IsValidEmail(txt_txtempemailid.Text.Trim()) == false)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Not a Valid Email Address!')", true);
                    txt_txtempemailid.Focus();
                }
                else
                {
                    txt_empNetworkID.Focus();
                }
            }
        }
    }
}
