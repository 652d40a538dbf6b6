namespace FOAS.registers
{
    using System;
    using System.Data;

    using FOAS.CodeLibrary;

    /// Summary description for Materials.
    public class Materials : basePage
    {
        /// Module name of this page
        private const string MODULE_NAME = "Material register";


        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        /// <summary>
        /// Holds the code of the picked authorizer employee, while the textbox shows only the name;
        /// btnSave_Click saves this code and checks it against the shown name.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnAuthorizer;
        /// <summary>
        /// Holds the code of the picked taken-by employee; it is used the same way as
        /// hdnAuthorizer.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnTakenBy;
        /// <summary>
        /// Holds the ID of the loaded MaterialRegister row; when an existing record is saved, the
        /// header update, the user-defined fields and every detail statement are keyed by it.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnID;
        /// <summary>
        /// Set to "1" when the loaded GP number already has a return entry and to "0" otherwise; it
        /// is only set when an existing record is loaded.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCheckMaterial;
        /// <summary>
        /// Carries the material lines as records ending in '|', each with eight '^'-separated
        /// fields: shown description, quantity, a "0" flag for stored lines, original description,
        /// material ID, original material ID, asset owner and asset ID.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnPop;
        /// <summary>
        /// Lists the lines to delete when an existing record is saved, in the same '^' and '|'
        /// format as hdnPop; btnSave_Click reads only fields 3 and 5 of each record.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnDel;
        /// <summary>
        /// Mirrors btnSave.Visible as "true" or "false" after the first load, so the rendered page
        /// records whether saving is allowed.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnBtnStatus;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected FOAS._controls.Shortcut Shortcut_Menu;
        /// <summary>
        /// Receives the user-defined field controls built by UDFLayout; the same table is passed
        /// again for validation and for generating their update SQL.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        /// Defines UI object indicates Mandatory
        protected System.Web.UI.HtmlControls.HtmlGenericControl Span11;

        /// Defines UI object indicates SubRegID
        protected System.Web.UI.WebControls.DropDownList cboSubRegID;
        /// Defines UI object indicates Mandatory
        protected System.Web.UI.HtmlControls.HtmlGenericControl Span10;

        /// Defines UI object indicates Returnable
        protected System.Web.UI.WebControls.DropDownList cboReturnType;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Span6;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Span2;
        /// Defines UI object indicates Textbox 
        protected System.Web.UI.WebControls.TextBox txtGp;
        protected System.Web.UI.HtmlControls.HtmlTableCell note;

        /// Defines UI object indicates DCNo
        protected System.Web.UI.WebControls.TextBox txtDCNo;

        protected System.Web.UI.HtmlControls.HtmlGenericControl Span9;

        /// Defines UI object indicates GpDt
        protected FOAS._controls.DatePicker dtDate;
        /// Defines UI object indicates Mandatory
        protected System.Web.UI.HtmlControls.HtmlTableCell noteDate;

        /// Defines UI object indicates DCDt
        protected FOAS._controls.DatePicker dtDcDate;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Span8;
        /// Defines UI object indicates DueDt
        protected FOAS._controls.DatePicker dtDueDate;
        /// Defines UI object indicates DeptID
        protected System.Web.UI.WebControls.DropDownList cboDept;

        protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
        /// Defines UI object indicates Remarks1
        protected System.Web.UI.WebControls.TextBox txtRemarks;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Span4;

        /// Defines UI object indicates Authorizer
        protected System.Web.UI.WebControls.TextBox txtAuthorizer;

        protected System.Web.UI.HtmlControls.HtmlInputButton btnPopupAuth;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Span5;

        /// Defines UI object indicates TakenBy
        protected System.Web.UI.WebControls.TextBox txtTakenBy;

        protected System.Web.UI.HtmlControls.HtmlInputButton btnPopupTaken;
        /// Defines UI object indicates Remarks2
        protected System.Web.UI.WebControls.TextBox txtMoveTo;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td6;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption1;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF1;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption4;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF4;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption2;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF2;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption5;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF5;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption3;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF3;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption6;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF6;
        protected System.Web.UI.HtmlControls.HtmlTable tblMain;
        

        protected System.Web.UI.WebControls.TextBox txtMaterialDesc;//textbox to accept new material description
        protected System.Web.UI.WebControls.TextBox txtQty;//Textbox to accept Quantity

        /// Represents ADD button
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAdd;

        /// Represents UPDATE button
        protected System.Web.UI.HtmlControls.HtmlInputButton btnUpdate;

        /// Represents RESET button
        protected System.Web.UI.HtmlControls.HtmlInputButton btnReset;

        protected System.Web.UI.HtmlControls.HtmlTable Table2;
        /// Represents SAVE button
        protected System.Web.UI.WebControls.Button btnSave;

        /// Represents CLEAR button
        protected System.Web.UI.WebControls.Button btnClear;

        protected System.Web.UI.WebControls.Label lblMsg;
        protected FOAS._controls.Footer FOASFooter;

        /// Holds the access error message
        protected string AccessMessage = string.Empty;

        # region"Event-Handlers"

        /// <summary>
        /// Caption text that is reloaded from the application settings on every request, before the
        /// access check.
        /// </summary>
        protected string DEFAULT_REG = "";
        /// To set the attributes to UI objects and checks The user has permission to access this page.
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //Set Attributes
            txtGp.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            // These handlers only filter keystrokes in the browser; they are added again on every
            // request, postbacks included, and the server still quotes every text value itself.
            txtDCNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtQty.Attributes.Add("onkeypress", "return isFloat(event,this.value);");
            txtMoveTo.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtMaterialDesc.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtTakenBy.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtAuthorizer.Attributes.Add("onkeypress", "return isAlpha(event);");
            cboReturnType.Attributes.Add("onchange", "return toggle();");
            cboSubRegID.Attributes.Add("onchange", "return noteVal();");
            txtAuthorizer.Attributes.Add("onblur", "javascript:return clearAuthorizer()");
            txtTakenBy.Attributes.Add("onblur", "javascript:return clearTakenBy()");

            txtMaterialDesc.Attributes.Add("onchange", "javascript:return clearMaterialDescription()");

            // Read before the access check, so the caption is loaded even when the page is then
            // hidden.
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            /// Check whether the user has access to this page
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");

            /// Do not shows the Page. because of user has no access to this page
            if (AccessMessage != "")
            {
                //Do not disply anything
                divMain.Visible = false;
                //Showing error
                FOASAccessError.ErrorMessage = AccessMessage;
                // Returning here also skips the tooltip calls at the end, so a user without "E"
                // access sees only the error message.
                return;
            }

            // All loading happens on the first request only; later values come back through view
            // state and the hidden fields.
            if (!IsPostBack)
            {
                SetFocus(cboSubRegID);
                string sCode = string.Empty;
                // The dropdowns must be bound before any stored value can be selected in them.
                this.FillUserType();
                // A new entry defaults the GP date to today; for an existing record this value is
                // overwritten below.
                dtDate.DateValue = UDFLayout.GetDateOnly(System.DateTime.Now.ToString());
                // An absent ID value means a new entry; a present one selects the record to edit.
                if (Request["ID"] != null)
                {
                    sCode = Request.QueryString["ID"].ToString();                    
                }
                               
                if (sCode==string.Empty)
                {
                    // Builds the user-defined field controls with no data, so they start empty.
                    UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                    string autoGPNo = FOASCommon.GetApplicationVarValue("Reg_Materials/Auto_Generate_GP_No").ToString();
                    if (autoGPNo.ToLower() == "true")
                    {
                        try
                        {
                            txtGp.ReadOnly = true;
                            // Takes the largest GPNo as a number plus one, or 1 when there is
                            // none; for example GP numbers 7, 8 and 12 give 13.
                            txtGp.Text = dataService.GetScalar("select iif(IsNull(MAX(CInt(GPNo))), 1, MAX(CInt(GPNo)) + 1) from MaterialRegister");
                            txtGp.CssClass = "inputstyle_readonly";
                            txtGp.TabIndex = -1;
                        }
                        catch(Exception ex)
                        {
                            // When some GPNo cannot be converted by CInt, the query fails with a
                            // data type mismatch and the number falls back to the count of
                            // non-return entries plus one, so 40 such rows give 41. Any other
                            // exception is caught and the text is left unchanged.
                            if (ex.Message.ToLower().Contains("data type mismatch"))
                            {
                                txtGp.ReadOnly = true;
                                txtGp.Text = dataService.GetScalar("select count(*)+1 from materialregister where isreturnentry=False");
                                txtGp.CssClass = "inputstyle_readonly";
                                txtGp.TabIndex = -1;
                            }
                        }
                    }

                    // Insert rights ("I") are checked apart from entry rights ("E"); without them
                    // the form still shows, but it cannot be saved.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        // hide save and clear button
                        this.btnSave.Visible = false;
                        this.btnClear.Visible = false;

                        // Display the error message using FOASAccessError
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else
                {
                    //If record is existing get the data from table and display in all controls
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    // View rights ("V") decide whether the stored record is loaded at all; when
                    // they are missing, only the buttons are hidden and the fields stay empty.
                    if (AccessMessage != "")
                    {
                        // Display the error message using FOASAccessError
                        FOASAccessError.ErrorMessage = AccessMessage;
                       
                        // hide save  and clear
                        btnSave.Visible = false;
                        btnClear.Visible = false;
                    }
                    else
                    {
                        // get the selected record and load all UI objects
                        String sSQL = "select *," + FOASCommon.GetDateFormat("GpDt", "GpDtEd", false) + ",";
                        // GetDateFormat adds formatted copies of each date as GpDtEd, DueDtEd and
                        // DCDtEd, and the date pickers below are filled from those copies rather
                        // than from the raw columns.
                        sSQL += FOASCommon.GetDateFormat("DueDt", "DueDtEd", false) + ",";
                        sSQL += FOASCommon.GetDateFormat("DCDt", "DCDtEd", false);
                        // SqlNumber turns a non-numeric ID into 0, so a value such as ID=abc
                        // matches no row and nothing is loaded.
                        sSQL += " from MaterialRegister where ID=" + SqlNumber(sCode);
                        DataTable dt = dataService.GetDataTable(sSQL);
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // FillUserType is called again here, after its call above, so the
                                // lists are rebound before the stored values are selected.
                                this.FillUserType();
                                //Disable for ediitng
                                txtGp.ReadOnly = true;//Reading only
                                txtGp.CssClass = "inputstyle_readonly";
                                // Once a record is saved, its GP number can no longer be edited.
                                txtGp.Text = dr["GPNo"].ToString();
                                this.hdnTakenBy.Value = dr["TakenByCode"].ToString();
                                // Only the employee code is stored, so the shown name is rebuilt
                                // from Employees by joining the trimmed first and last name.
                                this.txtTakenBy.Text = dataService.GetScalar("Select ltrim(trim([name]) & ' ' & trim(lastname)) as [name] from Employees where Code='" + SqlText(hdnTakenBy.Value) + "'");
                                this.hdnAuthorizer.Value = dr["AuthorizedByCode"].ToString();
                                this.txtAuthorizer.Text = dataService.GetScalar("Select ltrim(trim([name]) & ' ' & trim(lastname)) as [Name] from Employees where Code='" + SqlText(hdnAuthorizer.Value) + "'");
                                // When the stored ID is not in the list, FindByValue gives null
                                // and IndexOf gives -1, which leaves no item selected.
                                cboSubRegID.SelectedIndex = cboSubRegID.Items.IndexOf(cboSubRegID.Items.FindByValue(dr["SRegID"].ToString())); ;
                                
                                cboDept.SelectedIndex = cboDept.Items.IndexOf(cboDept.Items.FindByValue(dr["DeptID"].ToString()));
                                int iReturnable = Convert.ToInt32(dr["IsReturnable"]);
                                // IsReturnable 1 selects index 0 and anything else selects index
                                // 1; this depends on FillUserType adding "Returnable" first.
                                cboReturnType.SelectedIndex = iReturnable==1?0:1;
                                txtRemarks.Text = dr["Remarks1"].ToString();
                                txtMoveTo.Text = dr["Remarks2"].ToString();
                                dtDate.DateValue = dr["GpDtEd"].ToString();
                                dtDueDate.DateValue = dr["DueDtEd"].ToString();
                                dtDcDate.DateValue = dr["DCDtEd"].ToString();
                                this.txtDCNo.Text = dr["DCNo"].ToString();
                               
                                hdnID.Value = dr["ID"].ToString();
                                // Hides the spans for non-returnable records, just as the
                                // browser's onchange handler does.
                                toggle();
                                // A return entry is another MaterialRegister row with the same GP
                                // number and IsReturnEntry set.
                                string sReturnEntrySQL = "select * from materialregister where GPNo='"+SqlText(dr["GPNo"].ToString())+"' and IsreturnEntry=True"; 
                                
                                DataTable dtReturnEntry=dataService.GetDataTable(sReturnEntrySQL);
                                // When a return entry exists, the record is locked: the save and
                                // clear buttons and the employee pickers are hidden, and the name
                                // boxes become read-only.
                                if(dtReturnEntry.Rows.Count!=0)
                                {
                                    hdnCheckMaterial.Value="1";
                                    FOASAccessError.ErrorMessage="Return entry exists! Material details cannot be edited!";
                                    btnClear.Visible=false;
                                    btnSave.Visible=false;
                                    txtAuthorizer.ReadOnly=true;
                                    txtAuthorizer.CssClass=	"inputstyle_readonly"; 
                                    txtTakenBy.ReadOnly=true;
                                    txtTakenBy.CssClass=	"inputstyle_readonly";
                                    btnPopupAuth.Visible=false;
                                    btnPopupTaken.Visible=false;
                                }
                                else
                                {
                                    hdnCheckMaterial.Value="0";
                                    btnPopupAuth.Visible=true;
                                    btnPopupTaken.Visible=true; 
                                    txtAuthorizer.ReadOnly=false;
                                    txtAuthorizer.CssClass	="inputstyle"; 
                                    txtTakenBy.ReadOnly=false;
                                    txtTakenBy.CssClass	="inputstyle";
                                }

                                // The return type and sub-register cannot be changed after the
                                // first save.
                                cboReturnType.Enabled = false;
                                cboSubRegID.Enabled = false;
                           }

                           // Passing the loaded table lets the user-defined field controls show
                           // their stored values.
                           UDFLayout.BuildControl(MODULE_NAME, dt, Table1);
                        }
                        //Loading All Material Description
                        String Query = string.Empty;
                        // Lists the record's detail lines, joining Materials for the catalogue
                        // description and asset ID and Employees for the asset owner's name.
                        Query = " Select MtrlID, MtrlDesc, Qty, mat.Description, mat1.AssetID as AssetID, ";
                        Query += " ltrim(trim(E.name) & ' ' & trim(E.lastname)) as AssetOwner ";
                        Query += " from ((MaterialRegisterDetail mtreg ";
                        Query += " left join Materials mat1 on mat1.id=mtreg.mtrlid) ";
                        Query += " left join Employees E on mat1.AssetOwner=E.id) ";
                        Query += " left join Materials mat on mat.id=mtreg.mtrlid ";
                        Query += " where mtreg.eid="+ SqlNumber(hdnID.Value);
                        DataTable dt1 = dataService.GetDataTable(Query);
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in dt1.Rows)
                            {
                                 // Lines with no free-text description show the catalogue
                                 // description instead, so every packed line has a readable first
                                 // field.
                                 hdnPop.Value += dr1["MtrlDesc"].ToString() == ""? dr1["Description"].ToString():dr1["MtrlDesc"].ToString();
                                 hdnPop.Value += "^";
                                 hdnPop.Value += dr1["Qty"];
                                 hdnPop.Value += "^";
                                 // The "0" flag marks the line as already stored, and
                                 // btnSave_Click turns flagged lines into UPDATE statements
                                 // instead of INSERT statements.
                                 hdnPop.Value += "0";
                                 hdnPop.Value += "^";
                                 hdnPop.Value += dr1["MtrlDesc"].ToString() == "" ? dr1["Description"].ToString() : dr1["MtrlDesc"].ToString();
                                 hdnPop.Value += "^";
                                 // An MtrlID of "0" is written as empty, so free-text lines have
                                 // empty fields 4 and 5; btnSave_Click uses those empty fields to
                                 // tell the two line kinds apart.
                                 hdnPop.Value += dr1["MtrlID"].ToString()=="0"? "":dr1["MtrlID"].ToString();
                                 hdnPop.Value += "^";
                                 hdnPop.Value += dr1["MtrlID"].ToString() == "0" ? "" : dr1["MtrlID"].ToString();
                                 hdnPop.Value += "^";
                                 hdnPop.Value += dr1["AssetOwner"];
                                 hdnPop.Value += "^";
                                 hdnPop.Value += dr1["AssetID"];
                                 hdnPop.Value += "|";
                                                }
                        }

                        // Update rights ("U") decide whether a loaded record can be saved; when
                        // they are missing, the record is still shown but cannot be saved.
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                        if (AccessMessage != "")
                        {
                            // hide save  and clear
                            btnSave.Visible = false;
                            btnClear.Visible = false;

                            // Display the error message using FOASAccessError
                            FOASAccessError.ErrorMessage = AccessMessage;
                        }
                    }
                }

                if (this.btnSave.Visible)
                {
                    // Recorded after all the permission checks and locks above, so the value
                    // matches the final state of the button.
                    hdnBtnStatus.Value = "true";
                }
                else
                {
                    hdnBtnStatus.Value = "false";
                }
            }
            else
            {
                // On postbacks the spans are hidden again from the current return-type selection.
                this.toggle();
            }
                       
            // Tooltips are applied on every request that passes the access check, postbacks
            // included.
            FOASCommon.ToolTip(MODULE_NAME, Table2);
            FOASCommon.ToolTip(MODULE_NAME, tblMain);
            FOASCommon.ToolTip(MODULE_NAME, Table1);
        }
        #endregion

        #region "Function"

        /// Fill the Sub-Registry Code,Name,and Id into UserType DropdDown
        public void FillUserType()
        {
            // Data binding replaces the items of the sub-register and department lists each time
            // this runs.
            cboSubRegID.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_MATERIALS);
            cboSubRegID.DataTextField = "Name";
            cboSubRegID.DataValueField = "id";
            cboSubRegID.DataBind();
            cboDept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT);
            cboDept.DataTextField = "Name";
            cboDept.DataValueField = "id";
            cboDept.DataBind();
            // These items are appended on each call rather than replaced; "Returnable" (value "1")
            // comes before "Non-Returnable" (value "0"), which fixes the indexes that Page_Load
            // uses.
            cboReturnType.Items.Add(new System.Web.UI.WebControls.ListItem("Returnable", "1"));
            cboReturnType.Items.Add(new System.Web.UI.WebControls.ListItem("Non-Returnable", "0"));
        }

        /// Escapes a text value for use inside a quoted SQL literal
        private static string SqlText(string value)
        {
            // Null and empty values are returned as they are, so the caller's quotes produce an
            // empty literal.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Removes the "!|~|" statement separator and doubles single quotes; for example O'Neil
            // becomes O''Neil, so the text cannot end its SQL literal or split the batch.
            return value.Replace("!|~|", string.Empty).Replace("'", "''");
        }

        /// Allows only numeric values for unquoted SQL numbers
        private static string SqlNumber(string value)
        {
            long number;
            // Returns null, blank or whole-number text unchanged and replaces any other text with
            // "0"; for example "12" stays "12", "12a" becomes "0" and "" stays "".
            if (value == null || value.Trim().Length == 0 || long.TryParse(value.Trim(), out number))
            {
                return value;
            }
            return "0";
        }

        /// <summary>
        /// Handles only the non-returnable case (value "0"); there is no branch that shows the
        /// spans again.
        /// </summary>
        protected void toggle()
        {
            if (cboReturnType.SelectedItem.Value == "0")
            {
                // The three spans are hidden through an inline display:none style.
                Span8.Attributes.Add("style", "display:none");
                Span4.Attributes.Add("style", "display:none");
                Span5.Attributes.Add("style", "display:none");
            
            }
        }

        /// Used to autogenerate GP Number

        private void ShowNextBadgeID()
        {
            try
            {
                // Uses the same next-number rule as the first load, so the GP number is worked out
                // again at save time instead of taking the value shown earlier.
                txtGp.Text = dataService.GetScalar("SELECT iif(IsNull(MAX(CInt(GPNo))), 1, MAX(CInt(GPNo)) + 1) FROM MaterialRegister");
            }
            catch (Exception ex)
            {
                if (ex.Message.ToLower().Contains("data type mismatch"))
                {
                    // The same fallback as in Page_Load: when GPNo cannot be converted, count the
                    // non-return entries and add one.
                    txtGp.Text = dataService.GetScalar("select count(*)+1 from materialregister where isreturnentry=False");
                    
                }
            }
        }

        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            string sSQL = string.Empty;
            string sValidate = string.Empty;
            string sID = string.Empty;
            string sAuthorizer = string.Empty;
            string sTakenBy = string.Empty;
            // sGpDate is the converted text that is saved; iGpDt is the same date parsed so it can
            // be compared with today.
            string sGpDate = FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(dtDate.DateValue.Trim());
            DateTime iGpDt = Convert.ToDateTime(FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(dtDate.DateValue));

            // Today at midnight, so a GP date of today passes and any later date fails; for
            // example, tomorrow makes CompareTo negative.
            DateTime todayDt = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            if (todayDt.CompareTo(iGpDt) < 0)
            {
                lblMsg.Text = "GP Date cannot be in future!";
                return;
            }
            
            sID = string.Empty;
            // Whether an ID is present decides below between inserting a new record and updating
            // the stored one.
            if (Request["ID"] != null)
            {
                sID = Request.QueryString["ID"].ToString();
            }

            string sDueDate = dtDueDate.DateValue.Trim();
            if (sDueDate.Length == 0)
            {
                // An empty date becomes the unquoted SQL keyword Null, while a filled date becomes
                // a quoted literal.
                sDueDate = "Null";

            }
            else
            {
                sDueDate = "'" + SqlText(FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(sDueDate)) + "'";
            }

            string sDcDate = dtDcDate.DateValue.Trim();
            if (sDcDate.Length == 0)
            {
                sDcDate = "Null";

            }
            else
            {
                sDcDate = "'" + SqlText(FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(sDcDate)) + "'";

                // The DC date may not be later than today either. The message wording depends on
                // the selected sub-register name.
                DateTime iGpDc = Convert.ToDateTime(FOAS.CodeLibrary.DateFunctions.ConvertDtFormat(dtDcDate.DateValue.Trim()));

                if (todayDt.CompareTo(iGpDc) < 0)
                {
                    // The sub-register name is compared without regard to case; "inward" gives the
                    // GRN wording and any other name gives the GSN wording.
                    if (cboSubRegID.SelectedItem.Text.ToLower() == "inward")
                    {
                        lblMsg.Text = "GRN Date cannot be in future!";
                    
                    }
                    else
                    {
                        lblMsg.Text = "GSN Date cannot be in future!";
                    }
                  
                    return;
                }
            }

            /// Check UI objects based on the design layout
            sValidate = UDFLayout.ValidateBuildControls(MODULE_NAME, Table1);

            /// Display user when required field is missing
            if (sValidate != string.Empty)
            {
                // The first missing or invalid user-defined field stops the save and its message
                // is shown.
                lblMsg.Text = sValidate;
                return;
            }
            // When both a name and a code are present, the active employee with that code must
            // have exactly the shown name, which catches a name edited after it was picked.
            if (txtAuthorizer.Text.Trim() != "" && hdnAuthorizer.Value.Trim() != string.Empty)
            {
                sAuthorizer = dataService.GetScalar("Select ltrim(trim([name]) & ' ' & trim(lastname)) as name from employees where code='" + SqlText(hdnAuthorizer.Value.Trim()) + "' and IsActive=True");
                if (sAuthorizer.Trim() != txtAuthorizer.Text.Trim())
                {
                    lblMsg.Text = "Pick an Authorizer Employee from the list!";
                    return;
                }
            }

            if (txtTakenBy.Text.Trim() != "" && hdnTakenBy.Value.Trim() != string.Empty)
            {
                sTakenBy = dataService.GetScalar("Select ltrim(trim([name]) & ' ' & trim(lastname)) as name from employees where code='" + SqlText(hdnTakenBy.Value.Trim()) + "' and IsActive=True");
                if (sTakenBy.Trim() != txtTakenBy.Text.Trim())
                {
                    lblMsg.Text = "Pick an TakenBy Employee from the list!";
                    return;
                }
            }
            
            // Returnable entries need both an authorizer and a taken-by employee picked from the
            // list.
            if (cboReturnType.SelectedItem.Text.ToLower() == "returnable")
            {
                if (hdnAuthorizer.Value.Trim() == string.Empty)
                {
                    lblMsg.Text = "Pick an Authorizer Employee from the list!";
                    return;
                }
                else
                {
                    sAuthorizer = "'" + SqlText(hdnAuthorizer.Value.Trim()) + "'";
                }


                if (hdnTakenBy.Value.Trim() == string.Empty)
                {
                    lblMsg.Text = "Pick an TakenBy Employee from the list!";
                    return;
                }
                else
                {                
                    sTakenBy = "'" + SqlText(hdnTakenBy.Value.Trim()) + "'";
                }
            }
            else
            {
                // For non-returnable entries both employees are optional: a picked code is quoted,
                // nothing gives NULL, and a typed name with no picked code is rejected.
                if (hdnAuthorizer.Value != string.Empty)
                {
                    sAuthorizer = "'" + SqlText(hdnAuthorizer.Value.Trim()) + "'";
                }
                else
                {
                    if (this.hdnAuthorizer.Value == string.Empty && txtAuthorizer.Text != string.Empty)
                    {
                        lblMsg.Text = "Pick an Authorizer Employee from the list!";
                        return;
                    }

                    sAuthorizer = "NULL";
                }


                if (hdnTakenBy.Value != string.Empty)
                {
                    sTakenBy = "'" + SqlText(hdnTakenBy.Value.Trim()) + "'";
                }
                else
                {
                    if (hdnTakenBy.Value == string.Empty && txtTakenBy.Text != string.Empty)
                    {
                        lblMsg.Text = "Pick an TakenBy Employee from the list!";
                        return;
                    }

                  sTakenBy = "NULL";
                }
            }


            // With no ID the record is inserted, and with an ID the stored record is updated.
            if (sID == string.Empty)
            {
                /// Generate SQL for insert
                string sNewEntryID = string.Empty;
                string sGpNo;

                sGpNo = dataService.GetScalar("Select GPNo from MaterialRegister where GPNo='" + SqlText(txtGp.Text.Trim()) + "'");
                if (sGpNo.ToLower() == txtGp.Text.Trim().ToLower() && txtGp.ReadOnly == false)
                {
                    lblMsg.Text = txtGp.Text + "! This GP # already exists! GP # cannot be duplicated!";
                    return;
                }

                if (FOASCommon.GetApplicationVarValue("Reg_Materials/Auto_Generate_GP_No").ToLower()=="true")
                {
                    // The number shown on the first load may have been taken since then, so it is
                    // generated again just before the insert.
                    this.ShowNextBadgeID();
                }

                sSQL = " Insert into MaterialRegister(SRegID,GPNo,GPDt,DCNo,DCDt,IsReturnable,IsReturnEntry,";
                sSQL += " DueDt,TakenByCode,AuthorizedByCode,DeptID,Remarks1,Remarks2,CreatedBy,CreatedOn) ";
                // Dropdown values are added to the SQL without SqlText, while text values pass
                // through SqlText.
                sSQL += " values('" + cboSubRegID.SelectedItem.Value + "','";
                sSQL += SqlText(txtGp.Text.Trim()) + "','";
                sSQL += SqlText(sGpDate) + "','";
                sSQL += SqlText(txtDCNo.Text.Trim()) + "',";
                sSQL += sDcDate + ",'";
                // The new row is always stored as a normal entry, with IsReturnEntry '0'.
                sSQL += cboReturnType.SelectedValue + "','0',";
                sSQL += sDueDate + ",";
                sSQL += sTakenBy + ",";
                sSQL += sAuthorizer + ",'";
                sSQL += cboDept.SelectedItem.Value + "','";
                sSQL += SqlText(txtRemarks.Text.Trim()) + "','";
                sSQL += SqlText(txtMoveTo.Text.Trim()) + "','";
                // CreatedBy comes from the session login ID, and CreatedOn is set by the database
                // through now().
                sSQL += Session["LoginID"].ToString() + "',now())";

                /// Execute SQL command to insert and return the inserted record ID
                sValidate = dataService.ExecCommand(sSQL, ref sNewEntryID);

                /// Check ValidateRecord has blank to continue insert
                if (sValidate == string.Empty)
                {
                    /// Generate SQL for update User Defined Fields
                    sSQL = "";
                    // The user-defined field SQL starts the second batch, and the detail inserts
                    // are appended after it.
                    sSQL = UDFLayout.updateBuildControl(MODULE_NAME, Table1, sNewEntryID);


                    string sItemLines = hdnPop.Value;
                    string[] sArr = sItemLines.Split('|');

                    // Every hdnPop record ends with '|', so Split returns one more element than
                    // there are lines; for example "A^..|B^..|" gives three elements and the last
                    // one, which is empty, is skipped.
                    for (int i = 0; i < sArr.Length-1; i++)
                    {
                        string[] aMatData = sArr[i].Split('^');
                        // An empty material ID (field 4) means a free-text line stored with its
                        // description, and otherwise the line refers to a catalogue material and
                        // its description is left null.
                        if (aMatData[4].Length <= 0)
                        {
                            sSQL = sSQL + " insert into MaterialRegisterDetail(EID,SLNo,MtrlID,MtrlDesc,Qty) values(";
                            sSQL = sSQL + sNewEntryID + ",'";
                            // SLNo is sent as the expression '<index>'+1, so the database works
                            // out the serial number; the first line sends '0'+1.
                            sSQL = sSQL + i + "'+1,null,'";
                            sSQL = sSQL + SqlText(aMatData[0]) + "','";
                            sSQL = sSQL + SqlText(aMatData[1]) + "')!|~| ";
                        }
                        else
                        {
                            sSQL = sSQL + " insert into MaterialRegisterDetail(EID,SLNo,MtrlID,MtrlDesc,Qty) values(";
                            sSQL = sSQL + sNewEntryID + ",'";
                            sSQL = sSQL + i + "'+1,'";
                            sSQL = sSQL + SqlText(aMatData[4]) + "',null,'";
                            sSQL = sSQL + SqlText(aMatData[1]) + "')!|~| ";
                        }
                    }

                    /// Execute SQL command
                    sValidate = dataService.ExecCommand(sSQL);
                }
                else
                {
                    // The header insert failed, so no detail statements run and the error
                    // description is shown.
                    lblMsg.Text = FOASCommon.GetErrorDescription(sValidate);
                }
            }
            else
            {
                // The header update and all the detail changes are built into one batch and run
                // together.
                sSQL = " Update MaterialRegister ";
                sSQL += " Set SRegID='" + this.cboSubRegID.SelectedValue;
                sSQL += "',GPDt='" + SqlText(sGpDate);
                sSQL += "',IsReturnable='" + this.cboReturnType.SelectedValue;
                sSQL += "',DueDt=" + sDueDate;
                sSQL += " ,DCNo='" + SqlText(txtDCNo.Text.Trim());
                sSQL += "',DCDt=" + sDcDate;
                sSQL += " ,TakenByCode=" + sTakenBy;
                sSQL += ",AuthorizedByCode=" + sAuthorizer;
                sSQL += ",DeptID='" + cboDept.SelectedValue;
                sSQL += "',Remarks1='" + SqlText(txtRemarks.Text.Trim());
                sSQL += "',Remarks2='" + SqlText(txtMoveTo.Text.Trim());
                sSQL += "',LastModifiedBy = '" + Session["LoginID"].ToString();
                sSQL = sSQL + "',LastModifiedOn = now()";
                // The header row and the detail rows are matched by the record ID in hdnID.
                sSQL = sSQL + "  Where ID=" + SqlNumber(hdnID.Value) + "!|~|";
                
                // The record ID goes through SqlNumber once and is then reused as the key for the
                // user-defined fields and every detail statement.
                string eid = SqlNumber(hdnID.Value);
                sSQL += UDFLayout.updateBuildControl(MODULE_NAME, Table1, eid);
                string sItemLines = hdnPop.Value;
                string[] sArr = sItemLines.Split('|');
                // As in the insert path, the empty element after the final '|' is skipped.
                for (int i = 0; i < sArr.Length - 1; i++)
                {
                    string[] aMatData = sArr[i].Split('^');
                    // Fields 3 and 5 hold the description and material ID as they were loaded, and
                    // they find the stored row even after the user has changed fields 0 and 4.
                    string origMtrlDesc = SqlText(aMatData[3]);
                    string mtrlID = SqlNumber(aMatData[4]);
                    string origMtrlID = SqlNumber(aMatData[5]);

                    // Flagged lines already exist and are updated in place; the four branches
                    // cover each mix of current and original material ID being empty or set.
                    if (aMatData[2] == "0")
                    {
                        //for new entry on update
                        if (mtrlID.Trim() == "" && origMtrlID.Trim() == "")
                        {
                            // A free-text line that stays free-text is matched by its original
                            // description.
                            sSQL = sSQL + " Update MaterialRegisterDetail Set MtrlID=null,MtrlDesc='"+ SqlText(aMatData[0]) +
                                "',SLNo='"+i+"'+1,Qty='"+ SqlText(aMatData[1])+ "' where EID=" + eid + " and MtrlDesc='"+SqlText(aMatData[3])+"'!|~|";
                        }

                        else if (mtrlID.Trim() == "" && origMtrlID.Trim() != "")
                        {
                            // A catalogue line that became free-text is matched by its original
                            // material ID, which is then cleared.
                            sSQL = sSQL + " Update MaterialRegisterDetail Set MtrlID=null,MtrlDesc='" + SqlText(aMatData[0]) +
                                "',SLNo='" + i + "'+1,Qty='" + SqlText(aMatData[1]) + "' where EID=" + eid + " and MtrlID=" + origMtrlID + "!|~|";
                        }
                        else if (mtrlID.Trim() != "" && origMtrlID.Trim() == "")
                        {
                            // A free-text line that became a catalogue line is matched by its
                            // original description, which is then cleared.
                            sSQL = sSQL + " Update MaterialRegisterDetail Set MtrlID=" + mtrlID + ",MtrlDesc=null,SLNo='" + i + "'+1,Qty='" + SqlText(aMatData[1]) + "' where EID=" + eid +
                                " and MtrlDesc='" + origMtrlDesc + "'!|~|";
                        }
                        else if (mtrlID != ""  && origMtrlID != "")
                        {
                            // A catalogue line that stays a catalogue line is matched by its
                            // original material ID.
                            sSQL = sSQL + " Update MaterialRegisterDetail Set MtrlID=" + mtrlID + ",MtrlDesc=null,SLNo='" + i + "'+1,Qty='" + SqlText(aMatData[1]) + "' where EID=" + eid + 
                                " and MtrlID=" + origMtrlID + "!|~|";
                        }
                       
                    }
                    else if (aMatData[4] == "")
                    {
                        // Unflagged lines are new; with no material ID the line is inserted as
                        // free text.
                        sSQL = sSQL + " insert into MaterialRegisterDetail(EID,SLNo,MtrlID,MtrlDesc,Qty) values('";
                        sSQL = sSQL + eid + "','";
                        sSQL = sSQL + i + "'+1,NULL,'";
                        sSQL = sSQL + SqlText(aMatData[0]) + "','";
                        sSQL = sSQL + SqlText(aMatData[1]) + "')!|~|";  
                    }
                    else
                    {

                        // New catalogue lines leave MtrlDesc out of the insert.
                        sSQL = sSQL + " insert into MaterialRegisterDetail(EID,SLNo,MtrlID,Qty) values('";
                        sSQL = sSQL + eid + "','";
                        sSQL = sSQL + i + "'+1,'";
                        sSQL = sSQL + SqlText(aMatData[4]) + "','";
                        sSQL = sSQL + SqlText(aMatData[1]) + "')!|~|";  
                    }
                }

                // The delete list is optional; when it is empty, no detail rows are removed.
                if (hdnDel.Value != "")
                {
                    string MtrlDel = hdnDel.Value;
                    string[] sArr1 = MtrlDel.Split('|');
                    for (int j = 0; j < sArr1.Length - 1; j++)
                    {
                        string[] aMatData1 = sArr1[j].Split('^');
                        // A removed line with no original material ID is deleted by its original
                        // description, and otherwise by its material ID.
                        if (aMatData1[5] == "")
                        {
                            sSQL = sSQL + " Delete from MaterialRegisterDetail where Eid=" + eid + " and MtrlDesc='" + SqlText(aMatData1[3]) + "'!|~|";
                        }
                        else
                        {
                            sSQL = sSQL + " Delete from MaterialRegisterDetail where Eid=" + eid + " and MtrlID=" + SqlNumber(aMatData1[5]) + "!|~|"; 
                        }
                    }
                }

                // The header, user-defined field and detail statements all run in one call,
                // separated by "!|~|".
                sValidate = dataService.ExecCommand(sSQL);
            }


            /// Check ValidateRecord is empty to detect the record has been saved
            if (sValidate == string.Empty)
            {
               // The mail is sent only for newly inserted entries and is looked up by GP number.
               if (sID == string.Empty)
                {
                    try
                    {
                        FOAS.CodeLibrary.MailEscalations objMail = new FOAS.CodeLibrary.MailEscalations();
                        objMail.GenerateMtrlAssetMail(txtGp.Text.Trim());
                        objMail = null;
                    }
                    catch (Exception ex)
                    {
                        // A mail failure is logged only, and the redirect below still happens.
                        FOAS.CodeLibrary.ExceptionHandler.LogError(ex);
                    }
                }

                /// redirect the Materials.aspx to Materials.aspx
                Response.Redirect("Materials.aspx?");
            }
            else
            {
                /// If record not saved display a message
                lblMsg.Text = FOASCommon.GetErrorDescription(sValidate);
            }
        }


        ///  Initialises the page and builds the user defined controls on postback
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so on postbacks the user-defined field
            // controls already exist in Table1 before view state and posted values are loaded into
            // them.
            base.OnInit(e);
        }

         ///   Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        private void InitializeComponent()
        {
            if (this.IsPostBack)
            {
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }
        }

        #endregion
        /// Clear all the controls
        protected void btnClear_Click(object sender, System.EventArgs e)
        {
            // Redirecting without an ID drops any loaded record and opens a blank new entry.
            Response.Redirect("Materials.aspx?");
        }
    }
}
