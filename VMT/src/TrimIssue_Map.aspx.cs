/*
 * Reads the query string to find a work area or a line, fetches its event code and work area
 * values by stored procedure, and puts them in two hidden fields while showing the work area
 * labels. WORK_AREA_ID is checked first; otherwise LINE_ID is used, where the value "Summary"
 * means WkID holds a work area and any other value is a numeric line looked up together with WkID.
 * With neither parameter the labels are hidden and no query runs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;

namespace VMT
{
    public partial class TrimIssue_Map : System.Web.UI.Page
    {
        private string m_SP_MAP_SELECT_WA_EVT_CODE_DESC = Properties.Settings.Default.SP_MAP_SELECT_WA_EVT_CODE_DESC;
        private string m_SP_MAP_SELECT_WA_EC_BY_LINEID = Properties.Settings.Default.SP_MAP_SELECT_WA_EC_BY_LINEID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A non-empty WORK_AREA_ID takes precedence over LINE_ID; Convert.ToInt32 throws on a
            // non-numeric value and nothing here catches it.
            if (!string.IsNullOrEmpty(Request.QueryString["WORK_AREA_ID"]))
            {
                lblWa.Visible = true;
                lblWaValue.Visible = true;

                int WORK_AREA_ID = Convert.ToInt32(Request.QueryString["WORK_AREA_ID"].ToString());

                GetEventCodeDesc(WORK_AREA_ID);
            }
            else if (!string.IsNullOrEmpty(Request.QueryString["LINE_ID"]))
            {
                lblWa.Visible = true;
                lblWaValue.Visible = true;
                // The comparison is case-sensitive, so "summary" falls through to the numeric
                // parse below and throws.
                if (Request.QueryString["LINE_ID"] == "Summary")
                {
                    int WorkAreaID = Convert.ToInt32(Request.QueryString["WkID"].ToString());
                    GetEventCodeDesc(WorkAreaID);
                }
                else
                {
                    // A numeric line also needs WkID, which GetEventCodeDescByLine reads itself.
                    int LINE_ID = Convert.ToInt32(Request.QueryString["LINE_ID"].ToString());
                    GetEventCodeDescByLine(LINE_ID);
                }
            }
            else
            {
                lblWa.Visible = false;
                lblWaValue.Visible = false;
            }
        }

        /// <summary>
        /// To get Event Code Desc 
        /// </summary>
        /// <param name="V_WORK_AREA_ID"></param>
        private void GetEventCodeDesc(int V_WORK_AREA_ID)
        {
            DataSet dsEC = new DataSet();

            List<OleDbParameter> parameters = new List<OleDbParameter>();
            {
                parameters.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));
            }


            dsEC = DataAccess.DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_MAP_SELECT_WA_EVT_CODE_DESC, parameters);

            // Only the first row is used, with column 0 going to hdnEventCode and column 1 to
            // hdnWworkArea; with no rows both fields keep their current values.
            if (dsEC.Tables[0].Rows.Count > 0)
            {
                hdnEventCode.Value = dsEC.Tables[0].Rows[0][0].ToString();
                hdnWworkArea.Value = dsEC.Tables[0].Rows[0][1].ToString();
            }
        }
        /// <summary>
        /// To get Event Code Desc by LineID
        /// </summary>
        /// <param name="V_LINE_ID"></param>
        private void GetEventCodeDescByLine(int V_LINE_ID)
        {
            // WkID is read straight from the query string, so it must be present and numeric for
            // every line lookup.
            int V_WkID = Convert.ToInt32(Request.QueryString["WkID"].ToString());
            DataSet dsEC = new DataSet();

            List<OleDbParameter> parameters = new List<OleDbParameter>();
            {
                parameters.Add(new OleDbParameter("V_LINE_ID", V_LINE_ID));
                parameters.Add(new OleDbParameter("V_WkID", V_WkID));
            }


            dsEC = DataAccess.DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_MAP_SELECT_WA_EC_BY_LINEID, parameters);


            if (dsEC.Tables[0].Rows.Count > 0)
            {
                hdnEventCode.Value = dsEC.Tables[0].Rows[0][0].ToString();
                hdnWworkArea.Value = dsEC.Tables[0].Rows[0][1].ToString();
            }
        }
    }
}
