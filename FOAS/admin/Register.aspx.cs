/*
 * Lets an administrator mail a request for a license key and register a new key. On every request
 * Page_Load reads the four stored license fields from the SubTypes rows LIC_KEY1 to LIC_KEY4,
 * joins them with '|' and encrypts the result into hdnExistingKey. On the first load it also keeps
 * the referring URL for the Back buttons. The submit button runs SendMail, which mails the contact
 * details, the encrypted server ID and the existing key to recipients stored in SubTypes. The
 * register button decrypts the typed key, checks its four fields, and UpdateLicenseDate writes
 * them back into the same four rows that Page_Load reads.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using FOAS.CodeLibrary;
using CogentCrypt;
using LicenseGenerator;


namespace FOAS.admin
{
    public partial class Register : FOAS.CodeLibrary.basePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            #region event

            // Each box gets a browser keypress handler, and a false return from the named script
            // function stops the key from being typed.
            txtName.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtEMailID.Attributes.Add("onkeypress", "return isEmailID(event);");
            txtPhone.Attributes.Add("onkeypress", "return isPhone(event);");
            txtCompany.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");

            #endregion

            string stVal = "";
            string stVal1 = "";
            string stVal2 = "";
            string stVal3 = "";
            string stExistingKey = string.Empty;

            // The referrer is captured only on the first request, because on a postback the
            // browser reports this page itself as the referrer and goBack would then redirect back
            // here.
            if (!IsPostBack)
            {
                if (Request.UrlReferrer != null)
                {
                    hdnReferredUrl.Value = Request.UrlReferrer.AbsoluteUri;
                }
                else
                {
                    hdnReferredUrl.Value = string.Empty;
                }
                
            }

            // These reads run on postbacks too, and Page_Load runs before the button handlers, so
            // btnReg_Click compares against a value freshly built from the database rather than
            // whatever the hidden field posted back.
            stVal = CodeLibrary.dataService.GetScalar("Select Name from SubTypes where Code='LIC_KEY1'");
            stVal1 = CodeLibrary.dataService.GetScalar("Select Name from SubTypes where Code='LIC_KEY2'");
            stVal2 = CodeLibrary.dataService.GetScalar("Select Name from SubTypes where Code='LIC_KEY3'");
            stVal3 = CodeLibrary.dataService.GetScalar("Select Name from SubTypes where Code='LIC_KEY4'");
            // For stored values A, B, C and D the plain text is "A|B|C|D", which is the same
            // four-field '|' layout that btnReg_Click expects after it decrypts a new key.
            stExistingKey = CogentCrypt.CogentCrypt.EncryptText(stVal + "|" + stVal1 + "|" + stVal2 + "|" + stVal3);
            hdnExistingKey.Value = stExistingKey;

            // Only the first stored field is decrypted here, and its lower-cased plain text goes
            // into a separate hidden field.
            hdnExistingKey_Demo.Value = CogentCrypt.CogentCrypt.DecryptText(stVal).ToLower();
            #region demo
            string strChkVersion = System.Configuration.ConfigurationManager.AppSettings["AppVersion"].ToString();
            // The comparison is exact and case-sensitive, and it disables only the mail request,
            // so btnRegister stays usable in this mode.
            if (strChkVersion == "OLD")
            {
                lblMsg.Text = "This feature is not available in the online demo version!";
                btnSubmit.Enabled = false;
            }
            #endregion
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            SendMail();
        }

        /// <summary>
        /// Builds an HTML mail from the form fields and the stored license data and sends it over
        /// SMTP, reporting failures in lblMsg instead of throwing.
        /// </summary>
        private void SendMail()
        {
            // If the read or the decryption fails, the exception is swallowed and the mail shows
            // an empty installation date.
            string sInstallDate = string.Empty;
            try
            {
                sInstallDate = CodeLibrary.dataService.GetScalar("Select Name from SubTypes where Code='LIC_KEY4'");
                sInstallDate = CodeLibrary.UtilService.DecryptText(sInstallDate);
            }
            catch
            {
            }
            string stFinalMsg = string.Empty;
            string stMainMsg = string.Empty;
            string sMacAddress = string.Empty;
            // Recipient, CC and BCC come from SubTypes and are trimmed, so a row that holds only
            // spaces counts as empty and is skipped below.
            string sEmailToName = CodeLibrary.dataService.GetScalar("select name from subtypes where code='LIC_MAILTO'").Trim();
            string CC = CodeLibrary.dataService.GetScalar("select name from subtypes where code='LIC_MAILCC'").Trim();
            string BC = CodeLibrary.dataService.GetScalar("select name from subtypes where code='LIC_MAILBC'").Trim();
            // The trimmed values are written back into the controls, so both the mail and the
            // redisplayed form use them.
            txtName.Value = txtName.Value.Trim();
            txtEMailID.Value = txtEMailID.Value.Trim();
            txtPhone.Value = txtPhone.Value.Trim();
            txtCompany.Value = txtCompany.Value.Trim();
          
            // On failure the error is logged and a message is set, but execution continues, so the
            // mail is still attempted with a blank Server ID.
            try
            {
                sMacAddress = LicenseGenerator.CogentLicenseService.GetMacAddressDLL(); 
                sMacAddress=CodeLibrary.UtilService.EncryptText(sMacAddress);
            }
            catch (Exception ex)
            {
                ExceptionHandler.LogError(ex);
                lblMsg.Text = "Unable to send the request mail! Failed to retrieve the Server ID!";
            }

            // The head part and the body lines are kept in separate strings and joined at the Body
            // assignment, where the closing tags are added.
            stFinalMsg += "<html>";
            stFinalMsg += "<head>";
            stFinalMsg += "<title>FOAS: Request for License Key</title>";
            stFinalMsg += "</head>";
            stFinalMsg += "<body>";


            stMainMsg += "<br/><br/>Request for License Key";
            stMainMsg += "<br/><br/>Product: Front Office Automation System";
            stMainMsg += "<br/><br/>Version: " + CodeLibrary.FOASCommon.APP_VERSION_NO_STRING;
            stMainMsg += "<br/><br/>Installation Date: " + sInstallDate;
            stMainMsg += "<br/><br/>Contact Person: " + txtName.Value;
            stMainMsg += "<br/><br/>Email ID: " + txtEMailID.Value;
            stMainMsg += "<br/><br/>Phone: " + txtPhone.Value;
            stMainMsg += "<br/><br/>Company: " + txtCompany.Value;
            stMainMsg += "<br/><br/>Server ID: " + sMacAddress;
            stMainMsg += "<br/><br/>Existing Key: " + hdnExistingKey.Value;

            try
            {
                MailMessage objMessage;

                // The sender is the address the user typed, and the MailMessage constructor throws
                // on an empty or malformed address, which lands in the catch below.
                objMessage = new MailMessage(txtEMailID.Value, sEmailToName);//Sender Email,ReceiverEmail

                if (CC.Length > 0)
                {
                    // MailAddressCollection.Add takes a comma-separated list, so one SubTypes
                    // value may carry several addresses.
                    objMessage.CC.Add(CC);
                }
                if (BC.Length > 0)
                {
                    objMessage.Bcc.Add(BC);
                }
                objMessage.Body = stFinalMsg + stMainMsg + "</body></html>";
                objMessage.Subject = "Request for License Key";
                objMessage.IsBodyHtml = true;
                // The SMTP host name is read from an application variable on each send.
                SmtpClient sc = new SmtpClient(FOAS.CodeLibrary.FOASCommon.GetApplicationVarValue("system/smtpclientname"));
                sc.Send(objMessage);
                // The fields are cleared only after Send returns, so after a failure the user
                // keeps the entered values and can retry.
                txtName.Value = string.Empty;
                txtPhone.Value = string.Empty;
                txtEMailID.Value = string.Empty;
                txtCompany.Value = string.Empty;
                
                ClientScript.RegisterClientScriptBlock(this.GetType(), "mailsent", "<script Language='javascript'>alert('License request has been sent!');</script>");
                
            }
            catch (Exception ex)
            {
                // SMTP errors are told apart only by the text of the exception message.
                if (ex.Message.Contains("Mailbox unavailable. The server response was:"))
                {
                    lblMsg.Text = "Mail sending Failed! Please check the Smtp service!<br/>" + ex.Message;
                }
                else
                {
                    lblMsg.Text = "Mail sending Failed!<br/>" + ex.Message;
                }
            }
        }

        /// <summary>
        /// Validates a typed license key and passes its four fields to UpdateLicenseDate, putting
        /// each rejection reason into lblMsg1.
        /// </summary>
        protected void btnReg_Click(object sender, EventArgs e)
        {
            try
            {
                string stFinal = txtRegisterKey.Value.Trim();

                #region Working for new method
                // There are three outcomes: a non-empty key that differs from the current one is
                // decoded, a key equal to the current encrypted value is refused, and an empty key
                // falls to the last branch.
                if (stFinal != string.Empty && hdnExistingKey.Value != stFinal)
                {
                    // DecryptText reports failure by returning FOASCommon.ERROR_STRING rather than
                    // throwing, so that value must be checked before splitting.
                    stFinal = CogentCrypt.CogentCrypt.DecryptText(stFinal);
                    if (stFinal == CodeLibrary.FOASCommon.ERROR_STRING)
                    {
                        lblMsg1.Text = "License key is invalid/ corrupted!";
                        return;
                    }

                    string[] stArr;
                    string sMAC;
                    string sUserCount;
                    string sDayCount;
                    string sStartDate;

                    stArr = stFinal.Split('|');
                    // Exactly four fields are required; "A|B|C|D" is accepted, while "A|B|C" or
                    // "A|B|C|D|E" is reported as corrupted.
                    if (stArr.Length == 4)
                    {
                        sMAC = stArr[0].ToString();
                        sUserCount = stArr[1].ToString();
                        sDayCount = stArr[2].ToString();
                        sStartDate = stArr[3].ToString();


                        // The first field must pass IsValidMACAddress before anything is written;
                        // otherwise the key is refused as belonging to another server.
                        bool bret = CodeLibrary.FOASCommon.IsValidMACAddress(sMAC);
                        if (bret)
                        {
                            UpdateLicenseDate(sMAC, sUserCount, sDayCount, sStartDate);
                        }
                        else
                        {

                            lblMsg1.Text = "License registration failed!<br/>Server ID's don't match!";
                            return;
                        }
                    }
                    else
                    {
                        lblMsg1.Text = "License key is invalid/ corrupted!";
                        return;
                    }
                }
                else
                    if (hdnExistingKey.Value == stFinal)
                    {
                        lblMsg1.Text = "License registration failed!<br/>Same license key cannot be updated!";
                        return;
                    }
                    else
                    {
                        lblMsg1.Text = "License registration failed!<br/>License key is invalid/ corrupted!";
                        return;
                    }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from decoding or updating is shown with its raw message.
                lblMsg1.Text = ex.Message;
            }
        }

        /// <summary>
        /// Stores the four key fields in the same order as the split, field 0 in LIC_KEY1 through
        /// field 3 in LIC_KEY4, so Page_Load rebuilds the new key on the next request.
        /// </summary>
        private void UpdateLicenseDate(string sMACAddress, string sUserCount, string sDayCount, string sStartDate)
        {
            // Single quotes are doubled so that they stay inside the SQL string literals, and the
            // four updates are joined into one command string with the !|~| marker between them.
            string sSQL = "Update SubTypes set Name='" + sMACAddress.Replace("'", "''") + "' where Code='LIC_KEY1'!|~|";
            sSQL += " Update SubTypes set Name='" + sUserCount.Replace("'", "''") + "' where Code='LIC_KEY2'!|~|";
            sSQL += " Update SubTypes set Name='" + sDayCount.Replace("'", "''") + "' where Code='LIC_KEY3'!|~|";
            sSQL += " Update SubTypes set Name='" + sStartDate.Replace("'", "''") + "' where Code='LIC_KEY4';";

            // ExecCommand returns an empty string on success; any other text is treated as the
            // error description.
            string sRes = CodeLibrary.dataService.ExecCommand(sSQL);
            if (sRes == string.Empty)
            {
                #region  new
              // The key box is cleared only after a successful update, before the confirmation
              // alert is queued.
              txtRegisterKey.Value = "";
              ClientScript.RegisterClientScriptBlock(this.GetType(), "onClick", "<script Language='javascript'>alert('Registered sucessfully!');</script>");
                #endregion
            }
            else
            {
                // The database message is logged, while the user sees only a generic failure text.
                ExceptionHandler.LogError(new Exception("License Registration! " + sRes));
                lblMsg1.Text = "License registration failed!<br/>Failed to update license to Database!";
            }
        }

        /// <summary>
        /// common function for Back button in this page
        /// </summary>
        private void goBack()
        {
            // An empty stored referrer, either from a direct visit or from the first load, sends
            // the user to Login.aspx instead.
            string sRefUrl = hdnReferredUrl.Value;
            if (sRefUrl == string.Empty)
            {
                Response.Redirect ("Login.aspx");
            }
            else
            {
                Response.Redirect (sRefUrl);
            }
        }


        protected void btnBack1_Click(object sender, EventArgs e)
        {
            goBack();
        }

        protected void btnBack2_Click(object sender, EventArgs e)
        {
            goBack();
        }


    }
}
