/*
 * Builds the footer's table rows as an HTML string on page load, choosing image paths by whether
 * the parent's FOASHeader shows its navigation bar. Only in the navigation-bar case does it append
 * a licence row from GetLicenseInfo. That method reads LIC_KEY codes from the SubTypes table
 * through dataService and decrypts them with CogentCrypt. For a demo licence it turns a start date
 * and a day count into an expiry date, and any failure there is logged and leaves the row out.
 */
using CogentCrypt;
using FOAS.CodeLibrary;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Web.UI.HtmlControls;

namespace FOAS._controls
{
    public class Footer : System.Web.UI.UserControl
    {
        /// <summary>
        /// Held per control instance, so each request builds its own markup. If no FOASHeader is
        /// found, the footer stays empty.
        /// </summary>
        protected string TdValues = String.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The header is found by ID among the parent's controls, so the footer fills only when
            // it sits beside a control named FOASHeader; a control with that ID of another type
            // makes the cast throw.
            Header objFOASHeader = (Header)Parent.FindControl("FOASHeader");
            if (objFOASHeader != null)
            {
                // Here image paths go one folder up (../themes/...); the else branch repeats the
                // markup with paths from the current folder (themes/...) and adds no licence row.
                if (objFOASHeader.bShowNavigationBar)
                {
                    TdValues = "<tr><td width='40%' height='54' align='right' valign='top'";
                    TdValues += " background='../themes/foas.new/images/pixel_03.gif'><a href='http://www.vendor.example' >";
                    TdValues += "<img border='0' width='115' height='52' alt='Valrotia Logo' src='../themes/foas.new/images/__valrotia_footer.gif' /></a></td>";
                    TdValues += "<td width='5%' align='center' valign='top' background='../themes/foas.new/images/pixel_03.gif'>";
                    TdValues += "<img src='../themes/foas.new/images/footer_bar.gif' width='8' height='52'></td>";
                    TdValues += "<td width='55%' align='left' valign='middle' background='../themes/foas.new/images/pixel_03.gif'";
                    TdValues += " class='bluetablink'>Front Office Automation System MSA. Copy Rights © 2007. All Rights Reserved.<br>";
                    TdValues += " Valrotia Innovations Pvt. Ltd.</td></tr>";
                    TdValues += GetLicenseInfo();

                }
                else
                {
                    TdValues = "<tr><td width='40%' height='54' align='right' valign='top'";
                    TdValues += " background='themes/foas.new/images/pixel_03.gif'><a href='http://www.vendor.example' >";
                    TdValues += "<img border='0' width='115' height='52' alt='Valrotia Logo' src='themes/foas.new/images/__valrotia_footer.gif' /></a></td>";
                    TdValues += "<td width='5%' align='center' valign='top' background='themes/foas.new/images/pixel_03.gif'>";
                    TdValues += "<img src='themes/foas.new/images/footer_bar.gif' width='8' height='52'></td>";
                    TdValues += "<td width='55%' align='left' valign='middle' background='themes/foas.new/images/pixel_03.gif'";
                    TdValues += " class='bluetablink'>Front Office Automation System MSA. Copy Rights © 2007. All Rights Reserved.<br>";
                    TdValues += " Valrotia Innovations Pvt. Ltd.</td></tr>";
                }
            }
        }

        private string GetLicenseInfo()
        {
            string sLicenceInfo = string.Empty, sID1 = string.Empty, sID2 = string.Empty, sID4 = string.Empty;
            // Codes are matched after lower-casing; since rows come ordered by Code, a repeated
            // code lets its last row win, other codes are ignored, and the LIC_KEY3 value is kept
            // in sID2.
            DataTable dt = dataService.GetDataTable("Select Code, Name From SubTypes Where Code Like 'LIC_KEY%' Order By Code");
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    switch (dr[0].ToString().ToLower())
                    {
                        case "lic_key1":
                            sID1 = dr[1].ToString();
                            break;
                        case "lic_key3":
                            sID2 = dr[1].ToString();
                            break;
                        case "lic_key4":
                            sID4 = dr[1].ToString();
                            break;
                        default:
                            break;
                    }
                }
                try
                {
                    // Only a first key that decrypts to demo, in any letter case, yields a row;
                    // any other value returns the empty string. Decryption, the date split, the
                    // number parse and the AppVersion lookup all run inside this try, so a failure
                    // in any of them is logged and the licence row is dropped.
                    sID1 = CogentCrypt.CogentCrypt.DecryptText(sID1);
                    if (sID1.ToLower() == "demo")
                    {
                        sID2 = CogentCrypt.CogentCrypt.DecryptText(sID2);
                        sID4 = CogentCrypt.CogentCrypt.DecryptText(sID4);
                        // sID4 decrypts to day/month/year: part 0 is the day, 1 the month, 2 the
                        // year. sID2 is a day count that includes the start day, so a count of 30
                        // adds 29 days.
                        string[] sSplitDate = sID4.Split('/');
                        DateTime dtTestedOn =
                            new DateTime(Convert.ToInt32(sSplitDate[2]),
                                Convert.ToInt32(sSplitDate[1]), Convert.ToInt32(sSplitDate[0]));
                        dtTestedOn = dtTestedOn.AddDays(Convert.ToDouble(Int32.Parse(sID2) - 1));
                        // The full month name comes from the current culture. The date is built
                        // before the AppVersion check, so a malformed date drops the row in both
                        // branches even though only the evaluation message shows it.
                        sID4 = dtTestedOn.ToString("dd/MMMM/yyyy");
                        string sAppVersion = ConfigurationManager.AppSettings["AppVersion"].ToString();
                        if (sAppVersion != "OLD")
                        {
                            sLicenceInfo = "<tr><td align='center' colspan=3 class='body' style='Color:Red;'>";
                            sLicenceInfo += " &nbsp;&nbsp;This is an evaluation version of FOAS MSA "
                                                + FOASCommon.APP_VERSION_NO_STRING;
                            sLicenceInfo += ".&nbsp;&nbsp;&nbsp;Evaluation period expires on " + sID4
                                                + "&nbsp;&nbsp;";
                            sLicenceInfo += "</td></tr>";
                        }
                        else
                        {
                            sLicenceInfo = "<tr><td align='center' colspan=3 class='body' style='Color:Red;'>";
                            sLicenceInfo += "&nbsp;&nbsp;This is an online demo version of FOAS MSA "
                                                + FOASCommon.APP_VERSION_NO_STRING;
                            sLicenceInfo += "</td></tr>";
                        }
                    }
                    return sLicenceInfo;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.LogError(new Exception("FOASFooter.GetLicenseInfo() " + ex.Message));
                    return string.Empty;
                }
            }
            else
                return string.Empty;
        }
    }
}
