namespace VMT
{
    public partial class LocateWAHist_Map
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWa;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWaValue;
        protected global::System.Web.UI.WebControls.CheckBox chkSprayAssigned;
        protected global::System.Web.UI.WebControls.CheckBox chkRetreatAssigned;
        protected global::System.Web.UI.WebControls.CheckBox chkSprayCompleted;
        protected global::System.Web.UI.WebControls.CheckBox chkRetreatCompleted;
        protected global::System.Web.UI.WebControls.HiddenField hdnEventCode;
        protected global::System.Web.UI.WebControls.HiddenField hdnWworkArea;
    }
}
