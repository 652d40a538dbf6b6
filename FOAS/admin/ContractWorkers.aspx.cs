/*
 * Runs an admin page for adding, editing, searching and deleting contract-worker records stored in
 * the ContractWorkers table, with names for departments, sections and other lookups joined in from
 * SubTypes. Page_Load checks access and then picks a mode from the request: "new" shows an empty
 * entry form, "Tokenno" loads one record for editing with its token locked, and anything else
 * shows the search form and grid. bindgrid turns the form fields into a filtered query for the
 * grid. btnSave_Click inserts or updates depending on whether the token box is read-only, then
 * moves any pending photo into place. The photo arrives either from a webcam server
 * (GetContractorImage) or from an upload (btn_inline_Click), and reaches the save through
 * hdnImageFile and imgContWorker.ImageUrl, both kept across postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Drawing;
using System.Drawing.Imaging;
using FOAS.CodeLibrary;

namespace FOAS.admin
{
    /// <summary>
    /// Page class for the contract-worker register; dataService, LastSortColumn and
    /// LastSortDirection are not declared here, so they come from basePage.
    /// </summary>
    public class ContractWorkers : basePage
    {
        /// <summary>
        /// Module key passed to every GetUserAccess call and to the tooltip setup, so every
        /// permission check on this page is made against the same module.
        /// </summary>
        private const string MODULE_NAME = "Contractor";

        /// <summary>
        /// Holds the result of the most recent GetUserAccess call: empty means the action is
        /// allowed, any other text is the message to show. Each check overwrites it, so it only
        /// ever reflects the last check made.
        /// </summary>
        protected string AccessMessage = string.Empty;
        /// <summary>
        /// Reloaded on every request in Page_Load from the "System/SubRegister_Label_Caption"
        /// application variable.
        /// </summary>
        protected string DEFAULT_REG = "";


        /// <summary>
        /// Server-control fields whose names must match the control IDs in the page markup, or
        /// ASP.NET cannot wire them up.
        /// </summary>
        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected HtmlGenericControl divShortcut;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected FOAS._controls.AdminMenu FOASAdminMenu;
        /// <summary>
        /// Carries the temporary file name of an uploaded photo between postbacks. btn_inline_Click
        /// sets it; GetContractorImage, btnClearImage_Click and a failed upload empty it.
        /// btnSave_Click reads it to decide which image source to keep.
        /// </summary>
        protected HtmlInputHidden hdnImageFile;
        protected HtmlGenericControl divMain;
        protected HtmlTable Table1;
        protected HtmlGenericControl SubRegSM;
        protected DropDownList cboSubReg;
        protected HtmlTableCell Td4;
        protected HtmlTableCell Td5;
        protected DropDownList cboStatus;
        protected HtmlGenericControl TokenSM;
        protected TextBox txtToken;
        protected DropDownList cboDeptID;
        protected TextBox txtName;
        protected DropDownList cboSec;
        protected HtmlGenericControl NameSM;
        protected TextBox txtLName;
        protected DropDownList cboCategory;
        protected TextBox txtAddress;
        protected DropDownList cboBulding;
        protected HtmlTableCell tdlblactstart;
        protected HtmlTableCell Td1;
        protected DropDownList cboWork;
        protected TextBox txtCity;
        protected DropDownList cboBusiness;
        protected FOAS._controls.DatePicker txtDatePicker;
        protected HtmlTableCell Td2;
        protected HtmlGenericControl lblRem;
        protected HtmlTableCell Td3;
        protected TextBox txtRemarks;
        protected HtmlGenericControl spValidfrom;
        protected FOAS._controls.DatePicker txtValidFrom;
        protected HtmlGenericControl spValidTo;
        protected HtmlTableCell Td9;
        protected FOAS._controls.DatePicker txtValidTo;
        protected HtmlGenericControl spFname;
        protected TextBox txtFname;
        protected HtmlTableCell Td7;
        protected HtmlGenericControl spnImage;
        protected HtmlTableCell Td8;
        protected System.Web.UI.WebControls.Image imgContWorker;
        protected Button btnGetImage;
        protected Button btnClearImage;
        protected HtmlGenericControl lblfluConWorker;
        protected FileUpload fluConWorker;
        protected LinkButton btn_inline;
        protected Button btnSave;
        protected Button btnSearch;
        protected Button btnClear;
        protected Button btnCancel;
        protected Label lblMsg;
        protected HtmlTable ContractWorkersSearchTable;
        protected GridView grdMain;
        protected FOAS._controls.Footer FOASFooter;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Resolves both paths to absolute form and tests whether the file lies under the folder,
        /// ignoring case. A null or empty folder means the current directory. The trailing
        /// separator is added so that a folder "C:\img" does not accept "C:\img2\a.jpg"; with it,
        /// the prefix compared is "C:\img\". A path containing ".." is resolved first, so one that
        /// climbs out of the folder fails the test.
        /// </summary>
        private static bool IsPathInFolder(string folder, string filePath)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs on every request. The client-side key filters and the "E" access check happen each
        /// time; mode selection, list filling and record loading happen only on the first request.
        /// The tooltip setup at the end runs only when the "E" check passes, because a failed check
        /// returns early.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request, whatever the mode.
            spFname.Visible = false;
            DEFAULT_REG = FOAS.CodeLibrary.FOASCommon.
                GetApplicationVarValue("System/SubRegister_Label_Caption");

            // The keystroke filters only work in the browser; the server-side methods below take
            // whatever text is posted.
            txtToken.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtLName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtAddress.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtCity.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtFname.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");

            // Marks the file input as non-editable so the path box cannot be typed into.
            fluConWorker.Attributes.Add("contenteditable", "false");

            //check for Access
            AccessMessage = FOAS.CodeLibrary.FOASCommon.
                GetUserAccess(MODULE_NAME, "E");
            // Without this right, the whole page body is hidden and processing stops here. No
            // other branch, list fill or tooltip runs.
            if (AccessMessage != "")
            {
                divShortcut.Visible = false;
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // Only filled in the Tokenno branch, where it keys both the record query and the image
            // file name.
            string sTokenNo = string.Empty;

            // Only the first request sets up the page. On postbacks the controls keep their values
            // through view state, so the lists are not refilled and the user's choices survive.
            if (!IsPostBack)
            {
                SetFocus(cboSubReg);

                // Applies the shared grid settings once; the grid keeps them in view state after
                // that.
                FOAS.CodeLibrary.FOASCommon.SetGridSettings(grdMain);

                //File deletion to be done here
                DeleteTempImageFiles();

                // FillDropDowns reads the same request keys as the branches below, so the lists it
                // builds already match the mode chosen here.
                FillDropDowns();

                // The search layout is the default. The "new" and "Tokenno" branches switch to the
                // entry layout.
                ToggleButtonStatus(false);

                // Starts with the placeholder picture. The edit branch replaces it with the stored
                // photo when that file exists.
                imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetNoImageURL();
                txtToken.ReadOnly = false;
                txtToken.CssClass = "inputstyle";

                // The request keys are tested in a fixed order: "new", then "search", then
                // "Tokenno". A request carrying more than one of them takes the first branch that
                // matches.
                if (Request["new"] != null)
                {
                    // Adds a browser-side duplicate-token check when the box loses focus.
                    // btnSave_Click repeats the check on the server before inserting.
                    txtToken.Attributes.Add("onblur",
                        "javascript:return checkCWTokenExist()");

                    // Entry layout with the search grid hidden. The token box stays editable,
                    // which is what later makes btnSave_Click insert rather than update.
                    ToggleButtonStatus(true);
                    ContractWorkersSearchTable.Visible = false;
                    //check for Access
                    AccessMessage = FOAS.CodeLibrary.FOASCommon.
                        GetUserAccess(MODULE_NAME, "I");
                    // Without the "I" right, the form still shows but Save and Cancel are hidden,
                    // so nothing can be submitted from it.
                    if (AccessMessage != "")
                    {
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if (Request["search"] != null)
                {
                    // Search layout with the grid visible. The grid stays empty until Search is
                    // pressed, because nothing here calls bindgrid.
                    ToggleButtonStatus(false);
                    ContractWorkersSearchTable.Visible = true;
                    //check for Access
                    AccessMessage = FOAS.CodeLibrary.FOASCommon.
                        GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if (Request["Tokenno"] != null)
                {
                    // Edit mode. The token is made read-only, and btnSave_Click treats a read-only
                    // token as the sign of an existing record, so it issues an UPDATE instead of
                    // an INSERT. ReadOnly is kept in view state, so the flag survives to the save
                    // postback.
                    sTokenNo = Request.QueryString["TokenNo"].ToString();
                    ToggleButtonStatus(true);
                    txtToken.ReadOnly = true;
                    txtToken.CssClass = "inputstyle_readonly";
                    txtToken.TabIndex = -1;
                    ContractWorkersSearchTable.Visible = false;

                    // A failed "U" check hides Save and Cancel, but the record is still loaded
                    // below as long as the "V" check passes.
                    AccessMessage = FOAS.CodeLibrary.FOASCommon.
                        GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != "")
                    {
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    // The record is loaded only when the "V" check passes. On failure the form
                    // stays empty and the buttons are hidden.
                    AccessMessage = FOAS.CodeLibrary.FOASCommon.
                                        GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != "")
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;

                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                    }
                    else
                    {
                        string sql = String.Empty;

                        // Reads one worker with display names from SubTypes through six left
                        // joins. Access-style SQL needs each extra join wrapped in parentheses,
                        // hence the nesting. Dates come back pre-formatted under aliases such as
                        // DOBDate, and switch turns the boolean into 'Active' or 'InActive'.
                        sql = " Select CW.ID,CW.SRegID,CW.TokenNo,CW.Name,CW.LastName,CW.Address, CW.City,";
                        sql += FOASCommon.GetDateFormat("CW.DOB", "DOBDate", false) + ",";
                        sql += " CW.FatherName, CW.DeptID,CW.SectId,CW.BldgId,CW.FloorId,CW.Category,CW.BgrpId,";
                        sql += " switch(CW.IsActive = True, 'Active',CW.IsActive = False, 'InActive') as IsActive,";
                        sql += FOASCommon.GetDateFormat("CW.ValidFrom", "ValidFromDate", false) + ",";
                        sql += FOASCommon.GetDateFormat("CW.ValidTo", "ValidToDate", false) + ",";
                        sql += " CW.Remarks,CW.ImageFileExtn,  CW.CreatedBy,CW.CreatedOn,CW.LastModifiedBy,";
                        sql += " CW.LastModifiedOn,  S.name as DeptName,SU.name as SectName,SUB.name as BGrpName,  SUBT.name as SubRegName,SUBTY.name as WorkFloor, ";
                        sql += " SUBTYP.name as CategoryName from (((((Contractworkers ";
                        sql += " CW left join SubTypes S on CW.DeptID= S.ID) ";
                        sql += " left join SubTypes SU on CW.SectID = SU.ID) ";
                        sql += " left join SubTypes SUB on CW.BgrpID = SUB.ID)";
                        sql += " left join SubTypes SUBT on CW.SRegID = SUBT.ID)";
                        sql += " left join SubTypes SUBTY on CW.FloorID = SUBTY.ID)";
                        sql += " left join SubTypes SUBTYP on CW.Category = SUBTYP.ID";

                        // The lookup is an exact match on the token taken from the query string.
                        sql += " Where tokenno='" + EscapeSql(sTokenNo) + "'";

                        DataTable dtbl = dataService.GetDataTable(sql);
                        // If several rows match, each one overwrites the controls in turn, so the
                        // last row is what the form shows.
                        if (dtbl.Rows.Count > 0)
                        {
                            foreach (DataRow drow in dtbl.Rows)
                            {
                                txtToken.Text = drow["TokenNo"].ToString();
                                txtName.Text = drow["Name"].ToString();
                                txtLName.Text = drow["LastName"].ToString();
                                txtAddress.Text = drow["Address"].ToString();
                                txtFname.Text = drow["FatherName"].ToString();
                                txtCity.Text = drow["City"].ToString();

                                // FindByValue returns null for a value that is not in the list,
                                // IndexOf then gives -1, and a SelectedIndex of -1 leaves no
                                // explicit choice, so the first item shows.
                                cboSubReg.SelectedIndex = cboSubReg.Items.IndexOf(
                                    cboSubReg.Items.FindByValue(drow["SregID"].ToString()));
                                cboDeptID.SelectedIndex = cboDeptID.Items.IndexOf(
                                    cboDeptID.Items.FindByValue(drow["DeptID"].ToString()));
                                // Must run after the department is selected and before the section
                                // is chosen, because it rebuilds the section list for that
                                // department. If the order were reversed, the stored section would
                                // not be found.
                                SetSectionForDepartment();
                                cboSec.SelectedIndex = cboSec.Items.IndexOf(
                                    cboSec.Items.FindByValue(drow["SectId"].ToString()));
                                cboBulding.SelectedIndex = cboBulding.Items.IndexOf(
                                    cboBulding.Items.FindByValue(drow["BldgID"].ToString()));
                                cboWork.SelectedIndex = cboWork.Items.IndexOf(
                                    cboWork.Items.FindByValue(drow["FloorID"].ToString()));
                                cboCategory.SelectedIndex = cboCategory.Items.IndexOf(
                                    cboCategory.Items.FindByValue(drow["Category"].ToString()));
                                cboBusiness.SelectedIndex = cboBusiness.Items.IndexOf(
                                    cboBusiness.Items.FindByValue(drow["BgrpID"].ToString()));

                                // Maps the text back to the status list value: "inactive" gives
                                // "0", and anything else gives "1". A null IsActive yields an
                                // empty string, which also maps to "1".
                                string isActive = drow["IsActive"].ToString().ToLower();
                                string sValue = isActive == "inactive" ? "0" : "1";
                                cboStatus.SelectedIndex = cboStatus.Items.IndexOf(
                                    cboStatus.Items.FindByValue(sValue));

                                txtRemarks.Text = drow["Remarks"].ToString();
                                txtDatePicker.DateValue = drow["DoBDate"].ToString();
                                txtValidFrom.DateValue = drow["ValidFromDate"].ToString();
                                txtValidTo.DateValue = drow["ValidToDate"].ToString();

                                // The path returned with the true argument is the one passed to
                                // File.Exists and to every other file operation on this page. The
                                // form without it is used for browser URLs. The ticks query string
                                // changes on each load so the browser does not show a cached copy
                                // after the photo is replaced.
                                imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.
                                                            GetPathInfo(FOASCommon.PathVariables.Images_ContractWorker, true) +
                                                            sTokenNo + "." + drow["ImageFileExtn"];
                                if (File.Exists(imgContWorker.ImageUrl))
                                {
                                    imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.
                                                            GetPathInfo(FOASCommon.PathVariables.Images_ContractWorker) +
                                                            sTokenNo + "." + drow["ImageFileExtn"] +
                                                            "?time=" + System.DateTime.Now.Ticks;
                                }
                                else
                                {
                                    // No stored photo file for this token, so the placeholder
                                    // image is shown.
                                    imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.
                                                                GetNoImageURL();
                                }
                            }
                        }
                    }
                }
                else
                {
                    //check for Access
                    AccessMessage = FOAS.CodeLibrary.FOASCommon.
                        GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
            }
            // Reached on every request that passes the "E" check, including postbacks.
            FOAS.CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table1);
        }

        /// <summary>
        /// Switches between two layouts. True shows the entry layout: Save, Cancel, the photo and
        /// upload controls, the required-field markers, remarks and the validity markers. False
        /// shows only Search and Clear. The two button pairs are never visible at the same time.
        /// </summary>
        private void ToggleButtonStatus(bool ButtonStatus)
        {
            btnSearch.Visible = !ButtonStatus;
            btnClear.Visible = !ButtonStatus;

            btnSave.Visible = ButtonStatus;
            btnCancel.Visible = ButtonStatus;

            lblfluConWorker.Visible = ButtonStatus;
            fluConWorker.Visible = ButtonStatus;

            imgContWorker.Visible = ButtonStatus;
            btnGetImage.Visible = ButtonStatus;
            btnClearImage.Visible = ButtonStatus;

            spnImage.Visible = ButtonStatus;

            SubRegSM.Visible = ButtonStatus;
            NameSM.Visible = ButtonStatus;
            TokenSM.Visible = ButtonStatus;

            lblRem.Visible = ButtonStatus;
            txtRemarks.Visible = ButtonStatus;

            spValidfrom.Visible = ButtonStatus;
            spValidTo.Visible = ButtonStatus;
        }

        /// <summary>
        /// Binds every lookup list from SubTypes or the sub-register list. bindgrid and
        /// btnSave_Click treat a selected value of "0" as no choice, so each list must offer that
        /// value for "none".
        /// </summary>
        public void FillDropDowns()
        {
            cboDeptID.DataSource = dataService.GetSubTypeList(
                FOAS.CodeLibrary.FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDeptID.DataTextField = "Name";
            cboDeptID.DataValueField = "ID";
            cboDeptID.DataBind();

            // Sections depend on the department, so the list starts with only its placeholder
            // until a department is picked.
            ClearSectionList();

            //for Business In
            cboBusiness.DataSource = dataService.GetSubTypeList(
                FOAS.CodeLibrary.FOASCommon.ST_CODE_BUSINESS_GROUP, true, "");
            cboBusiness.DataTextField = "Name";
            cboBusiness.DataValueField = "ID";
            cboBusiness.DataBind();

            // The sub-register list is built with a different GetSubRegisterList overload when the
            // request carries "new" or "id" than in every other case.
            if ((Request["new"] != null) || (Request["id"] != null))
            {
                cboSubReg.DataSource = dataService.GetSubRegisterList(
                    FOAS.CodeLibrary.FOASCommon.ST_CODE_REG_NAME_CONTRACTWORKERS);
            }
            else
            {
                cboSubReg.DataSource = dataService.GetSubRegisterList(
                    FOAS.CodeLibrary.FOASCommon.ST_CODE_REG_NAME_CONTRACTWORKERS, true, "");
            }
            cboSubReg.DataTextField = "name";
            cboSubReg.DataValueField = "id";
            cboSubReg.DataBind();

            cboWork.DataSource = dataService.GetSubTypeList(
                FOAS.CodeLibrary.FOASCommon.ST_CODE_FLOOR, true, "");
            cboWork.DataTextField = "name";
            cboWork.DataValueField = "id";
            cboWork.DataBind();

            cboBulding.DataSource = dataService.GetSubTypeList(
                FOAS.CodeLibrary.FOASCommon.ST_CODE_BUILDING, true, "");
            cboBulding.DataTextField = "Name";
            cboBulding.DataValueField = "ID";
            cboBulding.DataBind();

            cboCategory.DataSource = dataService.GetSubTypeList(
                FOAS.CodeLibrary.FOASCommon.ST_CODE_CW_CATEGORY, true, "");
            cboCategory.DataTextField = "name";
            cboCategory.DataValueField = "id";
            cboCategory.DataBind();

            // The search form gets one status list and the entry modes another. bindgrid reads
            // index 0 as "no status filter", while btnSave_Click reads index 0 as active, so each
            // list has to begin accordingly.
            if ((Request["new"] == null) && (Request["tokenno"] == null))
            {
                FOAS.CodeLibrary.FOASCommon.GetStatusList(cboStatus, true);
            }
            else
            {
                FOAS.CodeLibrary.FOASCommon.GetStatusList(cboStatus, false);
            }
        }

        /// <summary>
        /// Resets the text boxes and several lists to their first item and unlocks the token box,
        /// so the next save is treated as a new record. It also clears any message.
        /// </summary>
        private void clearfield()
        {
            txtName.Text = "";
            txtAddress.Text = "";
            txtRemarks.Text = "";
            txtCity.Text = "";
            txtFname.Text = "";
            txtLName.Text = "";
            txtToken.Text = "";
            cboBusiness.SelectedIndex = 0;
            cboSec.SelectedIndex = 0;
            cboDeptID.SelectedIndex = 0;
            cboSubReg.SelectedIndex = 0;
            cboWork.SelectedIndex = 0;
            cboStatus.SelectedIndex = 0;

            txtToken.ReadOnly = false;
            txtToken.CssClass = "inputstyle";
            lblMsg.Text = "";
        }

        /// <summary>
        /// Builds the grid query from the current form values and binds it. "Where 1=1" lets each
        /// filter start with " and ". List filters apply only when the value is not "0", and text
        /// filters are substring matches. The date filters are added only when ConvertDtFormat
        /// returns non-empty text. A non-empty user sort on the DataView overrides the token order
        /// in the SQL.
        /// </summary>
        public void bindgrid()
        {
            string sql = String.Empty;

            sql = " Select CW.ID,CW.SRegID,CW.TokenNo,CW.Name,CW.LastName,CW.Address, CW.City,";
            sql += " CW.DOB,CW.FatherName,CW.DeptID,CW.SectId,CW.BldgId, CW.FloorId,CW.Category,CW.BgrpId, ";
            sql += " switch(CW.IsActive =True, 'Active',CW.IsActive = False, 'InActive') as IsActive, ";
            sql += " CW.ValidFrom,CW.ValidTo,CW.Remarks,CW.ImageFileExtn,  ";
            sql += " CW.CreatedBy,CW.CreatedOn,CW.LastModifiedBy,CW.LastModifiedOn,";
            sql += " S.name as DeptName,SU.name as SectName,SUB.name as BGrpName,  SUBT.name as SubRegName,SUBTY.name as WorkFloor,";
            sql += " SUBTYP.name as CategoryName,";
            sql += " iif(isnull(CW.Name),CW.LastName,CW.Name & ' ' & CW.LastName) as FullName from (((((Contractworkers ";
            sql += " CW left join SubTypes S on CW.DeptID= S.ID) ";
            sql += " left join SubTypes SU on CW.SectID = SU.ID)";
            sql += " left join SubTypes SUB on CW.BgrpID = SUB.ID)";
            sql += " left join SubTypes SUBT on CW.SRegID = SUBT.ID)";
            sql += " left join SubTypes SUBTY on CW.FloorID = SUBTY.ID)";
            sql += " left join SubTypes SUBTYP on CW.Category = SUBTYP.ID";
            sql += " Where 1=1 ";

            string sSubRegID = cboSubReg.SelectedValue;
            // The lookup IDs are written as bare numbers, with no quotes, into the condition.
            if (sSubRegID != "0")
                sql += " and CW.SregID = " + EscapeSql(sSubRegID);

            string sFloorID = cboWork.SelectedValue;
            if (sFloorID != "0")
                sql += " and CW.FloorID = " + EscapeSql(sFloorID);

            string sBGrpID = cboBusiness.SelectedValue;
            if (sBGrpID != "0")
                sql += " and CW.BgrpID = " + EscapeSql(sBGrpID);

            string sDeptID = cboDeptID.SelectedValue;
            if (sDeptID != "0")
                sql += " and CW.DeptID = " + EscapeSql(sDeptID);

            string sCategoryID = cboCategory.SelectedValue;
            if (sCategoryID != "0")
                sql += " and CW.Category = " + EscapeSql(sCategoryID);

            string sBldgID = cboBulding.SelectedValue;
            if (sBldgID != "0")
                sql += " and CW.BldgId = " + EscapeSql(sBldgID);

            string sSectID = cboSec.SelectedValue;
            if (sSectID != "0")
                sql += " and CW.SectId = " + EscapeSql(sSectID);

            // Each trimmed non-empty text box adds a contains-style LIKE, e.g. "son" matches
            // "Johnson".
            if (txtName.Text.Trim() != string.Empty)
                sql += " and CW.Name like '%" + EscapeSql(txtName.Text.Trim()) + "%' ";

            if (txtLName.Text.Trim() != "")
                sql += " and CW.LastName like '%" + EscapeSql(txtLName.Text.Trim()) + "%' ";

            // Index 0 means any status. Otherwise a value of "1" keeps active rows, and any other
            // value keeps inactive rows.
            if (cboStatus.SelectedIndex != 0)
            {
                if (cboStatus.SelectedValue == "1")
                {
                    sql += " and CW.IsActive = True";
                }
                else
                {
                    sql += " and CW.IsActive = False";
                }
            }
            if (txtAddress.Text.Trim() != string.Empty)
                sql += " and CW.Address like '%" + EscapeSql(txtAddress.Text.Trim()) + "%' ";

            if (txtFname.Text.Trim() != "")
                sql += " and CW.FatherName like '%" + EscapeSql(txtFname.Text.Trim()) + "%' ";

            if (txtCity.Text.Trim() != "")
                sql += " and CW.City like '%" + EscapeSql(txtCity.Text.Trim()) + "%'";

            if (txtToken.Text.Trim() != string.Empty)
                sql += " and CW.TokenNo like '%" + EscapeSql(txtToken.Text.Trim()) + "%' ";

            // The # signs delimit a date literal in this SQL dialect. An empty converted date
            // leaves the filter out.
            string Dob = FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(txtDatePicker.DateValue.Trim());
            if (Dob != String.Empty)
                sql += " and CW.DOB = #" + Dob + "#";

            string sValidFrom = FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(txtValidFrom.DateValue.Trim());
            string sValidTo = FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(txtValidTo.DateValue.Trim());
            // With both dates given, a row matches only when its whole validity period lies inside
            // the range. For example, from 1 Jan to 31 Dec excludes a record valid from 1 Dec to
            // 15 Jan of the next year.
            if (sValidFrom != string.Empty)
                sql += " and CW.ValidFrom >= #" + sValidFrom + "#";
            if (sValidTo != string.Empty)
                sql += " and CW.ValidTo <= #" + sValidTo + "#";

            sql += " Order By CW.TokenNo";


            try
            {
                DataTable dTbl = dataService.GetDataTable(sql);
                DataView dv = dTbl.DefaultView;

                // The direction value carries its own leading space, so "Name" + " DESC" gives the
                // sort string "Name DESC".
                if (LastSortDirection != string.Empty &&
                    LastSortColumn != string.Empty)
                    dv.Sort = LastSortColumn +
                              LastSortDirection;

                grdMain.DataSource = dv;
                // Column 0 is made visible only while binding, so its cells receive text, and
                // hidden again for display. grdMain_RowDeleting1 reads the record ID from that
                // cell's text.
                grdMain.Columns[0].Visible = true;
                grdMain.DataBind();
                grdMain.Columns[0].Visible = false;

                //check for Access
                AccessMessage = FOAS.CodeLibrary.FOASCommon.
                                    GetUserAccess(MODULE_NAME, "D");
                // Without the "D" right, column 9 is hidden. grdMain_RowDeleting1 still checks the
                // same right again on the server.
                if (AccessMessage != "")
                {
                    grdMain.Columns[9].Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
            }
            catch (Exception exp)
            {
                // Query or binding errors are shown as a friendly message instead of reaching the
                // page.
                lblMsg.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(exp.Message);
            }
        }

        /// <summary>
        /// Switches to the entry layout, clears the fields and unlocks the token box. The grid is
        /// rebound with the now-empty filters, and the status list is set to its second item.
        /// </summary>
        protected void btnAdd_Click(object sender, ImageClickEventArgs e)
        {
            ToggleButtonStatus(true);
            clearfield();
            bindgrid();
            cboStatus.SelectedIndex = 1;
        }

        /// <summary>
        /// Validates the form, then writes the record. It inserts when the token box is editable
        /// and updates by token when it is read-only. After a successful write it settles the
        /// photo: a pending upload or webcam capture is renamed to
        /// "&lt;token&gt;.&lt;extension&gt;", a cleared photo is deleted, and ImageFileExtn is
        /// updated to match. Only a fully successful pass redirects; otherwise the page stays with
        /// a message.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {

            string sValidfrom = string.Empty;
            string sValidTodate = string.Empty;
            string sDob = txtDatePicker.DateValue.Trim();
            string sql = string.Empty;


            // Index 0 of the entry-mode status list stores active ("1"); any other index stores
            // inactive ("0").
            string sStatus = (cboStatus.SelectedIndex == 0) ? "1" : "0";

            string strMsg = string.Empty;

            // A blank date is written as the unquoted SQL NULL; a filled one becomes a quoted
            // literal.
            if (sDob == string.Empty)
            {
                sDob = "NULL";
            }
            else
            {
                sDob = "'" + DateFunctions.ConvertDtFormat(sDob) + "'";
                // Today's date is taken at midnight, so a birth date of today passes and only a
                // later day fails. For example, on 10 May, a DOB of 10 May passes and 11 May is
                // rejected.
                DateTime dtVfrom = Convert.ToDateTime(DateFunctions.ConvertDtFormat(txtDatePicker.DateValue));
                DateTime dt1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                                        DateTime.Now.Day);
                if (dt1.CompareTo(dtVfrom) < 0)
                {
                    lblMsg.Text = "Date of Birth cannot be in future!";
                    return;
                }
            }


            // Only a new record needs the duplicate check. The scalar result is compared ignoring
            // case and surrounding spaces.
            if (txtToken.ReadOnly == false)
            {
                string sExistToken = dataService.
                                        GetScalar("Select TokenNo from ContractWorkers " +
                                                    "where TokenNo='" + EscapeSql(txtToken.Text.Trim()) + "'");
                if (sExistToken.Trim().ToLower() == txtToken.Text.Trim().ToLower())
                {
                    lblMsg.Text = "Token No already exists!";
                    return;
                }
            }

            string sSrcPath = string.Empty;
            string sSrcExtn = string.Empty;

            // The same configured extension names the webcam captures, both the "__" temporary
            // file and its final copy.
            sSrcExtn = FOASCommon.
                            GetApplicationVarValue("system/visitor_image_file_extension");

            // File-system folder for every photo this method copies or deletes.
            sSrcPath = FOASCommon.
                            GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images_ContractWorker, true);

            if (txtValidFrom.DateValue != "")
            {
                sValidfrom = "'" + DateFunctions.ConvertDtFormat(txtValidFrom.DateValue) + "'";
            }
            else
            {
                sValidfrom = "NULL";
            }

            if (txtValidTo.DateValue != "")
            {
                sValidTodate = "'" + DateFunctions.ConvertDtFormat(txtValidTo.DateValue) + "'";
            }
            else
            {
                sValidTodate = "NULL";
            }


            if (txtToken.ReadOnly == false)
            {
                sql = "Insert into ContractWorkers(TokenNo, Name, LastName, DeptID, SectID, Category, ";
                sql += "BGrpID, SRegID, BldgID, FloorID, Address, City, FatherName, ";
                sql += "DoB, ValidFrom, ValidTo, IsActive, Remarks, CreatedBy, CreatedOn) ";
                sql += "Values('" + EscapeSql(txtToken.Text.Trim()) + "',";
                sql += "'" + EscapeSql(txtName.Text.Trim()) + "',";
                sql += "'" + EscapeSql(txtLName.Text.Trim()) + "',";
                // A list left at "0" is stored as NULL; otherwise its value goes in as an unquoted
                // number. The same rule applies to each lookup column here and in the UPDATE.
                sql += (cboDeptID.SelectedValue != "0") ?
                            cboDeptID.SelectedValue + "," : "NULL,";
                sql += (cboSec.SelectedValue != "0") ?
                            cboSec.SelectedValue + "," : "NULL,";
                sql += (cboCategory.SelectedValue != "0") ?
                            cboCategory.SelectedValue + "," : "NULL,";
                sql += (cboBusiness.SelectedValue != "0") ?
                            cboBusiness.SelectedValue + "," : "NULL,";
                sql += (cboSubReg.SelectedValue.Trim() != "0") ?
                            cboSubReg.SelectedValue + "," : "NULL,";
                sql += (cboBulding.SelectedValue.Trim() != "0") ?
                            cboBulding.SelectedValue + "," : "NULL,";
                sql += (cboWork.SelectedValue.Trim() != "0") ?
                            cboWork.SelectedValue + "," : "NULL,";
                sql += "'" + EscapeSql(txtAddress.Text.Trim()) + "',";
                sql += "'" + EscapeSql(txtCity.Text.Trim()) + "',";
                sql += "'" + EscapeSql(txtFname.Text.Trim()) + "',";
                sql += sDob + ",";
                sql += sValidfrom + ",";
                sql += sValidTodate + ",";
                sql += sStatus + ",";
                sql += "'" + EscapeSql(txtRemarks.Text.Trim()) + "',";
                // The creator is taken from the session's LoginID. Date() lets the database stamp
                // the current date.
                sql += "'" + EscapeSql(Session["LoginID"].ToString()) + "',";
                sql += "Date()) ";
            }
            else
            {
                // The update is keyed by token. The token itself is not changed, because the box
                // is read-only in this mode.
                sql = "Update ContractWorkers Set ";
                sql += " Name='" + EscapeSql(txtName.Text.Trim()) + "',";
                sql += " LastName='" + EscapeSql(txtLName.Text.Trim()) + "',";
                sql += (cboDeptID.SelectedValue != "0") ?
                        "DeptID=" + cboDeptID.SelectedValue + "," : "DeptID=Null,";
                sql += (cboSec.SelectedValue != "0") ?
                        "SectID=" + cboSec.SelectedValue + "," : "SectID=Null,";
                sql += (cboCategory.SelectedValue != "0") ?
                        "Category=" + cboCategory.SelectedValue + "," : "Category=Null,";
                sql += (cboBusiness.SelectedValue != "0") ?
                        "BGrpID=" + cboBusiness.SelectedValue + "," : "BGrpID=Null,";
                sql += (cboSubReg.SelectedValue != "0") ?
                        "SRegID=" + cboSubReg.SelectedValue + "," : "SRegID=Null,";
                sql += (cboBulding.SelectedValue != "0") ?
                        "BldgID=" + cboBulding.SelectedValue + "," : "BldgID=Null,";
                sql += (cboWork.SelectedValue != "0") ?
                        "FloorID=" + cboWork.SelectedValue + "," : "FloorID=Null,";
                sql += " Address='" + EscapeSql(txtAddress.Text.Trim()) + "',";
                sql += " City='" + EscapeSql(txtCity.Text.Trim()) + "',";
                sql += " FatherName='" + EscapeSql(txtFname.Text.Trim()) + "',";
                sql += " DoB=" + sDob + ",";
                sql += " ValidFrom=" + sValidfrom + ",";
                sql += " ValidTo=" + sValidTodate + ",";
                sql += " IsActive=" + sStatus + ",";
                sql += " Remarks='" + EscapeSql(txtRemarks.Text.Trim()) + "',";
                sql += " LastModifiedBy='" + EscapeSql(Session["LoginID"].ToString()) + "',";
                sql += " LastModifiedOn=Date()";
                sql += " Where TokenNo='" + EscapeSql(txtToken.Text) + "'";

            }

            // ExecCommand returns an empty string on success. Any other text is treated as the
            // error and shown, and the image steps are skipped.
            strMsg = dataService.ExecCommand(sql);
            if (strMsg == string.Empty)
            {
                sql = string.Empty;
                bool ErrFound = false;
                string existName = string.Empty;
                string newSrcFile = string.Empty;

                // For an existing record, the current photo file name is rebuilt from its stored
                // extension, e.g. token "T100" with "jpg" gives "T100.jpg". This is needed because
                // a new photo may use a different extension and would not overwrite the old file.
                if (txtToken.ReadOnly == true)
                {
                    existName = dataService.GetScalar("select ImageFileExtn from ContractWorkers Where TokenNo='" + EscapeSql(txtToken.Text.Trim()) + "'");
                    newSrcFile = txtToken.Text.Trim() + "." + existName;

                    // No upload is pending and the picture shows the placeholder, as after
                    // btnClearImage_Click. The stored file is deleted and the extension column
                    // blanked.
                    if (hdnImageFile.Value == string.Empty)
                    {
                        if (imgContWorker.ImageUrl == string.Empty || imgContWorker.ImageUrl == FOASCommon.GetNoImageURL())
                        {
                            File.Delete(sSrcPath + newSrcFile);
                            sql = "Update ContractWorkers Set ImageFileExtn='' Where TokenNo='" + EscapeSql(txtToken.Text.Trim()) + "'";
                        }
                    }

                    // An upload is replacing the photo, so the old file is removed first in case
                    // its extension differs.
                    if (hdnImageFile.Value != string.Empty)
                    {
                        File.Delete(sSrcPath + newSrcFile);
                    }
                }

                // An uploaded photo is waiting under the temporary name set by btn_inline_Click.
                // Its extension decides the final name: a temporary "pc01.png" for token "T100"
                // becomes "T100.png".
                if (hdnImageFile.Value != string.Empty)
                {
                    string tempfile = hdnImageFile.Value;
                    string strExtn = Path.GetExtension(tempfile);
                    strExtn = strExtn.Substring(1);

                    // Prepared before the copy but run only after it, and only if no error was
                    // caught.
                    sql = " Update ContractWorkers Set ImageFileExtn='" + EscapeSql(strExtn) +
                          "' Where TokenNo='" + EscapeSql(txtToken.Text.Trim()) + "'";
                    try
                    {
                        if (newSrcFile != string.Empty)
                            File.Delete(sSrcPath + newSrcFile);

                        string srcFilePath = (sSrcPath + tempfile);
                        string destFilePath = (sSrcPath + txtToken.Text.Trim() + "." + strExtn);

                        // Both names are built from posted values, so they are checked to resolve
                        // inside the photo folder before any copy. A failure is thrown into the
                        // catch below.
                        if (!IsPathInFolder(sSrcPath, srcFilePath) || !IsPathInFolder(sSrcPath, destFilePath))
                            throw new ArgumentException("Invalid image file path!");

                        // Copying with overwrite and then deleting the temporary file amounts to a
                        // move that replaces any existing photo of the same name.
                        File.Copy(srcFilePath, destFilePath, true);
                        File.Delete(srcFilePath);
                    }
                    catch (Exception exp)
                    {
                        // The record itself is already written. Only the photo step failed, so no
                        // redirect happens and the message stays visible.
                        ErrFound = true;
                        lblMsg.Text = "Data saved successfully but failed to upload the Contractor image file!";
                        lblMsg.Text += "<br/>" + exp.Message + "!";
                    }

                }
                else if (imgContWorker.ImageUrl != string.Empty &&
                        imgContWorker.ImageUrl != FOAS.CodeLibrary.FOASCommon.GetNoImageURL())
                {
                    // The webcam branch. GetContractorImage saved the capture as
                    // "__<token>.<ext>", which is renamed here without the prefix, e.g.
                    // "__T100.jpg" becomes "T100.jpg". If no such file exists, the photo and its
                    // column are left as they are.
                    string srcFile = sSrcPath + "__" + txtToken.Text.Trim() + "." + sSrcExtn;
                    string destFile = sSrcPath + txtToken.Text.Trim() + "." + sSrcExtn;
                    try
                    {
                        if (!IsPathInFolder(sSrcPath, srcFile) || !IsPathInFolder(sSrcPath, destFile))
                            throw new ArgumentException("Invalid image file path!");

                        if (File.Exists(srcFile))
                        {
                            // Removes the old photo first, because its stored extension may differ
                            // from the webcam one.
                            if (newSrcFile != string.Empty)
                                File.Delete(sSrcPath + newSrcFile);

                            File.Copy(srcFile, destFile, true);
                            File.Delete(srcFile);

                            sql = " Update ContractWorkers Set ImageFileExtn='" + EscapeSql(sSrcExtn) +
                                "' Where TokenNo='" + EscapeSql(txtToken.Text.Trim()) + "'";
                        }
                    }
                    catch (Exception exp)
                    {
                        ErrFound = true;
                        lblMsg.Text = "Data saved successfully but failed to upload the Contractor image file!";
                        lblMsg.Text += "<br/>" + exp.Message + "!";
                    }
                }
                // sql is empty when no photo change is needed, and the page then redirects
                // straight away. Otherwise the extension update must also succeed before
                // redirecting. Response.Redirect ends the current response.
                if (!ErrFound)
                {
                    if (sql.Length > 0)
                    {
                        strMsg = dataService.ExecCommand(sql);
                        if (strMsg == string.Empty)
                        {
                            Response.Redirect("ContractWorkers.aspx");
                        }
                        else
                        {
                            lblMsg.Text = FOAS.CodeLibrary.FOASCommon.
                                                    GetErrorDescription(strMsg);
                        }
                    }
                    else
                    {
                        Response.Redirect("ContractWorkers.aspx");
                    }
                }
            }
            else
            {
                lblMsg.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(strMsg);
            }
        }

        /// <summary>
        /// Reruns the query with whatever filters are currently in the form.
        /// </summary>
        protected void btnSearch_Click1(object sender, EventArgs e)
        {
            bindgrid();
        }

        protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new page index is set before rebinding, because bindgrid re-queries and binds
            // from scratch.
            grdMain.PageIndex = e.NewPageIndex;
            bindgrid();
        }

        /// <summary>
        /// Repeats the "D" check on the server, since hiding the column alone does not block the
        /// event. The record ID is read from the hidden first cell that bindgrid fills. On success
        /// the page reloads in search mode.
        /// </summary>
        protected void grdMain_RowDeleting1(object sender, GridViewDeleteEventArgs e)
        {
            AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMsg.Text = AccessMessage;
                return;
            }
            string strMsg = dataService.ExecCommand("Delete from ContractWorkers where ID = " +
                            grdMain.Rows[e.RowIndex].Cells[0].Text).Trim();
            if (strMsg == string.Empty)
            {
                Response.Redirect("ContractWorkers.aspx?");
            }
            else
            {
                string sErrMsg = strMsg.ToLower();
                // A database error containing this phrase is shown as the "record is still
                // referenced" message; any other error goes through the shared error description.
                if (sErrMsg.Contains("the record cannot be deleted"))
                {
                    lblMsg.Text = "Cannot delete this Contractor! It's being referenced by Contractor/Key/Vehicle Register!";
                }
                else
                {
                    lblMsg.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(sErrMsg);
                }
            }
        }

        /// <summary>
        /// Leaves a single placeholder item with value "0", which every "0" test on this page reads
        /// as "no section". It also guarantees that index 0 exists for clearfield.
        /// </summary>
        private void ClearSectionList()
        {
            cboSec.Items.Clear();
            cboSec.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
            cboSec.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the section list for the newly chosen department and keeps focus on the
        /// department list.
        /// </summary>
        protected void cboDeptID_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSectionForDepartment();
            SetFocus(cboDeptID);
        }

        /// <summary>
        /// Loads only the sections of the selected department. A blank or "0" department, or one
        /// with no sections, falls back to the placeholder-only list, so the list is never left
        /// empty.
        /// </summary>
        private void SetSectionForDepartment()
        {
            string sDept = cboDeptID.SelectedValue.Trim();
            if ((sDept != string.Empty) && (sDept != "0"))
            {
                cboSec.DataSource = dataService.
                    GetSubTypeList(FOASCommon.ST_CODE_SECTION,
                    true, string.Empty, sDept);
                cboSec.DataTextField = "Name";
                cboSec.DataValueField = "ID";
                cboSec.DataBind();

                if (cboSec.Items.Count == 0)
                    ClearSectionList();
            }
            else
            {
                ClearSectionList();
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Reloads the page with no request keys, so Page_Load takes its final branch: the
            // search layout with the "L" check.
            Response.Redirect("ContractWorkers.aspx?");
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            // Same reload as Cancel, which discards every filter value.
            Response.Redirect("ContractWorkers.aspx?");
        }

        /// <summary>
        /// The direction flips on each header click whatever the column. The first click on a fresh
        /// page gives DESC, the next ASC, and so on, so switching columns may start in either
        /// direction. Both values keep a leading space because bindgrid appends them straight to
        /// the column name.
        /// </summary>
        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                bindgrid();
            }
            else
            {
                LastSortDirection = " ASC";
                bindgrid();
            }
        }

        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only the header row is changed. It receives the current sort column and direction so
            // it can show clickable headers.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Token No");
            }
        }

        /// <summary>
        /// Fetches a webcam photo into a temporary "__" file and keeps focus on the button.
        /// </summary>
        protected void btnGetImage_Click(object sender, EventArgs e)
        {
            GetContractorImage();
            SetFocus(btnGetImage);

        }

        /// <summary>
        /// Removes leftover webcam captures, "__"-prefixed files, for every worker in the table. It
        /// runs on each first page load. Temporary uploads named after the client address are not
        /// touched here. File.Delete does not fail on a missing file, but any other failure stops
        /// the loop at that row and is only logged.
        /// </summary>
        private void DeleteTempImageFiles()
        {
            string sPath = FOASCommon.
                                GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images_ContractWorker, true);
            string sExtn = FOASCommon.
                                GetApplicationVarValue("system/visitor_image_file_extension");

            string strSql = "Select TokenNo, ImageFileExtn,";
            // Builds the prefixed name from the stored extension in SQL, so it can be deleted
            // alongside the one built from the configured extension.
            strSql += " '__' & TokenNo & '.' & ImageFileExtn as [FileName] ";
            strSql += " From ContractWorkers";
            DataTable dtTempImages = dataService.GetDataTable(strSql);
            try
            {
                foreach (DataRow DR in dtTempImages.Rows)
                {
                    File.Delete(sPath + "__" + DR[0].ToString() + "." + sExtn);

                    // A worker with no stored extension has only the configured-extension name to
                    // delete.
                    if (DR[1].ToString().Trim() != string.Empty)
                    {
                        File.Delete(sPath + "__" + DR[2].ToString());
                    }
                }
            }
            catch (Exception exp)
            {
                ExceptionHandler.LogError(exp);
            }
        }

        /// <summary>
        /// Identifies the calling machine, asks FOASCommon for the webcam server URL configured for
        /// that address, and downloads and decodes the picture. It then saves the picture as
        /// "__&lt;token&gt;.&lt;ext&gt;" in the photo folder and previews it. The hidden upload
        /// name is emptied so that btnSave_Click takes the webcam branch.
        /// </summary>
        private void GetContractorImage()
        {

            // REMOTE_HOST is tried only when REMOTE_ADDR is blank. With neither available there is
            // no way to find the webcam server, so the method stops with a message.
            string sIPAddress = Request.ServerVariables["REMOTE_ADDR"].ToString().Trim();

            if (sIPAddress == string.Empty)
            {
                sIPAddress = Request.ServerVariables["REMOTE_HOST"].ToString().Trim();
            }
            if (sIPAddress == string.Empty)
            {
                lblMsg.Text = "Unable to get the Remote Host Address/Name!";
                lblMsg.Text += "<BR>Image could not be retrieved from the Webcam Server!";
                return;
            }

            string sURL = FOASCommon.GetRemoteWebCamServerURL(sIPAddress);

            string sDestPath = FOASCommon.GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images_ContractWorker, true);
            string sFileName = txtToken.Text.Trim() + "." +
                            FOASCommon.GetApplicationVarValue(
                            "system/visitor_image_file_extension");

            try
            {
                // The token comes from the form, so the target name is checked to resolve inside
                // the photo folder before anything is downloaded.
                if (!IsPathInFolder(sDestPath, sDestPath + "__" + sFileName))
                    throw new ArgumentException("Invalid image file path!");

                WebClient wc = new WebClient();
                Stream stream = wc.OpenRead(sURL);
                System.Drawing.Image img = System.Drawing.Image.FromStream(stream);

                if (Directory.Exists(sDestPath))
                {
                    hdnImageFile.Value = string.Empty; //-- Because it is the main folder and not the temp folder!

                    // Any earlier capture for the same token is removed before the new one is
                    // written.
                    File.Delete(sDestPath + "__" + sFileName);
                    img.Save(sDestPath + "__" + sFileName);

                    // Preview URL with a ticks query string so the browser fetches the new capture
                    // instead of a cached one.
                    imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.
                                                    GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images_ContractWorker) +
                                                    "__" + sFileName + "?time=" +
                                                                    System.DateTime.Now.Ticks;
                }
                else
                {
                    // The folder is missing, so the placeholder is shown and nothing is saved.
                    lblMsg.Text = sDestPath + "<BR>This folder path is invalid/does not exist!";
                    imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetNoImageURL();
                }
                stream.Close();
            }
            catch (Exception exp)
            {
                // A connection failure gets a hint about the webcam and its server. Every error
                // message is followed by the address and URL that were used, so the configuration
                // can be checked.
                if (exp.Message.ToLower().Contains("unable to connect to the remote server"))
                {
                    lblMsg.Text = "Unable to get Webcam image!";
                    lblMsg.Text += "<BR>Please check whether Webcam is connected and working " +
                        "and whether the Webcam Server is running!";
                }
                else
                {
                    lblMsg.Text = exp.Message;
                }
                lblMsg.Text += "<BR>Remote Host IP: " + sIPAddress;
                lblMsg.Text += "<BR>Configured/Default Webcam Server URL for the IP: " + sURL;

                imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetNoImageURL();
            }
        }

        /// <summary>
        /// Shows the placeholder and drops any pending upload. For an existing record,
        /// btnSave_Click then deletes the stored photo and blanks its extension.
        /// </summary>
        protected void btnClearImage_Click(object sender, EventArgs e)
        {
            imgContWorker.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetNoImageURL();
            hdnImageFile.Value = string.Empty;
        }

        /// <summary>
        /// Checks that an image was uploaded and passes ValidateImageFile, where any returned text
        /// is an error. It then saves the file in the photo folder under "&lt;client
        /// address&gt;.&lt;ext&gt;" and previews it. The name goes into hdnImageFile so
        /// btnSave_Click can rename the file to the token's name.
        /// </summary>
        protected void btn_inline_Click(object sender, EventArgs e)
        {
            string sPath = string.Empty;
            string sExtn = string.Empty;

            //-------------------------------------------------------
            //Check whether it is an image
            //-------------------------------------------------------
            HttpPostedFile file = fluConWorker.PostedFile;

            if (FOASCommon.IsImageFileUploaded(file))
            {
                string retStr = FOASCommon.ValidateImageFile(file);
                if (retStr != String.Empty)
                {
                    lblMsg.Text = retStr;
                    return;
                }

                // The extension is kept without its dot, e.g. ".png" becomes "png", so it can be
                // stored in ImageFileExtn and reattached later.
                sExtn = Path.GetExtension(file.FileName);
                sExtn = sExtn.Substring(1);

                sPath =
                    FOASCommon.GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images_ContractWorker, true);

                //-------------------------------------------------------
                //Save it to the File System (Images Folder)
                //-------------------------------------------------------
                try
                {
                    string remoteHost = Request.ServerVariables["REMOTE_ADDR"].ToString().Trim();
                    if (remoteHost == string.Empty)
                    {
                        remoteHost = Request.ServerVariables["REMOTE_HOST"].ToString().Trim();
                    }
                    if (remoteHost == string.Empty)
                    {
                        lblMsg.Text = "Unable to get the Remote Host Address/Name!";
                        lblMsg.Text += "<BR>Image could not be retrieved from the Webcam Server!";
                        return;
                    }

                    // The temporary name comes from the client address rather than the token,
                    // because the token may not be entered yet. Two uploads from the same address
                    // before saving replace each other.
                    string sFileName = remoteHost + "." + sExtn;
                    hdnImageFile.Value = sFileName;

                    file.SaveAs(sPath + sFileName);

                    imgContWorker.ImageUrl =
                            FOAS.CodeLibrary.FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_ContractWorker, false)
                            + remoteHost + "." + sExtn + "?time=" + System.DateTime.Now.Ticks;
                }
                catch (Exception exp)
                {
                    // The hidden name is cleared so a later save does not try to copy a file that
                    // was never written; the error is appended to any existing message.
                    hdnImageFile.Value = string.Empty;
                    lblMsg.Text += "<br/>" + exp.Message + "!";
                }
            }
            else
            {
                // Shown when no image file was posted, or the posted file was not accepted as an
                // image.
                lblMsg.Text = "Invalid image file!";
            }
        }
    }
}
