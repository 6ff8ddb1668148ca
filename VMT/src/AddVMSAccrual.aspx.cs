/*
 * Lets a user add an accrual record, either as a single accrued amount or as a breakdown of
 * mileage and amounts, and then closes itself and clicks a button in the window that opened it. On
 * the first request it reads the business unit, event code, work area, company and year ids from
 * the query string. It then fills the company, year and event-code lists, fills the work-area list
 * for the event code, and loads the last saved figures for the chosen year and work area into the
 * text boxes. Changing the year or work area reloads those figures, and changing the event code
 * refills the work-area list. The save button packs every field into an Accrual and hands it to
 * AddDelete, which runs the procedure named by m_SP_VAC_YR_END_ACCRUAL_INS_DEL and reports the
 * result with a browser alert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;

namespace VMT
{
    public partial class AddVMSAccrual : System.Web.UI.Page
    {
        #region variable declaration
        /// <summary>
        /// Stored-procedure names come from the application settings, and each one is passed as the
        /// procedure argument of a DataAccessUtility call.
        /// </summary>
        string m_SP_VAC_SELECT_EVENT_CODE = VMT.Properties.Settings.Default.SP_VAC_SELECT_EVENT_CODE;
        string m_SP_VAC_SEL_WA_FOR_EVCODE = VMT.Properties.Settings.Default.SP_VAC_SEL_WA_FOR_EVCODE;
        string m_SP_VAC_SELECT_COMPANY = VMT.Properties.Settings.Default.SP_VAC_SELECT_COMPANY;
        string m_SP_VAC_SELECT_YR = VMT.Properties.Settings.Default.SP_VAC_SELECT_YR;
        string m_SP_VAC_YR_END_ACCRUAL_INS_DEL = VMT.Properties.Settings.Default.SP_VAC_YR_END_ACCRUAL_INS_DEL;
        string m_SP_VAC_SELECT_LAST_ACCRUAL_WA = VMT.Properties.Settings.Default.SP_VAC_SELECT_LAST_ACCRUAL_WA;
        /// <summary>
        /// These ids are filled from the query string only on the first request. A new page object
        /// handles every request and these fields are not saved, so on a postback they all start at
        /// 0. Only EventCode is set again, by ddlEventCode_SelectedIndexChanged.
        /// </summary>
        int BusinessUnit;
        int EventCode;
        int WorkArea;
        int company;
        int year;
        string OperationMode = string.Empty;

        #endregion

        #region Functionlity

        // Executes when user navigates to web page
        protected void Page_Load(object sender, EventArgs e)
        {
            // "A" is the mode that asks for a single accrued amount. Any other value,
            // including a missing one, shows the detailed mileage and amount fields instead.
            // It is read from this page's query string on every request, postbacks included.
            OperationMode = Request.QueryString["om"];
            if (!Page.IsPostBack)
            {
                // An empty value gives 0, and a missing one also ends at 0 because Convert.ToInt32
                // returns 0 for a null string. For example, ?bu=&ec=12 gives BusinessUnit 0 and
                // EventCode 12.
                BusinessUnit = Request.QueryString["bu"] == "" ? 0 : Convert.ToInt32(Request.QueryString["bu"]);
                EventCode = Request.QueryString["ec"] == "" ? 0 : Convert.ToInt32(Request.QueryString["ec"]);
                WorkArea = Request.QueryString["wa"] == "" ? 0 : Convert.ToInt32(Request.QueryString["wa"]);
                company= Request.QueryString["ci"] == "" ? 0 : Convert.ToInt32(Request.QueryString["ci"]);
                year    = Request.QueryString["yr"] == "" ? 0 : Convert.ToInt32(Request.QueryString["yr"]);
                // Company and year are bound first, then the event-code list and its dependent
                // work-area list, because getdetail reads the selected year and work area and must
                // run after all of them.
                BindCompany();
               BindAccrualYear();
                BindEventCodeAll();
                getdetail();
                // divhide holds the detailed fields and rowAmount the single amount, and exactly
                // one of the two is shown.
                if (OperationMode == "A")
                {
                    divhide.Visible = false;
                    rowAmount.Visible = true;
                }
                else
                {
                    divhide.Visible = true;
                    rowAmount.Visible = false;
                }
            }
        }
        /// <summary>
        /// Fills ddlEventCode for the current business unit, always sending 0 as the event code,
        /// then selects the event code from the query string. If that value is not among the items,
        /// the DropDownList assignment throws and the catch keeps the list's default selection.
        /// </summary>
        private void BindEventCodeAll()
        {
            int objBu = 0;
            int eventCode = 0;
            try
            {
                objBu = BusinessUnit;
                List<OleDbParameter> parameters = new List<OleDbParameter>();
                parameters.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", objBu));
                parameters.Add(new OleDbParameter("V_EVENT_CODE", eventCode));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VAC_SELECT_EVENT_CODE, parameters, ddlEventCode);
                ddlEventCode.SelectedValue = EventCode.ToString();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fills ddlWorkArea with the work areas for EventCode and also sends WorkArea, which is 0
        /// on a postback. No selection is set here, so the selected work area is whatever the
        /// binding helper leaves selected.
        /// </summary>
        private void BindWorkAreaAll()
        {
            try
            {
                List<OleDbParameter> parameters = new List<OleDbParameter>();
                parameters.Add(new OleDbParameter("V_WORK_AREA_ID", WorkArea));
                parameters.Add(new OleDbParameter("V_EVENT_CODE_ID", EventCode));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VAC_SEL_WA_FOR_EVCODE, parameters, ddlWorkArea);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Fills ddlCompany with no filter and selects the company id from the query string. An id
        /// that is not in the list throws on assignment, and the catch keeps the default selection.
        /// </summary>
        private void BindCompany()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VAC_SELECT_COMPANY, ddlCompany);
                ddlCompany.SelectedValue = company.ToString();
            }
            catch
            { }
        }
        /// <summary>
        /// Follows the same pattern as BindCompany for the year list. The year selected here feeds
        /// both getdetail and the saved record.
        /// </summary>
        private void BindAccrualYear()
        {
            try
            {
           
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VAC_SELECT_YR, ddlYear);
                   ddlYear.SelectedValue = year.ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// This runs while ddlEventCode is being bound, before BindEventCodeAll sets its selection.
        /// BindWorkAreaAll therefore reads the EventCode field rather than the list's selection.
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindWorkAreaAll();
        }

        /// <summary>
        /// Copies the new selection into EventCode before binding, because BindWorkAreaAll reads
        /// the field. The mileage and amount boxes are not reloaded here and keep their values
        /// until the year or work area changes.
        /// </summary>
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventCode = Convert.ToInt32(ddlEventCode.SelectedValue);
            BindWorkAreaAll();
        }

        #endregion



        #region Control Event Handlers
        /// <summary>
        /// In mode A, a blank or whitespace-only amount is rejected with an alert before anything
        /// is read. In any other mode, an empty amount is saved as 0.
        /// </summary>
        protected void btn_addRates_Click(object sender, EventArgs e)
        {
            if ((OperationMode == "A") && (txtAmount.Text.Trim() == ""))
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Amount could not be blank.');", true);
                txtAmount.Focus();
                return;
            }
            else
            {
                Accrual obj = new Accrual();
                try
                {

                    obj.V_OPERATION   = "INSERT";
                    obj.V_OPR_MODE    = OperationMode ;
                    // The Convert calls use the server's current culture, so text such as 1,5
                    // becomes 15 under a culture that uses a comma as the thousands separator and
                    // 1.5 under one that uses a comma as the decimal separator. Text that will not
                    // convert throws, and the catch below ends the click with no message and
                    // nothing saved.
                    obj.V_YEAR_ID     = Convert.ToInt32(ddlYear.SelectedValue);
                    obj.V_WORK_AREA_ID = Convert.ToInt32(ddlWorkArea.SelectedValue);
                    if (!string.IsNullOrEmpty(txtAmount.Text))
                    {
                        obj.V_ACCRUED_AMOUNT = Convert.ToDouble(txtAmount.Text);
                    }
                    else
                    {
                        obj.V_ACCRUED_AMOUNT = 0;
                    }
                    obj.V_COMPANY_ID = Convert.ToInt32(ddlCompany.SelectedValue);
                    obj.V_MILEAGE = (txtMileage.Text == "") ? 0 : Convert.ToDouble(txtMileage.Text);
                    obj.V_BILLABLE = (txtBillable.Text == "") ? 0 : Convert.ToDouble(txtBillable.Text.Trim());
                    obj.V_NON_BILLABLE = (txtNonBillable.Text == "") ? 0 : Convert.ToDouble(txtNonBillable.Text.Trim());
                    obj.V_URBAN_MILE = (txtUrbanMiles.Text == "") ? 0 : Convert.ToDouble(txtUrbanMiles.Text.Trim());
                    obj.V_RURAL_MILE = (txtRuralMiles.Text == "") ? 0 : Convert.ToDouble(txtRuralMiles.Text.Trim());
                    obj.V_CLIMBING_MILE = (txtClimbingMiles.Text == "") ? 0 : Convert.ToDouble(txtClimbingMiles.Text.Trim());
                    obj.V_HELICOPTER_MILE = (txtHelicopterMiles.Text == "") ? 0 : Convert.ToDouble(txtHelicopterMiles.Text.Trim());
                    obj.V_URBAN_AMOUNT = (txtUrbanAmount.Text == "") ? 0 : Convert.ToDouble(txtUrbanAmount.Text.Trim());
                    obj.V_RURAL_AMOUNT = (txtRuralAmount.Text == "") ? 0 : Convert.ToDouble(txtRuralAmount.Text.Trim());
                    obj.V_CLIMBING_AMOUNT = (txtClimbingAmount.Text == "") ? 0 : Convert.ToDouble(txtClimbingAmount.Text.Trim());
                    obj.V_HELICOPTER_AMOUNT = (txtHelicopterAmount.Text == "") ? 0 : Convert.ToDouble(txtHelicopterAmount.Text.Trim());
                    obj.V_FLAT_AMOUNT= (txtFlatAmount.Text == "") ? 0 : Convert.ToDouble(txtFlatAmount.Text.Trim());
                    // The fields are cleared only after a save that succeeded, so a failed
                    // conversion above or a failed save leaves the user's input in place.
                    if (AddDelete(obj) != 1)
                        return;
                    txtAmount.Text = "";
                    txtMileage.Text = "";
                    txtFlatAmount.Text = "";
                    txtBillable.Text = "";
                    txtNonBillable.Text = "";
                    txtUrbanMiles.Text = "";
                    txtUrbanAmount.Text = "";
                    txtRuralMiles.Text = "";
                    txtRuralAmount.Text = "";
                    txtClimbingMiles.Text = "";
                    txtClimbingAmount.Text = "";
                    txtHelicopterMiles.Text = "";
                    txtHelicopterAmount.Text = "";
                    // Written straight into the response, this script closes the pop-up and then
                    // clicks the element with id btn_addRates in the window that opened it.
                    Response.Write("<script>window.close();window.opener.document.getElementById('btn_addRates').click();</script>");

                }
                catch (Exception ex)
                {
                }
            }
        }
        #endregion

        #region Private Helper functions



        /// <summary>
        /// This is a helper function that saves the object information in the database 
        /// </summary>    
        private Int32 AddDelete(Accrual obj)
        {
            // Stays 0 if the call throws, which the failure alert reports. Only 1 produces the
            // success alert, and only then does the caller close the pop-up.
            Int32 save = 0;
            try
            {
                List<OleDbParameter> parameters = new List<OleDbParameter>();

                // OleDb passes stored-procedure parameters by position, not by name. This order,
                // including flat amount before urban amount, must therefore stay in step with the
                // procedure's parameter list.
                parameters.Add(new OleDbParameter("V_OPERATION", obj.V_OPERATION));
                parameters.Add(new OleDbParameter("V_OPR_MODE", obj.V_OPR_MODE));
                parameters.Add(new OleDbParameter("V_OBJECTID", obj.V_OBJECTID));
                parameters.Add(new OleDbParameter("V_YEAR_ID", obj.V_YEAR_ID));
                parameters.Add(new OleDbParameter("V_WORK_AREA_ID", obj.V_WORK_AREA_ID));
                parameters.Add(new OleDbParameter("V_ACCRUED_AMOUNT", obj.V_ACCRUED_AMOUNT));
                parameters.Add(new OleDbParameter("V_COMPANY_ID", obj.V_COMPANY_ID));
                parameters.Add(new OleDbParameter("V_MILEAGE", obj.V_MILEAGE));
                parameters.Add(new OleDbParameter("V_BILLABLE", obj.V_BILLABLE));
                parameters.Add(new OleDbParameter("V_NON_BILLABLE", obj.V_NON_BILLABLE));
                parameters.Add(new OleDbParameter("V_URBAN_MILES", obj.V_URBAN_MILE));
                parameters.Add(new OleDbParameter("V_RURAL_MILES", obj.V_RURAL_MILE));
                parameters.Add(new OleDbParameter("V_CLIMBING_MILES", obj.V_CLIMBING_MILE));
                parameters.Add(new OleDbParameter("V_HELICOPTER_MILES", obj.V_HELICOPTER_MILE));
                parameters.Add(new OleDbParameter("V_FLAT_AMT", obj.V_FLAT_AMOUNT));
                parameters.Add(new OleDbParameter("V_URBAN_AMT", obj.V_URBAN_AMOUNT));
                parameters.Add(new OleDbParameter("V_RURAL_AMT", obj.V_RURAL_AMOUNT));
                parameters.Add(new OleDbParameter("V_CLIMBING_AMT", obj.V_CLIMBING_AMOUNT));
                parameters.Add(new OleDbParameter("V_HELICOPTER_AMT", obj.V_HELICOPTER_AMOUNT));
                parameters.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("EXAMPLEDOM\\", "").ToUpper()));
                save = DataAccess.DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VAC_YR_END_ACCRUAL_INS_DEL, parameters);
            }
            catch
            {
                // The operation name is lower-cased into the message, so INSERT gives the text
                // "insert failed."
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + obj.V_OPERATION.ToLower() + " failed.')", true);
            }
            finally
            {


            }
            // A result other than 1 adds no alert here. The only failure alert is the one
            // registered when the call throws.
            if (save == 1)
            { ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + obj.V_OPERATION.ToLower() + " successful.')", true); }

            else if (save == -1)
            {
                
            }
            return save;
        }
        #endregion
        /// <summary>
        /// Loads the latest saved figures for the current mode, year and work area into the detail
        /// boxes, passing the list selections as strings. When a row is found, each null or empty
        /// column is shown as 0.00, since DBNull converts to an empty string; with no row, every
        /// box is cleared. txtAmount is never filled here.
        /// </summary>
        private void getdetail()
        {
            DataSet dsAcc= new DataSet();
            List<OleDbParameter> parameters = new List<OleDbParameter>();
            // If the call or a column lookup throws, the catch leaves every box not yet reached as
            // it was before.
            try
            {
                parameters.Add(new OleDbParameter("V_OPR_MODE", OperationMode));
                parameters.Add(new OleDbParameter("V_YEAR_ID", ddlYear.SelectedValue));
                parameters.Add(new OleDbParameter("V_WORK_AREA_ID", ddlWorkArea.SelectedValue));
                dsAcc = DataAccess.DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VAC_SELECT_LAST_ACCRUAL_WA, parameters);
                // Only the first row is read, and any further rows are ignored.
                if (dsAcc.Tables[0].Rows.Count > 0)
                {
                    txtMileage.Text = (dsAcc.Tables[0].Rows[0]["MILEAGE"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["MILEAGE"].ToString();
                    txtBillable.Text = (dsAcc.Tables[0].Rows[0]["BILLABLE"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["BILLABLE"].ToString();
                    txtNonBillable.Text = (dsAcc.Tables[0].Rows[0]["NON_BILLABLE"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["NON_BILLABLE"].ToString();
                    txtFlatAmount.Text = (dsAcc.Tables[0].Rows[0]["FLAT_AMT"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["FLAT_AMT"].ToString();
                    txtUrbanMiles.Text = (dsAcc.Tables[0].Rows[0]["URBAN_MILES"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["URBAN_MILES"].ToString();
                    txtUrbanAmount.Text = (dsAcc.Tables[0].Rows[0]["URBAN_AMT"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["URBAN_AMT"].ToString();
                    txtRuralMiles.Text = (dsAcc.Tables[0].Rows[0]["RURAL_MILES"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["RURAL_MILES"].ToString();
                    txtRuralAmount.Text = (dsAcc.Tables[0].Rows[0]["RURAL_AMT"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["RURAL_AMT"].ToString();
                    txtClimbingMiles.Text = (dsAcc.Tables[0].Rows[0]["CLIMBING_MILES"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["CLIMBING_MILES"].ToString();
                    txtClimbingAmount.Text = (dsAcc.Tables[0].Rows[0]["CLIMBING_AMT"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["CLIMBING_AMT"].ToString();
                    txtHelicopterMiles.Text = (dsAcc.Tables[0].Rows[0]["HELICOPTER_MILES"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["HELICOPTER_MILES"].ToString();
                    txtHelicopterAmount.Text = (dsAcc.Tables[0].Rows[0]["HELICOPTER_AMT"].ToString() == "") ? "0.00" : dsAcc.Tables[0].Rows[0]["HELICOPTER_AMT"].ToString();


                }
                else
                {
                    txtMileage.Text = "";
                    txtBillable.Text = ""; ;
                    txtNonBillable.Text = "";
                    txtFlatAmount.Text = "";
                    txtUrbanMiles.Text = "";
                    txtUrbanAmount.Text = "";
                    txtRuralMiles.Text = "";
                    txtRuralAmount.Text = "";
                    txtClimbingMiles.Text = ""; ;
                    txtClimbingAmount.Text = "";
                    txtHelicopterMiles.Text = "";
                    txtHelicopterAmount.Text = "";
                }
            }
            catch
            {
               
            }
            finally
            {
                // This runs on both success and failure, releasing the DataSet once the boxes hold
                // their text.
                dsAcc.Clear();
                dsAcc.Dispose();
            }
        }

        /// <summary>
        /// The work area is one of the keys getdetail sends, so changing it reloads the figures.
        /// </summary>
        protected void ddlWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            getdetail();
        }


        /// <summary>
        /// OperationMode is read again from the query string on this postback, so the reload uses
        /// the same mode as the first load.
        /// </summary>
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            getdetail();
        }
    }
}
