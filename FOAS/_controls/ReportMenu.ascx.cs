/*
 * Builds the HTML rows of the report shortcut menu. Page_Load reads the shortcuts of the report
 * shortcut module ordered by sortno and keeps only those the user has "E" access to. It appends
 * one table row per kept shortcut into adMenuStrip. The row whose caption equals ActiveTab is
 * highlighted and has no link, while the others link to their URL and highlight on hover. If no
 * row is kept, tblReport is hidden. ActiveTab is read during load, so it must be set beforehand.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FOAS.CodeLibrary;


namespace FOAS._controls
{
    public class ReportMenu : System.Web.UI.UserControl
    {

        private const string SubTypeCode = "SCModule";
        private const string ModuleName = "Report Shortcuts";
        private string _ActiveTab = String.Empty;
        protected HtmlTable tblReport;

        public string ActiveTab
        {
            get { return _ActiveTab; }
            // Stored in lower case; assigning null throws on ToLower.
            set { _ActiveTab = value.ToLower(); }
        }

        protected string adMenuStrip = String.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            string strHTML = string.Empty;
            string Theme = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Theme);
            string sql = "Select Caption, URL from Shortcuts where ModuleID=(Select ID From Subtypes where Code='SCModule' and Name ='Report Shortcuts') order by sortno";
            DataTable objDT = dataService.GetDataTable(sql);
            if (objDT.Rows.Count > 0)
            {
                foreach (DataRow objDR in objDT.Rows)
                {
                    // Access is granted when GetUserAccess returns an empty string; the feature
                    // name is the lower-cased caption plus " report", e.g. caption "Stock" is
                    // checked as "stock report".
                    if (FOASCommon.GetUserAccess(objDR["Caption"].ToString().ToLower()+ " report", "E") == "")
                    {
                        // Both sides are lower-cased, so the active row is matched regardless of
                        // the caption's case.
                        if (objDR["Caption"].ToString().ToLower() == _ActiveTab.ToLower())
                        {
                            strHTML += "<tr bgColor='#E7EFFF' >";
                            strHTML += "<td width='25' align='center' valign='middle' style='border-bottom:1px solid #EBEBEB;'><img src='" + Theme + "images/arrow.gif' width='8' height='5'></td>";
                            strHTML += "<td width='133'height='20' align='left' valign='middle' class='welcome' style='border-bottom:1px solid #EBEBEB;'>" + objDR["Caption"].ToString() + "</td>";
                            strHTML += "</tr>";
                        }
                        else
                        {
                            strHTML += "<tr onmouseover=\"this.bgColor='#E7EFFF'\" onmouseout=\"this.bgColor='#FFFFFF'\" bgColor='#FFFFFF' >";
                            strHTML += "<td width='25' align='center' valign='middle' style='border-bottom:1px solid #EBEBEB;'><img src='" + Theme + "images/arrow.gif' width='10' height='5'></td>";
                            strHTML += "<td width='133' height='20' align='left' valign='middle' class='body' style='border-bottom:1px solid #EBEBEB;'><a href='" + objDR["URL"].ToString() + "'><span class='body' >" + objDR["Caption"].ToString() + "</span></a></td>";
                            strHTML += "</tr>";
                        }

                    }
                  }
            }
            adMenuStrip = strHTML;
            // The table is hidden both when the module has no shortcuts and when the user can open
            // none of them.
            if (strHTML == "")
            {
                tblReport.Visible = false;

            }
         }
    }
}
