/*
 * On the first load only: if WORK_AREA_ID is in the query string, the page shows the work-area
 * labels and fetches that area's event code and work-area values into two hidden fields, where the
 * page markup can read them. With no id the labels stay hidden and nothing is fetched.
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
    public partial class LocateWAHist_Map : System.Web.UI.Page
    {
        private string m_SP_SPR_MAP_GET_WA_EVCODE_DESC = VMT.Properties.Settings.Default.SP_SPR_MAP_GET_WA_EVCODE_DESC;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (string.IsNullOrEmpty(Request.QueryString["WORK_AREA_ID"]))
                {
                    lblWa.Visible = false;
                    lblWaValue.Visible = false;
                }
                else
                {
                    lblWa.Visible = true;
                    lblWaValue.Visible = true;
                    int work_area_id;
                    // A non-numeric id makes Convert.ToInt32 throw, and nothing here catches it.
                    work_area_id = Convert.ToInt32(Request.QueryString["WORK_AREA_ID"].ToString());
                    GetEventCodeDesc(work_area_id);

                }               
            }
        }
        /// <summary>
        /// Copies the first two columns of the first result row, by position, into the hidden
        /// fields; with no rows the fields keep their previous values.
        /// </summary>
        private void GetEventCodeDesc(Int32 V_WORK_AREA_ID)
        {
            DataSet ds = new DataSet();
            List<OleDbParameter> param = new List<OleDbParameter>();
            param.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));
            ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SPR_MAP_GET_WA_EVCODE_DESC, param);
            if (ds.Tables[0].Rows.Count > 0)
            {
                hdnEventCode.Value = ds.Tables[0].Rows[0][0].ToString();
                hdnWworkArea.Value = ds.Tables[0].Rows[0][1].ToString();
            }
        }
    }
}
