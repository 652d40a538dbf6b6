/*
 * Forwards the user to the first report shortcut, in sort order, whose caption plus " report"
 * passes GetUserAccess; a caption "Visitors" is checked as "visitors report". Because
 * Response.Redirect ends the request, the counter stays zero only when no shortcut qualifies, and
 * the user then goes to Visitors.aspx. Unlike the admin redirect, this page derives from Page
 * directly.
 */
using System;
using System.Data;
using System.Web.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.reports
{
    public class ReportsRedirect : System.Web.UI.Page
    {
        const string SubTypeCode = "SCModule";
        const string ModuleName = "Report Shortcuts";
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string strSql = "Select Caption, URL from Shortcuts where ModuleID=(Select ID From Subtypes where Code='SCModule' and Name ='Report Shortcuts') order by sortno";
            DataTable dt = dataService.GetDataTable(strSql);
            int RecCount = 0;

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (FOASCommon.GetUserAccess(dr["Caption"].ToString().ToLower() + " " + "report", "E") == "")
                    {
                        RecCount++;
                        Response.Redirect(dr["Url"].ToString().Trim());
                    }
                }
            }
            if (RecCount == 0)
            {
                Response.Redirect("Visitors.aspx");
            }
        }
    }
}
