/*
 * Renders the page banner: a row of tab links, home links, a welcome strip with the user name, the
 * current date and a company logo sized to fit. Page_Load does all the work and picks one of two
 * layouts by bShowNavigationBar. When it is true, tabs and links are generated and image paths
 * start with "../"; when it is false, the text cells are emptied and paths have no prefix.
 * ActiveTab and bShowNavigationBar must be set before this control's Page_Load runs. The tab HTML
 * is left in MenuStrip, while the other parts are written straight into table cells.
 */
namespace FOAS._controls
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.IO;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using FOAS.CodeLibrary;

	/// <summary>
	///		Summary description for Header.
	/// </summary>
	public class Header : System.Web.UI.UserControl
	{
        /// <summary>
        /// Name of the tab drawn highlighted; it is compared with the tab names ignoring case.
        /// </summary>
        private string _ActiveTab = string.Empty;
        /// <summary>
        /// Defaults to true, so the full navigation layout is used unless a page turns it off.
        /// </summary>
        private bool _bShowNavigationBar = true;

        // controls
        protected HtmlTableCell tdFOABannerImage;
        protected HtmlTableCell tdHomeLinks;
        protected HtmlTableCell tdCompanyLogo;
        protected HtmlTableCell tdWelcomeStrip;
        protected HtmlTableCell tdDateTime;
        /// <summary>
        /// Receives the session date-time format when the session has one.
        /// </summary>
        protected HtmlInputHidden UserDTFormat;
        protected HtmlInputHidden hdnEnableCheckin;

        // variables
        protected string MenuStrip = string.Empty;

        #region page events
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (_bShowNavigationBar)
                {

                    // constants
                    ArrayList arrTabMenu = new ArrayList(10);
                    // Tab names and URLs are two parallel lists matched by index. For example,
                    // "Contractor" at position 3 links to ContractWorkers.aspx at position 3, so a
                    // new tab needs its URL added at the same position.
                    arrTabMenu.Add("Visitor"); arrTabMenu.Add("Employee"); arrTabMenu.Add("NonEmployee"); arrTabMenu.Add("Contractor"); arrTabMenu.Add("Material"); arrTabMenu.Add("Vehicle"); arrTabMenu.Add("Key"); arrTabMenu.Add("Call"); arrTabMenu.Add("Miscellaneous"); arrTabMenu.Add("Report");

                    // The capacity of 20 is only an initial size; both lists end up holding ten
                    // entries.
                    ArrayList arrURLMenu = new ArrayList(20);
                    arrURLMenu.Add(@"..\registers\Visitors.aspx"); arrURLMenu.Add(@"..\registers\Employees.aspx"); arrURLMenu.Add(@"..\registers\NonEmployees.aspx"); arrURLMenu.Add(@"..\registers\ContractWorkers.aspx"); arrURLMenu.Add(@"..\registers\Materials.aspx"); arrURLMenu.Add(@"..\registers\Vehicles.aspx"); arrURLMenu.Add(@"..\registers\Keys.aspx"); arrURLMenu.Add(@"..\registers\Calls.aspx"); arrURLMenu.Add(@"..\registers\Miscellaneous.aspx"); arrURLMenu.Add(@"..\reports\ReportsRedirect.aspx");

                    // variables
                    string sTabColor, sMenuHtml = string.Empty;

                    // build the navigation bar
                    for (int iCont = 0; iCont < arrTabMenu.Count; iCont++)
                    {
                        // The active tab gets the "blue" images and link class, and every other
                        // tab gets "white". With ActiveTab "visitor", the Visitor tab is blue
                        // because both sides are lower-cased.
                        sTabColor = arrTabMenu[iCont].ToString().ToLower() == _ActiveTab.ToLower() ? "blue" : "white";

                        // Each tab is one 99-wide cell holding a nested three-cell table: left cap
                        // image, middle cell with the link, and right cap image, all named from
                        // the chosen colour.
                        sMenuHtml += "<td width='99' valign='bottom'>";

                        sMenuHtml += "<table width='99' cellspacing='0' cellpadding='0'>";
                        sMenuHtml += "<tr>";
                        sMenuHtml += "<td width='10'><img src='../themes/foas.new/images/" + sTabColor + "_tab_l.gif' width='10' height='30'></td>";
                        sMenuHtml += "<td width='94' align='center' valign='middle' background='../themes/foas.new/images/" + sTabColor + "_tab_m.gif' class='" + sTabColor + "tablink'> <a id='lnkTabMenu" + arrTabMenu[iCont].ToString() + "' href='" + arrURLMenu[iCont].ToString() + "'> <span id='sp1' class='" + sTabColor + "tablink'>" + arrTabMenu[iCont].ToString() + "</span></a></td>";
                        sMenuHtml += "<td width='10'><img src='../themes/foas.new/images/" + sTabColor + "_tab_r.gif' width='10' height='30'></td>";
                        sMenuHtml += "</tr>";
                        sMenuHtml += "</table>";

                        sMenuHtml += "</td>";
                    }
                    MenuStrip = sMenuHtml;

                    // check app settings
                    hdnEnableCheckin.Value = FOASCommon.GetApplicationVarValue("system/Confirm_Checkouts");

                    // build the home links
                    tdHomeLinks.InnerHtml = "<a href='#'><span onclick=\"javascript:document.location.href='../default.aspx'\" class='homeLink'>Home</span></a>&nbsp;|&nbsp;";
                    tdHomeLinks.InnerHtml += "<a href='#'><span onclick=\"javascript:document.location.href='../admin/AdminRedirect.aspx'\" class='homeLink'>Admin</span></a>&nbsp;|&nbsp;";
                    tdHomeLinks.InnerHtml += "<a href='#'><span onclick=\"javascript:document.location.href='../admin/about.aspx'\" class='homeLink'>About</span></a>&nbsp;|&nbsp;";
                    tdHomeLinks.InnerHtml += "<a href='#'><span onclick=\"javascript:document.location.href='../signout.aspx'\" class='homeLink'>Logout</span></a>&nbsp;&nbsp;";

                    // build the welcome
                    string sName = string.Empty;

                    try
                    {
                        // The user name is read before the date format. If DTFormat is missing,
                        // its ToString throws into the empty catch; the name is still shown, and
                        // only UserDTFormat stays unset.
                        if (Session["UserName"] != null)
                        {
                            sName = Session["UserName"].ToString();
                        }
                        UserDTFormat.Value = Session["DTFormat"].ToString();
                    }
                    catch { }


                    // sName is empty when the session has no user name, which leaves just the
                    // label and an empty link.
                    tdWelcomeStrip.InnerHtml = "<span class='welcome'>&nbsp;Welcome:&nbsp;</span><a href='#' onclick='showUserProfile()'><span class='body' >" + sName + "</span></a>";
                    tdWelcomeStrip.Attributes.Add("style", "background-image:url(../themes/foas.new/images/pixel_01.gif)");

                    // The server's current date is rendered in long format on every load.
                    tdDateTime.InnerHtml = "<span class='welcome'>" + System.DateTime.Now.ToLongDateString() + "&nbsp;</a>";
                    tdDateTime.Attributes.Add("style", "background-image:url(../themes/foas.new/images/pixel_01.gif)");

                    tdFOABannerImage.InnerHtml = "<img src='../themes/foas.new/images/__foas_logo.gif' width='398' height='82'>";
                }
                else
                {
                    // With the bar hidden, the tab, link, welcome and date cells are cleared. The
                    // images use paths relative to the current folder instead of one level up.
                    MenuStrip = string.Empty;

                    // build the home links
                    tdHomeLinks.InnerHtml = string.Empty;

                    tdWelcomeStrip.InnerHtml = string.Empty;
                    tdWelcomeStrip.Attributes.Add("style", "background-image:url(themes/foas.new/images/pixel_01.gif)");

                    tdDateTime.InnerHtml = string.Empty;
                    tdDateTime.Attributes.Add("style", "background-image:url(themes/foas.new/images/pixel_01.gif)");

                    tdFOABannerImage.InnerHtml = "<img src='themes/foas.new/images/__foas_logo.gif' width='398' height='82'>";
                }

                // set the company logo based on company name
                string sImagePath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images, true) + FOASCommon.GetApplicationVarValue("system/companylogo");
                // If the logo file is not on disk, the logo cell is left unchanged. The file is
                // opened only to read its size.
                if (File.Exists(sImagePath))
                {
                    // reset the width and height if the images are larger than 60
                    Bitmap bmp = new Bitmap(sImagePath);
                    int intImgHeight = 0;
                    int intImgWidth = 0;
                    // Height and width are capped independently at 60 and 200, so the aspect ratio
                    // is not kept. A 300×50 logo is drawn at 200×50, and a 100×90 logo at 100×60.
                    if (bmp.Height > 60)
                    {
                        intImgHeight = 60;
                    }
                    else
                    {
                        intImgHeight = bmp.Height;
                    }

                    if (bmp.Width > 200)
                    {
                        intImgWidth = 200;
                    }
                    else
                    {
                        intImgWidth = bmp.Width;
                    }
                    bmp = null;

                    if (_bShowNavigationBar)
                    {
                        // The src is a relative URL into include/images, built separately from the
                        // disk path checked above; only its prefix differs between the two
                        // layouts.
                        tdCompanyLogo.InnerHtml = "<img src='../include/images/" + FOASCommon.GetApplicationVarValue("system/companylogo") + "' width='" + intImgWidth + "' height='" + intImgHeight + "'>&nbsp;";
                    }
                    else
                    {
                        tdCompanyLogo.InnerHtml = "<img src='include/images/" + FOASCommon.GetApplicationVarValue("system/companylogo") + "' width='" + intImgWidth + "' height='" + intImgHeight + "'>&nbsp;";
                    }
                }
            }
            catch(Exception exc)
            {
                throw exc;
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Set by the hosting page and read only inside Page_Load.
        /// </summary>
        public string ActiveTab
        {
            get { return _ActiveTab; }
            set { _ActiveTab = value; }
        }

        public bool bShowNavigationBar
        {
            get { return _bShowNavigationBar; }
            set { _bShowNavigationBar = value; }
        }
        #endregion

    }
}
