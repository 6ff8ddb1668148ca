namespace VMT
{
    public partial class InspectionJobView
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.UpdateProgress UpdateProgress1;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView gdvBidProcess;
        protected global::System.Web.UI.WebControls.Button btnExportExcel;
    }
}
