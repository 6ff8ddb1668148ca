namespace VMT
{

    public partial class MapPrinting
    {

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.UpdateProgress UpdateProgress1;

        protected global::System.Web.UI.WebControls.DropDownList ddlBunit;

        protected global::System.Web.UI.WebControls.DropDownList ddlCycleYear;

        protected global::System.Web.UI.WebControls.DropDownList ddlOption;

        protected global::System.Web.UI.WebControls.GridView gdvMapPrinting;

        protected global::System.Web.UI.WebControls.Button btnExportExcel;
    }
}
