namespace VMT
{
    public partial class Flight_Record_Creation
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.DropDownList ddlFlightType0;
        protected global::System.Web.UI.WebControls.DropDownList ddlFlightYear0;
        protected global::System.Web.UI.WebControls.DropDownList ddlFlightInspector;
        protected global::System.Web.UI.WebControls.GridView gdv_list;
    }
}
