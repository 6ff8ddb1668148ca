namespace VMT
{
    public partial class Project_Mapping
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.DropDownList ddlBUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlProjectCode;
        protected global::System.Web.UI.WebControls.TextBox txtEventCode;
        protected global::System.Web.UI.WebControls.TextBox txtEventDescription;
        protected global::System.Web.UI.WebControls.TextBox txtEventId;
        protected global::System.Web.UI.WebControls.DropDownList ddlSectionCode;
        protected global::System.Web.UI.WebControls.TextBox txtWorkArea;
        protected global::System.Web.UI.WebControls.TextBox txtWorkAreaDesc;
    }
}
