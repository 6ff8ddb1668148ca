namespace VMT
{
    public partial class Emp_businessunit
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.WebControls.DropDownList ddl_BUnit;

        protected global::System.Web.UI.WebControls.DropDownList ddl_emp;

        protected global::System.Web.UI.WebControls.Button btn_add;

        protected global::System.Web.UI.WebControls.ListBox lst_BUnitEmp;

        protected global::System.Web.UI.WebControls.Button btn_delete;
    }
}
