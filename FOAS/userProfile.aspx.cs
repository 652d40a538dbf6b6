/*
 * Lets the signed-in user view and edit their own first name, last name, date format and password.
 * On the first request, Page_Load fills the form from the userlogins row of Session["LoginID"] and
 * joins in the role, default module and date format names. On every request, it disables saving
 * for the admin and demo logins when AppVersion is "OLD". btnOK_Click checks the input, then
 * either saves a new password together with the name and date format, or saves only the name and
 * date format when they changed. After a successful save it resets the session and closes the
 * window through a startup script. Values placed into the SQL text go through SqlQuote.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FOAS._controls;
using FOAS.CodeLibrary;

namespace FOAS
{
    public class userProfile : basePage
    {
        protected MetaHeader FOASMetaHeader;
        protected HtmlForm frmUserProfile;
        protected TextBox txtLoginID;
        protected TextBox txtName;
        protected TextBox txtLName;
        protected TextBox txtRole;
        protected TextBox txtDefaultModule;
        protected DropDownList cboDateFormat;
        protected TextBox txtPassword;
        protected TextBox txtNewPassword;
        protected TextBox txtNewPassword2;
        protected Button btnOK;
        protected Label lblMessage;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null is returned as null.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtLName.Attributes.Add("onkeypress", "return isAlpha(event);");
            if (!IsPostBack)
            {
                txtLoginID.Text = Session["LoginID"].ToString();

                // When no row matches, the name fields stay empty; when several match, the last
                // row's values win.
                DataTable dt = dataService.GetDataTable("Select Name,LastName from userlogins where loginID='" + SqlQuote(txtLoginID.Text.Trim()) + "'");
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        txtName.Text = dr["Name"].ToString();
                        txtLName.Text = dr["LastName"].ToString();
                    }
                }
                dt.Dispose();

                //Show read-only textboxes
                txtLoginID.CssClass = "inputstyle_readonly";
                txtRole.CssClass = "inputstyle_readonly";
                txtDefaultModule.CssClass = "inputstyle_readonly";

                //Bind Date format dropdownlist
                cboDateFormat.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DATETIME_FORMAT);
                cboDateFormat.DataTextField = "Name";
                cboDateFormat.DataValueField = "ID";
                cboDateFormat.DataBind();

                string Sql = string.Empty;
                Sql += " select UL.LOGINID,UL.DTFORMATID,";
                // With no role, ROLENAME comes out as an empty string instead of null.
                Sql += " UL.NAME as USERNAME, switch(isnull(UR.Name),'',not isnull(UR.Name),UR.Name) as ROLENAME,";
                // DEFAULTMODULE is the role's default module name; when the role has none, it
                // falls back to the module whose URL equals the SYSTEM ADMIN_HOMEPAGE config
                // value.
                Sql += " iif(isnull((SELECT ACLMODULE.NAME FROM SUBTYPES ACLMODULE ";
                Sql += " WHERE UR.DEFAULTMODULEID=ACLMODULE.ID)),(SELECT NAME";
                Sql += " FROM SUBTYPES WHERE CODE='ACLMODULE' AND URL=(SELECT [VALUE] FROM CONFIG  ";
                Sql += " WHERE NAME='ADMIN_HOMEPAGE' AND CATEGORY='SYSTEM' )),";
                Sql += " (SELECT ACLMODULE.NAME FROM SUBTYPES ACLMODULE ";
                Sql += " WHERE UR.DEFAULTMODULEID=ACLMODULE.ID))  as DEFAULTMODULE,";
                Sql += " DF.NAME as DTFORMAT";
                Sql += " From (UserLogins  UL";
                Sql += " LEFT JOIN SUBTYPES UR ON UL.ROLEID=UR.ID )";
                Sql += " LEFT JOIN SUBTYPES DF ON UL.DTFORMATID=DF.ID ";
                Sql += " WHERE LOGINID= '" + SqlQuote(Session["LoginID"].ToString()) + "'";
                DataTable objdt = dataService.GetDataTable(Sql);
                if (objdt.Rows.Count > 0)
                {
                    foreach (DataRow objdr in objdt.Rows)
                    {
                        // FindByValue returns null when no item has the stored DTFORMATID, so
                        // IndexOf yields -1 and no format is left selected.
                        cboDateFormat.SelectedIndex = cboDateFormat.Items.IndexOf(cboDateFormat.Items.FindByValue(objdr["DTFORMATID"].ToString().Trim()));
                        txtDefaultModule.Text = objdr["DEFAULTMODULE"].ToString();
                        txtRole.Text = objdr["ROLENAME"].ToString();
                    }
                }

            }
            //If online demo version, cannot change profile if userid is admin or demo.
            string appver = ConfigurationManager.AppSettings["AppVersion"].ToString();

            // This runs on postbacks too, so the button stays disabled for these logins after
            // every round trip.
            if (appver == "OLD")
            {
                if (txtLoginID.Text.ToLower() == "admin" || txtLoginID.Text.ToLower() == "demo")
                {
                    lblMessage.Text = "This user profile cannot be edited in the online demo version!";
                    btnOK.Enabled = false;
                }
            }

        }
        protected void btnOK_Click(object sender, EventArgs e)
        {
            // UserName is "Name LastName", or just LastName when Name is null; together with
            // OldDateFormatID it shows later whether anything changed.
            string UserName = dataService.GetScalar("select iif(isnull(Name),LastName,Name & ' ' & LastName) as name from userlogins where loginid='" + SqlQuote(txtLoginID.Text) + "'");
            string OldDateFormatID = dataService.GetScalar("select DTFormatID from userlogins where loginid='" + SqlQuote(txtLoginID.Text) + "'");

            // A last name is required on every save path and is checked before any password input.
            if (txtLName.Text.Trim().Length == 0)
            {
                lblMessage.Text = "Please enter a valid Last Name!";
                return;
            }

            string strExecResult = string.Empty;

            // The password path starts when either the current or the new password has text; all
            // three boxes must then be filled, the two new entries must match, and the trimmed new
            // password must be at least 4 characters.
            if (txtNewPassword.Text.Trim().Length > 0 || txtPassword.Text.Trim().Length > 0)
            {
                if (txtPassword.Text.Trim().Length == 0 || txtNewPassword.Text.Trim().Length == 0)
                {
                    lblMessage.Text = "To change your password, please enter both your<br> existing password and new password!";
                    return;
                }

                if (txtNewPassword2.Text.Trim().Length == 0)
                {
                    lblMessage.Text = "Please retype your new password!";
                    return;
                }

                // This comparison uses the untrimmed text, while the length checks trim it, so
                // "abcd " and "abcd" count as different.
                if (txtNewPassword.Text != txtNewPassword2.Text)
                {
                    lblMessage.Text = "Please retype your new password correctly!";
                    return;
                }

                if (txtNewPassword.Text.Trim().Length < 4)
                {
                    lblMessage.Text = "Password must be atleast 4 characters in length!";
                    return;
                }

                // Both passwords go through the same routine, so they can be compared with each
                // other and with the stored pwd column.
                string PwdText = UtilService.EncryptText(txtPassword.Text);
                string NewPwdText = UtilService.EncryptText(txtNewPassword.Text);

                if (PwdText == NewPwdText)
                {
                    lblMessage.Text = "Your existing and new passwords are same!";
                    return;
                }

                // When the current password is right and the date format changed, the profile update
                // goes with the password update; the next branch saves the name with the password.
                if (PwdText == dataService.GetScalar("select pwd from userlogins where loginid='" + SqlQuote(txtLoginID.Text) + "'") && OldDateFormatID != cboDateFormat.SelectedValue.Trim())
                {
                    // strExecResult collects the error text of both commands, so an empty string
                    // means both updates succeeded.
                    strExecResult += dataService.ExecCommand("update userlogins set pwd='" + SqlQuote(NewPwdText) + "' where loginid='" + SqlQuote(txtLoginID.Text) + "';");
                    strExecResult += dataService.ExecCommand("update userlogins set name='" + SqlQuote(txtName.Text) + "',LastName='" + SqlQuote(txtLName.Text.Trim()) + "',DTFormatID='" + SqlQuote(cboDateFormat.SelectedValue.Trim()) + "' where loginid='" + SqlQuote(txtLoginID.Text) + "';");
                    if (strExecResult.Length == 0)
                    {
                        //Reset Session
                        FOASCommon.FOAS_SessionStart();
                        ClientScript.RegisterStartupScript(this.GetType(), "closeSuccessfull", "<script type='text/javascript'>alert('Profile successfully changed!'); window.close();</script>");
                        return;
                    }
                    else
                        lblMessage.Text = "Error updating password (" + strExecResult + ")!";
                }
                else if (PwdText == dataService.GetScalar("select pwd from userlogins where loginid='" + SqlQuote(txtLoginID.Text) + "'"))
                {
                    // Runs the same two updates as the branch above; only the alert text differs.
                    strExecResult = dataService.ExecCommand("update userlogins set pwd='" + SqlQuote(NewPwdText) + "' where loginid='" + SqlQuote(txtLoginID.Text) + "';");
                    strExecResult += dataService.ExecCommand("update userlogins set name='" + SqlQuote(txtName.Text) + "',LastName='" + SqlQuote(txtLName.Text.Trim()) + "',DTFormatID='" + SqlQuote(cboDateFormat.SelectedValue.Trim()) + "' where loginid='" + SqlQuote(txtLoginID.Text) + "';");
                    if (strExecResult.Length == 0)
                    {
                        FOASCommon.FOAS_SessionStart();
                        ClientScript.RegisterStartupScript(this.GetType(), "closeSuccessfull", "<script type='text/javascript'>alert('Password successfully changed!'); window.close();</script>");
                        return;
                    }
                    else
                        lblMessage.Text = "Error updating password (" + strExecResult + ")!";
                }
                else
                {
                    // Reached when the encrypted current password does not equal the stored one;
                    // nothing is written.
                    lblMessage.Text = "Password in invalid!";
                }
            }
            else
            {
                // Here both the current and new password boxes are blank, so this holds only when
                // the retype box has text, and the check below then always asks for both
                // passwords.
                if (txtNewPassword.Text.Trim().Length > 0 || txtNewPassword2.Text.Trim().Length > 0)
                {
                    if (txtPassword.Text.Trim().Length == 0 || txtNewPassword.Text.Trim().Length == 0 || txtNewPassword2.Text.Trim().Length == 0)
                    {
                        lblMessage.Text = "To change your password, please enter both your<br> existing password and new password!";
                        return;
                    }
                }
                else
                {
                    // Writes only when the name or date format differs from the stored values;
                    // otherwise the window closes without any update or alert.
                    if (UserName.ToLower().Trim() != (txtName.Text.ToLower().Trim() + ' ' + txtLName.Text.Trim()) || OldDateFormatID != cboDateFormat.SelectedValue.Trim())
                    {
                        strExecResult = dataService.ExecCommand("update userlogins set name='" + SqlQuote(txtName.Text) + "',LastName='" + SqlQuote(txtLName.Text.Trim()) + "',DTFormatID='" + SqlQuote(cboDateFormat.SelectedValue.Trim()) + "' where loginid='" + SqlQuote(txtLoginID.Text) + "';");
                        if (strExecResult.Length == 0)
                        {
                            //Reset Session
                            FOASCommon.FOAS_SessionStart();
                            ClientScript.RegisterStartupScript(this.GetType(), "closeSuccessfull", "<script type='text/javascript'>alert('Profile successfully updated!'); window.close();</script>");
                            return;
                        }
                        else
                            lblMessage.Text = "Error updating password (" + strExecResult + ")!";
                    }
                    else
                        ClientScript.RegisterStartupScript(this.GetType(), "closeSuccessfull", "<script type='text/javascript'>window.close();</script>");
                }

            }
        }

    }
}
