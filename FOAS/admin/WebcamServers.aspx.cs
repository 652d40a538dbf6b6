/*
 * Maintains the list of webcam servers, which is stored as SubTypes rows with Code RWCS. Page_Load
 * turns the insert, update and delete rights into a three-digit flag in hdnACL. On first load it
 * also serializes the active rows into hdnItemDatas. Save deletes every RWCS row and reinserts the
 * list posted in hdnInsVal, in posted order, in one ExecCommand batch.
 */
#region  namespaces…
using System;
using System.Data;
using System.Web.UI.WebControls;
#endregion

namespace FOAS.admin
{

    public class WebcamServers : CodeLibrary.basePage
    {
        const string MODULE_NAME = "Webcam Server";
        protected string AccessMessage = String.Empty;
        protected _controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected _controls.Header FOASHeader;
        protected _controls.AccessError FOASAccessError;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnDumpVal;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubTypesDel;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnItemDatas;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnInsVal;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnBtnStatus;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnACL;
        protected _controls.AdminMenu FOASAdminMenu;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.WebControls.TextBox txtClientIP;
        protected System.Web.UI.WebControls.TextBox txtURL;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdImageHolder;
        protected System.Web.UI.WebControls.Image WebcamImg;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAdd;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnUpdate;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnReset;

        protected System.Web.UI.WebControls.Label lblMsg;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected _controls.Footer FOASFooter;


        #region  Eventhandlers…
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
             
            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table1);
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");

            if (AccessMessage != string.Empty)
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            //...........Setting Permissions..............//
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I");
            // hdnACL gets one digit per right, in the order I, U, D, and 1 means denied. For
            // example, insert and delete allowed but update denied gives 010.
            if (AccessMessage != string.Empty)
            {
                hdnACL.Value = "1";
            }
            else
            {
                hdnACL.Value = "0";
            }
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
            if (AccessMessage != string.Empty)
            {
                hdnACL.Value += "1";
            }
            else
            {
                hdnACL.Value += "0";
            }
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != string.Empty)
            {
                hdnACL.Value += "1";
            }
            else
            {
                hdnACL.Value += "0";
            }
            //.......Setting permissions.................//
            txtClientIP.Attributes.Add("onkeypress", "return isNumeric_ip(event)");
            txtURL.Attributes.Add("onkeypress", "return isAlphaNumeric_url(event);");
            // Rows are loaded only on the first load; after that, the posted hidden field carries
            // hdnItemDatas across postbacks.
            if (!IsPostBack)
            {
                SetFocus(txtClientIP);
                GetExistingData();

            }
        }
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Save")
            {
                // The list may be saved with any of the insert, update and delete rights.
                string sAccess = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I");
                // Each later right is checked only while the earlier ones are denied. The message
                // is therefore shown only when all three are denied, and it is then the D message.
                if (sAccess != string.Empty)
                {
                    sAccess = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
                }
                if (sAccess != string.Empty)
                {
                    sAccess = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
                }
                if (sAccess != string.Empty)
                {
                    lblMsg.Text = sAccess;
                    return;
                }
                string sResult = string.Empty;
                string sSQL = string.Empty;

                string strDump = hdnInsVal.Value;

                // Every existing RWCS row is deleted first, so the posted list replaces the stored
                // one whole. An empty hdnInsVal splits into one empty item, inserts nothing, and
                // leaves no rows.
                sSQL += " Delete from SubTypes where 1=1 and Code='RWCS'!|~|";

                string[] strItems = strDump.Split('|');
                // The loop stops one short to skip the empty item after the final pipe. Each item
                // must have at least two caret-separated parts, which are rejoined with a caret as
                // the Name, and the item's position plus one becomes SortNo.
                for (int ii = 0; ii < strItems.Length - 1; ii++)
                {
                    string[] strSplit = strItems[ii].Split('^');
                    sSQL += " insert into SubTypes(Code,Name,SortNo,ParentID,IsActive,IsDefault,IsEditable,IsDeletable,IsSystem,CreatedBy,CreatedOn)";
                    // CreatedBy comes from the LoginID session value, which must be set or
                    // ToString throws.
                    sSQL += " values('RWCS','" + strSplit[0].Replace("'", "''") + "^" + strSplit[1].Replace("'", "''") + "','" + (ii + 1) + "',NULL,1,0,1,1,0,'" + Session["LoginID"].ToString().Replace("'", "''") + "',now())!|~|";
                }
                if (sSQL != string.Empty)
                {
                    sResult = CodeLibrary.dataService.ExecCommand(sSQL);
                    if (sResult == string.Empty)
                    {
                        // On success the redirect reloads the page so that GetExistingData reads
                        // the new rows.
                        Response.Redirect("WebcamServers.aspx");
                    }
                    else
                    {
                        lblMsg.Text = CodeLibrary.FOASCommon.GetErrorDescription(sResult);
                    }

                }

            }
            else if (e.CommandName == "Cancel")
            {
                Response.Redirect("WebcamServers.aspx");
            }
        }

        /// <summary>
        /// Writes each active row as Name^SortNo^ID^| and then a pipe. A Name of a^b with SortNo 1
        /// and ID 7 gives a^b^1^7^|, because the stored Name keeps its own caret.
        /// </summary>
        private void GetExistingData()
        {

            string sQry = string.Empty;
            sQry = " Select ID,Name,SortNo from SubTypes where 1=1 and Code='RWCS' and IsActive = True ";

            DataTable myTable = CodeLibrary.dataService.GetDataTable(sQry);
            hdnItemDatas.Value = "";

            if (myTable.Rows.Count > 0)
            {
                foreach (DataRow row in myTable.Rows) // Loop over the rows.
                {
                    hdnItemDatas.Value += row["Name"].ToString();
                    hdnItemDatas.Value += "^";
                    hdnItemDatas.Value += row["SortNo"];
                    hdnItemDatas.Value += "^";
                    hdnItemDatas.Value += row["ID"].ToString();
                    hdnItemDatas.Value += "^";
                    hdnItemDatas.Value += "|";
                }
            }

        }
        #endregion
    }
}
