/*
 * Code-behind for a page that shows the stored rates of one business unit, year, event code and
 * work area, and lets the user edit a working copy of those rates while the billable total is
 * recomputed. On the first request it checks the user's access and then fills the cascading lists.
 * Binding each list leads, through the DataBound handlers, to binding the next, and a bound work
 * area other than "-1" loads its data through BindData. The editable rates live in
 * ViewState["NewRates"] and the choosable rate types in ViewState["NewRateType"], so both survive
 * postbacks; each edit, add or delete rewrites the table, rebinds the grid and reruns
 * BindTotalAmount. BindNewRateType keeps Flat (ID 5) from being offered alongside a rate of Urban,
 * Rural or Climbing (IDs 1, 2, 3), and the reverse. Most steps swallow failures in empty catch
 * blocks, leaving controls as they were.
 */
using DataAccess;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.OleDb;

using VMT;

namespace VMT
{
    public partial class DraviRiaCompanyHistory : System.Web.UI.Page
    {
        #region Store PROCEDURE
        /// <summary>
        /// Procedure names are read from application settings; each one is handed to
        /// DataAccessUtility with a list of named OleDb parameters.
        /// </summary>
        private string m_SP_SELECT_HISTORY_BU = Properties.Settings.Default.SP_SELECT_HISTORY_BU;
        private string m_SP_SELECT_HIST_YEARS = Properties.Settings.Default.SP_SELECT_HIST_YEARS;
        private string m_SP_SELECT_HIST_EC = Properties.Settings.Default.SP_SELECT_HIST_EC;
        private string m_SP_SELECT_HIST_WA = Properties.Settings.Default.SP_SELECT_HIST_WA;
        private string m_SP_VDM_SELECT_EC_RATE_HISTORY = Properties.Settings.Default.SP_VDM_SELECT_EC_RATE_HISTORY;
        private string m_SP_VDM_SELECT_EC_RATE_RATIO = Properties.Settings.Default.SP_VDM_SELECT_EC_RATE_RATIO;
        private string m_SP_VDM_SELECT_EC_BILLABLE = Properties.Settings.Default.SP_VDM_SELECT_EC_BILLABLE;
        private string m_SP_SELECT_RATETYPE_DETAIL_COMP = Properties.Settings.Default.SP_SELECT_RATETYPE_DETAIL_COMP;
        private string m_SP_SELECT_HISTORY_RATES = Properties.Settings.Default.SP_SELECT_HISTORY_RATES;

