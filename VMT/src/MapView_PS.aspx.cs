/*
 * Lets the user pick an event code and a dependent work area, either of which can be preselected
 * through the query string, and looks up a midpoint coordinate for the chosen event code. The
 * work-area list is always rebound from the current event code, so the event code must be bound
 * and selected first. The midpoint lookup runs on every request, including postbacks, and writes
 * into the public zlat and zlong fields. Two further lookups copy an event code and work area
 * value into hidden fields, keyed by work area ID or by line ID plus a WkID query value.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;



using DataAccess;




namespace VMT
{
    public partial class MapView_PS : System.Web.UI.Page
    {
        #region Declaration

        private string m_SP_MAP_SELECT_WA_EVT_CODE_DESC = VMT.Properties.Settings.Default.SP_MAP_SELECT_WA_EVT_CODE_DESC;
        private string m_SP_MAP_SELECT_WA_EC_BY_LINEID = VMT.Properties.Settings.Default.SP_MAP_SELECT_WA_EC_BY_LINEID;
        private string m_SP_VDM_SEL_MAP_ALL_EVENTCODE = VMT.Properties.Settings.Default.SP_VDM_SEL_MAP_ALL_EVENTCODE;
        private string m_SP_VDM_SEL_MAP_WORKAREA = VMT.Properties.Settings.Default.SP_VDM_SEL_MAP_WORKAREA;
        private string m_SP_MAP_SELECT_EC_MIDPOINT = VMT.Properties.Settings.Default.SP_MAP_SELECT_EC_MIDPOINT;
        /// <summary>
        /// Starting coordinates; both are replaced only when the midpoint procedure returns at
        /// least one row.
        /// </summary>
        public double zlat = 33.9897;
        public double zlong = -81.0324;

        #endregion
        #region PageEvents
        protected void Page_Load(object sender, EventArgs e)
        {
            int eventCodeId = 0;
            if (!this.Page.IsPostBack)
            {

                bindAllEventCode();

                // The query-string preselect must follow bindAllEventCode, since the list needs
                // its items before a value can be selected, and must come before bindWorkarea, so
                // the work areas follow it.
                if (!string.IsNullOrEmpty(Request.QueryString["EVENT_CODE_ID"]))
                {
                    ddl_EventCode.SelectedValue = Request.QueryString["EVENT_CODE_ID"];
                }


                bindWorkarea();

                if (!string.IsNullOrEmpty(Request.QueryString["WORK_AREA_ID"]))
                {
                    // The conversion throws for a non-integer WORK_AREA_ID, ending the request
                    // before the selection is made.
                    int WORK_AREA_ID = Convert.ToInt32(Request.QueryString["WORK_AREA_ID"].ToString());

                    ddl_WorkArea.SelectedValue = Request.QueryString["WORK_AREA_ID"];
                }
            }
            // Runs on every request, so after a postback the coordinates follow the event code now
            // selected; an empty list makes the conversion throw.
            eventCodeId = Convert.ToInt32(ddl_EventCode.SelectedValue.ToString());
            GetEventCodeDescLatlink(eventCodeId);
        }

        #endregion

        #region PrivateMethod
        private void bindAllEventCode()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(this.m_SP_VDM_SEL_MAP_ALL_EVENTCODE, ddl_EventCode);
            }
            catch { }
        }

        private void bindWorkarea()
        {
            int _eventCode_id = 0;

            try
            {
                _eventCode_id = Convert.ToInt32(ddl_EventCode.SelectedValue);
                List<OleDbParameter> oParamsCol = new List<OleDbParameter>();
                oParamsCol.Add(new OleDbParameter("V_EVENT_CODE_ID", _eventCode_id));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(this.m_SP_VDM_SEL_MAP_WORKAREA, oParamsCol, ddl_WorkArea);

            }
            catch { }
        }

        /// <summary>
        /// Column 0 of the first row is read as latitude and column 1 as longitude, parsed with the
        /// current culture; extra rows are ignored.
        /// </summary>
        private void GetEventCodeDescLatlink(int V_EVENT_CODE_ID)
        {
            DataSet ds = new DataSet();

            List<OleDbParameter> oParams = new List<OleDbParameter>();
            oParams.Add(new OleDbParameter("V_EVENT_CODE_ID", V_EVENT_CODE_ID));

            ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(this.m_SP_MAP_SELECT_EC_MIDPOINT, oParams);

            if (ds.Tables[0].Rows.Count > 0)
            {
                zlat = Convert.ToDouble(ds.Tables[0].Rows[0][0].ToString());
                zlong = Convert.ToDouble(ds.Tables[0].Rows[0][1].ToString());
            }
        }

            /// <summary>
            /// Looks up by work area and copies column 0 of the first row into hdnEventCode and
            /// column 1 into hdnWworkArea; with no rows both fields keep their values.
            /// </summary>
            private void GetEventCodeDesc(int V_WORK_AREA_ID)
            {
                DataSet ds = new DataSet();

                List<OleDbParameter> oParams = new List<OleDbParameter>();
                oParams.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));

                ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(this.m_SP_MAP_SELECT_WA_EVT_CODE_DESC, oParams);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    hdnEventCode.Value = ds.Tables[0].Rows[0][0].ToString();
                    hdnWworkArea.Value = ds.Tables[0].Rows[0][1].ToString();
                }
            }

            private void GetEventCodeDescByLine(int V_LINE_ID)
            {
            // WkID is read from the query string; when it is missing, ToString on the null value
            // throws before any query runs.
            int WkID = Convert.ToInt32(Request.QueryString["WkID"].ToString());
                DataSet ds = new DataSet();
            List<OleDbParameter> oParams = new List<OleDbParameter>();
            oParams.Add(new OleDbParameter("V_LINE_ID", V_LINE_ID));
            oParams.Add(new OleDbParameter("V_WkID", WkID));
            ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(this.m_SP_MAP_SELECT_WA_EC_BY_LINEID, oParams);
            if (ds.Tables[0].Rows.Count > 0)
            {
                hdnEventCode.Value = ds.Tables[0].Rows[0][0].ToString();

                hdnWworkArea.Value = ds.Tables[0].Rows[0][1].ToString();
            }
        }
        #endregion


        #region Events
        /// <summary>
        /// Work areas depend on the event code, so a new selection or a fresh bind of the event
        /// codes rebuilds the work-area list.
        /// </summary>
        protected void ddl_EventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.bindWorkarea();
        }

        protected void ddl_EventCode_DataBound(object sender, EventArgs e)
        {
            this.bindWorkarea();
        }
        #endregion
    }
}
