namespace VMT
{
    public partial class DraviRiaCompanyHistory
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.UpdateProgress UpdateProgress1;
        protected global::System.Web.UI.WebControls.DropDownList ddlBUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlEventCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkArea;
        protected global::System.Web.UI.WebControls.Label lblHistory;
        protected global::System.Web.UI.WebControls.GridView gdvRateHistory;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableHistory;
        protected global::System.Web.UI.WebControls.Label lblBillText;
        protected global::System.Web.UI.WebControls.Label lblBillable;
        protected global::System.Web.UI.WebControls.Label lblNonBillText;
        protected global::System.Web.UI.WebControls.Label lblNonBillable;
        protected global::System.Web.UI.WebControls.Label lblSkippedText;
        protected global::System.Web.UI.WebControls.Label lblSkipped;
        protected global::System.Web.UI.WebControls.Label lblBillAmtText;
        protected global::System.Web.UI.WebControls.Label lblTotBillAmt;
        protected global::System.Web.UI.WebControls.Label lblNew;
        protected global::System.Web.UI.WebControls.Panel Header;
        protected global::System.Web.UI.WebControls.ImageButton btnshowhide;
        protected global::System.Web.UI.WebControls.Panel AddNew;
        protected global::System.Web.UI.WebControls.DropDownList ddlRateTypes;
        protected global::System.Web.UI.WebControls.Label lblUOM;
        protected global::System.Web.UI.WebControls.TextBox txtRateamount;
        protected global::System.Web.UI.WebControls.TextBox txtRatio;
        protected global::System.Web.UI.WebControls.Button btnAddRates;
        protected global::System.Web.UI.WebControls.GridView gdvRateNew;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableNew;
        protected global::System.Web.UI.WebControls.Label lblBillableText;
        protected global::System.Web.UI.WebControls.TextBox txtBillable;
        protected global::System.Web.UI.WebControls.Label lblNonBillableText;
        protected global::System.Web.UI.WebControls.TextBox txtNonBillable;
        protected global::System.Web.UI.WebControls.Label lblSkippedText1;
        protected global::System.Web.UI.WebControls.TextBox txtSkipped;
        protected global::System.Web.UI.WebControls.Label lblTotAmtText;
        protected global::System.Web.UI.WebControls.TextBox txtTotBillAmt;
    }
}
