using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

namespace VMT
{
    public partial class Administration : System.Web.UI.Page
    {
        #region Functionlity

        // Executes when user navigates to web page
        protected void Page_Load(object sender, EventArgs e)
        { }
        #endregion
    }
}
