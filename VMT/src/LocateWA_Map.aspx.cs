/*
 * Sets the map page's hidden event-code and work-area fields from the query string on every
 * request, postbacks included. WORK_AREA_ID wins when present. Otherwise LINE_ID "Summary" treats
 * WkID as a work-area id, and any other LINE_ID is looked up together with WkID through a second
 * procedure. With neither key the labels stay hidden and nothing is fetched.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using DataAccess;
using System.Data.OleDb;

namespace VMT
{
    public partial class LocateWA_Map : System.Web.UI.Page
    {
        private string m_SP_MAP_SELECT_WA_EVT_CODE_DESC = VMT.Properties.Settings.Default.SP_MAP_SELECT_WA_EVT_CODE_DESC;
        private string m_SP_MAP_SELECT_WA_EC_BY_LINEID = VMT.Properties.Settings.Default.SP_MAP_SELECT_WA_EC_BY_LINEID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Checked first, so WORK_AREA_ID wins when both it and LINE_ID are given.
            if (!string.IsNullOrEmpty(Request.QueryString["WORK_AREA_ID"]))
            {
                lblWa.Visible = true;
                lblWaValue.Visible = true;
                int work_area_id;
                work_area_id = Convert.ToInt32(Request.QueryString["WORK_AREA_ID"].ToString());
                GetEventCodeDesc(work_area_id);
            }
            else if (!string.IsNullOrEmpty(Request.QueryString["LINE_ID"]))
            {
                lblWa.Visible = true;
                lblWaValue.Visible = true;
                // Example: ?LINE_ID=Summary&WkID=15 calls GetEventCodeDesc(15), using the
                // work-area procedure.
                if (Request.QueryString["LINE_ID"] == "Summary")
                {
                    int WkId = Convert.ToInt32(Request.QueryString["WkID"].ToString());
                    GetEventCodeDesc(WkId);
                }
                else
                {
                    int line_id;
                    // A non-numeric LINE_ID other than "Summary" makes Convert.ToInt32 throw here.
                    line_id = Convert.ToInt32(Request.QueryString["LINE_ID"].ToString());
                    GetEventCodeDescByLine(line_id);
                }
            }
            else
            {
                lblWa.Visible = false;
                lblWaValue.Visible = false;
            }
        }

        /// <summary>
        /// Copies the first two columns of the first row, by position; with no rows the hidden
        /// fields are left as they were.
        /// </summary>
        private void GetEventCodeDesc(Int32 V_WORK_AREA_ID)
        {
            DataSet ds = new DataSet();
            List<OleDbParameter> param = new List<OleDbParameter>();
            param.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));
            ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_MAP_SELECT_WA_EVT_CODE_DESC, param);
            if (ds.Tables[0].Rows.Count > 0)
            {
                hdnEventCode.Value = ds.Tables[0].Rows[0][0].ToString();
                hdnWworkArea.Value = ds.Tables[0].Rows[0][1].ToString();
            }
        }

        /// <summary>
        /// Reads WkID from the query string itself, so callers must pass it with LINE_ID; if it is
        /// missing, ToString on null throws. Example: ?LINE_ID=7&amp;WkID=3 sends V_LINE_ID 7 and
        /// V_WkID 3.
        /// </summary>
        private void GetEventCodeDescByLine(Int32 V_LINE_ID)
        {
            Int32 V_WkID = Convert.ToInt32(Request.QueryString["WkID"].ToString());
            DataSet ds = new DataSet();
            List<OleDbParameter> param = new List<OleDbParameter>();
            // OleDb binds by position, so the line id must come before WkID.
            param.Add(new OleDbParameter("V_LINE_ID", V_LINE_ID));
            param.Add(new OleDbParameter("V_WkID", V_WkID));
            ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_MAP_SELECT_WA_EC_BY_LINEID, param);
            // With no rows the hidden fields keep their previous values.
            if (ds.Tables[0].Rows.Count > 0)
            {
                hdnEventCode.Value = ds.Tables[0].Rows[0][0].ToString();
                hdnWworkArea.Value = ds.Tables[0].Rows[0][1].ToString();
            }
        }

    }
}
