/*
 * Read-only list of assigned inspection jobs. The first load only checks access and sends role "0"
 * to Default.aspx; the grid fills when Button1 is clicked. The bound DataSet is kept in ViewState
 * so that sorting and export can work on it without querying again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using DataAccess;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using VMT;

namespace VMT
{
    public partial class InspectionJobView : System.Web.UI.Page
    {
        private string m_SP_SS_GET_ALL_INSPECTION_WA = VMT.Properties.Settings.Default.SP_SS_GET_ALL_INSPECTION_WA;
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;       
        private string pageName = "Inspection View";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());

                if (userRole == "0")
                {
                    Response.Redirect(@"Default.aspx");
                }

            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            BindInspectionJobs();
        }

        private void BindInspectionJobs()
        {
            try
            {
                // Binds the grid and then reads back its DataSource, so the procedure runs once
                // per click.
                DataAccessUtility.BindGridViewViaProcedure(m_SP_SS_GET_ALL_INSPECTION_WA, gdvBidProcess);
                // The "as" cast stores null if the DataSource is not a DataSet; sorting then works
                // on that null value.
                this.ViewState["dataTable"] = gdvBidProcess.DataSource as DataSet;
                gdvBidProcess.SelectedIndex = -1;

                // Export is offered only when the grid has rows.
                if (gdvBidProcess.Rows.Count > 0)
                    btnExportExcel.Visible = true;
                else
                    btnExportExcel.Visible = false;
            }
            catch
            {

            }
        }
        /// <summary>
        /// The empty override skips the check that a server control must render inside a
        /// server-side form, so the grid can be rendered on its own.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        protected void gdvBidProcess_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Sorts the ViewState copy; before Button1 is clicked this is null and any error
                // is swallowed, leaving the grid unchanged.
                VDMUtil.GridviewSorting(gdvBidProcess, e.SortExpression, (DataSet)this.ViewState["dataTable"]);
            }
            catch 
            {
                
            }
        }

        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            
            try
            {
                // Empty, so no column formulas are passed to the export.
                Dictionary<string, string> dctColFormula = new Dictionary<string, string>();
                // Column index 4 is the only one passed in the list of columns to validate.
                List<int> lstcoltovalidate = new List<int>() { 4 };
                VDMUtil.ExportGridToExcel(gdvBidProcess, "Inspection Assigned Job View", "Inspection_Jobs", dctColFormula, lstcoltovalidate);

            }
            catch 
            {
               
            }
        }
        

    }
}
