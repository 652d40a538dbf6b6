using System;
using System.Web;
using System.Web.SessionState;
using FOAS.CodeLibrary;

namespace FOAS
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(Object sender, EventArgs e)
        {
            FOASCommon.FOAS_AppStart();
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
        }

        protected void Application_End(Object sender, EventArgs e)
        {
        }

        protected void Application_OnError(object sender, EventArgs e)
        {
            // handle errors here by redirecting to another page 
            if (Server.GetLastError() != null)
            {
                // Each user's error is kept in his own session; only an error met before the
                // session is known (a missing page) goes through the application.
                if (Context.Session != null)
                {
                    Context.Session["ServerLastError"] = Server.GetLastError();
                    Context.Session["ErrReqURL"] = Request.Url;
                }
                else
                    Application["ServerLastError"] = Server.GetLastError();
                Server.ClearError();
                Response.Redirect("~/exception.aspx");
            }
            else
                Response.Redirect("~/signout.aspx");
        }

    }
}
