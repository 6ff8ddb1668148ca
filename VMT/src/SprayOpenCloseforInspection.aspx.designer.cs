namespace VMT
{
    public partial class SprayOpenCloseforInspection
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.RadioButton rbt_open;
        protected global::System.Web.UI.WebControls.RadioButton rbt_close;
        protected global::System.Web.UI.WebControls.DropDownList ddlBUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.HiddenField hdn_role;
        protected global::System.Web.UI.WebControls.DropDownList ddlEventCode;
        protected global::System.Web.UI.WebControls.GridView gdvOpenContractor;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnExportExcel;
    }
}
