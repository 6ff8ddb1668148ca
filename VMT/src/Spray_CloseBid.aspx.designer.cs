namespace VMT
{
    public partial class Spray_CloseBid
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.UpdateProgress UpdateProgress1;

        protected global::System.Web.UI.WebControls.DropDownList ddlBUnit;

        protected global::System.Web.UI.WebControls.DropDownList ddlYear;

        protected global::System.Web.UI.WebControls.DropDownList ddlBidStatus;

        protected global::System.Web.UI.WebControls.DropDownList ddlBidDesc;

        protected global::System.Web.UI.WebControls.GridView gdvBidClose;

        protected global::System.Web.UI.WebControls.Button btnCloseBid;

        protected global::System.Web.UI.WebControls.Button btnDeleteBid;

        protected global::System.Web.UI.WebControls.Button btnExportExcel;
    }
}
