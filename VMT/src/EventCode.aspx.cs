/*
 * Maintains event codes, each tied to a business unit, a district and an optional project trim
 * date, after a role check on first load. The grid of all event codes is loaded without any
 * filter, and the two dropdowns are filled from their own procedures. Selecting a row stores its
 * hidden key in hdn_keyid, loads the record into the form and switches btn_add to "Update".
 * Clearing the form resets the key to empty and the caption to "Add New". Insert, update and
 * delete all go through one procedure chosen by an operation string, and a result of 1 or -1 picks
 * the message shown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using DataAccess;

namespace VMT
{
   public partial class EventCode : System.Web.UI.Page
    {

        // local variable for storing sp name 
        private string m_SP_VDM_SELECT_BUSINESS_UNIT = Properties.Settings.Default.SP_VDM_SELECT_BUSINESS_UNIT;
        private string m_SP_SELECT_ALL_DISTRICT = Properties.Settings.Default.SP_SELECT_ALL_DISTRICT;
        private string m_SP_VDM_EVENT_CODE_INS_UPD = Properties.Settings.Default.SP_VDM_EVENT_CODE_INS_UPD;
        private string m_SP_VDM_SELECT_EVTCODE = Properties.Settings.Default.SP_VDM_SELECT_EVTCODE;
        private string m_SP_VDM_EVENT_CODE_DETAIL = Properties.Settings.Default.SP_VDM_EVENT_CODE_DETAIL;

        private string userRole = string.Empty;
        /// <summary>
        /// sp name for User Role
        /// </summary>
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "EventCode";
	
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

		// The grid query takes no parameter, so it does not depend on the dropdowns and can be
		// bound before them.
		BindGrid();
                BindBusinessUnit();
                BindDistrict();
                btn_create.Visible = false;
                btn_delete.Visible = false;
            }
        }

        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure
                        (m_SP_VDM_SELECT_BUSINESS_UNIT, ddl_BUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        private void BindDistrict()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure
                        (m_SP_SELECT_ALL_DISTRICT, ddl_District);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            // btn_add's caption holds the mode: "Add New" comes from clearfields and "Update"
            // comes from selecting a row. Any other caption does nothing.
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
            // Length is measured before trimming, so a code of only spaces passes and is sent
            // empty. This check also guards DELETE.
            if (txt_EventCode.Text.Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Event code could not be blank!')", true);
                txt_EventCode.Focus();
                return;
            }

            // A blank trim date skips validation and is sent as an empty string.
            if (txt_ProjectTrimDate.Text.Trim().Length > 0)
            {
                try
                {
                    // The date is parsed only to validate it, using the server's current culture,
                    // and the parsed value is discarded. The trimmed text itself is passed to the
                    // procedure, so text like "abc" is rejected here, but a valid date goes on in
                    // whatever form it was typed.
                    DateTime projTrimDate = Convert.ToDateTime(txt_ProjectTrimDate.Text.ToString().Trim());
                }
                catch
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Invalida date!')", true);
                    return;
                }
            }

            int iEvent_Code_ID = 0;
            if (strOperation == "INSERT")
            {
                iEvent_Code_ID = 0;

            }
            else
            {
                // Update and delete need hdn_keyid to hold the integer key from the selected row.
                iEvent_Code_ID = Int32.Parse(hdn_keyid.Value);
            }
            int check = 0;
             #region "Execute Store Procedure for Event Code"

            try
            {
                var parameters = new List<OleDbParameter>()
                   {
                        new OleDbParameter("V_OPERATION", strOperation),
                        new OleDbParameter("V_EVENT_CODE_ID", iEvent_Code_ID),
			            new OleDbParameter("V_EVENT_CODE", txt_EventCode.Text.Trim().ToString()),
                        new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_BUnit.SelectedValue.ToString()), 
                        new OleDbParameter("V_PROJ_TRIM_DATE", txt_ProjectTrimDate.Text.Trim().ToString()), 
                        new OleDbParameter("V_DISTRICT_ID", ddl_District.SelectedValue.ToString()), 
			            new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("CORPDOMAIN\\","").ToUpper())

                      };

                // Result 1 means success and -1 means the event code already exists. Other values
                // show nothing, and after an exception check stays 0, so only the failure alert
                // appears.
                check = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_EVENT_CODE_INS_UPD, parameters);

                #endregion

            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            }
            if (check == 1)
            {
                // clearfields runs before BindGrid so the form returns to new-record mode along
                // with the refreshed list.
                clearfields();				                
                BindGrid();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
            }
            else if (check == -1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Event code already exists')", true);
            }
        }

        private void BindGrid()
        {

            try
            {

                DataAccessUtility.BindGridViewViaProcedure
                        (m_SP_VDM_SELECT_EVTCODE, gdv_EventCode);
                // Clears the highlighted row, since the rebound rows may no longer match the old
                // selection.
                gdv_EventCode.SelectedIndex = -1;
            }
            catch
            {
                gdv_EventCode.DataSource = null;
                gdv_EventCode.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        private void clearfields()
        {
            btn_create.Visible = false;
            btn_delete.Visible = false;
            hdn_keyid.Value = "";
            btn_add.Text = "Add New";
            txt_EventCode.Text = "";
            txt_ProjectTrimDate.Text = "";
            // Index 0 resets each dropdown to its first loaded item, so both lists need at least
            // one item here.
            ddl_BUnit.SelectedIndex = 0; 
            ddl_District.SelectedIndex = 0; 
        }

        protected void gdv_EventCode_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridViewRow row = gdv_EventCode.Rows[e.NewSelectedIndex];
            // Cell 1 is the key column hidden by gdv_EventCode_RowCreated.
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
                pCollection.Add(new OleDbParameter("V_EVENT_CODE_ID", hdn_keyid.Value));
                ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VDM_EVENT_CODE_DETAIL, pCollection);
                // Setting SelectedValue picks the matching list item. Any exception here,
                // including a missing row, goes to the catch, which blanks the text boxes but
                // leaves the dropdowns as they are.
                ddl_BUnit.SelectedValue = ds.Tables[0].Rows[0]["BUSINESS_UNIT_ID"].ToString();
                ddl_District.SelectedValue = ds.Tables[0].Rows[0]["DISTRICT_ID"].ToString();
                txt_EventCode.Text = ds.Tables[0].Rows[0]["EVENT_CODE"].ToString();
                txt_ProjectTrimDate.Text = ds.Tables[0].Rows[0]["PROJ_TRIM_DATE"].ToString();
            }
            catch
            {
                txt_EventCode.Text = "";
                txt_ProjectTrimDate.Text = "";
            }
            finally
            {
                // The DataSet is cleared and disposed whether or not reading succeeded.
                ds.Clear();
                ds.Dispose();
            }
        }

        protected void btn_reset_Click(object sender, EventArgs e)
        {
            // An empty hdn_keyid means new-record mode, so reset empties the form. Otherwise it
            // reloads the stored record, dropping edits.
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
        protected void gdv_EventCode_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides cell 1 in every row, header included, because it is the key cell read on
            // selection.
            e.Row.Cells[1].Visible = false;

        }
    }
}
