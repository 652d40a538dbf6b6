/*
 * Authenticates a user from the login form and then sends them on through forms authentication.
 * Page_Load prepares the form and fills in the login ID from the foas_uid cookie, which a
 * successful AttemptLogin writes. btnLogin_Click calls AttemptLogin, which returns an empty string
 * on success and error text otherwise. AttemptLogin runs its steps in order: password encryption,
 * credential check, licence check, then cookie, session start, mail escalation and redirect. A
 * failure at any step stops the steps after it.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Web.Security;
using FOAS.CodeLibrary;




namespace FOAS
{
    /// <summary>
    /// Summary description for Login.
    /// </summary>
    public class Login : CodeLibrary.basePage
    {



        protected _controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnAppVersion;
        protected _controls.Header FOASHeader;
        protected System.Web.UI.WebControls.Label lblMsg;
        protected System.Web.UI.WebControls.TextBox txtLoginID;
        protected System.Web.UI.WebControls.TextBox txtPwd;
        protected System.Web.UI.WebControls.Button btnLogin;
        protected System.Web.UI.WebControls.Button btnReset;

        protected System.Web.UI.WebControls.LinkButton lnkRegister;
        protected _controls.Footer FOASFooter;


        #region Handlers
        protected void Page_Load(object sender, System.EventArgs e)
        {
            txtLoginID.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");

            // Put user code to initialize the page here
            if (!IsPostBack)
            {

                // A bad connection setting only disables the login button; the cookie prefill
                // below still runs.
                if (!FOASCommon.IsWebConfigFileValid())
                {
                    lblMsg.Text = "DB Connection setting is not properly configured in Web.Config!";
                    btnLogin.Enabled = false;
                }
                try
                {
                    // AttemptLogin writes this cookie after a successful login and it lasts six
                    // months, so a returning user gets their ID filled in and the cursor in the
                    // password box. Any error while reading it is swallowed and leaves an empty
                    // form.
                    if (Request.Cookies["foas_uid"] != null)
                    {
                        txtLoginID.Text = Request.Cookies["foas_uid"].Value;
                        txtPwd.Focus();
                    }
                    else
                    {
                        txtLoginID.Focus();
                    }
                }
                catch { }
            }
            // This runs on postbacks too. When the setting is OLD, the register link is hidden and
            // the value is copied into the hidden field.
            string ver = ConfigurationManager.AppSettings["AppVersion"].ToString();
            if (ver == "OLD")
            {
                lnkRegister.Visible = false;
                hdnAppVersion.Value = ver;
            }
        }


        #endregion

        #region User Defined Functions
        /// <summary>
        /// Returns an empty string once the user is logged in and redirected. Otherwise it returns
        /// the first failure: the encryption exception message, LoginUser's result, a licence
        /// violation message with VerifyLicense's text, or an exception message.
        /// </summary>
        private string AttemptLogin()
        {
            string sPwd = string.Empty;
            try
            {
                sPwd = UtilService.EncryptText(txtPwd.Text);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            string sResult = FOASCommon.LoginUser(txtLoginID.Text.Trim(), sPwd);
            if (sResult.Length == 0)
            {
                try
                {
                    string sResult1 = FOASCommon.VerifyLicense();
                    if (sResult1.Length == 0)
                    {
                        // The cookie, session and escalation steps run only after both the
                        // credential check and the licence check return empty text.
                        HttpCookie myCookie = new HttpCookie("foas_uid");
                        myCookie.Value = txtLoginID.Text;
                        myCookie.Expires = System.DateTime.Now.AddMonths(6);
                        Response.Cookies.Add(myCookie);
                        FOASCommon.FOAS_SessionStart();

                        // A failure in mail escalation is logged and does not block the login.
                        try
                        {
                            MailEscalations objMail = new MailEscalations();
                            objMail.MailEscalate();
                            objMail = null;
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.LogError(ex);
                        }
                        FormsAuthentication.RedirectFromLoginPage(txtLoginID.Text.Trim(), false);
                        return string.Empty;
                    }
                    else
                    {
                        return ("License violation!<br/>" + sResult1);
                    }
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            else
            {
                return sResult;
            }
        }

        #endregion


        protected void btnLogin_Click(object sender, System.EventArgs e)
        {
            string sResult = string.Empty;

            sResult = AttemptLogin();
            if (sResult.Length > 0)
            {
                // A result containing the repeat marker gets exactly one more attempt. The second
                // result is shown as it is, without the connection-error translation below.
                if (sResult.Contains(FOASCommon.REPEAT_COMMAND_STRING))
                {
                    sResult = AttemptLogin();
                    if (sResult.Length > 0)
                    {
                        lblMsg.Text = sResult;
                    }
                    return;
                }
                else
                {
                    // A connection failure, recognised by its marker text or by
                    // IsDBConnectionException, is replaced with a fixed message; any other text is
                    // shown unchanged.
                    if (sResult.Contains(FOASCommon.DB_CONNECTION_ERROR_STRING) ||
                        FOASCommon.IsDBConnectionException(sResult))
                    {
                        lblMsg.Text = "Cannot connect to SQL Server! Check whether SQL Server is started and running!";
                        return;
                    }
                    lblMsg.Text = sResult;
                }
            }
            return;
        }

        protected void lnkRegister_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Register.aspx");
        }
        protected void btnReset_Click(object sender, System.EventArgs e)
        {
            // Redirecting instead of clearing the fields makes the next load a fresh request, so
            // Page_Load runs its first-visit branch and refills the ID from the cookie.
            Response.Redirect("Login.aspx");
        }


    }
}
