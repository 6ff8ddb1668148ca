/*
 * Assigns employees to a business unit chosen in ddl_BUnit, and removes them from it, after a role
 * check on first load. ddl_emp lists employees not yet in the unit and lst_BUnitEmp lists those
 * already in it. Both lists are reloaded whenever the unit changes and after any successful add or
 * remove, so an employee moves from one list to the other. Adding takes the employee from ddl_emp
 * and removing takes it from lst_BUnitEmp, and both go through one procedure chosen by an
 * operation string.
 */
using DataAccess;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Collections.Generic;

namespace VMT
{
    public partial class Emp_businessunit : System.Web.UI.Page
    {

        // local variable for storing sp name 

        private string m_SP_VDM_BUNIT_EMP_INS_DEL = Properties.Settings.Default.SP_VDM_BUNIT_EMP_INS_DEL;
        private string m_SP_SELECT_BUSINESS_UNIT = Properties.Settings.Default.SP_SELECT_M_BUSINESS_UNIT;
        private string m_SP_SELECT_BSUNIT_NOT_EMP = Properties.Settings.Default.SP_SELECT_BSUNIT_NOT_EMP;
        private string m_SP_SELECT_BSUNIT_EMP = Properties.Settings.Default.SP_SELECT_BSUNIT_EMP;
        private string userRole = string.Empty;
        /// <summary>
        /// sp name for User Role
        /// </summary>
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// pageName is the key sent to the access lookup, and userRole holds its answer, which is
        /// set only on first load.
        /// </summary>
        private string pageName = "Employee Business Unit";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                

                // Binding ddl_BUnit fires ddl_BUnit_DataBound, which already loads both employee
                // lists, so on first load the two calls below bind them a second time for the same
                // unit.
                bindBusinessUnit();
                bindBusinessUnitNotEmp();
                bindBusinessUnitExistingEmp();
            }
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            AddUpdate("INSERT");
        }

        private void AddUpdate(string strOperation)
        {

            // A DropDownList with items always has a selection, so this only trips when no units
            // were loaded.
            if (ddl_BUnit.SelectedIndex == -1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Choose Business Unit!')", true);
                ddl_BUnit.Focus();
                return;
            }

            int iEmployee_ID = 0;
            // DELETE takes the employee from the list of current members. INSERT takes it from
            // ddl_emp, which holds only non-members.
            if (strOperation == "DELETE")
            {
                if (lst_BUnitEmp.SelectedIndex == -1)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Choose Employee to Add')", true);
                    lst_BUnitEmp.Focus();
                    return;
                }
                // Values are parsed as integers, so each list item's value must be a numeric
                // employee ID.
                iEmployee_ID = Int32.Parse(lst_BUnitEmp.SelectedValue);

            }
            else
            {
                if (ddl_emp.SelectedIndex == -1)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Choose Employee!')", true);
                    ddl_emp.Focus();
                    return;
                }

                iEmployee_ID = Int32.Parse(ddl_emp.SelectedValue);
            }
            int check = 0;
             #region "Execute Store Procedure for Emp_businessunit"

            try
            {
                var parameters = new List<OleDbParameter>()
                   {
                        new OleDbParameter("V_OPERATION", strOperation),
                        new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_BUnit.SelectedValue.ToString()),
                        new OleDbParameter("V_EMPLOYEE_ID", iEmployee_ID),
                        new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("CORPDOMAIN\\","").ToUpper())
                      };

                // Result 1 means success and -1 means the employee is already in the unit. Any
                // other value shows nothing, and after an exception check stays 0.
                check = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_BUNIT_EMP_INS_DEL, parameters);

                #endregion

            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            }
            if (check == 1)
            {
                // Rebinding both lists moves the employee across: after an INSERT it leaves
                // ddl_emp and appears in lst_BUnitEmp, and after a DELETE the reverse happens.
                bindBusinessUnitNotEmp();
                bindBusinessUnitExistingEmp();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
            }
            else if (check == -1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Employee already exists')", true);
            }
        }

        private void bindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure
                        (m_SP_SELECT_BUSINESS_UNIT, ddl_BUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        private void bindBusinessUnitNotEmp()
        {

            try
            {

                var parameters = new List<OleDbParameter>()
                   {
                        new OleDbParameter("V_BUSINESS_UNIT_ID",ddl_BUnit.SelectedValue)
                   };
                // Both list queries filter by the unit currently selected in ddl_BUnit, so that
                // dropdown must be bound first.
                DataAccessUtility.BindDropdownListWithConditionViaProcedure
                       (m_SP_SELECT_BSUNIT_NOT_EMP, parameters, ddl_emp);
            }
            catch
            {
                // On failure the list is emptied so it cannot show employees from a previously
                // selected unit.
                ddl_emp.Items.Clear();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        private void bindBusinessUnitExistingEmp()
        {

            try
            {

                var parameters = new List<OleDbParameter>()
                   {
                        new OleDbParameter("V_BUSINESS_UNIT_ID",ddl_BUnit.SelectedValue)
                   };
                DataAccessUtility.BindListboxWithConditionViaProcedure
                       (m_SP_SELECT_BSUNIT_EMP, parameters, lst_BUnitEmp);
            }
            catch
            {
                lst_BUnitEmp.Items.Clear();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        protected void ddl_BUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindBusinessUnitNotEmp();
            bindBusinessUnitExistingEmp();
        }
        /// <summary>
        /// Fires after bindBusinessUnit fills the dropdown, so the employee lists match whichever
        /// unit is selected first.
        /// </summary>
        protected void ddl_BUnit_DataBound(object sender, EventArgs e)
        {
            bindBusinessUnitNotEmp();
            bindBusinessUnitExistingEmp();

        }

        protected void btn_delete_Click(object sender, EventArgs e)
        {
            AddUpdate("DELETE");
        }

    }
}
