namespace VMT
{
    public partial class TreeRemovalView
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.UpdateProgress UpdateProgress1;
        protected global::System.Web.UI.WebControls.DropDownList ddlBUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlEventCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkArea;
        protected global::System.Web.UI.WebControls.DropDownList ddlCompany;
        protected global::System.Web.UI.WebControls.GridView gdvBidProcess;
        protected global::System.Web.UI.WebControls.Button btnExportExcel;
    }
}
