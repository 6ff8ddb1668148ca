namespace VMT
{

    public partial class MapView_PS
    {

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.CheckBox chkbmt;

        protected global::System.Web.UI.WebControls.DropDownList ddl_EventCode;

        protected global::System.Web.UI.WebControls.CheckBox chkbmtt;

        protected global::System.Web.UI.WebControls.DropDownList ddl_WorkArea;

        protected global::System.Web.UI.WebControls.HiddenField hdnEventCode;

        protected global::System.Web.UI.WebControls.HiddenField hdnWworkArea;
    }
}
