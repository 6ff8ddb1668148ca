namespace VMT
{
    public partial class TrimIssuesView
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.UpdateProgress UpdateProgress1;
        protected global::System.Web.UI.WebControls.DropDownList ddlBUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlEventCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkArea;
        protected global::System.Web.UI.WebControls.DropDownList ddlForeman;
        protected global::System.Web.UI.WebControls.Button btnGo;
        protected global::System.Web.UI.WebControls.GridView gdvWorkArea;
        protected global::System.Web.UI.WebControls.Button btnExportExcel;
    }
}
