namespace VMT
{
    public partial class MoveCycle
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.HiddenField hfConfirmMsg;
        protected global::System.Web.UI.WebControls.HiddenField hdnConfirmvalue;
        protected global::System.Web.UI.WebControls.HiddenField hdnRetainWkID;
        protected global::System.Web.UI.WebControls.HiddenField hdn_role;
        protected global::System.Web.UI.WebControls.DropDownList ddlBUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlEventCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkArea;
        protected global::System.Web.UI.WebControls.Label lblPrevTrimDt;
        protected global::System.Web.UI.WebControls.Label lblSprayPrevTrimDt;
        protected global::System.Web.UI.WebControls.Label lblSysAssnYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlSysAssnYear;
        protected global::System.Web.UI.WebControls.Label lblSpraySysAssnYear;
        protected global::System.Web.UI.WebControls.Label lblCycleYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlCycleYear;
        protected global::System.Web.UI.WebControls.Label lblSprayCycleYear;
        protected global::System.Web.UI.WebControls.Label lblCycle;
        protected global::System.Web.UI.WebControls.DropDownList ddlCycle;
        protected global::System.Web.UI.WebControls.Label lblSprayCycle;
        protected global::System.Web.UI.WebControls.Label lblChangeReson;
        protected global::System.Web.UI.WebControls.DropDownList ddlChangeReson;
        protected global::System.Web.UI.WebControls.Label lblSprayChangeReson;
        protected global::System.Web.UI.WebControls.Label lblFuTrimYrTarget;
        protected global::System.Web.UI.WebControls.TextBox txtFuTrimYrTarget;
        protected global::System.Web.UI.WebControls.Label lblSprayFuTrimYrTarget;
        protected global::System.Web.UI.WebControls.Label lblFuFuTrimYrTarget;
        protected global::System.Web.UI.WebControls.TextBox txtFuFuTrimYrTarget;
        protected global::System.Web.UI.WebControls.Label lblSprayFuFuTrimYrTarget;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
