using System;
using System.Web;
using System.Web.UI;

namespace FOAS.CodeLibrary
{
    /// <summary>
    /// Base page class from which all pages are 
    /// to be derived from
    /// </summary>
    public class basePage : System.Web.UI.Page
    {
        /// <summary>
        /// Construnctor for basePage
        /// </summary>
        public basePage()
        {
        }

        // Most of the pages show data in grid. If the user wants to sort the displayed records
        // using the column header, these two values store the sort column and the direction
        // (" ASC" or " DESC", with its leading space) in the page's view state from one PostBack
        // to the next, so each user's grid keeps its own order. The gridview *MUST* be sorted
        // using these two values whenever it is bound.
        protected string LastSortColumn
        {
            get { return (string)ViewState["LastSortColumn"]; }
            set { ViewState["LastSortColumn"] = value; }
        }

        protected string LastSortDirection
        {
            get { return (string)ViewState["LastSortDirection"]; }
            set { ViewState["LastSortDirection"] = value; }
        }


        /// <summary>
        /// Sends users back to the start page when their session has expired, and marks every
        /// response as not cacheable.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (this.Context.Session != null)
            {
                // A new session on a request that still carries an ASP.NET_SessionId cookie means
                // the earlier session timed out. A first visit has no such cookie and is not
                // redirected.
                if (Session.IsNewSession)
                {
                    string szCookieHeader = Request.Headers["Cookie"];
                    if (
                        null != szCookieHeader 
                        && szCookieHeader.IndexOf("ASP.NET_SessionId") >= 0)
                    {
                        // Redirect ends the response here, so the cache headers below are not set
                        // on this path.
                        Response.Redirect("~/default.aspx");
                    }
                }

                // Expiry in the past plus no-cache makes the browser refetch instead of showing
                // stale pages after logout or timeout.
                Response.Expires = -1;
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
                Response.Cache.SetExpires(System.DateTime.Now.AddDays(-100));
            }
        }
    }
}
