namespace VMT
{
    public partial class FlightIssueHistory
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.UpdateProgress UpdateProgress1;

        protected global::System.Web.UI.WebControls.Button btnView;

        protected global::System.Web.UI.WebControls.DropDownList ddlFlightYear;

        protected global::System.Web.UI.WebControls.DropDownList ddlFlightType;

        protected global::System.Web.UI.WebControls.DropDownList ddlReportType;

        protected global::System.Web.UI.WebControls.GridView gdv_FlightReport;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell rowDueDate;

        protected global::System.Web.UI.WebControls.Button btnExportExcel0;
    }
}
