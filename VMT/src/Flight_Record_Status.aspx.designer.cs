namespace VMT
{
    public partial class Flight_Record_Status
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.DropDownList ddlFlightType;
        protected global::System.Web.UI.WebControls.DropDownList ddlFlightYear;
        protected global::System.Web.UI.WebControls.GridView gdvFlightRecord;
    }
}
