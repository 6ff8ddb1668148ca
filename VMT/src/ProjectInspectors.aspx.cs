/*
 * Assigns employees as inspectors to projects or events within a business unit, and lists and
 * exports the existing assignments. Choosing a business unit loads its event codes into a
 * drop-down and into an "available" list box. The company list is pinned to a configured default,
 * and that company's employees are loaded into a drop-down and a second "available" list box. The
 * add and remove buttons move items between each available box and its "selected" box. The assign
 * button then inserts one row for every selected employee and event pair through a single
 * insert/delete stored procedure. The grid is filtered by the three drop-downs and supports row
 * deletion and Excel export. The user's role is kept in a hidden field because the role field
 * itself is reset on each request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;
using System.Data.OleDb;

namespace VMT
{
    public partial class ProjectInspectors : System.Web.UI.Page
    {
        string m_SP_SELECT_BUSINESS_UNIT = Properties.Settings.Default.SP_SELECT_BUSINESS_UNIT;
        string m_SP_VDM_SELECT_EVENTCODE_PI = Properties.Settings.Default.SP_VDM_SELECT_EVENTCODE_PI;
        string m_SP_SELECT_COMPANY_PI = Properties.Settings.Default.SP_SELECT_COMPANY_PI;
        string m_SP_SELECT_COMPANY_EMP_PI = Properties.Settings.Default.SP_SELECT_COMPANY_EMP_PI;
        string m_SP_SP_VDM_SELECT_EVENTCODE_LPI = Properties.Settings.Default.SP_VDM_SELECT_EVENTCODE_LPI;
        string m_SP_SELECT_COMPANY_EMP_LPI = Properties.Settings.Default.SP_SELECT_COMPANY_EMP_LPI;
        string m_SP_VDM_EC_INSPECTOR_INS_DEL = Properties.Settings.Default.SP_VDM_EC_INSPECTOR_INS_DEL;
        string m_SP_VDM_SELECT_EVCODE_INSPECTOR = Properties.Settings.Default.SP_VDM_SELECT_EVCODE_INSPECTOR;

        string userRole = string.Empty;
        string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        string pageName = "Assign Inspector to Trim Project/Event";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The export button is registered for a full postback because a file download cannot
            // be returned through a partial UpdatePanel update.
            ScriptManager scriptManager = ScriptManager.GetCurrent(Page);
            scriptManager.RegisterPostBackControl(btn_expExcel);

            if (!Page.IsPostBack)
            {
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());

                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                // The role is stored in the hidden field so that RowCreated can still read it on
                // later postbacks, when userRole is empty again.
                hdn_role.Value = userRole;
                btn_expExcel.Visible = false;
                // Business units are bound first, and their DataBound handler cascades into event
                // codes and from there into employees.
                bindBusinessUnit();
                bindCompany();

            }


        }

        private void bindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SELECT_BUSINESS_UNIT, ddl_Bunit);
            }
            catch { }
        }

        private void bindCompany()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SELECT_COMPANY_PI, ddl_Company);
            }
            catch { }
        }
        private void bindEventCode()
        {
            int v_BU_ID = 0;
            try
            {
                v_BU_ID = Convert.ToInt32(ddl_Bunit.SelectedValue);

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BU_ID));
                // Binding this list fires ddl_eventcode_DataBound, which reloads the employee
                // drop-down for the new event list.
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_EVENTCODE_PI, parameterList, ddl_eventcode);
            }
            catch { }
        }

        private void bindEmployee()
        {
            // Every call pins the company to the configured default and disables the list, so
            // employees are always filtered by that company whatever was picked before.
            ddl_Company.SelectedValue = Properties.Settings.Default.DEFAULT_COMPANY_INSPECTOR;
            ddl_Company.Enabled = false;
            int v_cID = 0;
            
          
            try
            {
                v_cID = Convert.ToInt32(ddl_Company.SelectedValue);

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", Convert.ToInt32(ddl_Bunit.SelectedValue)));
                parameterList.Add(new OleDbParameter("V_EVENT_CODE_ID", Convert.ToInt32(ddl_eventcode.SelectedValue)));
                parameterList.Add(new OleDbParameter("V_COMPANY_ID", v_cID));
                // An empty business unit or event selection throws during conversion above, and
                // the catch leaves the employee list unchanged.
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_COMPANY_EMP_PI, parameterList, ddl_Employee);
            }
            catch { }
        }

        private void bindListEventCode()
        {
            try
            {
                // SelectedIndex is -1 only when the event drop-down has no items. In that case
                // both event list boxes are emptied instead of queried.
                if (ddl_eventcode.SelectedIndex >= 0)
                {
                    // The selected box is cleared because the available box is refilled with every
                    // event code of the unit, so leftover picks would appear in both boxes.
                    lst_selWorkArea.Items.Clear();
                    List<OleDbParameter> parameterList = new List<OleDbParameter>();
                    parameterList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", Convert.ToInt32(ddl_Bunit.SelectedValue)));
                    // The list box receives all event codes of the unit, filtered only by business
                    // unit, not by the event drop-down's current choice.
                    DataAccessUtility.BindListboxWithConditionViaProcedure(m_SP_SP_VDM_SELECT_EVENTCODE_LPI, parameterList, lst_WorkArea);
                }
                else
                {
                    lst_WorkArea.Items.Clear();
                    lst_selWorkArea.Items.Clear();
                }
            }
            catch { }
        }

        private void bindListEmployees()
        {

            try
            {
                // This mirrors bindListEventCode, but the employees are filtered only by company.
                if (ddl_Company.SelectedIndex >= 0)
                {
                    lst_selEmployee.Items.Clear();
                    List<OleDbParameter> parameterList = new List<OleDbParameter>();
                    parameterList.Add(new OleDbParameter("V_COMPANY_ID", Convert.ToInt32(ddl_Company.SelectedValue)));
                    DataAccessUtility.BindListboxWithConditionViaProcedure(m_SP_SELECT_COMPANY_EMP_LPI, parameterList, lst_Employee);
                }
                else
                {
                    lst_Employee.Items.Clear();
                    lst_selEmployee.Items.Clear();
                }
            }
            catch { }
        }

        protected void ddl_Bunit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Event codes must be bound before bindListEventCode, which checks whether the event
            // drop-down ended up with any items.
            bindEventCode();
            bindListEventCode();
        }

        protected void ddl_Bunit_DataBound(object sender, EventArgs e) {            
            bindEventCode();
            bindListEventCode();
        }

        protected void ddl_eventcode_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindEmployee();
        }
        protected void ddl_eventcode_DataBound(object sender, EventArgs e)
        {            
            bindEmployee();            
        }

        protected void gdv_EC_CompEmp_RowCreated(object sender, GridViewRowEventArgs e)
        {           
            // Cells 5 to 7 are hidden in every row, header included. Cell 4 is shown only when the
            // stored role is "3"; the export also hides that column.
            e.Row.Cells[5].Visible = false;
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[7].Visible = false;
            if (hdn_role.Value == "3")                
                e.Row.Cells[4].Visible = true;
            else
                e.Row.Cells[4].Visible = false;
      
        }
        protected void btn_addWA_Click(object sender, EventArgs e)
        {
            try
            {

                // SelectedValue is the first selected item's value, or empty when nothing is
                // selected, and then nothing moves. Picking the item valued "0" instead moves
                // every other item, while that "0" item stays behind in the available box.
                if (lst_WorkArea.SelectedValue.ToString().Trim() != "0")
                {
                    // Items are copied first and removed in a second pass, because changing a
                    // collection inside a foreach over it throws.
                    foreach (ListItem item in lst_WorkArea.Items)
                    {
                        if (item.Selected)
                        {
                            lst_selWorkArea.Items.Add(new ListItem(item.Text, item.Value));
                        }
                    }
                    // Removal runs from the end so RemoveAt does not shift the indices of items
                    // that are still to be checked.
                    for (int count = lst_WorkArea.Items.Count - 1; count >= 0; count--)
                    {
                        if (lst_WorkArea.Items[count].Selected)
                        {
                            lst_WorkArea.Items.RemoveAt(count);
                        }
                    }
                }
                else
                {
                    foreach (ListItem item in lst_WorkArea.Items)
                    {
                        if (item.Value.ToString().Trim() != "0")
                        {
                            lst_selWorkArea.Items.Add(new ListItem(item.Text, item.Value));
                        }
                    }
                    for (int count = lst_WorkArea.Items.Count - 1; count >= 0; count--)
                    {
                        if (lst_WorkArea.Items[count].Value.ToString() != "0")
                        {
                            lst_WorkArea.Items.RemoveAt(count);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Items that are moved back are appended to the end of the available box, not returned to
        /// their old position.
        /// </summary>
        protected void btn_remWA_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListItem item in lst_selWorkArea.Items)
                {
                    if (item.Selected)
                    {

                        lst_WorkArea.Items.Add(new ListItem(item.Text, item.Value));
                    }
                }
                for (int count = lst_selWorkArea.Items.Count - 1; count >= 0; count--)
                {
                    if (lst_selWorkArea.Items[count].Selected)
                    {
                        lst_selWorkArea.Items.RemoveAt(count);
                    }
                }
            }
            catch
            {
            }
        }

        protected void btn_addEmp_Click(object sender, EventArgs e)
        {
            try
            {

                // This follows the same rules as btn_addWA_Click: the "0" item moves every other
                // employee, and any other selection moves only the selected items.
                if (lst_Employee.SelectedValue.ToString().Trim() != "0")
                {
                    foreach (ListItem item in lst_Employee.Items)
                    {
                        if (item.Selected)
                        {
                            lst_selEmployee.Items.Add(new ListItem(item.Text, item.Value));
                        }
                    }
                    for (int count = lst_Employee.Items.Count - 1; count >= 0; count--)
                    {
                        if (lst_Employee.Items[count].Selected)
                        {
                            lst_Employee.Items.RemoveAt(count);
                        }
                    }
                }

                else
                {
                    foreach (ListItem item in lst_Employee.Items)
                    {
                        if (item.Value.ToString().Trim() != "0")
                        {
                            lst_selEmployee.Items.Add(new ListItem(item.Text, item.Value));
                        }
                    }
                    for (int count = lst_Employee.Items.Count - 1; count >= 0; count--)
                    {
                        if (lst_Employee.Items[count].Value.ToString() != "0")
                        {
                            lst_Employee.Items.RemoveAt(count);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        protected void btn_remEmp_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListItem item in lst_selEmployee.Items)
                {
                    if (item.Selected)
                    {

                        lst_Employee.Items.Add(new ListItem(item.Text, item.Value));
                    }
                }
                for (int count = lst_selEmployee.Items.Count - 1; count >= 0; count--)
                {
                    if (lst_selEmployee.Items[count].Selected)
                    {
                        lst_selEmployee.Items.RemoveAt(count);
                    }
                }
            }
            catch
            {
            }
        }

        protected void btn_add1_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is inserted unless both selected boxes have items; each check shows a
                // browser alert and stops.
                if (lst_selWorkArea.Items.Count == 0)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('No Projevt/Event Selected!')", true);
                    return;
                }

                if (lst_selEmployee.Items.Count == 0)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('No Employee Selected!')", true);
                    return;
                }

                bool added = true;
                // One insert is made per pair; for example, 2 employees and 3 events make 6 calls.
                // A single result other than 1, including the 0 returned on failure, marks the
                // whole batch as not added.
                foreach (ListItem employeeItem in lst_selEmployee.Items)
                {
                    foreach (ListItem eventItem in lst_selWorkArea.Items)
                    {
                        if (AddDelete("INSERT", int.Parse(ddl_Bunit.SelectedValue), int.Parse(eventItem.Value), int.Parse(employeeItem.Value)) != 1)
                            added = false;
                    }
                }
                // The grid is refreshed either way, but the selections are reset only when every
                // insert returned 1, so after a partial failure the same picks stay in place for
                // another try.
                bindGrid();
                if (added)
                    ResetControl();
            }
            catch { }


        }

        /// <summary>
        /// This returns the stored procedure's result, or 0 when the call throws, in which case an
        /// alert naming the operation is also shown.
        /// </summary>
        private int AddDelete(string strOperation, int V_BUSINESS_UNIT_ID, int V_EVENT_CODE_ID, int V_EMPLOYEE_ID)
        {
            int intResult = 0;

            try
            {
                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_OPERATION", strOperation));
                parameterList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", V_BUSINESS_UNIT_ID));
                parameterList.Add(new OleDbParameter("V_EVENT_CODE_ID", V_EVENT_CODE_ID));
                parameterList.Add(new OleDbParameter("V_EMPLOYEE_ID", V_EMPLOYEE_ID));
                // The audit user is the login name with a fixed domain prefix removed and
                // converted to upper case.
                parameterList.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                intResult = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_EC_INSPECTOR_INS_DEL, parameterList);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            }
            return intResult;
        }

        /// <summary>
        /// The grid is filtered by the business unit, event and employee drop-downs. If any of them
        /// is empty, conversion throws and the grid keeps its previous rows.
        /// </summary>
        private void bindGrid()
        {
            gdv_EC_CompEmp.DataBind();
            try
            {

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", Convert.ToInt32(ddl_Bunit.SelectedValue)));
                parameterList.Add(new OleDbParameter("V_EVENT_CODE_ID", Convert.ToInt32(ddl_eventcode.SelectedValue)));
                parameterList.Add(new OleDbParameter("V_EMPLOYEE_ID", Convert.ToInt32(ddl_Employee.SelectedValue)));

                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_VDM_SELECT_EVCODE_INSPECTOR , parameterList, gdv_EC_CompEmp);
            }
            catch { }


            // The export button is shown only when the grid ends up with rows, whether or not the
            // rebind succeeded.
            if (gdv_EC_CompEmp.Rows.Count == 0)
            {
                btn_expExcel.Visible = false;
            }
            else
            {
                btn_expExcel.Visible = true;
            }
        }

        /// <summary>
        /// After clearing the selected boxes, both available boxes are reloaded from the database,
        /// which puts back the items that were moved out.
        /// </summary>
        private void ResetControl()
        {
            lst_selEmployee.Items.Clear();
            lst_selWorkArea.Items.Clear();
            bindListEventCode();
            bindListEmployees();

            if (gdv_EC_CompEmp.Rows.Count == 0)
            {
                btn_expExcel.Visible = false;
            }
            else
            {
                btn_expExcel.Visible = true;
            }

        }

        protected void gdv_EC_CompEmp_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                //Get the selected index row.
                GridViewRow row = gdv_EC_CompEmp.Rows[e.RowIndex];
                // The keys come from labels in the row's template, not from DataKeys. A missing
                // label or non-numeric text throws, and the catch skips the delete.
                int BUnitID = Convert.ToInt32(((Label)row.FindControl("lbl_BUSINESS_UNIT_ID")).Text);
                int ECID = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                int EMPID = Convert.ToInt32(((Label)row.FindControl("lbl_EMPLOYEE_ID")).Text);

                // The result of the delete is not checked; the grid is rebound afterwards so it
                // shows what is stored now.
                AddDelete("DELETE", BUnitID, ECID, EMPID);
                bindGrid();
            }
            catch { }
        }


        /// <summary>
        /// Left empty so that server controls such as the grid can be rendered outside the page's
        /// form without the base check throwing.
        /// </summary>
        public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
        {

        }

        protected void btn_expExcel_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> dictConditions = new Dictionary<string, string>();
                // The export header records the current filter texts. If any drop-down has no
                // selected item, the call throws and the catch skips the export.
                dictConditions.Add("Business Unit", ddl_Bunit.SelectedItem.Text);
                dictConditions.Add("Event/Project", ddl_eventcode.SelectedItem.Text);
                dictConditions.Add("Employee", ddl_Employee.SelectedItem.Text);

                // Column 4 is dropped from the file, matching the column that RowCreated shows
                // only for role "3".
                List<int> hideColumnsIndex = new List<int>(new []{ 4 }); //column # 4 is hidden

                VDMUtil.ExportGridToExcel(gdv_EC_CompEmp, "Project-Inspector", "Project-Inspector", dictConditions, hideColumnsIndex);
            }
            catch { }

                                               
        }


        /// <summary>
        /// Both employee controls are reloaded, but bindEmployee first forces the company back to
        /// the configured default.
        /// </summary>
        protected void ddl_Company_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindEmployee();
            bindListEmployees();
        }
        protected void ddl_Company_DataBound(object sender, EventArgs e)
        {

            bindEmployee();
            bindListEmployees();
        }

        protected void ddl_Employee_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        protected void ddl_Employee_DataBound(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// The grid is only ever filled on request or after a change, never on first load.
        /// </summary>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            bindGrid();
        }


    }
}
