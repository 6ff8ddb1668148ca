namespace VMT
{
    public partial class ProjectInspectors
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.UpdateProgress UpdateProgress1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Bunit;
        protected global::System.Web.UI.WebControls.DropDownList ddl_eventcode;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Company;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Employee;
        protected global::System.Web.UI.WebControls.Button btnGo;
        protected global::System.Web.UI.WebControls.HiddenField hdn_role;
        protected global::System.Web.UI.WebControls.GridView gdv_EC_CompEmp;
        protected global::System.Web.UI.WebControls.ListBox lst_WorkArea;
        protected global::System.Web.UI.WebControls.Button btn_addWA;
        protected global::System.Web.UI.WebControls.Button btn_remWA;
        protected global::System.Web.UI.WebControls.ListBox lst_selWorkArea;
        protected global::System.Web.UI.WebControls.ListBox lst_Employee;
        protected global::System.Web.UI.WebControls.Button btn_addEmp;
        protected global::System.Web.UI.WebControls.Button btn_remEmp;
        protected global::System.Web.UI.WebControls.ListBox lst_selEmployee;
        protected global::System.Web.UI.WebControls.Button btn_expExcel;
        protected global::System.Web.UI.WebControls.Button btn_add1;
    }
}
