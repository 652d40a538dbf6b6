/*
 * Sends the user to the first admin shortcut, in sort order, for which GetUserAccess returns an
 * empty string. Response.Redirect ends the request, so later rows are not examined. A non-admin
 * whose first allowed shortcut caption contains "license" goes to Users.aspx?new=1 instead. If no
 * shortcut is allowed, the page simply renders.
 */
using System;
using System.Data;
using System.Web.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.admin
{
    public class AdminRedirect : basePage
    {
        const string SubTypeCode = "SCModule";
        const string ModuleName = "Admin Shortcuts";
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string strIsAdmin = "False"; 
            string strSql = "Select Caption, URL from Shortcuts where ModuleID=(Select ID From Subtypes where Code='SCModule' and Name ='Admin Shortcuts') order by sortno";
            DataTable dt = dataService.GetDataTable(strSql);


            // A missing session value leaves "False", so the user is treated as non-admin;
            // bool.Parse accepts only true/false text.
            if (Session["UserIsAdmin"] != null)
            {
                strIsAdmin = Session["UserIsAdmin"].ToString();
            }

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if(FOASCommon.GetUserAccess(dr["Caption"].ToString().ToLower(), "E") == "")
                    {
                        if ((bool.Parse(strIsAdmin) == false) && dr["Caption"].ToString().ToLower().Contains("license"))
                        {
                            Response.Redirect("Users.aspx?new=1");
                        }

                        Response.Redirect(dr["Url"].ToString().Trim());
                    }
                }
            } 
        }
    }
}