        #region Role Defination
        /// <summary>
        /// Access code for this page; it is filled only on the first request, and "0" sends the
        /// user to Default.aspx.
        /// </summary>
        string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// Page name under which the access lookup is made.
        /// </summary>
        string pageName = "Assignment History";
        #endregion
        #endregion
        /// <summary>
        /// Running sum of the ratio column, added to in gdvRateNew_RowDataBound and written into
        /// the footer; a new page object per request starts it at 0, and nothing resets it between
        /// two binds of the grid within one request.
        /// </summary>
        private int total = 0;
        


        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists and data are bound only on the first request; on postbacks ViewState keeps
            // them and the change handlers rebind what a selection affects.
            if (!Page.IsPostBack)
            {
                // The login name is upper-cased before the lookup.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    // Response.Redirect with only a URL ends the response, so no list is bound for
                    // a user without access.
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                BindBusinessUnit();
                // The configured default unit is selected before BindYear, because BindYear reads
                // ddlBUnit.SelectedValue for its parameter.
                ddlBUnit.SelectedValue = Properties.Settings.Default.SELECTED_BUNIT;
                // Binding the years starts a chain: ddlYear_DataBound binds event codes,
                // ddlEventCode_DataBound binds work areas, and ddlWorkArea_DataBound loads the
                // data for the selected work area.
                BindYear();

            }
        }
        #region Bind DropDown
        /// <summary>
        /// Fills the business unit list from a procedure that takes no parameters; a failure leaves
        /// the list as it was.
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SELECT_HISTORY_BU, ddlBUnit);
            }
            catch { }
        }
        /// <summary>
        /// Fills the year list for the selected unit; when the list is bound, ddlYear_DataBound
        /// goes on to BindEventCode.
        /// </summary>
        private void BindYear()
        {
            try
            {
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddlBUnit.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_HIST_YEARS, listPara, ddlYear);
            }
            catch { }
        }
        /// <summary>
        /// Fills the event code list for the selected unit and year, passing 0 as the year when the
        /// year list is empty. A non-numeric unit value throws, and the catch leaves the list as it
        /// was.
        /// </summary>
        private void BindEventCode()
        {
            int Busines=0;
            int Year = 0;
            try
            {
                Busines = Convert.ToInt32(ddlBUnit.SelectedValue);
                if (ddlYear.Items.Count > 0)
                {
                     Year = Convert.ToInt32(ddlYear.SelectedValue);
                }
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", Busines));
                listPara.Add(new OleDbParameter("V_YEAR_ID", Year));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_HIST_EC, listPara, ddlEventCode);
                // An empty list raises no DataBound, so the work areas and the data follow here.
                if (ddlEventCode.Items.Count == 0)
                    BindWorkArea();
            }
            catch { }
        }
        #endregion
    
        #region selected index event
        /// <summary>
        /// A unit change rebinds the years and then binds the event codes again for whichever year
        /// is now selected.
        /// </summary>
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindYear();
            BindEventCode();
        }

        

        /// <summary>
        /// A year change only rebinds the event codes, and the work areas and data follow from
        /// there.
        /// </summary>
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }
        #endregion 

        #region  Select Data
        /// <summary>
        /// Gathers the four selected keys, then loads the history grid, the history totals, the
        /// editable rate grid, the billable lengths and the rate type list. A blank event code
        /// becomes 0. A non-numeric unit, year or work area throws before anything loads, and the
        /// catch hides it.
        /// </summary>
        private void BindData()
        {
            try
            {
                int BUId = int.Parse(ddlBUnit.SelectedValue.ToString());
                int Year = int.Parse(ddlYear.SelectedValue.ToString());
                int EId;
                if (ddlEventCode.SelectedValue.Trim() == "")
                    EId = 0;
                else
                    EId = int.Parse(ddlEventCode.SelectedValue.ToString());

                // The work area value is parsed without a blank check, unlike the event code
                // above.
                int WId = int.Parse(ddlWorkArea.SelectedValue.ToString());
                // select rate history
                BindRateHistory(BUId, Year, EId, WId);
                // select length history
                BindLengthHistory(BUId, Year, EId, WId);
                // select rate new
                BindRateNew(BUId, Year, EId, WId);

                // BindRateNew runs first because BindBillableLength calls BindTotalAmount, which
                // reads the rows and footer of gdvRateNew. Its result can also replace the
                // txtTotBillAmt value that BindLengthHistory set.
                BindBillableLength(BUId, Year, EId, WId);

                // The edit header is shown only when the editable grid has rows.
                if (gdvRateNew.Rows.Count > 0)
                {
                    Header.Visible = true;
                }

                // Rate types are loaded last; binding ddlRateTypes leads to getUOM, which fills
                // the unit and default ratio for the first type.
                BindRateType();
            }
            catch
            { }
        }
        #endregion 

        /// <history>
        /// RATE HISTORY INFO
        /// CALLED BY   :   BINDDATA
        /// </history>
        #region RATE HISTORY INFO
        private void BindRateHistory(int businessunit, int year, int Evtcode, int workarea)
        {
            // The four parameters are added in the same order in each of the work-area queries
            // below.
            List<OleDbParameter> listPara = new List<OleDbParameter>();
            try
            {
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessunit));
                listPara.Add(new OleDbParameter("V_YEAR_ID", year));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", Evtcode));
                listPara.Add(new OleDbParameter("V_WORK_AREA", workarea));

                // Binds the read-only history grid; an empty result hides it, and the work area
                // handlers set it visible again once BindData returns.
                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_VDM_SELECT_EC_RATE_HISTORY, listPara, gdvRateHistory);

                if (gdvRateHistory.Rows.Count == 0)
                    gdvRateHistory.Visible = false;
            }
            catch
            { }
        }
        #endregion

        /// <history>
        /// HISTORY LENGTH  INFO
        /// CALLED BY   :   BINDDATA
        /// </history>
        #region HISTORY LENGTH  INFO
        private void BindLengthHistory(int businessunit, int year, int Evtcode, int workarea)
        {
            List<OleDbParameter> listPara = new List<OleDbParameter>();
            try
            {                
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessunit));
                listPara.Add(new OleDbParameter("V_YEAR_ID", year));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", Evtcode));
                listPara.Add(new OleDbParameter("V_WORK_AREA", workarea));

                // Only the first row of the first table is read. It fills the read-only history
                // labels and seeds the skipped and total text boxes of the new section. No row
                // hides both tables; an error part-way leaves the controls partly set.
                DataSet ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VDM_SELECT_EC_RATE_RATIO, listPara);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    tableHistory.Visible = true;
                    tableNew.Visible = true;
                    lblBillable.Text = ds.Tables[0].Rows[0]["billable_miles"].ToString();
                    lblNonBillable.Text = ds.Tables[0].Rows[0]["nonbillable_miles"].ToString();
                    lblSkipped.Text = ds.Tables[0].Rows[0]["skipped_miles"].ToString();
                    lblTotBillAmt.Text = ds.Tables[0].Rows[0]["billable"].ToString();
                    txtSkipped.Text = ds.Tables[0].Rows[0]["skipped_miles"].ToString();
                    txtTotBillAmt.Text = ds.Tables[0].Rows[0]["billable"].ToString();
                }
                else
                {
                    tableHistory.Visible = false;
                    tableNew.Visible = false;
                }
            }
            catch
            { }
        }
        #endregion

        /// <history>
        /// RATE NEW INFO
        /// CALLED BY   :   BINDDATA
        /// </history>
        #region RATE NEW INFO
        private void BindRateNew(int businessunit, int year, int Evtcode, int workarea)
        {
            // Starts as an empty table so the variable is never null inside the try.
            DataTable dt = new DataTable();
            List<OleDbParameter> listPara = new List<OleDbParameter>();
            try
            {
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessunit));
                listPara.Add(new OleDbParameter("V_YEAR_ID", year));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", Evtcode));
                listPara.Add(new OleDbParameter("V_WORK_AREA", workarea));

                // Reads the same procedure as BindRateHistory, so the editable grid starts as a
                // copy of the stored rates. The table goes into ViewState so that edits on later
                // postbacks work on it.
                dt = DataAccessUtility.SelectDataTableViaStoreProcedureParam(m_SP_VDM_SELECT_EC_RATE_HISTORY, listPara);
                if (dt.Rows.Count > 0)
                {
                    ViewState["NewRates"] = dt; 
                    gdvRateNew.DataSource = dt;
                    // DataBind raises gdvRateNew_RowDataBound for each row, which sums the ratios
                    // into the footer.
                    gdvRateNew.DataBind();
                }
                else
                {
                    // No rates (any more): none of an earlier work area's stay to be edited.
                    ViewState["NewRates"] = null;
                    // Binding a null source empties the grid, so BindNewRateType later sees no
                    // rows.
                    gdvRateNew.DataSource = null;
                    gdvRateNew.DataBind();
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <history>
        /// TEXT EVENTS AND SUMMATION OPERATION 
        /// </history>
        #region TEXT EVENTS AND SUMMATION OPERATION 
        protected void txtRateTypeAmount_TextChanged(object sender, EventArgs e)
        {
            // The text box sits in a cell, so its parent's parent is the grid row that holds the
            // rate type id label.
            GridViewRow row = (GridViewRow)(sender as Control).Parent.Parent;
            Label lblId = (Label) row.FindControl("lblRateTypeId");   
            TextBox txt = (TextBox)row.FindControl("txtRateTypeAmount");
            // The id label ties the edited row to the rows of the stored table with the same
            // rate_type_id.
            int ID = Convert.ToInt32(lblId.Text);
            // A blank or non-numeric amount is not taken: the rate set and the total stay as they
            // were.
            decimal Amount;
            if (!decimal.TryParse(txt.Text, out Amount))
                return;
            if (ViewState["NewRates"] != null)
            {
                DataTable dt = (DataTable)ViewState["NewRates"];
                if (dt.Rows.Count > 0)
                {
                    // Select matches stored rows by rate type id, for example "rate_type_id =4".
                    // When nothing matches, the table is stored back unchanged.
                    DataRow[] dr= dt.Select("rate_type_id ="+ ID);
                    if (dr.Length != 0)
                    {
                        foreach (DataRow item in dr)
                        {
                            item["rate_type_amount"] = Amount;
                            // After the assignment the row is Modified or Added, and SetModified
                            // accepts only an Unchanged row. AcceptChanges makes it Unchanged
                            // first, so repeated edits do not throw. It also commits every other
                            // pending change in the table.
                            dt.AcceptChanges();
                            item.SetModified();
                        }
                    }
                    ViewState["NewRates"] = dt;
                }
            }
            // The total is recomputed from the grid's text boxes, not from the stored table.
            BindTotalAmount();
        }

        protected void txtRateRatio_TextChanged(object sender, EventArgs e)
        {
            GridViewRow row = (GridViewRow)(sender as Control).Parent.Parent;
            Label lblId = (Label)row.FindControl("lblRateTypeId");
            TextBox txt = (TextBox)row.FindControl("txtRateRatio");
            int ID = Convert.ToInt32(lblId.Text);
            // The ratio is parsed as a whole number; a blank, decimal or non-numeric ratio is not
            // taken, and the rate set and the total stay as they were.
            int Ratio;
            if (!int.TryParse(txt.Text, out Ratio))
                return;
            if (ViewState["NewRates"] != null)
            {
                DataTable dt = (DataTable)ViewState["NewRates"];
                if (dt.Rows.Count > 0)
                {
                    DataRow[] dr = dt.Select("rate_type_id =" + ID);
                    if (dr.Length != 0)
                    {
                        foreach (DataRow item in dr)
                        {
                            // The parsed whole number replaces the ratio of each matching row,
                            // committed and marked Modified as for the amount.
                            item["ratio"] = Ratio;
                            dt.AcceptChanges();
                            item.SetModified();
                        }
                    }
                    // Storing the table back keeps the edit for the next postback.
                    ViewState["NewRates"] = dt;
                }
            }
            BindTotalAmount();
        }
        protected void txtBillable_TextChanged(object sender, EventArgs e)
        {
            // A billable length change only recomputes the total.
            BindTotalAmount();
        }
        /// <summary>
        /// Computes the new billable total and the ratio sum from the rows of gdvRateNew. Each row
        /// adds amount × ratio, multiplied by the billable length when its unit is "Per Mile", and
        /// the sum is divided by 100. For example, a Per Mile row of 50 × 100 × 2 gives 10000 and
        /// another row of 20 × 50 gives 1000; 11000 / 100 shows as 110.00, and the footer shows
        /// 150.
        /// </summary>
        private void BindTotalAmount()
        {
            int totalRatio=0;
            decimal totalAmout=0;
            try
            {
                // A blank billable length is taken as 0 and written back, together with a 0 total.
                if (txtBillable.Text == "")
                {
                    txtBillable.Text = "0";
                    txtTotBillAmt.Text = "0";
                }
                // A non-numeric billable length throws here, and the catch leaves the total and
                // footer untouched.
                decimal Billable = Convert.ToDecimal(txtBillable.Text.Trim());
                for (int i = 0; i < gdvRateNew.Rows.Count; i++)
                {
                    // A blank or non-numeric amount or ratio in any row throws, and the catch
                    // leaves the total and footer as they were. With no rows the loop is skipped
                    // and the total becomes 0 with two decimals.
                    decimal rateamount = Convert.ToDecimal(((TextBox)gdvRateNew.Rows[i].FindControl("txtRateTypeAmount")).Text.Trim());
                    int Ratio = Convert.ToInt32(((TextBox)gdvRateNew.Rows[i].FindControl("txtRateRatio")).Text.Trim());
                    string uom = ((Label)gdvRateNew.Rows[i].FindControl("lblUOM")).Text.Trim();
                    // The trimmed unit text must equal "Per Mile" exactly; any other unit is not
                    // multiplied by length.
                    if (uom == "Per Mile")
                    {
                        totalAmout = totalAmout + (rateamount * Ratio * Billable);
                    }
                    else
                    {
                        totalAmout = totalAmout + (rateamount * Ratio);
                    }
                    totalRatio = totalRatio + Ratio;
                }

                // N2 gives two decimals, with the current culture's separators.
                txtTotBillAmt.Text =(totalAmout / 100).ToString("N2");

                // The footer label gets the same ratio sum that RowDataBound writes when the grid
                // is bound.
                Label lblgrandTotal = gdvRateNew.FooterRow.FindControl("lblTotalRatio") as Label;
                lblgrandTotal.Text = totalRatio.ToString();
            }
            catch
            { }
        }
        /// <summary>
        /// During binding the data rows come before the footer, so the footer receives the sum of
        /// the ratios of the rows bound so far, accumulated in total.
        /// </summary>
        protected void gdvRateNew_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if(e.Row.RowType == DataControlRowType.DataRow)
                {
                    // Ratio values are read from each bound data item through DataBinder.Eval, so
                    // the footer reflects the bound table, not later text box edits.
                    total += Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ratio"));
                }
                if (e.Row.RowType == DataControlRowType.Footer)
                {
                    Label lblTotalRatio = (Label)e.Row.FindControl("lblTotalRatio");
                    lblTotalRatio.Text = total.ToString();
                }
            }
            catch
            { }
        }
        #endregion

        /// <history>
        /// BILLABLE LENGTH INFO
        /// CALLED BY   :   BINDDATA
        /// </history>
        #region BILLABLE LENGTH INFO
        private void BindBillableLength(int businessunit, int year, int Evtcode, int workarea)
        {
            // These parameters follow the same order as the other work-area queries, but with a
            // shifted year.
            List<OleDbParameter> listPara = new List<OleDbParameter>();
            listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessunit));
            // The year parameter here is the selected year value plus 5 (12 becomes 17), while the
            // other queries pass it unchanged.
            listPara.Add(new OleDbParameter("V_YEAR_ID", year + 5));
            listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", Evtcode));
            listPara.Add(new OleDbParameter("V_WORK_AREA", workarea));

            // The query runs outside the try, so a failure reaches BindData's catch and
            // BindRateType is skipped.
            DataSet ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VDM_SELECT_EC_BILLABLE, listPara);
            try
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The lengths fill the text boxes before BindTotalAmount, which reads
                    // txtBillable.
                    txtBillable.Text = ds.Tables[0].Rows[0]["BILLABLE_LENGTH"].ToString();
                    txtNonBillable.Text = ds.Tables[0].Rows[0]["NONBILLABLE_LENGTH"].ToString();
                    BindTotalAmount();
                }
                else
                {
                    // Without a length row, the inputs and the total are set to 0.
                    txtBillable.Text = "0";
                    txtNonBillable.Text = "0";
                    txtTotBillAmt.Text = "0";
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Clear and Dispose run whether or not the reads succeeded.
                ds.Clear();
                ds.Dispose();
            }
        }
        #endregion

        /// <history>
        /// ADD NEW VIEW
        /// </history>
        #region ADD NEW VIEW
        protected void btnshowhide_Click(object sender, ImageClickEventArgs e)
        {
            // Toggles the add-rate panel and swaps the icon to match its new state.
            if (AddNew.Visible)
            {
                AddNew.Visible = false;
                btnshowhide.ImageUrl = "resource_gallery/graphics/plus.png";
            }
            else
            {
                btnshowhide.ImageUrl = "resource_gallery/graphics/minus.png";
                AddNew.Visible = true;
            }
        }

        /// <summary>
        /// Loads the rate types that can be added for the selected unit, year and event code. A
        /// blank event code makes Convert.ToInt32 throw, which leaves the list as it was; an empty
        /// result also leaves the list and ViewState["NewRateType"] unchanged.
        /// </summary>
        private void BindRateType()
        {
            DataTable dt=new DataTable();
            int busines=0;
            int year=0;
            int evtcode=0;
            try
            {
                busines = Convert.ToInt32(ddlBUnit.SelectedValue);
                year = Convert.ToInt32(ddlYear.SelectedValue);
                evtcode = Convert.ToInt32(ddlEventCode.SelectedValue);
                //Bind all rate type to dropdownlist
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID",busines));
                listPara.Add(new OleDbParameter("V_YEAR",year));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID",evtcode));
                dt = DataAccessUtility.SelectDataTableViaStoreProcedureParam(m_SP_SELECT_HISTORY_RATES, listPara);
                if (dt.Rows.Count > 0)
                {
                    // The table is kept in ViewState so later adds and deletes can change the
                    // choosable types without a new query.
                    ViewState["NewRateType"] = dt;
                    ddlRateTypes.DataSource = dt;
                    ddlRateTypes.DataTextField = "Name";
                    ddlRateTypes.DataValueField = "ID";
                    // Binding the list leads to getUOM for the item now selected.
                    ddlRateTypes.DataBind();
                }
            }
            catch
            { }
        }
        protected void ddlRateTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            getUOM();
        }

        /// <summary>
        /// Fills the unit label and default ratio for the chosen rate type, year and event code
        /// from the first returned row. With an empty list SelectedIndex is -1 and only the unit is
        /// blanked. When no row comes back, reading row 0 throws and both stay as they were.
        /// </summary>
        private void getUOM()
        {
            DataSet ds = new DataSet();
            List<OleDbParameter> listPara = new List<OleDbParameter>();
            try
            {
                if (ddlRateTypes.SelectedIndex >= 0)
                {
                    listPara.Add(new OleDbParameter("V_RATE_TYPE_ID",ddlRateTypes.SelectedValue));
                    listPara.Add(new OleDbParameter("V_RATE_TYPE_YR",ddlYear.SelectedValue));
                    listPara.Add(new OleDbParameter("V_RATE_TYPE_EC",ddlEventCode.SelectedValue));
                    ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SELECT_RATETYPE_DETAIL_COMP, listPara);
                    // The unit shown here is copied into each row added by btnAddRates and later
                    // decides the Per Mile branch of BindTotalAmount.
                    lblUOM.Text = ds.Tables[0].Rows[0]["uom"].ToString();
                    txtRatio.Text = ds.Tables[0].Rows[0]["ratio"].ToString();
                }
                else
                {
                    lblUOM.Text = "";
                }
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

        /// <summary>
        /// Each bind of the rate type list, including those in BindNewRateType, refreshes the unit
        /// and ratio for the item that ends up selected.
        /// </summary>
        protected void ddlRateTypes_DataBound(object sender, EventArgs e)
        {
            getUOM();
        }
        /// <summary>
        /// Adds one row built from the add panel to the stored rates, rebinds the grid, recomputes
        /// the total and removes the added type from the choosable list. With no stored table
        /// nothing is added, but the inputs are still reset. Values go in as text; a column that
        /// cannot take them throws, and the catch skips the reset.
        /// </summary>
        protected void btnAddRates_Click(object sender, EventArgs e)
        {
            try
            {
                if (ViewState["NewRates"] != null)
                {
                    DataTable dt = (DataTable)ViewState["NewRates"];
                    DataRow dr = null;
                    if (dt.Rows.Count > 0)
                    {
                        // Each pass builds a new detached row from the same inputs; dr keeps the
                        // last one, and that is the row added below.
                        for (int i = 1; i <= dt.Rows.Count; i++)
                        {
                            dr = dt.NewRow();
                            dr["event_code_id"] = ddlEventCode.SelectedValue;
                            dr["rate_type_id"] = ddlRateTypes.SelectedValue;
                            dr["rate_type_name"] = ddlRateTypes.SelectedItem.Text;
                            dr["uom"] = lblUOM.Text.Trim();
                            dr["rate_type_amount"] = txtRateamount.Text.Trim();
                            dr["ratio"] = txtRatio.Text.Trim();
                        }
                        // remove the row whose data is empty
                        if (dt.Rows[0][0].ToString() == "")
                        {
                            // A first row whose first column reads as empty text is deleted, and
                            // AcceptChanges removes it from the table before the new row is added.
                            dt.Rows[0].Delete();
                            dt.AcceptChanges();
                        }
                        // The new row goes in after that removal.
                        dt.Rows.Add(dr);
                        ViewState["NewRates"] = dt;
                        gdvRateNew.DataSource = dt;
                        gdvRateNew.DataBind();
                        BindTotalAmount();
                        // The grid is bound before this call because BindNewRateType decides by
                        // gdvRateNew.Rows.Count.
                        BindNewRateTypeAfterAdd(int.Parse(ddlRateTypes.SelectedValue.ToString()));
                    }
                    else
                    {
                        // The stored table can be empty only after deletes, since BindRateNew
                        // stores null when no rates are found.
                        dr = dt.NewRow();
                        dr["event_code_id"] = ddlEventCode.SelectedValue;
                        dr["rate_type_id"] = ddlRateTypes.SelectedValue;
                        dr["rate_type_name"] = ddlRateTypes.SelectedItem.Text;
                        dr["uom"] = lblUOM.Text.Trim();
                        dr["rate_type_amount"] = txtRateamount.Text.Trim();
                        dr["ratio"] = txtRatio.Text.Trim();
                        dt.Rows.Add(dr);
                        ViewState["NewRates"] = dt;
                        gdvRateNew.DataSource = dt;
                        gdvRateNew.DataBind();
                        BindTotalAmount();
                        BindNewRateTypeAfterAdd(int.Parse(ddlRateTypes.SelectedValue.ToString()));
                    }
                }
                // The inputs are reset to 0 after an add, or when nothing could be added.
                txtRateamount.Text = "0";
                txtRatio.Text = "0";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the clicked row's rate type from the stored rates, rebinds the grid and puts the
        /// type back among the choosable ones. The id and name come from the row's labels, and
        /// stored rows are matched by comparing rate_type_id as text.
        /// </summary>
        protected void gdvRateNew_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                
                GridViewRow row = gdvRateNew.Rows[e.RowIndex];
                int rateTypeId = Convert.ToInt32((row.FindControl("lblRateTypeId") as Label).Text);

                string rateTypeName = (row.FindControl("lblRateTypeName") as Label).Text;
                if (ViewState["NewRates"] != null)
                {
                    DataTable dt = (DataTable)ViewState["NewRates"];
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i]["rate_type_id"].ToString() == rateTypeId.ToString())
                            {
                                // Delete followed by AcceptChanges removes the row from the table
                                // at once, so Rows.Count shrinks while the loop runs.
                                dt.Rows[i].Delete();
                                dt.AcceptChanges();
                            }
                        }
                        ViewState["NewRates"] = dt;
                        gdvRateNew.DataSource = dt;
                        gdvRateNew.DataBind();
                        // The grid is rebound first so BindNewRateType sees the remaining rows.
                        BindNewRateTypeAfterDelete(rateTypeId, rateTypeName);
                    }
                    // This runs even when the stored table was already empty, so the total follows
                    // whatever the grid now shows.
                    BindTotalAmount();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Removes the type with the given id from the choosable list, sorts the list by ID
        /// descending, rebinds it and lets BindNewRateType apply the Flat rule. A missing or empty
        /// list is left alone.
        /// </summary>
        private void BindNewRateTypeAfterAdd(int ID)
        {
            try
            {
                if (ViewState["NewRateType"] != null)
                {
                    DataTable dt = (DataTable)ViewState["NewRateType"];
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i]["ID"].ToString() == ID.ToString())
                            {
                                dt.Rows[i].Delete();
                                dt.AcceptChanges();
                            }
                        }
                        // ToTable copies the view's rows in sorted order, so the stored table
                        // itself is ordered; IDs 1, 5, 3 become 5, 3, 1. Deleted rows are not in
                        // the view, so they are not copied.
                        DataView dv = dt.DefaultView;
                        dv.Sort = "ID DESC";
                        dt = dv.ToTable();
                        ViewState["NewRateType"] = dt;
                        ddlRateTypes.DataSource = dt;
                        ddlRateTypes.DataTextField = "Name";
                        ddlRateTypes.DataValueField = "ID";
                        ddlRateTypes.DataBind();
                        BindNewRateType();
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Returns a deleted type to the choosable list under its id and name, then sorts, stores,
        /// rebinds and applies BindNewRateType. If the list is missing or empty, the type is not
        /// put back.
        /// </summary>
        private void BindNewRateTypeAfterDelete(int ID, string Name)
        {
            try
            {
                if (ViewState["NewRateType"] != null)
                {
                    DataTable dt = (DataTable)ViewState["NewRateType"];
                    DataRow dr = null;
                    if (dt.Rows.Count > 0)
                    {
                        // Each pass builds a new detached row holding the returned id and name;
                        // the last one is added below.
                        for (int i = 1; i <= dt.Rows.Count; i++)
                        {
                            dr = dt.NewRow();
                            dr["ID"] = ID;
                            dr["Name"] = Name;
                        }
                        // remove the row whose data is empty
                        if (dt.Rows[0][0].ToString() == "")
                        {
                            // A first row whose first column reads as empty text is dropped before
                            // the returned type is added.
                            dt.Rows[0].Delete();
                            dt.AcceptChanges();
                        }
                        dt.Rows.Add(dr);
                        DataView dv = dt.DefaultView;
                        dv.Sort = "ID DESC";
                        dt = dv.ToTable();
                        ViewState["NewRateType"] = dt;
                        ddlRateTypes.DataSource = dt;
                        ddlRateTypes.DataTextField = "Name";
                        ddlRateTypes.DataValueField = "ID";
                        ddlRateTypes.DataBind();
                        BindNewRateType();
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Keeps Flat (ID 5) and Urban, Rural, Climbing (IDs 1, 2, 3) apart in the choosable list,
        /// based on the rates in gdvRateNew. With no rates, all four are put in the list. A Flat
        /// rate removes 1, 2 and 3, and a rate of 1, 2 or 3 removes Flat. Rates of none of these
        /// four put all four back. Each section sorts by ID descending, stores the result and
        /// rebinds.
        /// </summary>
        private void BindNewRateType()
        {
            if (this.gdvRateNew.Rows.Count == 0)
            {
                if (ViewState["NewRateType"] != null)
                {
                    DataTable dtnewrateType = (DataTable)ViewState["NewRateType"];
                    DataRow dr = null;
                    if (dtnewrateType.Rows.Count > 0)
                    {
                        // Each of the four types is added only if its ID is missing, so repeated
                        // calls create no duplicates.
                        DataRow[] _flat = dtnewrateType.Select("ID = 5");
                        if (_flat.Length != 0)
                        {
                        }
                        else
                        {
                            //if the rate are not found then add
                            dr = dtnewrateType.NewRow();
                            dr["ID"] = 5;
                            dr["Name"] = "Flat";
                            dtnewrateType.Rows.Add(dr);
                        }
                        DataRow[] _Urban = dtnewrateType.Select("ID = 1");
                        if (_Urban.Length != 0)
                        {
                        }
                        else
                        {
                            //if the rate are not found then add
                            dr = dtnewrateType.NewRow();
                            dr["ID"] = 1;
                            dr["Name"] = "Urban";
                            dtnewrateType.Rows.Add(dr);
                        }
                        DataRow[] _Rural = dtnewrateType.Select("ID = 2");
                        if (_Rural.Length != 0)
                        {
                        }
                        else
                        {
                            //if the rate are not found then add
                            dr = dtnewrateType.NewRow();
                            dr["ID"] = 2;
                            dr["Name"] = "Rural";
                            dtnewrateType.Rows.Add(dr);
                        }
                        DataRow[] _Climbing = dtnewrateType.Select("ID = 3");
                        if (_Climbing.Length != 0)
                        {
                        }
                        else
                        {
                            //if the rate are not found then add
                            dr = dtnewrateType.NewRow();
                            dr["ID"] = 3;
                            dr["Name"] = "Climbing";
                            dtnewrateType.Rows.Add(dr);
                        }
                        DataView dv = dtnewrateType.DefaultView;
                        dv.Sort = "ID DESC";
                        // The sorted copy replaces the stored list, so the order holds after the
                        // next postback.
                        dtnewrateType = dv.ToTable();
                        ViewState["NewRateType"] = dtnewrateType;
                        ddlRateTypes.DataSource = dtnewrateType;
                        ddlRateTypes.DataTextField = "Name";
                        ddlRateTypes.DataValueField = "ID";
                        ddlRateTypes.DataBind();
                    }
                }
            }
            // The later sections reread both tables from ViewState, so each one works on the
            // result stored by the section before it.
            if (this.gdvRateNew.Rows.Count > 0)
            {
                #region "Flat In NewRates"
                if (ViewState["NewRates"] != null)
                {
                    
                    DataTable dtrates = (DataTable)ViewState["NewRateType"];
                    DataTable dtnewrate = (DataTable)ViewState["NewRates"];
                    if (dtnewrate.Rows.Count > 0)
                    {
                        #region "Remove Urban Rural Climbing"
                        DataRow[] drFlat = dtnewrate.Select("rate_type_id = 5");
                        if (drFlat.Length != 0)
                        {
                            // The loop walks backwards because Delete removes a row that was only
                            // added at once; other rows are marked deleted and are dropped by
                            // ToTable below.
                            for (int i = dtrates.Rows.Count - 1; i >= 0; i--)
                            {
                                DataRow dr = dtrates.Rows[i];
                                if (dr["ID"].ToString() == "1"
                                    || dr["ID"].ToString() == "2"
                                    || dr["ID"].ToString() == "3")
                                    dr.Delete();
                            }
                        }

                        #endregion
                        // ToTable leaves out rows marked deleted, so the stored list no longer
                        // holds them.
                        DataView dv = dtrates.DefaultView;
                        dv.Sort = "ID DESC";
                        dtrates = dv.ToTable();
                        ViewState["NewRateType"] = dtrates;
                        ddlRateTypes.DataSource = dtrates;
                        ddlRateTypes.DataTextField = "Name";
                        ddlRateTypes.DataValueField = "ID";
                        ddlRateTypes.DataBind();
                    }
                    
                    
                }
                #endregion 
            }
            if (this.gdvRateNew.Rows.Count > 0)
            {
                #region "Urban Rural Climbing in NewRates"
                if (ViewState["NewRates"] != null)
                {
                    
                    DataTable dtrates = (DataTable)ViewState["NewRateType"];
                    DataTable dtnewrate = (DataTable)ViewState["NewRates"];
                    if (dtnewrate.Rows.Count > 0)
                    {
                        #region "Remove Flat"
                        // Any Urban, Rural or Climbing rate in the stored rates removes Flat from
                        // the choosable list.
                        DataRow[] drFlat = dtnewrate.Select("rate_type_id = 1 OR rate_type_id = 2 OR rate_type_id = 3");
                        if (drFlat.Length != 0)
                        {
                            for (int i = dtrates.Rows.Count - 1; i >= 0; i--)
                            {
                                DataRow dr = dtrates.Rows[i];
                                if (dr["ID"].ToString() == "5")
                                    dr.Delete();
                            }
                        }

                        #endregion
                        DataView dv = dtrates.DefaultView;
                        dv.Sort = "ID DESC";
                        dtrates = dv.ToTable();
                        ViewState["NewRateType"] = dtrates;
                        ddlRateTypes.DataSource = dtrates;
                        ddlRateTypes.DataTextField = "Name";
                        ddlRateTypes.DataValueField = "ID";
                        ddlRateTypes.DataBind();
                    }
                }
                #endregion
            }
            if (this.gdvRateNew.Rows.Count > 0)
            {
                #region "Check added type"
                if (ViewState["NewRates"] != null)
                {
                    DataTable dtTemp = (DataTable)ViewState["NewRateType"];
                    DataRow dr = null;
                    DataTable dtnewrate = (DataTable)ViewState["NewRates"];
                    if (dtnewrate.Rows.Count > 0)
                    {
                        // When the stored rates hold none of the four types, for example only type
                        // 4, each missing one of 5, 1, 2 and 3 is added back.
                        DataRow[] _type = dtnewrate.Select("rate_type_id = 1 OR rate_type_id = 2 OR rate_type_id = 3 OR rate_type_id = 5");
                        if (_type.Length == 0)
                        {
                            if (dtTemp.Rows.Count > 0)
                            {
                                DataRow[] _flat = dtTemp.Select("ID = 5");
                                if (_flat.Length != 0)
                                {
                                }
                                else
                                {
                                    //if the rate are not found then add
                                    dr = dtTemp.NewRow();
                                    dr["ID"] = 5;
                                    dr["Name"] = "Flat";
                                    dtTemp.Rows.Add(dr);
                                }
                                DataRow[] _Urban = dtTemp.Select("ID = 1");
                                if (_Urban.Length != 0)
                                {
                                }
                                else
                                {
                                    //if the rate are not found then add
                                    dr = dtTemp.NewRow();
                                    dr["ID"] = 1;
                                    dr["Name"] = "Urban";
                                    dtTemp.Rows.Add(dr);
                                }
                                DataRow[] _Rural = dtTemp.Select("ID = 2");
                                if (_Rural.Length != 0)
                                {
                                }
                                else
                                {
                                    //if the rate are not found then add
                                    dr = dtTemp.NewRow();
                                    dr["ID"] = 2;
                                    dr["Name"] = "Rural";
                                    dtTemp.Rows.Add(dr);
                                }
                                DataRow[] _Climbing = dtTemp.Select("ID = 3");
                                if (_Climbing.Length != 0)
                                {
                                }
                                else
                                {
                                    //if the rate are not found then add
                                    dr = dtTemp.NewRow();
                                    dr["ID"] = 3;
                                    dr["Name"] = "Climbing";
                                    dtTemp.Rows.Add(dr);
                                }
                            }
                        }
                        // Sorting and rebinding happen whether or not any type was added.
                        DataView dv = dtTemp.DefaultView;
                        dv.Sort = "ID DESC";
                        dtTemp = dv.ToTable();
                        ViewState["NewRateType"] = dtTemp;
                        ddlRateTypes.DataSource = dtTemp;
                        ddlRateTypes.DataTextField = "Name";
                        ddlRateTypes.DataValueField = "ID";
                        ddlRateTypes.DataBind();
                    }
                }
                #endregion

               
            }
        }


        #region
        /// <summary>
        /// An event code change rebinds the work areas, and that bind loads the data.
        /// </summary>
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindWorkArea();
        }

        /// <summary>
        /// Fills the work area list for the selected unit, year and event code, passing 0 when the
        /// year or event code list is empty; binding it leads to ddlWorkArea_DataBound.
        /// </summary>
        private void BindWorkArea()
        {
            int Busines = 0;
            int Year = 0;
            int Evt = 0;
            try
            {
                Busines = Convert.ToInt32(ddlBUnit.SelectedValue);
                if (ddlYear.Items.Count > 0)
                {
                    Year = Convert.ToInt32(ddlYear.SelectedValue);
                }
                if (ddlEventCode.Items.Count > 0)
                {
                    Evt = Convert.ToInt32(ddlEventCode.SelectedValue);
                }
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", Busines));
                listPara.Add(new OleDbParameter("V_YEAR_ID", Year));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", Evt));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_HIST_WA, listPara, ddlWorkArea);
            }
            catch { }
        }
       
        /// <summary>
        /// Binding the event code list continues the chain to the work areas.
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindWorkArea();
        }

        /// <summary>
        /// Binding the year list continues the chain to the event codes.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode(); 
        }
        #endregion

        /// <summary>
        /// A selected work area other than "-1" loads the data and shows both sections and the edit
        /// header. "-1" hides them, together with the add panel.
        /// </summary>
        protected void ddlWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlWorkArea.SelectedValue.ToString() != "-1")
            {
                BindData();
                gdvRateHistory.Visible = true;
                gdvRateNew.Visible = true;
                tableHistory.Visible = true;
                tableNew.Visible = true;

                Header.Visible = true;      // show rate edit when data is ready
            }
            if (ddlWorkArea.SelectedValue.ToString() == "-1")
            {
                gdvRateHistory.Visible = false;
                AddNew.Visible = false;
                gdvRateNew.Visible = false;
                tableHistory.Visible = false;
                tableNew.Visible = false;
                Header.Visible = false;     // hide rate edit when there is no data
            }
        }

        /// <summary>
        /// Runs after each bind of the work area list, so the data follows whichever item is
        /// selected after a rebind, not only a user's choice.
        /// </summary>
        protected void ddlWorkArea_DataBound(object sender, EventArgs e)
        {
            if (ddlWorkArea.SelectedValue.ToString() != "-1")
            {
                BindData();
                // An earlier bind on "-1" may have hidden these; show them as a selection does.
                gdvRateHistory.Visible = true;
                gdvRateNew.Visible = true;
                tableHistory.Visible = true;
                tableNew.Visible = true;
                Header.Visible = true;
            }
            // A bound "-1" hides every data section, as choosing it does.
            if (ddlWorkArea.SelectedValue.ToString() == "-1")
            {
                gdvRateHistory.Visible = false;
                AddNew.Visible = false;
                gdvRateNew.Visible = false;
                Header.Visible = false;
                tableHistory.Visible = false;
                tableNew.Visible = false;
            }
        }
        #endregion
    }
}
