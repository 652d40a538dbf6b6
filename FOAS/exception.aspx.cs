/*
 * Shows an error page for the most recent server exception, read first from session state and
 * otherwise from application state, with each slot cleared on read so the error is shown once. The
 * page unwraps one level of inner exception and sorts the error by its message text into a reset
 * connection, a missing page or a general case. It then logs the exception and writes a title and
 * an HTML detail into two table cells.
 */
using System;
using FOAS.CodeLibrary;

namespace FOAS
{
	public class exception : System.Web.UI.Page
	{
		protected FOAS._controls.MetaHeader  FOASMetaHeader;
		protected System.Web.UI.HtmlControls.HtmlForm frmError;
		protected FOAS._controls.Header  FOASHeader;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdErrorTitle;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdErrorDetail;
		protected FOAS._controls.Footer  FOASFooter;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Expiry and no-store stop the browser from caching the page, so a refresh does not
			// show an old error.
			Response.Expires = -1;
			Response.Cache.SetNoStore();

			System.Exception exLastError;
			exLastError = (System.Exception)Session["ServerLastError"];
			Session["ServerLastError"] = null;
			if (exLastError == null)
			{
				// The lock makes the read and clear one step, so two requests cannot take the same
				// application-level error.
				Application.Lock();
				exLastError = (System.Exception)Application["ServerLastError"];
				Application["ServerLastError"] = null;
				Application.UnLock();
			}

			if (exLastError != null)
			{
				// Only one level is unwrapped: in a chain of three, the middle exception is shown.
				if (exLastError.InnerException != null)
					exLastError = exLastError.InnerException;

				string strTitle = "An exception occured while trying to process your request!";
				string strDetail = string.Empty;

				// Checks run in order, and the first matching message text decides the title and
				// detail.
				if (exLastError.Message.Contains(FOASCommon.REPEAT_COMMAND_STRING))
				{
					strDetail += "<br><b>The connection with the Application Server has been reset!</b>";
					strDetail += "<br>Click on any link to continue!";
				}
				else if (exLastError.Message.Contains(FOASCommon.DB_CONNECTION_ERROR_STRING))
				{
					strDetail += "<br><b>The connection with the SQL Server has been reset!</b>";
					strDetail += "<br>You must login again!";
				}
				else if (exLastError.Message.Contains("The file") && exLastError.Message.Contains("does not exist"))
				{
					strTitle = "Page Not Found!";
					strDetail += "<br><b>The page you requested is invalid or does not exist!</b>";
					strDetail += "<br><br>Please check the spelling and try again!";
				}
				else
				{
					// Only this branch shows exception data, and it HTML-encodes each value before
					// it goes into InnerHtml.
					strDetail += "<b>Date Time:</b> " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
					strDetail += "<br><br><b>Type:</b> " + Server.HtmlEncode(exLastError.GetType().ToString());
					strDetail += "<br><br><b>URL:</b> " + Server.HtmlEncode(Session["ErrReqURL"].ToString());
                    strDetail += "<br><br><b>Message:</b> " + Server.HtmlEncode(exLastError.Message);
					strDetail += "<br><br><b>Method:</b> " + Server.HtmlEncode(exLastError.TargetSite.ToString());
					strDetail += "<br><br><b>Exception Details:</b> " + Server.HtmlEncode(exLastError.ToString());
					strDetail += "<br><br><b>Stack:</b> " + Server.HtmlEncode(exLastError.StackTrace.ToString());
				}

				// The unwrapped exception is logged in every branch.
				ExceptionHandler.LogError(exLastError);

				// When neither store holds an error, this step is skipped and both cells keep
				// their markup content.
				tdErrorTitle.InnerHtml = strTitle;
				tdErrorDetail.InnerHtml = strDetail;
			}
		}
	}
}
