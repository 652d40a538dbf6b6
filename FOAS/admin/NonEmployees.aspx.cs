/*
 * Serves an admin page that searches, creates, edits and deletes non-employee records, and stores
 * each record's photo as a file named after its token number. On first load the query string picks
 * the mode: "new" opens a blank entry form, "TokenNo" loads one record for editing, and anything
 * else shows the search form, whose results bind to a paged, sortable grid. Saving first writes
 * the record, then moves a staged photo (an upload or a webcam capture) to its final name and
 * records its extension. Rights come from FOASCommon.GetUserAccess, where an empty message means
 * allowed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;
using System.Net;
using System.IO;

namespace FOAS.admin
{
    public partial class NonEmployees : FOAS.CodeLibrary.basePage
    {
        /// <summary>
        /// Module key passed to every GetUserAccess call and to the tooltip lookup. An empty
        /// returned message means the requested right is granted; any other text is shown, and the
        /// matching controls are hidden.
        /// </summary>
        private const string MODULE_NAME = "NonEmployee";
        /// <summary>
        /// Holds the text of the latest access check. Each check overwrites it, so it reflects only
        /// the most recent right tested.
        /// </summary>
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";

        /// <summary>
        /// Runs on every request. The first access check gates the whole page: if it fails, the
        /// main and shortcut panels are hidden and the method returns before tooltips are set. On
        /// first load only, the form is prepared and the query string picks a mode, checked in this
        /// order: new, search, TokenNo, then a default search form.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            spFName.Visible = false;

            // Read on every request, postbacks included, and exposed to the page as a protected
            // field.
            DEFAULT_REG = FOAS.CodeLibrary.FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");

            if (AccessMessage != "")
            {
                divShortcut.Visible = false;
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // Client-side keypress filters are attached on every request, before the postback
            // check, so they are present whichever mode or postback produced the page.
            txtToken.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtLName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtFname.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtAddress.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtCity.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            fluNonEmployees.Attributes.Add("contenteditable", "false");
            string TokenNo = string.Empty;
            // First-load setup. The defaults set here leave the page in search mode, with a
            // read-only token box and the placeholder photo; the mode branches below then override
            // them.
            if (!IsPostBack)
            {
                FOASCommon.SetGridSettings(gvNonEmployees);
                SetFocus(cboSubReg);

                FOASCommon.SetGridSettings(gvNonEmployees);
                // Removes the staged "__"-prefixed photo files for every stored token before this
                // page can stage a new one.
                DeleteTempImageFiles();
                // The lists must be filled here, before the edit branch below selects stored
                // values in them with FindByValue.
                FillDropDowns();

                TogglebuttonStatus(false);

                txtToken.ReadOnly = true;
                txtToken.CssClass = "inputstyle_readonly";

                imgNonEmployee.ImageUrl = FOASCommon.GetNoImageURL();

                // New mode shows the entry form with an editable token box, which btnSave_Click
                // later reads as meaning insert. An onblur script checks the token on the client,
                // and the insert right decides whether Save and Cancel stay visible.
                if (Request["new"] != null)
                {
                    txtToken.Attributes.Add("onblur", "javascript:return checkNonEmpTokenExist()");
                    TogglebuttonStatus(true);

                    txtToken.ReadOnly = false;
                    txtToken.CssClass = "inputstyle";

                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        btnSave.Visible = false;
                        btnCancel.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if (Request["search"] != null)
                {
                    // Search mode gives the same layout as the default branch. It is gated by the
                    // list right, which hides Search and Clear when refused.
                    TogglebuttonStatus(false);

                    txtToken.ReadOnly = false;
                    txtToken.CssClass = "inputstyle";

                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if (Request["TokenNo"] != null)
                {
                    // Edit mode fixes the token and skips it in tab order; its read-only state
                    // makes btnSave_Click issue an update keyed on it. Two rights are checked in
                    // turn, and failing either hides Save and Cancel. The record is loaded only
                    // when the second check passes.
                    txtToken.ReadOnly = true;
                    txtToken.CssClass = "inputstyle_readonly";
                    txtToken.TabIndex = -1;
                    TogglebuttonStatus(true);
                    TokenNo = Request.QueryString["TokenNo"].ToString();

                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != "")
                    {
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != "")
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                    }
                    else
                    {
                        // Dates come back formatted by GetDateFormat, and IsActive comes back as
                        // the text Active or InActive. The token from the query string has its
                        // quotes doubled by EscapeSql before it goes into the literal.
                        string sqlStr = "SELECT ID,SRegID,TokenNo,[Name],Address,City,"
                            + FOAS.CodeLibrary.FOASCommon.GetDateFormat("DoB", "DoB", false) + ",";
                        sqlStr += "FatherName,DeptID,SectID,BldgID,FloorID,Category,BGrpID,switch(IsActive = True, 'Active',"
                            + "IsActive = False, 'InActive') as  Status,"
                            + FOAS.CodeLibrary.FOASCommon.GetDateFormat("ValidFrom", "ValidFrom", false) + ",";
                        sqlStr += FOAS.CodeLibrary.FOASCommon.GetDateFormat("ValidTo", "ValidTo", false)
                            + ",Remarks,ImageFileExtn,"
                            + "CreatedBy,CreatedOn,LastModifiedBy,LastModifiedOn,LastName FROM NonEmployees "
                            + "where TokenNo ='" + EscapeSql(TokenNo) + "'";

                        DataTable dt = dataService.GetDataTable(sqlStr);

                        if (dt.Rows.Count > 0)
                        {
                            // Copies each matching row into the form. If several rows share the
                            // token, the last row's values remain.
                            foreach (DataRow ItemData in dt.Rows)
                            {
                                txtToken.Text = ItemData["TokenNo"].ToString();
                                txtName.Text = ItemData["Name"].ToString();
                                txtLName.Text = ItemData["LastName"].ToString();
                                txtAddress.Text = ItemData["Address"].ToString();
                                txtFname.Text = ItemData["FatherName"].ToString();
                                txtCity.Text = ItemData["City"].ToString();

                                // FindByValue returns null for a value not in the list, and
                                // IndexOf(null) gives -1. That leaves the list with no selection
                                // rather than on the placeholder.
                                cboSubReg.SelectedIndex = cboSubReg.Items.IndexOf(
                                    cboSubReg.Items.FindByValue(ItemData["SregID"].ToString()));
                                cboDeptID.SelectedIndex = cboDeptID.Items.IndexOf(
                                    cboDeptID.Items.FindByValue(ItemData["DeptID"].ToString()));
                                // Sections depend on the department, so the section list is
                                // reloaded for the department just selected. Without this, the
                                // section lookup on the next line would search only the
                                // placeholder item.
                                SetSectionForDepartment();
                                cboSec.SelectedIndex = cboSec.Items.IndexOf(
                                    cboSec.Items.FindByValue(ItemData["SectId"].ToString()));
                                cboBulding.SelectedIndex = cboBulding.Items.IndexOf(
                                    cboBulding.Items.FindByValue(ItemData["BldgID"].ToString()));
                                cboWork.SelectedIndex = cboWork.Items.IndexOf(
                                    cboWork.Items.FindByValue(ItemData["FloorID"].ToString()));
                                cboCategory.SelectedIndex = cboCategory.Items.IndexOf(
                                    cboCategory.Items.FindByValue(ItemData["Category"].ToString()));
                                cboBusiness.SelectedIndex = cboBusiness.Items.IndexOf(
                                    cboBusiness.Items.FindByValue(ItemData["BgrpID"].ToString()));
                                // Maps the status text back to a list value. InActive lowercases
                                // to inactive and selects 0; any other text, including Active or
                                // an empty value, selects 1.
                                string Status = ItemData["Status"].ToString().ToLower();
                                string statusValue = Status == "inactive" ? "0" : "1";
                                cboStatus.SelectedIndex = cboStatus.Items.IndexOf(cboStatus.Items.FindByValue(statusValue));

                                txtRemarks.Text = ItemData["Remarks"].ToString();
                                txtDatePicker.DateValue = ItemData["DoB"].ToString();
                                txtValidFrom.DateValue = ItemData["ValidFrom"].ToString();
                                txtValidTo.DateValue = ItemData["ValidTo"].ToString();
                                // The first path uses the same form this page passes to File
                                // calls, so Exists tests the disk. If the file is there, the URL
                                // is rebuilt with the other path form plus the current ticks. Each
                                // load then gives a new URL, so the browser does not show a cached
                                // photo. With no extension stored, the name ends in a bare dot and
                                // normally falls back to the placeholder.
                                imgNonEmployee.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_NonEmployee, true)
                                    + TokenNo + "." + ItemData["ImageFileExtn"];
                                if (System.IO.File.Exists(imgNonEmployee.ImageUrl))
                                {
                                    imgNonEmployee.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_NonEmployee)
                                        + TokenNo + "." + ItemData["ImageFileExtn"] + "?time=" + System.DateTime.Now.Ticks;
                                }
                                else
                                {
                                    imgNonEmployee.ImageUrl = FOASCommon.GetNoImageURL();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Default mode, used when no recognised query key is present, shows the search
                    // form. It is gated by the same list right as search mode.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "")
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }

                    txtToken.ReadOnly = false;
                    txtToken.CssClass = "inputstyle";
                }
            }
            // Runs on postbacks as well, but not when the page-level access check returned early.
            FOASCommon.ToolTip(MODULE_NAME, Table1);
        }

        /// <summary>
        /// Switches between entry mode and search mode. True shows Save, Cancel, the photo
        /// controls, the remarks and the required-field markers; false shows Search, Clear and the
        /// results table. Every listed control is set to one side or the other, so each call fully
        /// decides the layout.
        /// </summary>
        private void TogglebuttonStatus(bool Status)
        {
            btnCancel.Visible = Status;
            btnClear.Visible = !(Status);
            btnSave.Visible = Status;
            btnSearch.Visible = !Status;
            spnImage.Visible = Status;
            btnClearImage.Visible = Status;
            btnGetImage.Visible = Status;
            lblRem.Visible = Status;
            lblfluNonEmployee.Visible = Status;
            imgNonEmployee.Visible = Status;
            txtRemarks.Visible = Status;
            SubRegSM.Visible = Status;
            TokenSM.Visible = Status;
            NameSM.Visible = Status;
            fluNonEmployees.Visible = Status;

            NonEmployeesSearchTable.Visible = !Status;
        }

        /// <summary>
        /// Blanks the text fields, returns each listed dropdown to its first item and makes the
        /// token editable again, which btnSave_Click would treat as an insert.
        /// </summary>
        private void Clearfields()
        {
            txtName.Text = "";
            txtAddress.Text = "";
            txtRemarks.Text = "";
            txtCity.Text = "";
            txtFname.Text = "";
            txtToken.Text = "";
            txtLName.Text = "";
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
        /// Binds every lookup list from dataService. The section list is reset to its single
        /// placeholder after departments are bound, because sections are only loaded once a
        /// department is chosen.
        /// </summary>
        protected void FillDropDowns()
        {
            cboDeptID.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDeptID.DataTextField = "Name";
            cboDeptID.DataValueField = "ID";
            cboDeptID.DataBind();

            ClearSectionList();

            cboBusiness.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_BUSINESS_GROUP, true, "");
            cboBusiness.DataTextField = "Name";
            cboBusiness.DataValueField = "ID";
            cboBusiness.DataBind();

            // With new or id in the query string, the sub-register list is loaded through the
            // one-argument overload. Otherwise it uses the overload given true and an empty
            // string, the same arguments the other lists receive.
            if (Request["new"] != null || Request["id"] != null)
            {
                cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_NONEMPLOYEES);
            }
            else
            {
                cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_NONEMPLOYEES, true, "");
            }

            cboSubReg.DataTextField = "name";
            cboSubReg.DataValueField = "id";
            cboSubReg.DataBind();

            cboWork.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_FLOOR, true, "");
            cboWork.DataTextField = "name";
            cboWork.DataValueField = "id";
            cboWork.DataBind();

            cboBulding.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_BUILDING, true, "");
            cboBulding.DataTextField = "Name";
            cboBulding.DataValueField = "ID";
            cboBulding.DataBind();

            cboCategory.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_NONEMP_CATEGORY, true, "");
            cboCategory.DataTextField = "name";
            cboCategory.DataValueField = "id";
            cboCategory.DataBind();
            // The status list gets true in search or default mode and false when adding or
            // editing. btnSave_Click reads this list by position, so its item order matters there.
            if (Request["new"] == null && Request["TokenNo"] == null)
            {
                FOAS.CodeLibrary.FOASCommon.GetStatusList(this.cboStatus, true);
            }
            else
            {
                FOAS.CodeLibrary.FOASCommon.GetStatusList(this.cboStatus, false);
            }

        }

        /// <summary>
        /// Builds the search query from every filled field and binds the result to the grid. A
        /// dropdown adds a condition only when something other than its first item is selected; a
        /// text box adds one only when it is non-empty after trimming. Every condition is appended
        /// with "and" after Where 1=1, so none needs to know whether it is the first.
        /// </summary>
        private void BindGridview()
        {
            string var_sql = string.Empty;
            var_sql = " Select NE.ID,NE.SRegID,NE.TokenNo,NE.Name,NE.Address, NE.City,NE.DOB,";
            var_sql += " NE.FatherName,NE.DeptID,NE.SectId,NE.BldgId, NE.FloorId,NE.Category,NE.BgrpId,";
            var_sql += " switch(NE.IsActive = True,  'Active', NE.IsActive = False, 'InActive') as IsActive,";
            var_sql += "  NE.ValidFrom,NE.ValidTo,NE.Remarks,NE.ImageFileExtn, ";
            var_sql += " NE.CreatedBy,NE.CreatedOn,NE.LastModifiedBy,NE.LastModifiedOn, S.name as DeptName,";
            var_sql += " SU.name as SectName,SUB.name as BGrpName, SUBT.name as SubRegName,SUBTY.name as WorkFloor, ";
            var_sql += " SUBTYP.name as CategoryName, NE.LastName, ";
            // FullName is LastName alone when Name is null, otherwise Name, a space and LastName.
            // The parentheses around each join are required by this SQL dialect when more than two
            // tables are joined.
            var_sql += " iif(isnull(NE.Name),NE.LastName,NE.Name & ' ' & NE.LastName) as FullName  from (((((NonEmployees ";
            var_sql += " NE left join SubTypes S on NE.DeptID= S.ID)";
            var_sql += " left join SubTypes SU on NE.SectID = SU.ID) ";
            var_sql += " left join SubTypes SUB on NE.BgrpID = SUB.ID) ";
            var_sql += " left join SubTypes SUBT on NE.SRegID = SUBT.ID)";
            var_sql += " left join SubTypes SUBTY on NE.FloorID = SUBTY.ID) ";
            var_sql += " left join SubTypes SUBTYP on NE.Category = SUBTYP.ID Where 1=1";

            // Each selected dropdown value is appended unquoted, as a number. Index 0 is taken to
            // mean no filter.
            string regid = cboSubReg.SelectedValue.Trim();
            if (cboSubReg.SelectedIndex != 0)
            {
                var_sql += " and NE.SregID = " + regid;
            }


            string floorid = cboWork.SelectedValue.Trim();
            if (cboWork.SelectedIndex != 0)
            {
                var_sql += " and NE.FloorID = " + floorid;
            }

            string Bgroup = cboBusiness.SelectedValue.Trim();
            if (cboBusiness.SelectedIndex != 0)
            {
                var_sql += " and NE.BgrpID = " + Bgroup;
            }

            string departid = cboDeptID.SelectedValue.Trim();
            if (cboDeptID.SelectedIndex != 0)
            {
                var_sql += " and NE.DeptID = " + departid;
            }

            string catid = cboCategory.SelectedValue.Trim();
            if (cboCategory.SelectedIndex != 0)
            {
                var_sql += " and NE.Category = " + catid;
            }

            string bldgid = cboBulding.SelectedValue.Trim();
            if (cboBulding.SelectedIndex != 0)
            {
                var_sql += " and NE.BldgID = " + bldgid;
            }

            string sectid = cboSec.SelectedValue.Trim();
            if (cboSec.SelectedIndex != 0)
            {
                var_sql += " and NE.SectId = " + sectid;
            }

            // Text filters match anywhere in the column: a name of ann becomes like '%ann%', which
            // also matches Joanne. Quotes are doubled by EscapeSql before the value goes into the
            // literal.
            string name = txtName.Text.Trim();
            if (name != string.Empty)
            {
                var_sql += " and NE.Name like '%" + EscapeSql(name) + "%' ";
            }
            string lname = txtLName.Text.Trim();
            if (lname != string.Empty)
            {
                var_sql += " and NE.LastName like '%" + EscapeSql(lname) + "%' ";
            }
            // Index 0 means any status. Otherwise, value 1 keeps active records and any other
            // value keeps inactive ones.
            if (cboStatus.SelectedIndex != 0)
            {
                if (cboStatus.SelectedValue == "1")
                {
                    var_sql += " and NE.IsActive = True";
                }
                else
                {
                    var_sql += " and NE.IsActive = False";
                }
            }

            string add = txtAddress.Text.Trim();
            if (add != string.Empty)
            {
                var_sql += " and NE.Address like '%" + EscapeSql(add) + "%' ";
            }
            string city = txtCity.Text.Trim();
            if (city != string.Empty)
            {
                var_sql += " and NE.City Like '%" + EscapeSql(city) + "%' ";
            }

            string fathername = txtFname.Text.Trim();
            if (fathername != string.Empty)
            {
                var_sql += " and NE.FatherName like '%" + EscapeSql(fathername) + "%' ";
            }

            string tokenno = txtToken.Text.Trim();
            if (tokenno != string.Empty)
            {
                var_sql += " and NE.TokenNo like '%" + EscapeSql(tokenno) + "%' ";
            }

            // Dates are converted by DateFunctions.ConvertDtFormat and wrapped in # as date
            // literals; an empty result adds no condition. The birth date must match exactly.
            // ValidFrom and ValidTo bound the window from inside: a record passes only if it
            // starts on or after the given start and ends on or before the given end.
            string dob = DateFunctions.ConvertDtFormat(txtDatePicker.DateValue.Trim());
            if (dob != string.Empty)
            {
                var_sql += " and NE.DOB = #" + dob + "#";
            }

            string validfrom = DateFunctions.ConvertDtFormat(txtValidFrom.DateValue);
            string validto = DateFunctions.ConvertDtFormat(txtValidTo.DateValue);
            if (validfrom != string.Empty)
            {
                var_sql += " and NE.ValidFrom >= #" + validfrom + "#";
            }

            if (validto != string.Empty)
            {
                var_sql += " and NE.ValidTo <= #" + validto + "#";
            }

            // Rows are ordered by token by default. A sort chosen in the grid is applied
            // afterwards on the DataView and replaces this order.
            var_sql += " Order By NE.TokenNo";
            try
            {
                DataTable dt = dataService.GetDataTable(var_sql);
                DataView dv = dt.DefaultView;
                // Direction values carry their own leading space, so column TokenNo with direction
                // " DESC" gives the sort string "TokenNo DESC".
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    dv.Sort = LastSortColumn + LastSortDirection;
                }
                gvNonEmployees.DataSource = dv;
                // Column 0 holds the record ID that gvNonEmployees_RowDeleting reads from
                // Cells[0]. It is made visible only while binding so its cells receive the text,
                // then hidden from display.
                gvNonEmployees.Columns[0].Visible = true;
                gvNonEmployees.DataBind();
                gvNonEmployees.Columns[0].Visible = false;

                // Without the delete right, column 9 is hidden and the refusal message is shown;
                // the search results themselves still bind.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    gvNonEmployees.Columns[9].Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
            }
            catch (Exception ex)
            {
                lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        /// <summary>
        /// Saves the form as one record, then settles its photo. The steps run in order: birth-date
        /// check, duplicate-token check on insert, the main insert or update, then the photo file
        /// moves and a second update for ImageFileExtn. The page redirects only when both
        /// statements succeed; any failure leaves the form on screen with a message.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            string validFromDate = string.Empty;
            string validToDate = string.Empty;

            string dob = txtDatePicker.DateValue.Trim();
            string sqlStr = string.Empty;
            // Status goes by position, not by item value: the first item stores IsActive as 1, and
            // any other item stores 0.
            string status = (cboStatus.SelectedIndex == 0) ? "1" : "0";
            string Msg = string.Empty;

            #region "Date checks..."

            #region "DOB checks"

            // An empty birth date is written as the SQL keyword NULL. Otherwise the converted date
            // is quoted, which is why dob already includes its quotes when it is concatenated
            // below.
            if (dob == string.Empty)
            {
                dob = "NULL";
            }
            else
            {
                dob = "'" + DateFunctions.ConvertDtFormat(dob) + "'";

                // Today's date is built without its time part, so a birth date of today passes. A
                // date even one day later compares greater and stops the save.
                DateTime sqldate = Convert.ToDateTime(DateFunctions.ConvertDtFormat(txtDatePicker.DateValue));
                DateTime todaydt = System.DateTime.Now;
                DateTime todaydt1 = new DateTime(todaydt.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
                if (todaydt1.CompareTo(sqldate) < 0)
                {
                    lblMsg.Text = "Date of Birth cannot be in future!";
                    return;
                }
            }

            #endregion

            #endregion

            #region "Token No. exists check..."

            // Only an editable token means a new record, so only then is the token checked for
            // duplicates. The comparison ignores case and surrounding spaces.
            if (!txtToken.ReadOnly)
            {
                string TokenNoInDb = dataService.GetScalar("Select TokenNo from NonEmployees where TokenNo='"
                    + EscapeSql(txtToken.Text.Trim()) + "'");
                if (TokenNoInDb.Trim().ToLower() == txtToken.Text.Trim().ToLower())
                {
                    lblMsg.Text = "Token No already exists!";
                    return;
                }
            }

            #endregion

            string destinationpath = string.Empty;
            string DefaultImageFileExtn = string.Empty;

            // The configured default extension names webcam captures, both the staged __ file and
            // its final copy. destinationpath is the folder form used for File calls.
            DefaultImageFileExtn = FOASCommon.GetApplicationVarValue("system/visitor_image_file_extension");
            destinationpath = FOAS.CodeLibrary.FOASCommon.GetPathInfo(
                FOAS.CodeLibrary.FOASCommon.PathVariables.Images_NonEmployee, true);

            #region "Date values..."

            if (txtValidFrom.DateValue != "")
            {
                validFromDate = "'" + DateFunctions.ConvertDtFormat(txtValidFrom.DateValue) + "'";
            }
            else
            {
                validFromDate = "NULL";
            }

            if (txtValidTo.DateValue != "")
            {
                validToDate = "'" + DateFunctions.ConvertDtFormat(txtValidTo.DateValue) + "'";
            }
            else
            {
                validToDate = "NULL";
            }

            #endregion

            #region "Sql Statement..."

            // Insert versus update is decided by the token box's read-only state, set during first
            // load. Edit mode locks the token, so a locked token updates the row with that token,
            // and an editable one inserts a new row.
            if (!txtToken.ReadOnly)// Insert
            {
                sqlStr = "Insert into NonEmployees(TokenNo, Name, LastName, DeptID, SectID, Category, ";
                sqlStr += "BGrpID, SRegID, BldgID, FloorID, Address, City, FatherName, ";
                sqlStr += "DoB, ValidFrom, ValidTo, IsActive, Remarks, CreatedBy, CreatedOn) ";

                sqlStr += "Values('" + EscapeSql(txtToken.Text.Trim()) + "',";

                sqlStr += "'" + EscapeSql(txtName.Text.Trim()) + "',";

                sqlStr += "'" + EscapeSql(txtLName.Text.Trim()) + "',";

                // A dropdown value of 0, the placeholder, is stored as NULL. Any other value is
                // written unquoted as the ID.
                sqlStr += (cboDeptID.SelectedValue != "0") ? cboDeptID.SelectedValue + "," : "NULL,";

                sqlStr += (cboSec.SelectedValue != "0") ? cboSec.SelectedValue + "," : "NULL,";

                sqlStr += (cboCategory.SelectedValue != "0") ? cboCategory.SelectedValue + "," : "NULL,";

                sqlStr += (cboBusiness.SelectedValue != "0") ? cboBusiness.SelectedValue + "," : "NULL,";

                sqlStr += (cboSubReg.SelectedValue.Trim() != "0") ? cboSubReg.SelectedValue + "," : "NULL,";

                sqlStr += (cboBulding.SelectedValue.Trim() != "0") ? cboBulding.SelectedValue + "," : "NULL,";

                sqlStr += (cboWork.SelectedValue.Trim() != "0") ? cboWork.SelectedValue + "," : "NULL,";

                sqlStr += "'" + EscapeSql(txtAddress.Text.Trim()) + "',";

                sqlStr += "'" + EscapeSql(txtCity.Text.Trim()) + "',";

                sqlStr += "'" + EscapeSql(txtFname.Text.Trim()) + "',";

                sqlStr += dob + ",";

                sqlStr += validFromDate + ",";

                sqlStr += validToDate + ",";

                sqlStr += status + ",";

                sqlStr += "'" + EscapeSql(txtRemarks.Text.Trim()) + "',";

                sqlStr += "'" + Session["LoginID"].ToString() + "',";

                sqlStr += "Date()) ";
            }
            else// Update
            {
                sqlStr = "Update NonEmployees Set ";

                sqlStr += " Name='" + EscapeSql(txtName.Text.Trim()) + "',";

                sqlStr += " LastName='" + EscapeSql(txtLName.Text.Trim()) + "',";

                sqlStr += (cboDeptID.SelectedValue != "0") ? "DeptID=" + cboDeptID.SelectedValue + "," : "DeptID=Null,";

                sqlStr += (cboSec.SelectedValue != "0") ? "SectID=" + cboSec.SelectedValue + "," : "SectID=Null,";

                sqlStr += (cboCategory.SelectedValue != "0") ? "Category=" + cboCategory.SelectedValue + "," : "Category=Null,";

                sqlStr += (cboBusiness.SelectedValue != "0") ? "BGrpID=" + cboBusiness.SelectedValue + "," : "BGrpID=Null,";

                sqlStr += (cboSubReg.SelectedValue != "0") ? "SRegID=" + cboSubReg.SelectedValue + "," : "SRegID=Null,";

                sqlStr += (cboBulding.SelectedValue != "0") ? "BldgID=" + cboBulding.SelectedValue + "," : "BldgID=Null,";

                sqlStr += (cboWork.SelectedValue != "0") ? "FloorID=" + cboWork.SelectedValue + "," : "FloorID=Null,";

                sqlStr += " Address='" + EscapeSql(txtAddress.Text.Trim()) + "',";

                sqlStr += " City='" + EscapeSql(txtCity.Text.Trim()) + "',";

                sqlStr += " FatherName='" + EscapeSql(txtFname.Text.Trim()) + "',";

                sqlStr += " DoB=" + dob + ",";

                sqlStr += " ValidFrom=" + validFromDate + ",";

                sqlStr += " ValidTo=" + validToDate + ",";

                sqlStr += " IsActive=" + status + ",";

                sqlStr += " Remarks='" + EscapeSql(txtRemarks.Text.Trim()) + "',";

                sqlStr += " LastModifiedBy='" + Session["LoginID"].ToString() + "',";

                sqlStr += " LastModifiedOn=Date()";

                sqlStr += " Where TokenNo='" + EscapeSql(txtToken.Text) + "'";
            }

            #endregion

            // ExecCommand returns an empty string on success and error text otherwise. The photo
            // steps run only after the record itself has been saved.
            Msg = dataService.ExecCommand(sqlStr);
            if (Msg == string.Empty)
            {
                sqlStr = string.Empty;
                bool errorOccuredOnFileUploadPath = false;

                string OldExtn = string.Empty;
                string OldImageFileName = string.Empty;

                #region "Save/Update Image to database and copy file..."

                // On update, the stored extension is read first to name the current photo file:
                // token T001 with extension jpg gives T001.jpg. If nothing was uploaded and the
                // preview shows the placeholder, that file is deleted and the extension cleared.
                // If a file was uploaded, the same clearing happens, and the statement is replaced
                // below with the new extension.
                if (txtToken.ReadOnly) //update
                {
                    OldExtn = dataService.GetScalar("select ImageFileExtn from NonEmployees Where TokenNo='"
                        + EscapeSql(txtToken.Text.Trim()) + "'");
                    OldImageFileName = txtToken.Text.Trim() + "." + OldExtn;

                    if (hdnImageFile.Value == string.Empty)
                    {
                        if (imgNonEmployee.ImageUrl == string.Empty ||
                            imgNonEmployee.ImageUrl == FOASCommon.GetNoImageURL())
                        {
                            System.IO.File.Delete(destinationpath + OldImageFileName);
                            sqlStr = "Update NonEmployees Set ImageFileExtn='' Where TokenNo='"
                                + EscapeSql(txtToken.Text.Trim()) + "'";
                        }
                    }
                    else if (hdnImageFile.Value != string.Empty)
                    {
                        System.IO.File.Delete(destinationpath + OldImageFileName);
                        sqlStr = "Update NonEmployees Set ImageFileExtn='' Where TokenNo='"
                            + EscapeSql(txtToken.Text.Trim()) + "'";
                    }
                }

                // hdnImageFile holds the staged upload name set by btn_inline_Click. A webcam
                // capture clears it, so a non-empty value means the latest staged photo is an
                // upload.
                if (hdnImageFile.Value != string.Empty) // image file uploaded
                {
                    string sourceFile = hdnImageFile.Value;
                    string Extension = System.IO.Path.GetExtension(sourceFile);
                    Extension = Extension.Substring(1); //exclude . (dot or period) char from the extension obtained
                    sqlStr = " Update NonEmployees Set ImageFileExtn='" + EscapeSql(Extension)
                        + "' Where TokenNo='" + EscapeSql(txtToken.Text.Trim()) + "'";

                    try
                    {
                        //the uploaded temp file and the token must be plain file names inside the image folder
                        if (sourceFile != Path.GetFileName(sourceFile) || txtToken.Text.Trim() != Path.GetFileName(txtToken.Text.Trim()))
                        {
                            // For example, a staged name of a\b.jpg reduces to b.jpg under
                            // GetFileName, so the two differ and the name is refused. The catch
                            // then reports the error, and the extension update is skipped.
                            throw new ArgumentException("Invalid image file name");
                        }

                        //old file image deletion...
                        if (OldImageFileName != string.Empty)
                        {
                            System.IO.File.Delete(destinationpath + OldImageFileName);
                        }

                        //current image file saving...
                        string src = destinationpath + sourceFile;
                        // The staged upload is copied over any existing file of the final name and
                        // then removed, leaving one photo named token.extension.
                        string dest = destinationpath + txtToken.Text.Trim() + "." + Extension;

                        System.IO.File.Copy(src, dest, true);

                        //temp file deletion... start
                        System.IO.File.Delete(src);

                        //temp file deletion... end
                    }
                    catch (Exception ex)
                    {
                        errorOccuredOnFileUploadPath = true;
                        lblMsg.Text = "Data saved successfully but failed to upload the NonEmployee image file!";
                        lblMsg.Text += "<br/>" + ex.Message + "!";
                    }
                }
                else if (imgNonEmployee.ImageUrl != string.Empty && imgNonEmployee.ImageUrl != FOASCommon.GetNoImageURL())
                                 // image file retrieved from the webcam
                {
                    // Reached when there is no staged upload but the preview shows a picture. That
                    // picture may be a new webcam capture, staged as __token.extension by
                    // GetNonEmployeeImage, or just the stored photo shown since load. Files are
                    // moved only when the staged file exists, so an unchanged photo leaves sqlStr
                    // as built above.
                    string srcPath = destinationpath + "__" + txtToken.Text.Trim()
                        + "." + DefaultImageFileExtn; //source file path/name
                    string destPath = destinationpath + txtToken.Text.Trim()
                        + "." + DefaultImageFileExtn; //destination file path/name

                    try
                    {
                        if (txtToken.Text.Trim() != Path.GetFileName(txtToken.Text.Trim()))
                            throw new ArgumentException("Invalid image file name");

                        if (System.IO.File.Exists(srcPath))
                        {
                            //delete the previous/old image file
                            if (OldImageFileName != string.Empty)
                            {
                                System.IO.File.Delete(destinationpath + OldImageFileName);
                            }

                            System.IO.File.Copy(srcPath, destPath, true);

                            //delete the temp image file
                            System.IO.File.Delete(srcPath);

                            // A capture uses the configured default extension, which may differ
                            // from the previous photo's extension. That is why the old file is
                            // deleted by its own name before the copy.
                            sqlStr = " Update NonEmployees Set ImageFileExtn='" + DefaultImageFileExtn
                                + "' Where TokenNo='" + EscapeSql(txtToken.Text.Trim()) + "'";
                        }
                    }
                    catch (Exception ex)
                    {
                        errorOccuredOnFileUploadPath = true;
                        lblMsg.Text = "Data saved successfully but failed to upload the NonEmployee image file!";
                        lblMsg.Text += "<br/>" + ex.Message + "!";
                    }
                }
                #endregion

                // A failed file step leaves its message on screen and skips the extension update,
                // even though the record itself is already saved.
                if (!errorOccuredOnFileUploadPath)
                {
                    // sqlStr is empty when no photo step produced a statement, for example an
                    // insert without a photo. In that case the page simply reloads.
                    if (sqlStr.Length > 0) //execute only if the above statements are generated!
                    {
                        Msg = dataService.ExecCommand(sqlStr);
                        if (Msg == string.Empty)
                        {
                            Response.Redirect("NonEmployees.aspx");
                        }
                        else
                        {
                            lblMsg.Text = FOASCommon.GetErrorDescription(Msg);
                        }
                    }
                    else
                    {
                        Response.Redirect("NonEmployees.aspx");
                    }
                }
            }
            else
            {
                lblMsg.Text = FOASCommon.GetErrorDescription(Msg);
            }
        }

        /// <summary>
        /// Runs the search with whatever the form fields currently hold. Paging and sorting rebuild
        /// the same query from the same fields.
        /// </summary>
        protected void btnSearch_Click1(object sender, EventArgs e)
        {
            BindGridview();
        }

        /// <summary>
        /// Leaves entry mode by reloading in search mode. The page is rebuilt as a first load, so
        /// unsaved input is discarded.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("NonEmployees.aspx?search=1");
        }

        /// <summary>
        /// The new page index must be set before rebinding; the query is then rerun with the
        /// current filters.
        /// </summary>
        protected void gvNonEmployees_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvNonEmployees.PageIndex = e.NewPageIndex;
            BindGridview();
        }

        /// <summary>
        /// The delete right is checked again here, not only by hiding the grid column, before the
        /// row is removed by the ID in its first cell.
        /// </summary>
        protected void gvNonEmployees_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMsg.Text = AccessMessage;
                return;
            }
            string id = gvNonEmployees.Rows[e.RowIndex].Cells[0].Text;
            string Message = dataService.ExecCommand("Delete from NonEmployees where ID = " + id);
            if (Message == string.Empty)
            {
                Response.Redirect("NonEmployees.aspx?");
            }
            else
            {
                string msg = Message.ToLower();
                // A message containing this text is shown as a reference conflict with the
                // register. Other errors go through GetErrorDescription.
                if (msg.Contains("the record cannot be deleted"))
                {
                    lblMsg.Text = "Cannot delete this NonEmployee! It's being referenced by NonEmployee Register!";
                }
                else
                {
                    lblMsg.Text = FOASCommon.GetErrorDescription(Message);
                }
            }
        }

        /// <summary>
        /// Leaves one placeholder item with value 0. btnSave_Click stores that value as NULL, and
        /// BindGridview treats index 0 as no filter.
        /// </summary>
        private void ClearSectionList()
        {
            cboSec.Items.Clear();
            cboSec.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
            cboSec.SelectedIndex = 0;
        }

        /// <summary>
        /// Reloads the sections for the newly chosen department and keeps focus on the department
        /// list across the postback.
        /// </summary>
        protected void cboDeptID_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSectionForDepartment();
            SetFocus(cboDeptID);
        }

        /// <summary>
        /// Loads the sections belonging to the selected department. An empty or 0 department, or
        /// one with no sections, leaves only the placeholder.
        /// </summary>
        private void SetSectionForDepartment()
        {
            string departmentValue = cboDeptID.SelectedValue.Trim();
            if ((departmentValue != string.Empty) && (departmentValue != "0"))
            {
                cboSec.DataSource = FOAS.CodeLibrary.dataService.GetSubTypeList(FOAS.CodeLibrary.FOASCommon.ST_CODE_SECTION,
                    true, string.Empty, departmentValue);
                cboSec.DataTextField = "Name";
                cboSec.DataValueField = "ID";
                cboSec.DataBind();

                if (cboSec.Items.Count == 0)
                {
                    ClearSectionList();
                }
            }
            else
            {
                ClearSectionList();
            }
        }

        /// <summary>
        /// Clearing reloads the page in search mode, so every filter and the grid start empty
        /// again.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            Response.Redirect("NonEmployees.aspx?search=1");
        }

        /// <summary>
        /// Each click flips the direction: " DESC" becomes " ASC", and anything else, including no
        /// direction yet, becomes " DESC". The column is replaced regardless, so a click on a new
        /// column continues flipping from the previous direction.
        /// </summary>
        protected void gvNonEmployees_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            if (LastSortDirection == " DESC")
            {
                LastSortDirection = " ASC";
            }
            else
            {
                LastSortDirection = " DESC";
            }
            BindGridview();
        }


        /// <summary>
        /// Only the header row is touched; it gets clickable sort links that reflect the current
        /// column and direction, with Token No as the named default.
        /// </summary>
        protected void gvNonEmployees_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(gvNonEmployees, e.Row, LastSortColumn, LastSortDirection,
                    "Token No");
            }
        }

        protected void btnGetImage_Click(object sender, EventArgs e)
        {
            GetNonEmployeeImage();
            SetFocus(btnGetImage);
        }

        /// <summary>
        /// For every stored token, deletes the staged webcam file named with the default extension.
        /// When an extension is stored, it also deletes the __-prefixed file with that extension,
        /// as returned in the FileName column. File.Delete raises no error for a missing file, but
        /// the catch sits outside the loop, so the first failure stops the remaining deletions and
        /// is only logged.
        /// </summary>
        private void DeleteTempImageFiles()
        {
            string sourcePath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_NonEmployee, true);
            string DefaultImageFileExtn = FOASCommon.GetApplicationVarValue("system/visitor_image_file_extension");
            string sqlStr = "Select TokenNo, ImageFileExtn,";
            sqlStr += " '__' & TokenNo & '.' & ImageFileExtn as [FileName] ";
            sqlStr += " From NonEmployees";
            DataTable dt = dataService.GetDataTable(sqlStr);
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string strTempFileName = sourcePath + "__" + dr[0].ToString() + "." + DefaultImageFileExtn;

                    //delete the temp image file
                    System.IO.File.Delete(strTempFileName);

                    if (dr[1].ToString().Trim() != string.Empty)
                    {
                        System.IO.File.Delete(sourcePath + "__" + dr[2].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.LogError(ex);
            }
        }

        /// <summary>
        /// Fetches one image from the webcam server configured for the client's address, stages it
        /// as __token.extension in the photo folder, then previews it. hdnImageFile is cleared so
        /// that btnSave_Click takes the webcam branch instead of moving an earlier upload.
        /// </summary>
        private void GetNonEmployeeImage()
        {
            //get ip address of the client
            string ipAddress = Request.ServerVariables["REMOTE_ADDR"].ToString().Trim();
            // The client address comes from REMOTE_ADDR, falling back to REMOTE_HOST; without
            // either, no webcam server can be chosen.
            if (ipAddress == string.Empty)
            {
                ipAddress = Request.ServerVariables["REMOTE_HOST"].ToString().Trim();
            }

            if (ipAddress == string.Empty)
            {
                lblMsg.Text = "Unable to get the Remote Host Address/Name!<BR>Image could not be retrieved from the Webcam Server!";
                return;
            }

            //get the webcam server url for the remote host ip address
            string webcamServerUrl = FOAS.CodeLibrary.FOASCommon.GetRemoteWebCamServerURL(ipAddress);

            //get the image file path into which to save the temp file obtained from webcam server
            string destinationpath = FOAS.CodeLibrary.FOASCommon.GetPathInfo(
                FOAS.CodeLibrary.FOASCommon.PathVariables.Images_NonEmployee, true);
            string destFileName = txtToken.Text.Trim() + "." + FOASCommon.GetApplicationVarValue("system/visitor_image_file_extension");
            try
            {
                // Refuses a token containing directory parts, since the token becomes part of the
                // staged file name.
                if (txtToken.Text.Trim() != Path.GetFileName(txtToken.Text.Trim()))
                    throw new ArgumentException("Invalid image file name");

                WebClient client = new WebClient();
                System.IO.Stream stream = client.OpenRead(webcamServerUrl);
                System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
                if (System.IO.Directory.Exists(destinationpath))
                {
                    //save a temp file...
                    hdnImageFile.Value = string.Empty;
                    // Any earlier staged capture for this token is removed before the new one is
                    // written.
                    System.IO.File.Delete(destinationpath + "__" + destFileName); //delete prev. temp image file if exists
                    image.Save(destinationpath + "__" + destFileName);
                    // The ticks value makes each preview URL unique, so the browser shows the new
                    // capture instead of a cached one.
                    imgNonEmployee.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetPathInfo(
                        FOAS.CodeLibrary.FOASCommon.PathVariables.Images_NonEmployee) + "__" + destFileName
                            + "?time=" + System.DateTime.Now.Ticks;
                }
                else
                {
                    lblMsg.Text = destinationpath + "<BR>This folder path is invalid/does not exist!";
                    imgNonEmployee.ImageUrl = FOASCommon.GetNoImageURL();
                }
                stream.Close();
            }
            catch (Exception ex)
            {
                // Connection failures get a hint about the webcam setup. Every failure also shows
                // the client address and server URL used, and resets the preview to the
                // placeholder.
                if (ex.Message.ToLower().Contains("unable to connect to the remote server"))
                {
                    lblMsg.Text = "Unable to get Webcam image!";
                    lblMsg.Text += "<BR>Please check whether Webcam is connected and working and whether the Webcam Server is running!";
                }
                else
                {
                    lblMsg.Text = ex.Message;
                }
                lblMsg.Text += "<BR>Remote Host IP: " + ipAddress;
                lblMsg.Text += "<BR>Configured/Default Webcam Server URL for the IP: " + webcamServerUrl;

                imgNonEmployee.ImageUrl = FOASCommon.GetNoImageURL();
            }
        }

        /// <summary>
        /// Resetting both the preview and the staged upload name makes a later save in edit mode
        /// delete the stored photo and clear its extension.
        /// </summary>
        protected void btnClearImage_Click(object sender, EventArgs e)
        {
            //reset the image url and hdn postedimagefile to default values
            imgNonEmployee.ImageUrl = FOASCommon.GetNoImageURL();
            hdnImageFile.Value = string.Empty;
        }

        /// <summary>
        /// Stages an uploaded photo. After FOASCommon validation, the file is saved in the photo
        /// folder under the client's address plus the upload's extension. That name is kept in
        /// hdnImageFile for btnSave_Click to move to token.extension.
        /// </summary>
        protected void btn_inline_Click(object sender, EventArgs e)
        {
            string destinationpath = string.Empty;
            string Extension = string.Empty;

            HttpPostedFile PostedImageFile = fluNonEmployees.PostedFile;
            if (FOASCommon.IsImageFileUploaded(PostedImageFile) == true)
            {
                string result = FOASCommon.ValidateImageFile(PostedImageFile);
                if (result != string.Empty)
                {
                    //image file uploaded is invalid...
                    lblMsg.Text = result;
                    return;
                }

                // For an upload named photo.jpg, GetExtension gives .jpg and Substring(1) leaves
                // jpg.
                Extension = System.IO.Path.GetExtension(PostedImageFile.FileName);
                Extension = Extension.Substring(1);
                destinationpath = FOAS.CodeLibrary.FOASCommon.GetPathInfo(
                    FOAS.CodeLibrary.FOASCommon.PathVariables.Images_NonEmployee, true);
                try
                {
                    string ipAddress = Request.ServerVariables["REMOTE_ADDR"].ToString().Trim();
                    if (ipAddress == string.Empty)
                    {
                        ipAddress = Request.ServerVariables["REMOTE_HOST"].ToString().Trim();
                    }

                    if (ipAddress == string.Empty)
                    {
                        lblMsg.Text = "Unable to get the Remote Host Address/Name!<BR>Image could not be retrieved from the Webcam Server!";
                        return;
                    }

                    // Naming by client address means a later upload with the same extension from
                    // the same address overwrites the first staged file before it is saved.
                    string PostedImageFileName = ipAddress + "." + Extension;

                    hdnImageFile.Value = PostedImageFileName;

                    PostedImageFile.SaveAs(destinationpath + PostedImageFileName);
                    imgNonEmployee.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetPathInfo(
                        FOAS.CodeLibrary.FOASCommon.PathVariables.Images_NonEmployee, false)
                            + ipAddress + "." + Extension + "?time=" + System.DateTime.Now.Ticks;
                }
                catch (Exception ex)
                {
                    // On failure the staged name is cleared, so a save does not try to move a file
                    // that was never written.
                    hdnImageFile.Value = string.Empty;
                    lblMsg.Text += "<br/>" + ex.Message + "!";
                }
            }
            else
            {
                lblMsg.Text = "Invalid image file!";
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null input is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
