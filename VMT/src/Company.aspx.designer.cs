namespace VMT
{
    public partial class Company
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.HiddenField hdn_keyid;
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        protected global::System.Web.UI.WebControls.Button btn_create;
        protected global::System.Web.UI.WebControls.TextBox txt_CompanyName;
        protected global::System.Web.UI.WebControls.TextBox txt_CompanyAddr;
        protected global::System.Web.UI.WebControls.TextBox txt_CompanyEmail;
        protected global::System.Web.UI.WebControls.TextBox txt_CompanyPhone;
        protected global::System.Web.UI.WebControls.Button btn_add;
        protected global::System.Web.UI.WebControls.Button btn_delete;
        protected global::System.Web.UI.WebControls.Button btn_reset;
        protected global::System.Web.UI.WebControls.GridView gdv_Company;
    }
}
