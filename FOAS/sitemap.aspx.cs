/*
 * Serves the site map page; Page_Load does nothing, so its content comes from the markup and menu
 * controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace FOAS
{
    public partial class SiteMap : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }

       
    }
}
