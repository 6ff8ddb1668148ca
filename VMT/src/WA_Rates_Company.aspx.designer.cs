namespace VMT
{
    public partial class WA_Rates_Company
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.UpdateProgress UpdateProgress1;

        protected global::System.Web.UI.WebControls.DropDownList ddl_Bunit;

        protected global::System.Web.UI.WebControls.DropDownList ddl_Year;

        protected global::System.Web.UI.WebControls.DropDownList ddl_EventCode;

        protected global::System.Web.UI.WebControls.DropDownList ddl_Company;

        protected global::System.Web.UI.WebControls.DropDownList ddl_WorkArea;

        protected global::System.Web.UI.WebControls.HiddenField hdn_role;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell rowAdd;

        protected global::System.Web.UI.WebControls.ImageButton btnshowhide;

        protected global::System.Web.UI.WebControls.Panel CreateNew;

        protected global::System.Web.UI.WebControls.DropDownList ddl_gridWorkArea;

        protected global::System.Web.UI.WebControls.DropDownList ddl_RateTypes;

        protected global::System.Web.UI.WebControls.Label lbl_UOM;

        protected global::System.Web.UI.WebControls.TextBox txt_Rateamount;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell rowAddBtn;

        protected global::System.Web.UI.WebControls.Button btn_addRates;

        protected global::System.Web.UI.WebControls.GridView gdv_Rate_Company;
    }
}
