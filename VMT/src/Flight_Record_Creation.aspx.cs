/*
 * Lists flight records filtered by type, year and inspector in gdv_list, and adds, renames,
 * reassigns or deletes them through a single insert/update stored procedure. On first load it
 * checks access, fills the type and year dropdowns, then binds the grid. Binding the type list
 * raises its DataBound event, which loads the inspector list for the selected type. Every filter
 * change rebinds the grid, and a type change reloads inspectors first. Insert and delete go
 * through the void AddUpdate, which reads every value from the filter dropdowns, while row edits
 * use the int overload, which takes the name and inspector from the edited row.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data;

namespace VMT
{
    public partial class Flight_Record_Creation : System.Web.UI.Page
    {
        /// <summary>
        /// Stored-procedure names come from application settings and are read each time the page
        /// object is built.
        /// </summary>
        string m_SP_FRC_SELECT_FLIGHT_TYPE = VMT.Properties.Settings.Default.SP_FRC_SELECT_FLIGHT_TYPE;
        string m_SP_FRC_SELECT_FLIGHT_YEAR = VMT.Properties.Settings.Default.SP_FRC_SELECT_FLIGHT_YEAR;
        string m_SP_FRC_SELECT_FLIGHT_RECORDS = VMT.Properties.Settings.Default.SP_FRC_SELECT_FLIGHT_RECORDS;
        string m_SP_FRC_FLIGHT_RECORD_INS_UPD = VMT.Properties.Settings.Default.SP_FRC_FLIGHT_RECORD_INS_UPD;
        string m_SP_FRC_SELECT_FLIGHT_EMP = VMT.Properties.Settings.Default.SP_FRC_SELECT_FLIGHT_EMP;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;

        private string pageName = "Create Flight Record";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The access check runs only on the first request, not on postbacks. A role of "0"
                // redirects to Default.aspx, and Redirect ends the response, so the binding below
                // does not run for that user.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                // Order matters because BindGrid reads the selected type, year and inspector
                // values. When the type list is data-bound, ddlFlightType0_DataBound fills the
                // inspector list before the grid query runs.
                bindFlightType();
                bindFlightYear();
                BindGrid();
            }
        }

        /// <summary>
        /// Any exception while loading is swallowed and no message is shown, so the list keeps
        /// whatever items it already had.
        /// </summary>
        private void bindFlightType()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_FRC_SELECT_FLIGHT_TYPE, ddlFlightType0);
            }
            catch
            {
            }
        }

        private void bindFlightYear()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_FRC_SELECT_FLIGHT_YEAR, ddlFlightYear0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the inspectors for the selected flight type, sent as V_FLIGHT_TYPE_ID. The
        /// Convert.ToInt32 call sits outside the try, so callers need a numeric value selected in
        /// ddlFlightType0.
        /// </summary>
        private void bindflightInspector()
        {
            int flightTypeId = Convert.ToInt32(ddlFlightType0.SelectedValue);
            try
            {
                List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                oleDbParameters.Add(new OleDbParameter("V_FLIGHT_TYPE_ID", flightTypeId));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_FRC_SELECT_FLIGHT_EMP, oleDbParameters, ddlFlightInspector);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebinds gdv_list from the three filter dropdowns. The first DataBind uses whatever
        /// source the grid already has. If anything in the try throws, that binding stays and no
        /// alert appears.
        /// </summary>
        private void BindGrid()
        {
            gdv_list.DataBind();
            try
            {
                List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                // Type and year are converted to int, while the inspector is passed as the raw
                // selected string.
                oleDbParameters.Add(new OleDbParameter("v_flight_type_id", Convert.ToInt32(ddlFlightType0.SelectedValue)));
                oleDbParameters.Add(new OleDbParameter("v_flight_type_id", Convert.ToInt32(ddlFlightYear0.SelectedValue)));
                oleDbParameters.Add(new OleDbParameter("v_flight_inspector_id", ddlFlightInspector.SelectedValue));
                DataAccess.DataAccessUtility.BindGridViewViaProcedureWithParameter(m_SP_FRC_SELECT_FLIGHT_RECORDS, oleDbParameters, gdv_list);
                // Clearing SelectedIndex removes any row highlight, since the rows may now be
                // different records.
                gdv_list.SelectedIndex = -1;
            }
            catch
            {
            }
        }

        protected void gdv_list_RowCreated(object sender, GridViewRowEventArgs e)
        {
        }

        protected void btnAddnew_Click(object sender, EventArgs e)
        {
            // "-1" is the placeholder entry, so type and inspector must be real choices; the year
            // is not checked. Record id 0 is passed because a new record has no id yet.
            if (ddlFlightType0.SelectedValue == "-1")
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Select flight type.')", true);
            else if (ddlFlightInspector.SelectedValue == "-1")
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Select Inspector for this flight record.')", true);
            else
                AddUpdate("INSERT",0);
        }

        /// <summary>
        /// Shared by insert and row delete. The record name is always sent empty, and type, year
        /// and inspector always come from the filters. Result 1 rebinds and reports success, and -1
        /// reports a duplicate. Result stays 0 after an exception, so the only message then is the
        /// failure alert.
        /// </summary>
        private void AddUpdate(string strOperation, int recordId)
        {
            int result = 0;
            try
            {
                List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                oleDbParameters.Add(new OleDbParameter("V_OPERATION", strOperation));
                oleDbParameters.Add(new OleDbParameter("v_flight_record_id", recordId));
                oleDbParameters.Add(new OleDbParameter("v_flight_type_id", ddlFlightType0.SelectedValue));
                oleDbParameters.Add(new OleDbParameter("v_flight_year_id", ddlFlightYear0.SelectedValue));
                oleDbParameters.Add(new OleDbParameter("v_flight_inspector_id", ddlFlightInspector.SelectedValue));
                oleDbParameters.Add(new OleDbParameter("v_FLIGHT_RECORD_NAME", ""));
                // The stored user id is the login name with that fixed domain prefix removed and
                // upper-cased, so a user "abc" under that domain is saved as ABC.
                oleDbParameters.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                result = DataAccess.DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_FRC_FLIGHT_RECORD_INS_UPD, oleDbParameters);
            }
            catch (Exception)
            {
                // Only the exception path reports failure; a normal return of 0 shows nothing.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            }
            finally
            {
            }
            if (result == 1)
            {
                BindGrid();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
            }
            else if (result == -1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Flight record already exists')", true);
            }
        }

        /// <summary>
        /// Row-update variant: name and inspector come from the edited row, but type and year still
        /// come from the filter dropdowns. It returns the procedure result so gdv_list_RowUpdating
        /// can decide whether to leave edit mode.
        /// </summary>
        private int AddUpdate(string strOperation, int recordId, string recordName, string inspector)
        {
            int result = 0;
            try
            {
                List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                oleDbParameters.Add(new OleDbParameter("V_OPERATION", strOperation));
                oleDbParameters.Add(new OleDbParameter("v_flight_record_id", recordId));
                oleDbParameters.Add(new OleDbParameter("v_flight_type_id", ddlFlightType0.SelectedValue));
                oleDbParameters.Add(new OleDbParameter("v_flight_year_id", ddlFlightYear0.SelectedValue));
                oleDbParameters.Add(new OleDbParameter("v_flight_inspector_id", inspector));
                oleDbParameters.Add(new OleDbParameter("v_FLIGHT_RECORD_NAME", recordName));
                oleDbParameters.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                result = DataAccess.DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_FRC_FLIGHT_RECORD_INS_UPD, oleDbParameters);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            }
            finally
            {
            }

            if (result == 1)
            {
                // EditIndex is still set at this point, so this bind redraws the row in edit mode;
                // the caller resets EditIndex and binds again.
                BindGrid();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " successful')", true);
            }
            else if (result == -1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Flight record already exists')", true);
            }
            return result;
        }

        protected void gdv_list_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex and then rebinding switches the row to its edit template, and
            // RowDataBound then fills that row's inspector list.
            gdv_list.EditIndex = e.NewEditIndex;
            BindGrid();
        }

        protected void gdv_list_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The id comes from DataKeys, so flight_record_id must be one of the grid's
            // DataKeyNames.
            int recordId = Convert.ToInt32(gdv_list.DataKeys[e.RowIndex].Values["flight_record_id"].ToString());
            TextBox txtName = (TextBox)gdv_list.Rows[e.RowIndex].FindControl("txtRecordName");
            DropDownList ddl = (DropDownList)gdv_list.Rows[e.RowIndex].FindControl("ddlInspector");

            // An empty name or the "-1" inspector placeholder stops the update with an alert, and
            // the row stays in edit mode.
            if (txtName.Text == "")
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Flight record name cannot be empty.')", true);
            else if (ddl.SelectedValue == "-1")
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Select Inspector for this flight record.')", true);
            else
            {
                // A failed update (0) keeps the row in edit mode with what the user entered.
                if (AddUpdate("UPDATE", recordId, txtName.Text, ddl.SelectedValue) != 0)
                {
                    // Both success (1) and duplicate (-1) end editing.
                    gdv_list.EditIndex = -1;
                    BindGrid();
                }
            }

        }

        protected void gdv_list_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            int recordId = Convert.ToInt32(gdv_list.DataKeys[e.RowIndex].Values["flight_record_id"].ToString());
            // Delete reuses the insert path with the row's id; type, year and inspector are still
            // taken from the filter dropdowns.
            AddUpdate("DELETE", recordId);
        }

        protected void gdv_list_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Resetting EditIndex and rebinding returns the row to read-only display and drops any
            // unsaved input.
            gdv_list.EditIndex = -1;
            BindGrid();
        }

        protected void ddlFlightYear0_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void ddlFlightType0_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Inspectors are reloaded before the grid so the grid query uses a value from the new
            // type's inspector list.
            bindflightInspector();
            BindGrid();
        }

        protected void ddlFlightInspector_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void gdv_list_RowDataBound(object sender, GridViewRowEventArgs e)
        {
           // Only the row being edited gets an inspector list. It is built from that row's own
           // flight_type_id rather than the filter, so the choices match the record. The record's
           // INSPECTOR value is preselected when it is among the loaded IDs; otherwise the list's
           // first item stays selected.
           if (e.Row.RowType == DataControlRowType.DataRow && gdv_list.EditIndex == e.Row.RowIndex)
            {
                int flightTypeId = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "flight_type_id").ToString());

                List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                oleDbParameters.Add(new OleDbParameter("V_FLIGHT_TYPE_ID", flightTypeId));

                DropDownList ddl = (DropDownList)e.Row.FindControl("ddlInspector");
                DataTable dt = DataAccess.DataAccessUtility.SelectDataTableViaStoreProcedureParam(m_SP_FRC_SELECT_FLIGHT_EMP, oleDbParameters);

                ddl.DataSource = dt;
                ddl.DataTextField = "NAME";
                ddl.DataValueField = "ID";
                ddl.DataBind();

                string value = DataBinder.Eval(e.Row.DataItem, "INSPECTOR").ToString();

                ListItem item = ddl.Items.FindByValue(value);
                if (item != null)
                    item.Selected = true;

            }
        }

        protected void ddlFlightType0_DataBound(object sender, EventArgs e)
        {
            // Runs every time the type list is bound, including the first load, so the inspector
            // list always follows the type list.
            bindflightInspector();
        }





      
    }
}
