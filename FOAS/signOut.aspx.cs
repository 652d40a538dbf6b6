/*
 * Signs the user out on load and redirects to the default page, or shows the sign-out error in a
 * browser alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS
{
    public partial class signOut : basePage
    {
        //////////
        // Events
        //////////

        private void Page_Load(object sender, EventArgs e)
        {
            string ErrSignout = FOASCommon.SignOutUser();

            // Empty text from SignOutUser means success.
            if (ErrSignout == "")
            {
                Response.Redirect("~\\default.aspx");
            }
            else
            {
                Response.Write("<script>alert('" + ErrSignout + "');</script>");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Page_Load is attached here, before base.OnInit, so the handler is in place when the
            // Load event fires.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }
}
