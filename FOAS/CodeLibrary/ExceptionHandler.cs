/*
 * Appends a short text record of an exception to a daily-named log file under the application
 * root's Logs folder. The record holds the time, exception type, request URL, message and throwing
 * method. The file path is computed once, by the static constructor.
 */
using System;
using System.IO;
using System.Web;

namespace FOAS.CodeLibrary
{
	public static class ExceptionHandler
	{
		static string sLogFileNamePath;
		
		static ExceptionHandler()
		{
			// Date parts are not zero-padded, so 5 March 2021 gives 202135.log. The name is fixed
			// on first use of the class, and later entries keep going to that file.
			sLogFileNamePath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.AppRoot, true) + "Logs//"
				+ DateTime.Now.Year.ToString()
				+ DateTime.Now.Month.ToString()
				+ DateTime.Now.Day.ToString()
				+ ".log";
		}

        public static void LogError(Exception ex)
        {
            // Any failure, such as no current request or a null TargetSite, drops the entry
            // silently.
            try
            {
                String text = String.Empty;
                text += System.Environment.NewLine + "DateTime: " + System.DateTime.Now.ToString();
                text += System.Environment.NewLine + "Type: " + ex.GetType().ToString();
                text += System.Environment.NewLine + "URL: " + HttpContext.Current.Request.Url.ToString();
                text += System.Environment.NewLine + "Message: " + ex.Message;
                text += System.Environment.NewLine + "Method: " + ex.TargetSite.ToString();
                text += System.Environment.NewLine;

                // Write the string to a file.
                StreamWriter file = new StreamWriter(sLogFileNamePath, true);
                file.WriteLine(text);

                file.Flush();
                file.Close();
            }
            catch { }
        }

	}
}
