/*
 * Code-behind for a small popup form that records an item with a description, an ID, a quantity
 * and whether it was taken or left. On the first request it checks the user's rights for the
 * "Visitor Register" module. An edit (an id is passed) or a new entry is checked differently. A
 * denial is shown through FOASAccessError and marks hdnBtnStatus "false".
 */
using System;
using FOAS.reports;
using FOAS.CodeLibrary;


namespace FOAS
{
    public partial class PopupVisitorItems : FOAS.CodeLibrary.basePage
    {
        private const string MODULE_NAME = "Visitor Register";
        protected string AccessMessage = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // These key filters are attached on every request, postbacks included, so the rendered
            // textboxes always carry them.
            txtItemDesc.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            txtItemID.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtQty.Attributes.Add("onkeypress", "return isFloat(event,this.value)");

            if (!IsPostBack)
            {
                // With an id the entry already exists, so the 'U' right is checked first and
                // IsEntryEditable runs only if that passes. Without one, only the 'I' right is
                // checked. An empty message means allowed.
                if (!string.IsNullOrEmpty(Request["id"]))
                {
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != string.Empty)
                    {
                        hdnBtnStatus.Value = "false";
                        this.FOASAccessError.ErrorMessage = AccessMessage;                      
                    }
                    else
                    {
                        AccessMessage = FOASCommon.IsEntryEditable(MODULE_NAME, Request["ID"].ToString());
                        if (AccessMessage != string.Empty)
                        {
                            hdnBtnStatus.Value = "false";
                            this.FOASAccessError.ErrorMessage = AccessMessage;
                        }
                    }
                }
                else
                {
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        hdnBtnStatus.Value = "false";
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                // The items are added only on the first request. The DropDownList keeps them in
                // view state across postbacks, so adding them each time would duplicate them.
                cboTakenBy.Items.Add(new System.Web.UI.WebControls.ListItem("Taken","1"));                
                cboTakenBy.Items.Add(new System.Web.UI.WebControls.ListItem("Left","0"));
            }

        }
    }
}
