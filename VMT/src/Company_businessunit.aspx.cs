/*
 * Links companies to a business unit. The dropdown ddl_company supplies companies to add and the
 * list box lst_BUnitCompany supplies companies to remove, both loaded by procedure for the
 * selected unit. Add sends INSERT and Delete sends DELETE through AddUpdate, and on success both
 * lists are rebound so they reflect the change. Changing or rebinding the business unit reloads
 * both lists.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using DataAccess;

namespace VMT
{
    public partial class Company_businessunit : System.Web.UI.Page
    {
       
            private string m_SP_VDM_BUNIT_COMP_INS_DEL = Properties.Settings.Default.SP_VDM_BUNIT_COMP_INS_DEL;
            private string m_SP_SELECT_BUSINESS_UNIT = Properties.Settings.Default.SP_SELECT_COM_BUSINESS_UNIT;
            private string m_SP_SELECT_BSUNIT_NOT_COMPANY = Properties.Settings.Default.SP_SELECT_BSUNIT_NOT_COMPANY;
            private string m_SP_SELECT_BSUNIT_COMPANY = Properties.Settings.Default.SP_SELECT_BSUNIT_COMPANY;

        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Company Business Unit";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //---------------get userrole start
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                // Role "0" goes to the default page; Response.Redirect ends the response, so no
                // lists are bound.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                
                //---------------get userrole end
                bindBusinessUnit();
                // These repeat what ddl_BUnit_DataBound may already have done; both read
                // ddl_BUnit.SelectedValue, so the unit list has to be bound first.
                bindBusinessUnitNotCompany();
                bindBusinessUnitExistingCompany();
            }
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {
            AddUpdate("INSERT");
        }

        private void AddUpdate(string strOperation)
        {
            // A DropDownList with items always has one selected, so -1 here means the unit list is
            // empty.
            if (ddl_BUnit.SelectedIndex == -1)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Choose Business Unit!')", true);
                ddl_BUnit.Focus();
            }
            else
            {
                int companyid = 0;

                // DELETE takes the company from the list box of linked companies; INSERT takes it
                // from the dropdown.
                if (strOperation == "DELETE")
                {
                    // A list box can have items with none selected, so -1 here means the user
                    // picked nothing.
                    if (lst_BUnitCompany.SelectedIndex == -1)
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Choose Company to Add')", true);
                        lst_BUnitCompany.Focus();
                        return;
                    }
                    else
                    {
                        companyid = int.Parse(lst_BUnitCompany.SelectedValue);
                    }
                }
                else
                {
                    if (ddl_company.SelectedIndex == -1)
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Choose Company!')", true);
                        ddl_company.Focus();
                        return;
                    }
                    else
                    {
                        companyid = int.Parse(ddl_company.SelectedValue);
                    }
                }
                
                int result = 0;                

                try
                {   
                    List<OleDbParameter> cmdList = new List<OleDbParameter>();
                    cmdList.Add(new OleDbParameter("V_OPERATION", strOperation));
                    // The unit id is sent as its selected value string, not converted to a number.
                    cmdList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_BUnit.SelectedValue.ToString()));
                    cmdList.Add(new OleDbParameter("V_COMPANY_ID", companyid));
                    cmdList.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                    result = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_BUNIT_COMP_INS_DEL, cmdList);

                }
                catch
                {
                    // After an exception result stays 0, so neither the success nor the duplicate
                    // message shows.
                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('" + strOperation + " failed')", true);
                }
                finally
                {
                }

                // 1 means success and -1 is reported as an existing entry; other return values
                // show nothing more.
                if (result == 1)
                {
                    bindBusinessUnitNotCompany();
                    bindBusinessUnitExistingCompany();

                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('" + strOperation + " successful')", true);
                }
                else if (result == -1)
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Company name already exists')", true);
                }
            }
        }

        private void bindBusinessUnit()
        {
            try
            {   
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SELECT_BUSINESS_UNIT, ddl_BUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Fills ddl_company for the selected unit; on error the dropdown is emptied, so AddUpdate
        /// sees index -1 and asks for a company.
        /// </summary>
        private void bindBusinessUnitNotCompany()
        {
            try
            {   
                List<OleDbParameter> cmdList = new List<OleDbParameter>();
                cmdList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_BUnit.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_BSUNIT_NOT_COMPANY, cmdList, ddl_company);
            }
            catch
            {
                ddl_company.Items.Clear();
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Fills the list box of the unit's companies; on error it is emptied and an alert is
        /// shown.
        /// </summary>
        private void bindBusinessUnitExistingCompany()
        {
            try
            {   
                List<OleDbParameter> cmdList = new List<OleDbParameter>();
                cmdList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_BUnit.SelectedValue));
                DataAccessUtility.BindListboxWithConditionViaProcedure(m_SP_SELECT_BSUNIT_COMPANY, cmdList, lst_BUnitCompany);
            }
            catch
            {
                lst_BUnitCompany.Items.Clear();
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Switching unit refreshes both company lists for the newly selected unit.
        /// </summary>
        protected void ddl_BUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindBusinessUnitNotCompany();
            bindBusinessUnitExistingCompany();
        }

        /// <summary>
        /// Runs after the unit list binds, so the company lists follow whichever unit ends up
        /// selected.
        /// </summary>
        protected void ddl_BUnit_DataBound(object sender, EventArgs e)
        {
            bindBusinessUnitNotCompany();
            bindBusinessUnitExistingCompany();
        }

        protected void btn_delete_Click(object sender, EventArgs e)
        {
            AddUpdate("DELETE");
        }
        
    }    
}
