/*
 * Builds the HTML rows of a shortcut menu for one module. Page_Load reads the caption and URL of
 * each shortcut whose module is the subtype with code SCModule and name ModuleName, in sortno
 * order. It joins one two-cell table row per record into shtMenuStrip. ModuleName has to be set
 * before Page_Load runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using FOAS.CodeLibrary;

namespace FOAS._controls
{
    public class Shortcut : System.Web.UI.UserControl
    {
        private const string SubTypeCode = "SCModule";

        public string _ModuleName;

        public string ModuleName
        {
            get { return _ModuleName; }
            set { _ModuleName = value; }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            string _menu_string = string.Empty;
            string _theme = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Theme);

                // Doubling each apostrophe keeps a name such as Smith's inside the quoted literal
                // as Smith''s. A null ModuleName is compared as an empty name.
                string sqlquery = "Select Caption, URL from Shortcuts where ModuleID=(Select ID From Subtypes where Code='" + SubTypeCode + "' and Name ='" + (_ModuleName ?? string.Empty).Replace("'", "''") + "') order by sortno";
                DataTable dt = dataService.GetDataTable(sqlquery);
                // With no matching rows the loop is skipped and shtMenuStrip is set to the empty
                // string.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row highlights itself on mouse over and puts a theme arrow image
                        // before a link.
                        _menu_string += "<tr onmouseover=\"this.bgColor='#E7EFFF'\" onmouseout=\"this.bgColor='#FFFFFF'\" bgColor='#FFFFFF' >";

                        _menu_string += "<td width='25' align='center' valign='middle' style='border-bottom:1px solid #EBEBEB;'>";
                        _menu_string += "<img border='0' src='" + _theme + "images/arrow.gif' width='8' height='5'/>";
                        _menu_string += "</td>";

                        _menu_string += "<td width='133' height='20' align='left' valign='middle' class='body' style='border-bottom:1px solid #EBEBEB;'>";
                        // URL and Caption are written into the markup exactly as stored.
                        _menu_string += "<a href='" + dr["URL"].ToString() + "'>";
                        _menu_string += "<span id='spUA' class='body'>" + dr["Caption"].ToString() + "</span>";
                        _menu_string += "</a>";
                        _menu_string += "</td>";

                        _menu_string += "</tr>";
                    }

                }
                shtMenuStrip = _menu_string;
        }

       
        protected string shtMenuStrip;
    }
}
