/*
 * Maintains flight types: the grid lists all types, selecting a row loads its description into
 * txt_desc, and btn_add saves through a single insert/update/delete procedure. The selected type's
 * id is kept in hdn_keyid across postbacks. btn_add's text, "Add New" or "Update", picks the
 * operation. Selecting a row repeats the access check, and only role "3" switches the form to
 * update mode and shows the create and delete buttons. clearfields returns the form to insert mode
 * after a successful save or when Create is pressed.
 */
#region "Using namespace"
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Security.Principal;

#endregion

namespace VMT
{
    /// <summary>
    /// Class used for flight type maintenance
    /// </summary>
    public partial class Flight_type : System.Web.UI.Page
    {

        #region "private members"
        private string m_SP_SELECT_FLIGHT_TYPE = VMT.Properties.Settings.Default.SP_SELECT_FLIGHT_TYPES;
        private string m_SP_VDM_FLIGHT_TYPE_INS_UPD = VMT.Properties.Settings.Default.SP_VDM_FLIGHT_TYPE_INS_UPD;
        private string m_SP_SELECT_FLIGHT_TYPE_DETAIL = VMT.Properties.Settings.Default.SP_SELECT_FLIGHT_TYPE_DETAIL;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
      
        private string pageName = "Flight Types";

        #endregion

        #region "Protected events"
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The access check runs on the first request only; a role of "0" redirects. The
                // role is also written to hdn_role for use in the page.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                hdn_role.Value = userRole;
                bindGrid();
                // Create and delete stay hidden until a row is selected by a user with role "3".
                btn_create.Visible = false;
                btn_delete.Visible = false;

            }
        }

        #endregion

        #region "private methods"
        /// <summary>
        /// On failure the grid is bound to null so it renders empty, and an alert is shown.
        /// </summary>
        private void bindGrid()
        {
            try
            {
               
                DataAccess.DataAccessUtility.BindGridViewViaProcedure(m_SP_SELECT_FLIGHT_TYPE, gdv_list);
                gdv_list.SelectedIndex = -1;

            }
            catch
            {
                gdv_list.DataSource = null;
                gdv_list.DataBind();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        #endregion 
        protected void btn_create_Click(object sender, EventArgs e)
        {
            clearfields();
        }

        /// <summary>
        /// Setting hdn_keyid to "" is how btn_reset_Click tells a new entry from an edit.
        /// </summary>
        private void clearfields()
        {
            btn_create.Visible = false;
            btn_delete.Visible = false;
            hdn_keyid.Value = "";
            btn_add.Text = "Add New";
            
            txt_desc.Text = "";
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {
            // The button text acts as the mode flag; any other text does nothing.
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
        /// A blank description is rejected first, even for DELETE, so deleting needs text in the
        /// box. INSERT sends id 0. UPDATE and DELETE parse hdn_keyid outside the try, so they need
        /// a selected row.
        /// </summary>
        private void AddUpdate(string strOperation)
        {
            if (txt_desc.Text.Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Flight type could not be blank!')", true);
            }
            else
            {
                Int32 flightTypeId = 0;
                if (strOperation == "INSERT")
                {
                    flightTypeId = 0;
                }
                else
                {
                    flightTypeId = int.Parse(hdn_keyid.Value);
                }

              
                int result = 0;
                try
                {
                    List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                    oleDbParameters.Add(new OleDbParameter("V_OPERATION", strOperation));
                    oleDbParameters.Add(new OleDbParameter("V_FLIGHT_TYPE_ID", flightTypeId));
                    oleDbParameters.Add(new OleDbParameter("V_FLIGHT_TYPE_DESC", txt_desc.Text.Trim()));
                    oleDbParameters.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                    result = DataAccess.DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_FLIGHT_TYPE_INS_UPD, oleDbParameters);
                }
                catch (Exception)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
                }
                finally
                {
                }
                // Result 1 rebinds the grid and returns the form to insert mode, and -1 means the
                // type already exists. After an exception result stays 0, so only the failure
                // alert shows.
                if (result == 1)
                {
                    bindGrid();
                    clearfields();
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
                }
                else if (result == -1)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Flight type already exists')", true);
                }

            }
        }

        protected void btn_delete_Click(object sender, EventArgs e)
        {
            AddUpdate("DELETE");
        }

        protected void btn_reset_Click(object sender, EventArgs e)
        {
            // With no selected type, reset clears the form; otherwise it reloads the saved
            // description and discards edits.
            if (hdn_keyid.Value == "")
            {
                clearfields();
            }
            else
            {
                getdetail();
            }
        }

        protected void gdv_list_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridViewRow row = gdv_list.Rows[e.NewSelectedIndex];

            // Cell 1 holds the type id and is hidden from view by gdv_list_RowCreated.
            hdn_keyid.Value = row.Cells[1].Text;
            // The role is fetched again because userRole is not kept between requests. For other
            // roles the detail still loads, but the buttons are left unchanged.
            userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
            if (userRole == "3")
            {
                btn_add.Text = "Update";
                btn_create.Visible = true;
                btn_delete.Visible = true;
            }
            getdetail();
        }

        /// <summary>
        /// Loads the description for hdn_keyid. No rows, or any error, leaves the text box empty.
        /// The DataSet is cleared and disposed in finally in every case.
        /// </summary>
        private void getdetail()
        {


            DataSet ds = new DataSet();
            List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();

            try
            {
                oleDbParameters.Add(new OleDbParameter("V_FLIGHT_TYPE_ID", hdn_keyid.Value));
                ds = DataAccess.DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SELECT_FLIGHT_TYPE_DETAIL, oleDbParameters);
                txt_desc.Text = ds.Tables[0].Rows[0]["FLIGHT_TYPE_DESC"].ToString();
            }
            catch
            {
                txt_desc.Text = "";
            }
            finally
            {
                ds.Clear();
                ds.Dispose();
            }


        }

        protected void gdv_list_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column in every row, header included.
            e.Row.Cells[1].Visible = false;
        }

    }
}
