namespace VMT
{
    public partial class Work_status
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.HiddenField hdn_keyid;
        protected global::System.Web.UI.WebControls.Button btn_create;
        protected global::System.Web.UI.WebControls.TextBox txt_desc;
        protected global::System.Web.UI.WebControls.Button btn_add;
        protected global::System.Web.UI.WebControls.Button btn_delete;
        protected global::System.Web.UI.WebControls.GridView gdv_list;
    }
}
