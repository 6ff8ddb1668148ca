/*
 * Writes the version number from application settings into the master page's literal on every
 * load.
 */
using System;

namespace VMT
{
    public partial class Site1 : System.Web.UI.MasterPage
    {
        private string m_VersionNumber = Properties.Settings.Default.VersionNumber;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            ltlVersionNumber.Text = m_VersionNumber;
        }
    }
}
