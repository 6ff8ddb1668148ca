namespace VMT
{
    public partial class InspectionIsuueTypes
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.HiddenField hdn_keyid;
        protected global::System.Web.UI.WebControls.Button btn_create;
        protected global::System.Web.UI.WebControls.TextBox txtIssueType;
        protected global::System.Web.UI.WebControls.DropDownList ddlIssueGroup;
        protected global::System.Web.UI.WebControls.DropDownList ddlIssueSubGroup;
        protected global::System.Web.UI.WebControls.Button btn_add;
        protected global::System.Web.UI.WebControls.Button btn_delete;
        protected global::System.Web.UI.WebControls.Button btn_reset;
        protected global::System.Web.UI.WebControls.GridView gdv_list;
    }
}
