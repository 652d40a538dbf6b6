/*
 * Saves one uploaded file into the signature image folder under the name given in the "FileName"
 * query string. It answers with plain text: "OK_UPLOAD_SUCCESSFULL" on success, otherwise a
 * message. The name is resolved against the folder from GetPathInfo and is refused if the result
 * falls outside that folder or its extension is in ServerExecutableExtensions. Empty uploads are
 * refused too, and any exception's message is written as the response.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using FOAS.CodeLibrary;

namespace FOAS.registers
{
	/// <summary>
	/// Summary description for UploadSignatureFile.
	/// </summary>
	public class UploadSignatureFile : basePage
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
		    string sFileName = string.Empty;
		    string sServerLiveFolder = string.Empty;
			string sURL = string.Empty;
	        try
			{
                if (Request.QueryString["FileName"] == null)
                {
                    sURL = "File could not be saved! FileName not found in query string!";
                }
                else 
                {
                    sFileName = Request.QueryString["FileName"].ToString();

                    sServerLiveFolder = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_Signature, true);

                    if (Request.Files[0] != null)
                    {
                        HttpPostedFile MyFile;
                        MyFile = Request.Files[0];
                        // An empty folder setting falls back to the current directory. The
                        // trailing separator makes the prefix test exact, so a base of C:\sig\
                        // does not accept C:\sig2\a.png.
                        string sBaseFolder = Path.GetFullPath(sServerLiveFolder.Length == 0 ? "." : sServerLiveFolder);
                        if (!sBaseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        {
                            sBaseFolder += Path.DirectorySeparatorChar;
                        }
                        string sTargetPath = Path.GetFullPath(sServerLiveFolder + sFileName);

                        // The length test also refuses a name that resolves to the folder itself.
                        if (!sTargetPath.StartsWith(sBaseFolder, StringComparison.OrdinalIgnoreCase) || sTargetPath.Length <= sBaseFolder.Length)
                        {
                            sURL = "File could not be saved! Invalid file name!";
                        }
                        else if (IsServerExecutable(sTargetPath))
                        {
                            sURL = "File could not be saved! Invalid file type!";
                        }
                        else if(MyFile.ContentLength>0) 
                        {
                            MyFile.SaveAs(sTargetPath);
				            sURL = "OK_UPLOAD_SUCCESSFULL";
                        }
                        else 
                        {
                            sURL = "File could not be saved! File is empty!";
                        }
                        MyFile = null;
                    }
                    else 
                    {
                        sURL="File could not be saved! No file found!";
                    }
                }
			}
			catch(Exception x)
			{
				sURL=x.Message;
			}

			Response.Write(sURL);
		}

		private static readonly string[] ServerExecutableExtensions = { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".master", ".config", ".cs", ".vb", ".cshtml", ".vbhtml", ".svc", ".rem", ".soap", ".asa", ".cer", ".cdx", ".shtml", ".shtm", ".stm", ".php", ".exe", ".dll", ".bat", ".cmd", ".ps1" };

		private static bool IsServerExecutable(string sPath)
		{
			// Trailing dots and spaces are trimmed first, so "sign.aspx. " still yields ".aspx",
			// and the comparison ignores case.
			string sExt = Path.GetExtension(sPath.TrimEnd('.', ' '));
			foreach (string sBad in ServerExecutableExtensions)
			{
				if (string.Equals(sExt, sBad, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
	}
}
