/*
 * Read-only admin page reporting whether each mail escalation feature is switched on. Once
 * FOASCommon.GetUserAccess clears the user for this module, the first request reads eight boolean
 * application settings and shows Yes or No for each in its own table cell. It then fills six more
 * cells with names looked up in subtypes by fixed codes.
 */
using System;
using FOAS.CodeLibrary;

namespace FOAS.admin
{
    public partial class MailEscalations : basePage
    {
        /// <summary>
        /// Passed with "E" to FOASCommon.GetUserAccess to identify this page's module.
        /// </summary>
        const string MODULE_NAME = "Mail Escalation Status";
        // Check for the Security Access
        protected string AccessMessage = string.Empty;     

        protected void Page_Load(object sender, EventArgs e)
        {
            // Check the User Credentials
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            // Check for the User Access
            if (AccessMessage != "")
            {
                // Hides the page body and shows the reason through the AccessError control,
                // skipping all reads.
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            try
            {
                // Values are set only on the first request, not on postbacks.
                if (!IsPostBack)
                {
                    // bool.Parse throws FormatException unless the setting is True or False; the
                    // catch below then shows that message, and every cell after the failing one
                    // stays unfilled.
                    bool enable_mail_escalations = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Materials/enable_mail_escalations"));

                    if (enable_mail_escalations == true)
                    {
                        tdMEStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdMEStatus.InnerHtml = "No";
                    }

                    // The call escalation flag comes from the Reg_Calls settings, while all the
                    // others come from Reg_Materials.
                    bool enable_call_escalations = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Calls/enable_call_escalations"));

                    if (enable_call_escalations == true)
                    {
                        tdCEStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdCEStatus.InnerHtml = "No";
                    }

                    bool enable_daily_escalations_in = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Materials/enable_daily_escalations_in"));

                    if (enable_daily_escalations_in == true)
                    {
                        tdDEInStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdDEInStatus.InnerHtml = "No";
                    }

                    bool enable_weekly_escalations_in = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Materials/enable_weekly_escalations_in"));

                    if (enable_weekly_escalations_in == true)
                    {
                        tdWEInStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdWEInStatus.InnerHtml = "No";
                    }

                    bool enable_monthly_escalations_in = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Materials/enable_monthly_escalations_in"));

                    if (enable_monthly_escalations_in == true)
                    {
                        tdMEInStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdMEInStatus.InnerHtml = "No";
                    }

                    bool enable_daily_escalations_out = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Materials/enable_daily_escalations_out"));

                    if (enable_daily_escalations_out == true)
                    {
                        tdDEOutStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdDEOutStatus.InnerHtml = "No";
                    }

                    bool enable_weekly_escalations_out = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Materials/enable_weekly_escalations_out"));

                    if (enable_weekly_escalations_out == true)
                    {
                        tdWEOutStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdWEOutStatus.InnerHtml = "No";
                    }

                    bool enable_monthly_escalations_out = bool.Parse(FOASCommon.GetApplicationVarValue("Reg_Materials/enable_monthly_escalations_out"));

                    if (enable_monthly_escalations_out == true)
                    {
                        tdMEOutStatus.InnerHtml = "Yes";
                    }
                    else
                    {
                        tdMEOutStatus.InnerHtml = "No";
                    }

                    // Each fixed code reads one subtypes Name into the cell whose ID carries the
                    // same In or Out and the same D, W or M letters as the code.
                    tdDEInLS.InnerText = dataService.GetScalar("select  Name from subtypes where Code='MEM_In_Dy'");

                    tdWEInLS.InnerText = dataService.GetScalar("select  Name from subtypes where Code='MEM_In_Wy'");

                    tdMEInLS.InnerText = dataService.GetScalar("select  Name from subtypes where Code='MEM_In_My'");

                    tdDEOutLS.InnerText = dataService.GetScalar("select  Name from subtypes where Code='MEM_Out_Dy'");

                    tdWEOutLS.InnerText = dataService.GetScalar("select  Name from subtypes where Code='MEM_Out_Wy'");

                    tdMEOutLS.InnerText = dataService.GetScalar("select  Name from subtypes where Code='MEM_Out_My'");
                }
            }
            catch (Exception ex)
            {
                // Any failure in the reads, including a bad boolean setting, is shown through the
                // AccessError control while the page body stays visible.
                FOASAccessError.ErrorMessage = ex.Message;
            }
        }
    }
}
