/*
 * Diagnostic page that, on the btnGet click, writes every request server variable into the
 * response as a name = value line with both parts HTML-encoded; Page_Load does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;                  // For DataRow
using System.Data.SqlClient;        // For SqlParam

namespace FOAS
{
    public partial class Test : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnGet_Click(object sender, EventArgs e)
        {
            // List all the Server Variables
            NameValueCollection serverVariables = Request.ServerVariables;
            for (int index = 0; index < serverVariables.Count; index++)
            {
                // Each pair goes into its own small Verdana span after a line break, and is
                // written out ahead of the page's normal markup.
                Response.Write("<span style='font-family:Verdana; font-size:x-small;'> <BR> "
                    + Server.HtmlEncode(serverVariables.GetKey(index))
                    + " = "
                    + Server.HtmlEncode(serverVariables.Get(index))
                    + "</span>");
            }
        }

    }
}
