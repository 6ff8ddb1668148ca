namespace VMT
{
    public partial class SprayWA_MAP
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWa;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWaValue;
        protected global::System.Web.UI.WebControls.HiddenField hdnEventCode;
        protected global::System.Web.UI.WebControls.HiddenField hdnWworkArea;
    }
}
