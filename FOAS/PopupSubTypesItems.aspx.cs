/*
 * Prepares a sub type entry popup on its first request. It checks the user's access for the Sub
 * Type module, using code "U" when the Status query value is "true" and "I" otherwise. A non-empty
 * message sets hidden hdnBtnStatus to "false" and passes the message to the access-error control.
 * It also fills the active-flag list, copies the Code query value into a hidden field, and shows
 * the mail ID field only for the "Dept" code.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS
{
    public class PopupSubTypesItems : basePage
    {
        private const String MODULE_NAME = "Sub Type";
        protected string AccessMessage = String.Empty;

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected HtmlInputHidden hdnBtnStatus;
        protected HtmlTableCell lblMailID;
        protected TextBox txtSortNo;
        protected TextBox txtName;
        protected DropDownList cboIsActive;
        protected TextBox txtMailId;
        protected HtmlInputHidden hdnCode;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Keypress filters are attached on every request; the rest of the setup runs only on
            // the first request.
            txtName.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtSortNo.Attributes.Add("onkeypress", "return isNumeric(event)");
            txtMailId.Attributes.Add("onkeypress", "return isEmailID(event)");

            if (!this.IsPostBack)
            {
                SetFocus(txtSortNo);
                if (Request["Status"] == "true")
                {
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != "")
                    {
                        hdnBtnStatus.Value = "false";
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else
                {
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        hdnBtnStatus.Value = "false";
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                // Adding these items only on the first request stops postbacks from appending a
                // second Yes/No pair, since the list is restored from view state.
                cboIsActive.Items.Add(new ListItem("Yes", "1"));
                cboIsActive.Items.Add(new ListItem("No", "0"));
                hdnCode.Value = Request["Code"];
                // The comparison is case-sensitive. Any other or missing Code hides both the mail
                // ID box and its label cell.
                if (Request["Code"] == "Dept")
                {
                    txtMailId.Visible = true;
                    lblMailID.Visible = true;

                }
                else
                {
                    txtMailId.Visible = false;
                    lblMailID.Visible = false;
                }
            }
        }
    }
}
