/*
 * On the first request, reads the SubTypes rows whose Code starts with LIC_KEY and keeps three of
 * them by code. It decrypts those three values and builds a date from one of them. It then writes
 * the application version and build into spanVersionNumber. Decryption and date errors are
 * swallowed, so the version line is still written.
 */
using System;
using System.Data;
using FOAS.CodeLibrary;

namespace FOAS.admin
{
    public partial class about : basePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string ValidDays = string.Empty;
                string NoOfDaysRemaining = string.Empty;
                string LASTVALIDATIONDONINDAYS = string.Empty;
                string LASTVALIDATIONDONEONDATE = string.Empty;
                string sqlSelect = string.Empty;
                // Rows are ordered by Code, and a repeated code overwrites the earlier value.
                sqlSelect = "Select Code, Name From SubTypes Where Code Like 'LIC_KEY%' Order By Code";
                DataTable dsCon = dataService.GetDataTable(sqlSelect);
                if (dsCon.Rows.Count > 0)
                {
                    foreach (DataRow objDataRow in dsCon.Rows)
                    {
                        string MyTemp1 = objDataRow[0].ToString();
                        string MyTemp2 = objDataRow[1].ToString();
                        // Codes are compared in lower case; any code other than these three is
                        // ignored.
                        switch (MyTemp1.ToLower())
                        {
                            case "lic_key1":
                                NoOfDaysRemaining = MyTemp2;
                                break;
                            case "lic_key3":
                                ValidDays = MyTemp2;
                                break;
                            case "lic_key4":
                                LASTVALIDATIONDONEONDATE = MyTemp2;
                                break;
                        }
                    }
                }

                try
                {
                    // The empty catch below ignores any decryption, split or parse failure, and
                    // the page continues.
                    NoOfDaysRemaining = CogentCrypt.CogentCrypt.DecryptText(NoOfDaysRemaining);
                    ValidDays = CogentCrypt.CogentCrypt.DecryptText(ValidDays);
                    LASTVALIDATIONDONEONDATE = CogentCrypt.CogentCrypt.DecryptText(LASTVALIDATIONDONEONDATE);
                    // " Breaking the Encrypted Date as per DD/MM/YYYY
                    string[] strsplit = new string[3];
                    strsplit = LASTVALIDATIONDONEONDATE.Split('/');
                    // The three '/'-separated parts are read as day, month and year, so
                    // strsplit[2] is the year; fewer than three parts throws
                    // IndexOutOfRangeException, which the catch swallows.
                    DateTime fdt = new DateTime(Convert.ToInt32(strsplit[2]), Convert.ToInt32(strsplit[1]), Convert.ToInt32(strsplit[0]));
                    fdt = fdt.AddDays(Convert.ToDouble(ValidDays));
                }
                catch
                {
                }

                // Version and build numbers come from FOASCommon constants, joined with HTML
                // non-breaking spaces and followed by a line break.
                spanVersionNumber.InnerHtml = "Version " + FOASCommon.APP_VERSION_NO_STRING + "&nbsp;(" + FOASCommon.APP_BUILD_NO_STRING + ")&nbsp;<br/>" + LASTVALIDATIONDONINDAYS;
            }
        }
    }
}
