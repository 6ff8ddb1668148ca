namespace VMT
{
    public partial class Spray_EC_WA
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.UpdateProgress UpdateProgress1;

        protected global::System.Web.UI.WebControls.DropDownList ddlBunit;

        protected global::System.Web.UI.WebControls.RadioButtonList rblEventCode;

        protected global::System.Web.UI.WebControls.DropDownList ddlEventCode;

        protected global::System.Web.UI.WebControls.TextBox txtEventCode;

        protected global::System.Web.UI.WebControls.TextBox txtEventDescription;

        protected global::System.Web.UI.WebControls.DropDownList ddlCycle;

        protected global::System.Web.UI.WebControls.DropDownList ddlCycleYear;

        protected global::System.Web.UI.WebControls.DropDownList ddlSprayYear;

        protected global::System.Web.UI.WebControls.TextBox txtFSYT;

        protected global::System.Web.UI.WebControls.TextBox txtTrimDate;

        protected global::System.Web.UI.WebControls.DropDownList ddlDistrict;

        protected global::System.Web.UI.WebControls.TextBox txtComment;

        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
