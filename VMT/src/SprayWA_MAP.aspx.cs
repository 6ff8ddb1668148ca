/*
 * Reads a work area id from the query string on first load. When the id is present, the page shows
 * its labels and copies the event code and work area values from the lookup procedure into hidden
 * fields. When it is absent, the labels are hidden.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VMT.Properties;
using System.Data.OleDb;
using System.Data;
using DataAccess;

namespace VMT
{
    public partial class SprayWA_MAP : System.Web.UI.Page
    {
        #region Variable Declaration
        private string m_SP_SPR_MAP_GET_WA_EVCODE_DESC = Settings.Default.SP_SPR_MAP_GET_WA_EVCODE_DESC;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (String.IsNullOrEmpty(Request.QueryString["WORK_AREA_ID"]))
                {
                    lblWa.Visible = false;
                    lblWaValue.Visible = false;
                }
                else
                {
                    lblWa.Visible = true;
                    lblWaValue.Visible = true;
                    // A query value that is not a number throws here, since no fallback is given.
                    int v_WorkAreaId = Convert.ToInt32(Request.QueryString["WORK_AREA_ID"].ToString());
                    GetEventCodeDesc(v_WorkAreaId);
                }
            }
        }
        private void GetEventCodeDesc(int V_WORK_AREA_ID)
        {
            DataSet ds = new DataSet();
            List<OleDbParameter> param = new List<OleDbParameter>();
            param.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));
            ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SPR_MAP_GET_WA_EVCODE_DESC, param);
            // Only the first row is used: column 0 goes to hdnEventCode and column 1 to
            // hdnWworkArea. With no rows, both fields stay unset.
            if (ds.Tables[0].Rows.Count > 0)
            {
                hdnEventCode.Value = ds.Tables[0].Rows[0][0].ToString();
                hdnWworkArea.Value = ds.Tables[0].Rows[0][1].ToString();
            }
        }
    }
}
