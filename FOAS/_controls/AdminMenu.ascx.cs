/*
 * Builds the admin shortcut menu as an HTML string of table rows from the Shortcuts table,
 * filtered per user. Page_Load reads the admin flag from session and checks each caption against
 * FOASCommon.GetUserAccess. It then renders either a highlighted row for the active tab or a
 * linked row. The result goes into adMenuStrip, and the admin table is hidden when no row
 * survives.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;


namespace FOAS._controls
{
    public partial class AdminMenu : System.Web.UI.UserControl
    {
        private const string SubTypeCode = "SCModule";
        private const string ModuleName = "Admin Shortcuts";
        protected string adMenuStrip = string.Empty;
        private string _ActiveTab = string.Empty;
        public string ActiveTab
        {
            get { return _ActiveTab; }
            // The tab name is stored in lower case so it matches the lower-cased captions in
            // Page_Load.
            set { _ActiveTab = value.ToLower(); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            string strMenuHtml = string.Empty;
            // Defaults to non-admin when the session holds no flag.
            string isAdmin = "0";
            
            string ThemePath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Theme);
            // Rows come back in sortno order, which sets the order of the menu entries.
            string strSql = "Select Caption, URL from Shortcuts where ModuleID=(Select ID From Subtypes where Code='SCModule' and Name ='Admin Shortcuts') order by sortno";
            DataTable dt = dataService.GetDataTable(strSql);
            if (Session["UserIsAdmin"]!=null)
            {
                // A stored bool turns into "True" here, which is the only value treated as admin
                // below.
                isAdmin=Session["UserIsAdmin"].ToString();
            }
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // An empty string from GetUserAccess for edit ("E") access on the lower-cased
                    // caption means the user may see this entry.
                    bool bHasAccess = (FOASCommon.GetUserAccess(dr["Caption"].ToString().ToLower(), "E") == "");
                    if (bHasAccess == true)
                    {
                        // Captions containing "license" are shown only to admins; for example, a
                        // non-admin with access to "License Manager" still gets no row.
                        if ((isAdmin == "True") || (!dr["Caption"].ToString().ToLower().Contains("license")))
                        { 
                        // The active entry is drawn highlighted with no link, so the current page
                        // is not linked to itself.
                        if (dr["Caption"].ToString().ToLower() == _ActiveTab.ToLower())
                        {
                            strMenuHtml += "<tr bgColor='#E7EFFF' >";
                            strMenuHtml += "<td width='25' align='center' valign='middle' style='border-bottom:1px solid #EBEBEB;'><img src='" + ThemePath + "images/arrow.gif' width='8' height='5'></td>";
                            strMenuHtml += "<td width='133'height='20' align='left' valign='middle' class='welcome' style='border-bottom:1px solid #EBEBEB;'>" + dr["Caption"].ToString() + "</td>";
                            strMenuHtml += "</tr>";
                        }
                        else
                        {
                            // Other entries get a hover highlight and a link to the row's URL.
                            strMenuHtml += "<tr onmouseover=\"this.bgColor='#E7EFFF'\" onmouseout=\"this.bgColor='#FFFFFF'\" bgColor='#FFFFFF' >";
                            strMenuHtml += "<td width='25' align='center' valign='middle' style='border-bottom:1px solid #EBEBEB;'><img src='" + ThemePath + "images/arrow.gif' width='10' height='5'></td>";
                            strMenuHtml += "<td width='133' height='20' align='left' valign='middle' class='body' style='border-bottom:1px solid #EBEBEB;'><a href='" + dr["URL"].ToString() + "'><span class='body' >" + dr["Caption"].ToString() + "</span></a></td>";
                            strMenuHtml += "</tr>";
                        }
                        }
                    }
                }

            }
            adMenuStrip = strMenuHtml;
            // If every row was filtered out, the whole admin table is hidden rather than shown
            // empty.
            if (strMenuHtml.Trim() == "")
            {
                tblAdmin.Visible = false;
            }
        }
    }
}
