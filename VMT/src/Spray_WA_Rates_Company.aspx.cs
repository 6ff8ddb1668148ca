/*
 * Lets a user view the rates set per rate type for a company, event code and work area within a
 * business unit and year. Users with the "Edit" role can also add and delete these rates. The
 * dropdowns form a chain: binding one list raises its DataBound handler, which binds the next,
 * running business unit, year, event code, company, work area, then the rate grid and grid
 * work-area list, rate types and the unit-of-measure label. Each query reads the current
 * SelectedValue of the lists above it, so a list must be bound only after those lists hold their
 * final selection. Every bind step catches all exceptions, so a failing query leaves that control
 * as it was and stops the chain there.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace VMT
{
    public partial class Spray_WA_Rates_Company : System.Web.UI.Page
    {

        /// <summary>
        /// Stored procedure names are read from application settings for each page instance and
        /// passed to the data-access utility as the procedure to run.
        /// </summary>
        private string m_SP_SPRWRA_SEL_BU = Properties.Settings.Default.SP_SPRWRA_SEL_BU;
        private string m_SP_SPRWRA_YEAR = Properties.Settings.Default.SP_SPRWRA_YEAR;
        private string m_SP_SPRWRA_SEL_COMPANY = Properties.Settings.Default.SP_SPRWRA_SEL_COMPANY;
        private string m_SP_SPRWRA_SEL_WORKAREA = Properties.Settings.Default.SP_SPRWRA_SEL_WORKAREA;
        private string m_SP_SPRWRA_SEL_RATETYPE = Properties.Settings.Default.SP_SPRWRA_SEL_RATETYPE;
        private string m_SP_SPRWRA_SEL_RATES_COMPANY_WA = Properties.Settings.Default.SP_SPRWRA_SEL_RATES_COMPANY_WA;
        private string m_SP_SPRWRA_SEL_RATETYPE_DETAIL = Properties.Settings.Default.SP_SPRWRA_SEL_RATETYPE_DETAIL;
        private string m_SP_SPRWRA_RATES_WA_CMP_INS_DEL = Properties.Settings.Default.SP_SPRWRA_RATES_WA_CMP_INS_DEL;
        private string m_SP_SPRWRA_SEL_EVENTCODE = Properties.Settings.Default.SP_SPRWRA_SEL_EVENTCODE;
        private string m_SP_SPRWRA_SEL_WA_GRID = Properties.Settings.Default.SP_SPRWRA_SEL_WA_GRID;

        /// <summary>
        /// These hold query-string values only during a first load; the page object is created anew
        /// per request, so they are empty again on postbacks.
        /// </summary>
        string BU = "";
        string EC = "";
        string YR = "";
        /// <summary>
        /// The upper-cased login name is used only for the role lookup; AddDelete builds the audit
        /// user id on its own from the identity.
        /// </summary>
        private string prinorixId = HttpContext.Current.User.Identity.Name.ToUpper();
        private string userRole = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {

            // The role is looked up on every request, postbacks included, so the add controls
            // follow the role held now, not the one held when the page first opened.
            userRole = DataAccess.DataAccessUtility.GetCurrentUserRoles(prinorixId);

            if (userRole == "Edit")
            {
                rowAdd.Visible = true;
                rowAddBtn.Visible = true;
            }
            else
            {
                rowAdd.Visible = false;
                rowAddBtn.Visible = false;
            }

            // On postbacks the lists keep their items and selections from view state, and only the
            // handler of the changed list rebinds what lies below it.
            if (!Page.IsPostBack)
            {

                // Binding business units already runs the whole chain through DataBound with the
                // default selections; the steps below rerun it from each level the query string
                // names.
                bindBusinessUnit();

                if (Request.QueryString["BU"] != null) BU = Request.QueryString["BU"].Trim();
                if (Request.QueryString["EC"] != null) EC = Request.QueryString["EC"].Trim();
                if (Request.QueryString["YR"] != null) YR = Request.QueryString["YR"].Trim();

                if (BU == "")
                {
                    // The unit is selected before bindYear because the year query filters on
                    // ddl_Bunit.SelectedValue.
                    ddl_Bunit.SelectedValue = Properties.Settings.Default.SELECTED_BUNIT;
                    bindYear();
                }
                else
                {
                    ddl_Bunit.SelectedValue = BU;
                    bindYear();
                }

                // Event codes are rebound even without YR so that they follow the year list
                // bindYear has just filled.
                if (YR == "")
                {
                    bindEventCode();
                }
                else
                {
                    ddl_Year.SelectedValue = YR;
                    bindEventCode();
                }

                // Without EC the company list stays as the chain left it; with EC the company list
                // and everything below are rebound for that event code.
                if(EC!= "")
                {
                    ddl_EventCode.SelectedValue = EC;
                    bindCompany();
                }
                // The add panel starts hidden; after this only btnshowhide changes it, and view
                // state keeps its visibility across postbacks.
                CreateNew.Visible = false;
            }
        }

        /// <summary>
        /// Takes no filter; binding ddl_Bunit raises ddl_Bunit_DataBound, which starts the chain.
        /// </summary>
        private void bindBusinessUnit()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPRWRA_SEL_BU, ddl_Bunit);
            }
            catch { }
        }

        /// <summary>
        /// Lists the years of the selected business unit; a filled list continues the chain through
        /// ddl_Year_DataBound.
        /// </summary>
        private void bindYear()
        {
            try
            {
                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRWRA_YEAR, arrParam, ddl_Year);
                // An empty list raises no DataBound, so the lists below and the grid follow here.
                if (ddl_Year.Items.Count == 0) bindEventCode();
            }
            catch { }
        }

        /// <summary>
        /// Filters work areas by unit, year, company and event code; when the list is bound,
        /// ddl_WorkArea_DataBound fills the grid and the grid work-area list.
        /// </summary>
        private void bindWorkAreas()
        {
            try
            {
                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                arrParam.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                arrParam.Add(new OleDbParameter("V_COMPANY_ID", ddl_Company.SelectedValue));
                arrParam.Add(new OleDbParameter("V_EVENT_CODE_ID", ddl_EventCode.SelectedValue));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRWRA_SEL_WORKAREA, arrParam, ddl_WorkArea);
            }
            catch { }
        }

        /// <summary>
        /// Fills the separate work-area list of the add panel and also passes the work area chosen
        /// above; its DataBound handler rebinds the rate types.
        /// </summary>
        private void bindGridWorkAreas()
        {
            try
            {
                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                arrParam.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                arrParam.Add(new OleDbParameter("V_COMPANY_ID", ddl_Company.SelectedValue));
                arrParam.Add(new OleDbParameter("V_EVENT_CODE_ID", ddl_EventCode.SelectedValue));
                arrParam.Add(new OleDbParameter("V_WORK_AREA_ID", ddl_WorkArea.SelectedValue));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRWRA_SEL_WA_GRID, arrParam, ddl_gridWorkArea);
            }
            catch { }
        }

        /// <summary>
        /// Companies depend on unit, year and event code but not on work area, which sits below
        /// them in the chain.
        /// </summary>
        private void bindCompany()
        {
            try
            {
                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                arrParam.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                arrParam.Add(new OleDbParameter("V_EVENT_CODE_ID", ddl_EventCode.SelectedValue));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRWRA_SEL_COMPANY, arrParam, ddl_Company);
                // An empty list raises no DataBound, so the lists below and the grid follow here.
                if (ddl_Company.Items.Count == 0) bindWorkAreas();
            }
            catch { }
        }

        private void bindEventCode()
        {
            try
            {
                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                arrParam.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRWRA_SEL_EVENTCODE, arrParam, ddl_EventCode);
                // An empty list raises no DataBound, so the lists below and the grid follow here.
                if (ddl_EventCode.Items.Count == 0) bindCompany();
            }
            catch { }

        }

        /// <summary>
        /// Converts text to an int and yields 0 for anything that does not parse: "12" gives 12,
        /// while "" and "abc" give 0, as does null through Convert.ToInt32.
        /// </summary>
        public int intnull( string inttext)
        {
            int result = 0;
            try
            {
                result = System.Convert.ToInt32(inttext);
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Unit, year and company are converted strictly, so an empty selection in any of them
        /// throws and the rate-type list keeps its old items. Work area and event code fall back to
        /// 0 through intnull; for example, an empty grid work-area list sends 0.
        /// </summary>
        private void bindrateType()
        {
            int BUnit = 0;
            int Year = 0;
            int Comp = 0;
            int Wa = 0;
            int evnt = 0;

            try
            {
                BUnit = System.Convert.ToInt32(ddl_Bunit.SelectedValue);
                Year = System.Convert.ToInt32(ddl_Year.SelectedValue);
                Comp = System.Convert.ToInt32(ddl_Company.SelectedValue);
                Wa = intnull(ddl_gridWorkArea.SelectedValue);
                evnt = intnull(ddl_EventCode.SelectedValue);

                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", BUnit));
                arrParam.Add(new OleDbParameter("V_YEAR", Year));
                arrParam.Add(new OleDbParameter("V_COMPANY_ID", Comp));
                arrParam.Add(new OleDbParameter("V_WORK_AREA_ID", Wa));
                arrParam.Add(new OleDbParameter("V_EVENT_CODE_ID", evnt));
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRWRA_SEL_RATETYPE, arrParam, ddl_RateTypes);
            }
            catch { }
        }

        /// <summary>
        /// Lists the rates for one year, company, event code and work area; the business unit is
        /// not passed. If any of the four selections is empty, conversion throws and the catch
        /// empties the grid.
        /// </summary>
        private void bindGrid()
        {
            int WorkArea = 0;
            int Year = 0;
            int EventCode = 0;
            int Company = 0;
            try
            {
                WorkArea = System.Convert.ToInt32(ddl_WorkArea.SelectedValue);
                Year = System.Convert.ToInt32(ddl_Year.SelectedValue);
                EventCode = System.Convert.ToInt32(ddl_EventCode.SelectedValue);
                Company = System.Convert.ToInt32(ddl_Company.SelectedValue);

                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_YEAR", Year));
                arrParam.Add(new OleDbParameter("V_COMPANY_ID", Company));
                arrParam.Add(new OleDbParameter("V_EVENT_CODE_ID", EventCode));
                arrParam.Add(new OleDbParameter("V_WORK_AREA_ID", WorkArea));
                DataAccess.DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPRWRA_SEL_RATES_COMPANY_WA, arrParam, gdv_Rate_Company);
            }
            catch
            {
                // No company or work area to show: no rates of an earlier selection stay either.
                gdv_Rate_Company.DataSource = null;
                gdv_Rate_Company.DataBind();
            }
        }

        /// <summary>
        /// SelectedIndex is -1 only when the rate-type list has no item selected; then the label is
        /// cleared. Otherwise the UOM column of the first detail row is shown, and if that read
        /// throws, the label keeps its earlier text.
        /// </summary>
        private void getUOM()
        {
            try
            {
                if (ddl_RateTypes.SelectedIndex >= 0)
                {
                    DataSet ds = new DataSet();

                    List<OleDbParameter> arrParam = new List<OleDbParameter>();
                    arrParam.Add(new OleDbParameter("V_RATE_TYPE_ID", ddl_RateTypes.SelectedValue));
                    ds = DataAccess.DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SPRWRA_SEL_RATETYPE_DETAIL, arrParam);


                    lbl_UOM.Text = ds.Tables[0].Rows[0]["UOM"].ToString();
                }
                else
                {
                    lbl_UOM.Text = "";
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs the single insert/delete procedure, with strOperation choosing the action. It
        /// returns the procedure's result, or 0 when the call throws, and shows an alert such as
        /// "INSERT failed" for anything but 1.
        /// </summary>
        private int AddDelete(string strOperation, int V_RATE_YEAR_ID, int V_RATE_TYPE_ID, int V_COMPANY_ID, int V_EVENT_CODE_ID, int V_WORK_AREA_ID, double V_RATE_TYPE_AMOUNT)
        {
            int result = 0;
            try
            {
                List<OleDbParameter> arrParam = new List<OleDbParameter>();
                arrParam.Add(new OleDbParameter("V_OPERATION", strOperation));
                arrParam.Add(new OleDbParameter("V_RATE_YEAR_ID", V_RATE_YEAR_ID));
                arrParam.Add(new OleDbParameter("V_RATE_TYPE_ID", V_RATE_TYPE_ID));
                arrParam.Add(new OleDbParameter("V_COMPANY_ID", V_COMPANY_ID));
                arrParam.Add(new OleDbParameter("V_EVENT_CODE_ID", V_EVENT_CODE_ID));
                arrParam.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));
                arrParam.Add(new OleDbParameter("V_RATE_TYPE_AMOUNT", V_RATE_TYPE_AMOUNT));
                // The audit user id is the login name with the prefix given in Replace removed,
                // then upper-cased.
                arrParam.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                result = DataAccess.DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPRWRA_RATES_WA_CMP_INS_DEL, arrParam);

            }
            catch { }
            finally { }
            // 1 is done; 0 (the call threw) and -1 (the work area has a rate of that type
            // already) are failures, and the caller leaves the page as it was.
            if (result != 1)
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            return result;
        }

        /// <summary>
        /// Only the amount is cleared; the selections stay, so another rate can be added for the
        /// same work area.
        /// </summary>
        private void resetControl()
        {
            txt_Rateamount.Text = "";
        }

        /// <summary>
        /// Fires after the business-unit list is bound, on the first load only, since postbacks do
        /// not rebind it.
        /// </summary>
        protected void ddl_Bunit_DataBound(object sender, EventArgs e)
        {
            bindYear();
        }
        /// <summary>
        /// Checks run in order: blank amount, then no rate type, then a non-numeric amount. Each
        /// failure shows an alert under the shared "alert" key, focuses the field and stops.
        /// </summary>
        protected void btn_addRates_Click(object sender, EventArgs e)
        {
            if (txt_Rateamount.Text.Trim() == "")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Rate Amount could not be blank!')", true);
                txt_Rateamount.Focus();
            }
            else if (ddl_RateTypes.SelectedIndex < 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Select Rate Type!')", true);
                ddl_RateTypes.Focus();
            }
            else
            {
                double RateAmount = 0;
                
                try
                {
                    RateAmount = System.Convert.ToDouble(txt_Rateamount.Text.Trim());
                }
                catch (Exception)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Rate Amount could not be non-Numeric!')", true);
                    txt_Rateamount.Focus();
                    return;
                }

                string Operation = "";
                int Year = 0;
                int RateType = 0;
                int Comp = 0;
                int Evnt = 0;
                int WA = 0;
                try
                {
                    Operation = "INSERT";
                    Year = System.Convert.ToInt32(ddl_Year.SelectedValue);
                    RateType = System.Convert.ToInt32(ddl_RateTypes.SelectedValue);
                    Comp = System.Convert.ToInt32(ddl_Company.SelectedValue);
                    Evnt = System.Convert.ToInt32(ddl_EventCode.SelectedValue);
                    // The work area for the new rate comes from the add panel's list, not from
                    // ddl_WorkArea, which only filters the grid.
                    WA = System.Convert.ToInt32(ddl_gridWorkArea.SelectedValue);
                    if (AddDelete(Operation, Year, RateType, Comp, Evnt, WA, RateAmount) != 1)
                        return;
                    // After a successful insert the grid is refreshed, the grid work-area list is
                    // rebound (its DataBound also rebinds rate types), rate types are bound once
                    // more, and the amount is cleared.
                    bindGrid();
                    bindGridWorkAreas();
                    bindrateType();
                    resetControl();
                }
                catch { }
            }
        }
        /// <summary>
        /// Changing the year rebinds everything from event codes down; the business unit stays.
        /// </summary>
        protected void ddl_Year_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindEventCode();
        }
        protected void ddl_Year_DataBound(object sender, EventArgs e)
        {
            bindEventCode();
        }
        protected void ddl_Company_DataBound(object sender, EventArgs e)
        {
            bindWorkAreas();
        }

        protected void ddl_Bunit_SelectedIndexChanged(object sender, EventArgs e)
        {

            bindYear();
        }
        protected void ddl_Company_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindWorkAreas();
        }

        /// <summary>
        /// Toggles the add panel and swaps the plus and minus image to match its new visibility.
        /// </summary>
        protected void btnshowhide_Click(object sender, ImageClickEventArgs e)
        {
            if (CreateNew.Visible == true)
            {
                CreateNew.Visible = false;
                btnshowhide.ImageUrl = "resource_gallery/graphics/plus.png";
            }
            else
            {
                btnshowhide.ImageUrl = "resource_gallery/graphics/minus.png";
                CreateNew.Visible = true;
            }

        }

        #region Grid Rates Company
        /// <summary>
        /// Work areas decide both the grid and the add panel's list, so both follow every rebind of
        /// ddl_WorkArea.
        /// </summary>
        protected void ddl_WorkArea_DataBound(object sender, EventArgs e)
        {
            bindGridWorkAreas();
            bindGrid();
        }

        protected void ddl_RateTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            getUOM();
        }
        protected void ddl_RateTypes_DataBound(object sender, EventArgs e)
        {
            getUOM();
        }

        /// <summary>
        /// Runs for every row, header included. Columns 5 to 9 are always hidden, and column 4 is
        /// shown only to the "Edit" role.
        /// </summary>
        protected void gdv_Rate_Company_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[5].Visible = false;
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[9].Visible = false;

            // The role is fetched again for each row created, so a grid of n rows costs n lookups
            // on top of the one in Page_Load.
            userRole = DataAccess.DataAccessUtility.GetCurrentUserRoles(prinorixId);

            if (userRole == "Edit")
            {
                e.Row.Cells[4].Visible = true;
            }
            else
            {
                e.Row.Cells[4].Visible = false;
            }
        }
        protected void ddl_WorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindGridWorkAreas();
            bindGrid();
        }

        /// <summary>
        /// Reads the five ids from labels in the row's template and deletes through AddDelete; a
        /// missing label or an unparsable id throws and the delete is skipped.
        /// </summary>
        protected void gdv_Rate_Company_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                GridViewRow row = gdv_Rate_Company.Rows[e.RowIndex];

                int RATE_YEAR_ID = System.Convert.ToInt32(((Label)row.FindControl("lbl_RATE_YEAR_ID")).Text);
                int RATE_TYPE_ID = System.Convert.ToInt32(((Label)row.FindControl("lbl_RATE_TYPE_ID")).Text);
                int COMPANY_ID = System.Convert.ToInt32(((Label)row.FindControl("lbl_COMPANY_ID")).Text);
                int EVENT_CODE_ID = System.Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                int WORK_AREA_ID = System.Convert.ToInt32(((Label)row.FindControl("lbl_WORK_AREA_ID")).Text);
                // DELETE sends 0 as the amount; the five ids name the row.
                double RATE_TYPE_AMOUNT = 0;

                if (AddDelete("DELETE", RATE_YEAR_ID, RATE_TYPE_ID, COMPANY_ID, EVENT_CODE_ID, WORK_AREA_ID, RATE_TYPE_AMOUNT) != 1)
                    return;
                // After a delete the grid and rate types are rebound, but the grid work-area list
                // is not, unlike after an insert.
                bindGrid();
                bindrateType();
                resetControl();
            }
            catch { }
        }

        #endregion
        /// <summary>
        /// Event codes feed the company list, which feeds everything below it.
        /// </summary>
        protected void ddl_EventCode_DataBound(object sender, EventArgs e)
        {
            bindCompany();
        }
        protected void ddl_EventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindCompany();
        }
        /// <summary>
        /// Choosing another work area in the add panel reloads the rate types for it, and through
        /// ddl_RateTypes_DataBound the unit label too.
        /// </summary>
        protected void ddl_gridWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindrateType();
        }
        /// <summary>
        /// Runs whenever the add panel's work-area list is rebound, so rate types always match its
        /// current selection.
        /// </summary>
        protected void ddl_gridWorkArea_DataBound(object sender, EventArgs e)
        {
            bindrateType();
        }
    }
}
