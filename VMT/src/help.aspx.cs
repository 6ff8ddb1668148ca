/*
 * On every load, asks DataAccessUtility.GetRole for the role that a fixed procedure name returns
 * for a fixed page title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using DataAccess;
using System.Data.SqlClient;

namespace VMT
{
    public class help : System.Web.UI.Page
    {


        protected void Page_Load(object sender, EventArgs e)
        {
            string role=DataAccess.DataAccessUtility.GetRole("vegdbo.SP_UR_GET_USER_ACCESS", "Bid Process Maintenance");
        }
    }
}
