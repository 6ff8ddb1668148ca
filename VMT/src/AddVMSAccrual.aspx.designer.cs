namespace VMT
{
    public partial class AddVMSAccrual
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlEventCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkArea;
        protected global::System.Web.UI.WebControls.DropDownList ddlCompany;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow rowAmount;
        protected global::System.Web.UI.WebControls.TextBox txtAmount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divhide;
        protected global::System.Web.UI.WebControls.TextBox txtMileage;
        protected global::System.Web.UI.WebControls.TextBox txtFlatAmount;
        protected global::System.Web.UI.WebControls.TextBox txtBillable;
        protected global::System.Web.UI.WebControls.TextBox txtNonBillable;
        protected global::System.Web.UI.WebControls.TextBox txtUrbanMiles;
        protected global::System.Web.UI.WebControls.TextBox txtUrbanAmount;
        protected global::System.Web.UI.WebControls.TextBox txtRuralMiles;
        protected global::System.Web.UI.WebControls.TextBox txtRuralAmount;
        protected global::System.Web.UI.WebControls.TextBox txtClimbingMiles;
        protected global::System.Web.UI.WebControls.TextBox txtClimbingAmount;
        protected global::System.Web.UI.WebControls.TextBox txtHelicopterMiles;
        protected global::System.Web.UI.WebControls.TextBox txtHelicopterAmount;
        protected global::System.Web.UI.WebControls.Button btn_addRates;
    }
}
