/*
 * Runs the visitor register page: checking a visitor in, editing or copying an entry, recording
 * check-out times, deleting entries and listing the visitors still on site for the chosen
 * sub-register. Page_Load checks access and shows or hides capture features from application
 * settings. On the first request it picks add, edit or copy mode from the id and Copy query
 * values. Buttons raise Page_Command, which hands saves to SaveVisitorData; that method resolves
 * or creates the company and contact, writes the VisitorRegister row through SQL text whose
 * statements end with the !|~| marker, then runs UpdateVisitorItems, UpdateVisitorImageData and
 * UpdateSignatureImageData in that order, stopping at the first error. Webcam and signature files
 * are first stored under the client's address and renamed to the entry ID on save, and the
 * visitor's items travel in hdnVisitorItems as ^ and | separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.OleDb;
using System.Globalization;

using FOAS.CodeLibrary;

namespace FOAS.registers
{
    public partial class Visitors : FOAS.CodeLibrary.basePage
    {
        /// <summary>
        /// Module key passed to every FOASCommon.GetUserAccess call and to ToolTip,
        /// IsEntryEditable, IsEntryDeletable and every UDFLayout call, so changing it changes which
        /// access rights, tooltips and user-defined fields apply to this page.
        /// </summary>
        private const string MODULE_NAME = "Visitor Register";
        /// <summary>
        /// Filled in Page_Load from the System/SubRegister_Label_Caption setting on every request;
        /// being protected, it can be read from the page's markup.
        /// </summary>
        protected string DEFAULT_REG = "";
        /// <summary>
        /// Holds the result of the most recent access or editability check: an empty string means
        /// the action is allowed, any other text is the message to show. Each check overwrites it,
        /// so its value only reflects the last call made.
        /// </summary>
        protected string AccessMessage = string.Empty;

        #region Page Load

        /// <summary>
        /// Runs on every request. The client-side handlers, the signature URLs and the "E" access
        /// check come first, so a user without "E" rights gets only the access error and none of
        /// the later setup, including the closing ToolTip calls.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The named script functions must exist in the page's JavaScript; these handlers are
            // attached on every request, before the access check.
            txtName.Attributes.Add("onblur", "javascript:return clearName()");
            txtCompany.Attributes.Add("onblur", "javascript:return clearCompany()");
            txtPerToMet.Attributes.Add("onblur", "javascript:return clearToMeet()");

            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            // The signature widget posts captured images to UploadSignatureFile.aspx under the
            // application root and reads stored ones from the signature images path; both URLs
            // start from the request's scheme, host and port as returned by
            // GetLeftPart(UriPartial.Authority).
            hdnSignImagePostUrl.Value = Request.Url.GetLeftPart(UriPartial.Authority) + Request.ApplicationPath + "/UploadSignatureFile.aspx";
            hdnSignImageGetUrl.Value = Request.Url.GetLeftPart(UriPartial.Authority) + FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_Signature, false);
            // Reset on every request; ShowVisitorData refills it for an existing entry, and the
            // copy path clears it again so the copy starts without a signature.
            hdnSignImageExistingFileName.Value = string.Empty;

            // The temporary signature file is named after the client's address, the same name
            // UpdateSignatureImageData looks for, as <address>.jpg, when it moves the file to the
            // entry's ID.
            hdnSignImageTempFileName.Value = GetClientAddress();

            //=== Check User Access ========================================================
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            // On denial divMain is hidden and the method returns before any list or field is
            // filled.
            if (AccessMessage != string.Empty)
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }
            //==============================================================================

            //=== Check Visitor Image/Receiving Machine Element/Box Visibility =============
            bool mblnEnableImageCapture = bool.Parse(FOASCommon.GetApplicationVarValue("reg_visitors/enable_image_capture"));
            // Each capture setting must read True or False in any case, since bool.Parse throws
            // FormatException on other text and the whole page load fails. The flags only show or
            // hide cells and buttons; the image and signature steps in SaveVisitorData run
            // regardless.
            tdImageHolder.Visible = mblnEnableImageCapture;
            tdImageCaption.Visible = mblnEnableImageCapture;

            bool mblnEnableSignCapture = bool.Parse(FOASCommon.GetApplicationVarValue("reg_visitors/enable_sign_capture"));
            tdSignImageHolder.Visible = mblnEnableSignCapture;
            tdSignImageCaption.Visible = mblnEnableSignCapture;

            bool mblnShowCardScanner = bool.Parse(FOASCommon.GetApplicationVarValue("reg_visitors/enable_card_scan"));
            btnScanCard.Visible = mblnShowCardScanner;
            //==============================================================================			

            FOASVisitorQuickAdd.Visible = false;

            //=== Apply Javascript Validators Dynamically ==================================
            txtCard.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            // Keypress filters only limit typing in the browser; SaveVisitorData still passes the
            // same values through SqlText or SqlNumber when it builds SQL.
            txtName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtLName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtPhone.Attributes.Add("onkeypress", "return isPhone(event)");
            txtEmailID.Attributes.Add("onkeypress", "return isEmailID(event)");
            txtCompany.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtAddress.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            txtAddress2.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            txtCity.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtPinCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtPerToMet.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtVehicle.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            // The browser allows only digits here, and SaveVisitorData still turns an empty or "0"
            // count into "1".
            txtVisitorCount.Attributes.Add("onkeypress", "return isNumeric(event)");
            txtPhone.Attributes.Add("onkeypress", "return isPhone(event)");
            txtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            //==============================================================================

            //=== Fill Drop-Downs, Assign ID etc. ==========================================
            if (!Page.IsPostBack)
            {
                // Everything in this block runs only on the first request, not on postbacks, which
                // rely on the handlers to refresh what they change.
                ClearVisitorImage();   //Clear Visitor Image

                FOASCommon.SetGridSettings(gvVisitorPass);   //Uppercase Column Headers

                // FillDropDowns must come before ShowVisitorsList, whose query and caption read
                // cboSubRegister's selected value and text, and before ShowVisitorData, which
                // selects list items by stored value.
                FillDropDowns();
                ShowVisitorsList();
                // txtID first holds the next pass number; CheckAutoGen copies it into the card box
                // when auto-generation is on, and ShowVisitorData overwrites it for an existing
                // entry.
                txtID.Text = FOASCommon.GetNextPassNo();

                FOASCommon.ToolTip(MODULE_NAME, VisitorSearchTable);

                // Passed to the client in a hidden field, alongside hdnPrintPassID, which carries
                // the print value that Page_Command adds to the redirect after a save.
                hdnAutoPrintAfterSave.Value = FOASCommon.GetApplicationVarValue("reg_visitors/show_print_dialog_after_save");

                // The Save and SaveCopy redirects in Page_Command put the saved entry's ID in the
                // print query value, so it arrives here on the next request.
                if (Request["print"] != null)
                {
                    hdnPrintPassID.Value = Request["print"].ToString();
                }
                else
                {
                    hdnPrintPassID.Value = string.Empty;
                }

                // An id query value selects edit mode, or copy mode when Copy is also present;
                // without it the page opens an empty add form.
                if (Request["id"] != null)
                {
                    //=============== Open Entry for Edit Mode ==================
                    hdnCurrentEntryID.Value = Request["id"];
                    // CheckAutoGen runs before ShowVisitorData so that txtCard is already
                    // read-only when auto-generation is on; ShowVisitorData relies on that to fall
                    // back to the entry ID when the stored card number is empty.
                    CheckAutoGen();    //Refresh ID & UDF's. 

                    // Without "V" rights the entry is never loaded: only the empty user-defined
                    // field layout is built, every action button is hidden and the access message
                    // is shown.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (AccessMessage != string.Empty)
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        UDFLayout.BuildControl(MODULE_NAME, null, tblMain);
                        btnSave.Visible = false;
                        btnCopy.Visible = false;
                        btnClear.Visible = false;
                        btnClearImage.Visible = false;
                        btnGetImage.Visible = false;
                        btnVisitor.Visible = false;
                    }
                    else
                    {
                        //Show Entry 
                        ShowVisitorData(Request.QueryString["id"].ToString());
                        FOASCommon.ToolTip(MODULE_NAME, VisitorSearchTable);

                        //Check Edit Permission
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                        // With "V" but not "U" rights the entry stays visible but read-only: save,
                        // copy, clear and both image buttons are hidden, while btnVisitor stays.
                        if (AccessMessage != string.Empty)
                        {
                            FOASAccessError.ErrorMessage = AccessMessage;
                            btnSave.Visible = false;
                            btnCopy.Visible = false;
                            btnClear.Visible = false;
                            btnClearImage.Visible = false;
                            btnGetImage.Visible = false;
                        }
                        else
                        {
                            // Even with "U" rights, IsEntryEditable can refuse this particular
                            // entry; a non-empty message hides the same buttons as a missing "U"
                            // right.
                            AccessMessage = FOASCommon.IsEntryEditable(MODULE_NAME, Request.QueryString["id"].ToString());
                            if (AccessMessage != string.Empty)
                            {
                                FOASAccessError.ErrorMessage = AccessMessage;
                                btnSave.Visible = false;
                                btnCopy.Visible = false;
                                btnClear.Visible = false;
                                btnClearImage.Visible = false;
                                btnGetImage.Visible = false;
                            }
                        }
                    }

                    // Default to current time/date
                    if (dpkDateTimeIn.DateValue.Trim() == string.Empty)
                    {
                        // Fills Time In with the current date and time only when the loaded entry
                        // has none, so a stored Time In is kept.
                        dpkDateTimeIn.DateValue = FOASCommon.GetCurrentDate_DMY_HM();
                    }

                    // Copy mode loads the source entry through the edit path above, then clears
                    // the person-specific fields and assigns a new ID; company, visit details,
                    // sub-register and user-defined values carry over. SaveVisitorData then
                    // inserts, because Request["Copy"] is set.
                    if (Request["Copy"] != null)
                    {
                        //======== Initialize Entry for Copy from Previous ==============
                        CheckAutoGen();  //Refresh ID & UDF's. 

                        //Generate New Entry ID
                        txtID.Text = FOASCommon.GetNextPassNo();

                        //Default to current time/date
                        dpkDateTimeIn.DateValue = FOASCommon.GetCurrentDate_DMY_HM();
                        // A copy starts as a single visitor with a fresh Time In, whatever the
                        // source entry held.
                        txtVisitorCount.Text = "1";
                        //Clear Visitor Details
                        txtName.Text = "";
                        txtLName.Text = "";
                        txtPhone.Text = "";
                        txtEmailID.Text = "";
                        txtVehicle.Text = "";
                        // Showing the no-image URL makes UpdateVisitorImageData blank
                        // ImageFileName for the new entry instead of reusing the source entry's
                        // picture.
                        imgVisitor.ImageUrl = FOASCommon.GetNoImageURL();

                        //Clear  Visitor Details stored in hidden fields
                        hdnContactID.Value = "";
                        // An empty hdnContactID makes the save insert a new contact, and an empty
                        // hdnVisitorItems means no item rows are copied to the new entry.
                        hdnVisitorItems.Value = "";

                        //Clear Card No Also
                        txtCard.Text = "";

                        // Refresh the Card No textbox and the UDFs for Auto entries.
                        CheckAutoGen();

                        // The copy keeps no signature reference from the source entry.
                        hdnSignImageExistingFileName.Value = string.Empty;

                        //Check Add Permission
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                        // A copy is an insert, so it is gated by the "I" right as in add mode, and
                        // btnVisitor is hidden as well on denial.
                        if (AccessMessage != string.Empty)
                        {
                            FOASAccessError.ErrorMessage = AccessMessage;
                            btnSave.Visible = false;
                            btnClear.Visible = false;
                            btnCopy.Visible = false;
                            btnGetImage.Visible = false;
                            btnClearImage.Visible = false;
                            btnVisitor.Visible = false;
                        }
                        //==============================================================
                    }
                }
                else
                {                    //============= Open Entry for Add Mode ======================
                    // Add mode leaves hdnCurrentEntryID empty; in edit mode it carries the id
                    // query value.
                    hdnCurrentEntryID.Value = string.Empty;

                    //Show Card No, Visitor Count, UDF Boxes etc.
                    CheckAutoGen();

                    //Check Add Permission
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != string.Empty)
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        btnSave.Visible = false;
                        btnCopy.Visible = false;
                        btnClear.Visible = false;
                        btnGetImage.Visible = false;
                        btnClearImage.Visible = false;
                        btnVisitor.Visible = false;
                    }

                    //Build UDF Controls
                    UDFLayout.BuildControl(MODULE_NAME, null, tblMain);

                    // Default to current time/date
                    dpkDateTimeIn.DateValue = FOASCommon.GetCurrentDate_DMY_HM();
                    // New entries default to one visitor, with Time In set to the current date and
                    // time just above.
                    txtVisitorCount.Text = "1";
                }

                // Focus skips the card box when it is read-only, as set by CheckAutoGen, and lands
                // on the sub-register list instead.
                if (txtCard.ReadOnly)
                {
                    SetFocus(cboSubRegister);
                }
                else
                {
                    SetFocus(txtCard);
                }


                // The SubRegister query value comes from the redirects in Page_Command and
                // cboSubRegister_SelectedIndexChanged; it reselects that sub-register and reloads
                // the grid, because ShowVisitorsList already ran above with the earlier selection.
                // A value not in the list gives IndexOf(null) = -1, which clears the selection.
                if (Request["SubRegister"] != null)
                {
                    cboSubRegister.SelectedIndex = cboSubRegister.Items.IndexOf(cboSubRegister.Items.FindByValue(Request["SubRegister"].ToString()));
                    ShowVisitorsList();
                }
            }

            // Tooltips for the entry form and Table1 are applied on every request, postbacks
            // included, but not when the "E" check returned early.
            FOASCommon.ToolTip(MODULE_NAME, tblMain);
            FOASCommon.ToolTip(MODULE_NAME, Table1);
        }

        /// <summary>
        /// Handles every command button by CommandName. Successful actions end with
        /// Response.Redirect back to Visitors.aspx, so the next request rebuilds the form from the
        /// query string; failures stay on the page with lblErrMsg set.
        /// </summary>
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            string sSQLStr = string.Empty;
            string sErrMsg = string.Empty;
            string sLastInsertedID = string.Empty;

            if (e.CommandName == "Save")
            {
                // On success SaveVisitorData has put the saved entry's ID in sLastInsertedID; the
                // redirect opens a fresh add form for the same sub-register and passes that ID as
                // print.
                if (SaveVisitorData(ref sLastInsertedID))
                {
                    Response.Redirect("Visitors.aspx?print=" + sLastInsertedID + "&SubRegister=" + cboSubRegister.SelectedValue);
                }
            }
            else if (e.CommandName == "SaveCopy")
            {
                if (SaveVisitorData(ref sLastInsertedID))
                {
                    // Reopens the just-saved entry with Copy=1, so Page_Load loads it and prepares
                    // a new entry from it through its copy branch.
                    Response.Redirect("Visitors.aspx?id=" + sLastInsertedID + "&Copy=1&print=" + sLastInsertedID + "&SubRegister=" + cboSubRegister.SelectedValue);
                }
            }
            else if (e.CommandName == "Clear" || e.CommandName == "Cancel")
            {
                // The redirect to the bare page ends this response, so the next request starts as
                // a new add form with the default sub-register.
                ClearForm();
                ShowVisitorsList();
                Response.Redirect("Visitors.aspx");
            }
            else if (e.CommandName == "UpdateOutDateTime")
            {
                // CommandArgument is treated as a 1-based row number among gvVisitorPass's current
                // rows: an argument of 3 reads Rows[2]. Cells[0] holds the entry ID because
                // ShowVisitorsList keeps column 0 visible while binding.
                GridViewRow grvRow = gvVisitorPass.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                sLastInsertedID = grvRow.Cells[0].Text;
                string strID = sLastInsertedID;

                //=== Check Details ============================================
                if (strID == string.Empty)
                {
                    lblErrMsg.Text = "Entry ID was not found! Please refresh the page and try again!";
                }
                //===============================================================

                FOAS._controls.DatePicker grvDTOut = (FOAS._controls.DatePicker)(grvRow.FindControl("dpkDateTimeOut"));

                string strDTOut = string.Empty;
                // An empty out-time picker means check out now; a given value must not be later
                // than the current minute.
                if (grvDTOut.DateValue.Trim() == string.Empty)
                {
                    //Default to current time/date if the value is not provided
                   strDTOut = "'" + DateFunctions.ConvertDtFormat(FOASCommon.GetCurrentDate_DMY_HM()) + "'";
                }
                else
                {
                    strDTOut = "'" + DateFunctions.ConvertDtFormat(grvDTOut.DateValue) + "'";
                    DateTime Dt = Convert.ToDateTime(DateFunctions.ConvertDtFormat(grvDTOut.DateValue));
                    // The current time is cut to the whole minute: at 10:42:37 the limit is
                    // 10:42:00, so an out time of 10:42 passes (CompareTo returns 0) and 10:43 is
                    // rejected.
                    DateTime dtCurrentDateTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, 0);
					if (dtCurrentDateTime.CompareTo(Dt) < 0)
                    {
                        lblErrMsg.Text = "Time Out cannot be in future!";
                        return;
                    }
                }

                // The out time, the modifying login and the modification time are written in one
                // UPDATE; strDTOut already carries its quotes.
                sSQLStr += "UPDATE VisitorRegister SET DateTimeOut = "; 
                sSQLStr = sSQLStr + strDTOut + ",";
                sSQLStr = sSQLStr + " LastModifiedBy = '" + Session["LoginID"].ToString() + "',";
                sSQLStr = sSQLStr + " LastModifiedOn = Now() where ID=" + strID;

                // ExecCommand returns an empty string on success and error text otherwise, the
                // convention every write on this page follows.
                sErrMsg = dataService.ExecCommand(sSQLStr);
                if (sErrMsg == string.Empty)
                {
                    Response.Redirect("visitors.aspx?SubRegister=" + cboSubRegister.SelectedValue);
                }
                else
                {
                    // An out time before Time In is refused by the database; its error text is
                    // lowered and searched for the ck_visitorregister_timecheck constraint name so
                    // a plain message replaces the raw one.
                    string sErrMessage = sErrMsg.ToLower();
                    if (sErrMessage.Contains("ck_visitorregister_timecheck"))
                    {
                        lblErrMsg.Text = "Time Out should be greater than Time In!";
                    }
                    else
                    {
                        lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                    }
                }
            }

            else if (e.CommandName == "DeleteEntry")
            {
                // Deleting needs the "D" right; ShowVisitorsList also hides column 11 without it,
                // and this check covers any command that still arrives.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblErrMsg.Text = AccessMessage;
                    return;
                }
                GridViewRow grvRow = gvVisitorPass.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                sLastInsertedID = grvRow.Cells[0].Text;
                // IsEntryDeletable returns an empty string when this entry may be removed;
                // otherwise its message is shown in lblErrMsg.
                FOASAccessError.ErrorMessage = FOASCommon.IsEntryDeletable(MODULE_NAME, sLastInsertedID);
                if (FOASAccessError.ErrorMessage.Length == 0)
                {
                    // The entry's item rows, matched by EID, are deleted before the
                    // VisitorRegister row, both in one batch.
                    sSQLStr = " Delete from VisitorItems Where EID = " + sLastInsertedID + "!|~|";
                    sSQLStr += " Delete from VisitorRegister Where ID = " + sLastInsertedID + "!|~|";

                    sErrMsg = dataService.ExecCommand(sSQLStr).Trim();
                    if (sErrMsg == string.Empty)
                    {
                        // ResetPassNo runs only after the delete succeeds, and before the redirect
                        // back to the same sub-register.
                        FOASCommon.ResetPassNo();
                        Response.Redirect("visitors.aspx?SubRegister=" + cboSubRegister.SelectedValue);
                    }
                    else
                    {
                        lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                    }
                }
                else
                {
                    lblErrMsg.Text = FOASAccessError.ErrorMessage;
                }
            }

            else
            {
                // Any CommandName not handled above is reported rather than ignored.
                lblErrMsg.Text = "Unknown Page Command : " + e.CommandName;
            }
        }//End of Page_Command

        #endregion

        #region  Internal Functions

        /// <summary>
        /// Binds the sub-register and lookup lists, each with Name as text and ID as value;
        /// ShowVisitorData selects and SaveVisitorData stores those ID values. cboSection starts
        /// with only its placeholder because its items depend on the chosen department.
        /// </summary>
        public void FillDropDowns()
        {
            cboSubRegister.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_VISITORS);
            cboSubRegister.DataTextField = "Name";
            cboSubRegister.DataValueField = "ID";
            cboSubRegister.DataBind();

            cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, string.Empty);
            cboDepartment.DataTextField = "Name";
            cboDepartment.DataValueField = "ID";
            cboDepartment.DataBind();

            ClearSectionList();

            // The purpose list is fetched without the extra arguments the other lists use;
            // SaveVisitorData always stores its selected value, even at index 0, while the other
            // lists store null at index 0.
            cboPOV.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_PURPOSE_OF_VISIT);
            cboPOV.DataTextField = "Name";
            cboPOV.DataValueField = "ID";
            cboPOV.DataBind();

            cboFloor.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_FLOOR, true, string.Empty);
            cboFloor.DataTextField = "Name";
            cboFloor.DataValueField = "ID";
            cboFloor.DataBind();

            cboVisitorType.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_VISITOR_TYPE, true, string.Empty);
            cboVisitorType.DataTextField = "Name";
            cboVisitorType.DataValueField = "ID";
            cboVisitorType.DataBind();

            cboBuilding.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_BUILDING, true, string.Empty);
            cboBuilding.DataTextField = "Name";
            cboBuilding.DataValueField = "ID";
            cboBuilding.DataBind();

            cboSecureArea.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECURE_AREA, true, string.Empty);
            cboSecureArea.DataTextField = "Name";
            cboSecureArea.DataValueField = "ID";
            cboSecureArea.DataBind();
        }

        /// <summary>
        /// Hides txtID and, when the Reg_Visitors/Auto_Generate_Pass_No setting equals "true" in
        /// any case, makes the card box a read-only copy of txtID. Any other value leaves txtCard's
        /// text and ReadOnly state untouched. It must run after every change to txtID that the card
        /// box should follow, which is why Page_Load calls it again after assigning a new pass
        /// number.
        /// </summary>
        public void CheckAutoGen()
        {
            //====== Show or Hide Entry ID in the form =================
            txtID.Visible = false;   //Always Hidden!

            //============ Check if Card No should be Auto Generated =================
            string strAutoGen = FOASCommon.GetApplicationVarValue("Reg_Visitors/Auto_Generate_Pass_No");

            if (strAutoGen.ToLower() == "true")
            {
                txtCard.Text = txtID.Text;
                txtCard.ReadOnly = true;
                txtCard.CssClass = "inputstyle_readonly";
            }
        }

        /// <summary>
        /// Rebinds gvVisitorPass with the selected sub-register's entries that have no DateTimeOut
        /// and are not appointments, oldest Time In first, then hides columns by the user's rights.
        /// It is called again after any change to the sub-register, page index or sort order.
        /// </summary>
        private void ShowVisitorsList()
        {
            // Read before the try block, so a setting that does not parse as a boolean throws out
            // of this method instead of being shown in lblErrMsg.
            bool blnNoBackDatedCheckout = bool.Parse(FOASCommon.GetApplicationVarValue("system/Do_Not_Allow_Back_Dated_Checkouts"));

            string sSQLStr = string.Empty;
            // The SQL uses Jet/Access syntax (iif, isnull, & to join text, parenthesised joins).
            // CardNo falls back to the entry ID when no card number is stored, and VisitorName to
            // the last name when the first name is null.
            sSQLStr += " Select V.ID, iif(isnull(V.CardNo),V.ID,V.CardNo) as CardNo,";
            sSQLStr += " Cn.ID as ContactID,cn.FirstName,cn.lastName,";
            sSQLStr += " iif(isnull(cn.firstname),cn.lastName,cn.firstname & ' ' & cn.lastname) as VisitorName,";
            sSQLStr += " Cm.ID as CompanyID, Cm.CompanyName, ";
            // The person to meet is the free-text ToMeetPersonName when no employee is linked,
            // otherwise the employee's name and last name.
            sSQLStr += " iif(isnull(ToMeetPersonID),ToMeetPersonName,ltrim(rtrim(E.Name) & ' ' & E.LastName)) as ToMeetPerson,";
            sSQLStr += FOASCommon.GetDateFormat("DateTimeIn", "DateTime InDate") + ",";
            sSQLStr += FOASCommon.GetDateFormat("DateTimeOutExpected", "ExpOut DateTimeDate") + ",";
            // HighLight is 1 once the current time passes the expected out time, and
            // gvVisitorPass_RowDataBound colours such rows; with a null DateTimeOutExpected the
            // comparison is unknown and iif returns 0.
            sSQLStr += " iif(now()>DateTimeOutExpected,1,0) as HighLight,";
            sSQLStr += " DateTimeIn,DateTimeOutExpected From ((VisitorRegister V";
            sSQLStr += " Inner Join Contacts Cn on V.ContactID = Cn.ID) ";
            sSQLStr += " left Join Company Cm on V.CompanyID = Cm.ID) ";
            sSQLStr += " Left Join Employees E on V.ToMeetPersonID = E.ID";
            sSQLStr += " Where DateTimeOut is Null  and IsAppointment = 0 ";
            sSQLStr += " and SRegID = " + SqlNumber(cboSubRegister.SelectedValue);
            sSQLStr += " Order By DateTimeIn Asc";
            try
            {
                DataTable Dt = dataService.GetDataTable(sSQLStr);

                //========== Apply Sorting ===================================
                DataView Dv = Dt.DefaultView;
                // The DataView is sorted only when gvVisitorPass_Sorting has stored both a column
                // and a direction; the direction carries its own leading space, so "DateTimeIn"
                // and " DESC" join to "DateTimeIn DESC".
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    Dv.Sort = LastSortColumn + LastSortDirection;
                }
                //============================================================

                gvVisitorPass.DataSource = Dv;

                //Need to reset visibility each time, since it is lost after Data Binding
                gvVisitorPass.Columns[0].Visible = true;

                gvVisitorPass.DataBind();

                // Column 0, the entry ID that Page_Command reads from Cells[0], and column 10 are
                // hidden again after binding.
                gvVisitorPass.Columns[0].Visible = false;
                gvVisitorPass.Columns[10].Visible = false;
                // The caption reads SelectedItem.Text, so cboSubRegister must hold at least one
                // item.
                tdRegListCaption.InnerHtml = "&nbsp;Visitor Register: " + cboSubRegister.SelectedItem.Text;

                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    // Column 11 is hidden for users without the "D" right.
                    gvVisitorPass.Columns[11].Visible = false;
                }

                // Without "U" rights both the out-time and the edit columns are hidden; with them,
                // the Do_Not_Allow_Back_Dated_Checkouts setting still hides the out-time column
                // alone.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != string.Empty)
                {
                    gvVisitorPass.Columns[7].Visible = false;  //Hide Visitor Out Command Button
                    gvVisitorPass.Columns[8].Visible = false;  //Hide Edit/Modify Command Button
                    return;
                }
                else if (blnNoBackDatedCheckout)
                {
                    gvVisitorPass.Columns[7].Visible = false;
                }
            }
            catch (Exception err)
            {
                // Errors from the query or binding are shown as their raw message rather than
                // thrown.
                lblErrMsg.Text = err.Message;
            }
        }

        /// <summary>
        /// Loads one VisitorRegister row with its contact, company and employee details into the
        /// form, rebinds the grid, fills hdnVisitorItems and builds the user-defined field controls
        /// from the same row. Returns false, leaving the form as it was, when no row has the given
        /// ID.
        /// </summary>
        private bool ShowVisitorData(string BadgeID)
        {
            string sSQLStr = string.Empty;
            // V.* supplies the register columns read below (CardNo, SRegID, ImageFileName and
            // others); the formatted date expressions are added under their own names for the date
            // pickers.
            sSQLStr = " Select V.*, ";
            sSQLStr += FOASCommon.GetDateFormat("DateTimeIn", "DTInExpressionDate") + ",";
            sSQLStr += FOASCommon.GetDateFormat("DateTimeOutExpected", "DTOutExpExpressionDate") + ",";
            sSQLStr += " C.FirstName & ' ' & C.LastName as [Name],C.[FirstName],C.[LastName],  C.[PhoneWork] as [Phone], ";
            // The email falls back from Mail1 to Mail2 when Mail1 is null, and SignImage becomes
            // an empty string when no signature file is stored.
            sSQLStr += " iif(isnull(C.Mail1),Mail2,Mail1) as [Email], Com.[CompanyName],";
            sSQLStr += " Com.[AddressLine1],Com.[AddressLine2],Com.[City],Com.[PIN],  ";
            sSQLStr += " iif(isnull(ToMeetPersonID),[ToMeetPersonName],";
            sSQLStr += " ltrim(rtrim(E.Name) & ' ' & E.LastName)) as [ToMeet],";
            sSQLStr += " iif(isnull(V.SignatureImageFileName),'',V.SignatureImageFileName) as [SignImage]";
            sSQLStr += " From ((VisitorRegister V  ";
            sSQLStr += " Inner join Contacts C on C.ID = V.ContactID)";
            sSQLStr += " Left join Company Com on Com.ID = v.CompanyID) ";
            sSQLStr += " Left Join Employees E on V.ToMeetPersonID = E.ID ";
            sSQLStr = sSQLStr + " Where V.ID = " + SqlNumber(BadgeID);

            DataTable Dt = dataService.GetDataTable(sSQLStr);

            if (Dt.Rows.Count > 0)
            {
                foreach (DataRow Dr in Dt.Rows)
                {
                    txtID.Text = Dr["ID"].ToString();

                    txtCard.Text = Dr["CardNo"].ToString();
                    // A stored empty card number is replaced by the entry ID only when the box is
                    // read-only, that is, when CheckAutoGen switched on auto-generation before
                    // this call.
                    if (txtCard.Text.Trim() == string.Empty && txtCard.ReadOnly)
                    {
                        txtCard.Text = txtID.Text;
                    }

                    // List controls are matched by stored value; a value not in the list gives
                    // IndexOf(null) = -1, which clears the selection.
                    cboSubRegister.SelectedIndex = cboSubRegister.Items.IndexOf(cboSubRegister.Items.FindByValue(Dr["SRegID"].ToString()));

                    /*** Personal Details ****/
                    hdnContactID.Value = Dr["ContactID"].ToString();
                    // hdnContactID above and hdnCompanyID below keep the IDs of the linked contact
                    // and company; SaveVisitorData compares them with the database to decide
                    // whether to update, reuse or create those rows.
                    txtName.Text = Dr["FirstName"].ToString();
                    txtLName.Text = Dr["LastName"].ToString();
                    txtPhone.Text = Dr["Phone"].ToString();
                    txtEmailID.Text = Dr["EMail"].ToString();

                    /*** Company Details  ****/
                    hdnCompanyID.Value = Dr["CompanyID"].ToString();
                    txtCompany.Text = Dr["CompanyName"].ToString();
                    txtAddress.Text = Dr["AddressLine1"].ToString();
                    txtAddress2.Text = Dr["AddressLine2"].ToString();
                    txtCity.Text = Dr["City"].ToString();
                    txtPinCode.Text = Dr["PIN"].ToString();

                    /*** Visit Details ****/
                    txtVehicle.Text = Dr["VehicleNo"].ToString();

                    // When ToMeetPersonID is set, txtPerToMet shows the employee's name; the edit
                    // save compares that name with the box to detect a switch to free text.
                    hdnToMeetPersonID.Value = Dr["ToMeetPersonID"].ToString();
                    txtPerToMet.Text = Dr["ToMeet"].ToString();

                    txtRemarks.Text = Dr["Remarks"].ToString();
                    txtVisitorCount.Text = Dr["PersonCount"].ToString();
                    cboBuilding.SelectedIndex = cboBuilding.Items.IndexOf(cboBuilding.Items.FindByValue(Dr["Building"].ToString()));
                    cboFloor.SelectedIndex = cboFloor.Items.IndexOf(cboFloor.Items.FindByValue(Dr["Floor"].ToString()));
                    cboVisitorType.SelectedIndex = cboVisitorType.Items.IndexOf(cboVisitorType.Items.FindByValue(Dr["VisitorType"].ToString()));
                    cboDepartment.SelectedIndex = cboDepartment.Items.IndexOf(cboDepartment.Items.FindByValue(Dr["DeptID"].ToString()));

                    //=== Update Section List as per selected Department ======
                    SetSectionListForDepartment();
                    // The section list is reloaded for the stored department before the stored
                    // section is selected; the other way round the section value would not yet be
                    // in the list.
                    cboSection.SelectedIndex = cboSection.Items.IndexOf(cboSection.Items.FindByValue(Dr["SectID"].ToString()));
                    //==========================================================
                    cboPOV.SelectedIndex = cboPOV.Items.IndexOf(cboPOV.Items.FindByValue(Dr["Purpose"].ToString()));
                    cboSecureArea.SelectedIndex = cboSecureArea.Items.IndexOf(cboSecureArea.Items.FindByValue(Dr["SecureArea"].ToString()));
                    dpkDateTimeIn.DateValue = Dr["DTInExpressionDate"].ToString();
                    dpkDateTimeOutExpected.DateValue = Dr["DTOutExpExpressionDate"].ToString();

                    //==== Show Image (If any) Else Show No Image Icon ============
                    if (Dr["ImageFileName"].ToString().Trim() == string.Empty)
                    {
                        imgVisitor.ImageUrl = FOASCommon.GetNoImageURL();
                    }
                    else
                    {
                        // The ticks query value makes every load a new URL, so the browser fetches
                        // the current file instead of a cached copy.
                        imgVisitor.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_Visitors) + Dr["ImageFileName"].ToString() + "?time=" + DateTime.Now.Ticks;
                    }
                    //=============================================================

                    hdnSignImageExistingFileName.Value = Dr["SignImage"].ToString().Trim();
                }

                //********************** 			FILL GRIDVIEW 	*******************

                ShowVisitorsList();

                //********************** 			CARD DETAILS FOR WAC *******************
                {
                    string strCardDet = string.Empty;


                    // Each item row is flattened as ItemID^ItemDesc^Quantity^IsItemTaken followed
                    // by |, in SortNo order, the format UpdateVisitorItems splits when saving;
                    // CINT makes Qty a whole number. Two items give text like
                    // 7^Pen^1^<flag>|9^Bag^2^<flag>|.
                    sSQLStr = " Select ItemID,ItemDesc,CINT(Qty)as Quantity,IsItemTaken ";
                    sSQLStr += " From VisitorItems ";
                    // The items query uses txtID.Text, which was set from the loaded row above.
                    sSQLStr = sSQLStr + " Where EID=" + txtID.Text;
                    sSQLStr += " Order By SortNo";

                    {
                        DataTable dtCardDet = new DataTable();
                        dtCardDet = dataService.GetDataTable(sSQLStr);
                        if (dtCardDet.Rows.Count > 0)
                        {
                            foreach (DataRow DrCardDet in dtCardDet.Rows)
                            {
                                strCardDet += DrCardDet["ItemID"];
                                strCardDet += "^";
                                strCardDet += DrCardDet["ItemDesc"];
                                strCardDet += "^";
                                strCardDet += DrCardDet["Quantity"];
                                strCardDet += "^";
                                strCardDet += DrCardDet["IsItemTaken"].ToString();
                                strCardDet += "|";
                            }
                            // hdnVisitorItems is only written when items exist; otherwise it keeps
                            // its current value.
                            hdnVisitorItems.Value = strCardDet;
                        }
                        /*************************************************************/

                        UDFLayout.BuildControl(MODULE_NAME, Dt, tblMain);

                        // Reached after the user-defined fields are built from the entry's row
                        // table Dt, so they show this entry's values.
                        return true;
                    }
                }
            }
            else
            {
                // No VisitorRegister row has this ID; the form is left as it was.
                return false;
            }
        }

        /// <summary>
        /// Returns REMOTE_ADDR, or REMOTE_HOST when the address is empty. The result names the
        /// per-client temporary files: the webcam image saved by GetVisitorImage and the signature
        /// name given in hdnSignImageTempFileName, both renamed to the entry ID by the
        /// Update...ImageData methods on save.
        /// </summary>
        private string GetClientAddress()
        {
            string retval = Request.ServerVariables["REMOTE_ADDR"].ToString().Trim();
            if (retval == string.Empty)
            {
                retval = Request.ServerVariables["REMOTE_HOST"].ToString().Trim();
            }
            return retval;
        }

        /// <summary>
        /// Downloads the current webcam picture from the URL that GetRemoteWebCamServerURL returns
        /// for this client's address, stores it as &lt;client address&gt;.&lt;configured
        /// extension&gt; in the visitor images folder and shows it. The file keeps that temporary
        /// name until UpdateVisitorImageData moves it on save.
        /// </summary>
        private void GetVisitorImage()
        {
            string sClientAddress = GetClientAddress();
            // Without an address neither the temporary file name nor the webcam server URL can be
            // built, so the method stops with a message.
            if (sClientAddress == string.Empty)
            {
                lblErrMsg.Text = "Unable to get the Remote Host Address/Name!<BR>Image could not be retrieved from the Webcam Server!";
                return;
            }

            string localFolderPath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_Visitors, true);
            string ext = FOASCommon.GetApplicationVarValue("system/visitor_image_file_extension");

            string sImageFileName = sClientAddress + "." + ext;

            string sWebServerURL = FOASCommon.GetRemoteWebCamServerURL(sClientAddress);

            try
            {
                System.Net.WebClient client = new System.Net.WebClient();

                System.IO.Stream stream = client.OpenRead(sWebServerURL);
                // Image.FromStream decodes the response; a body that is not an image throws and
                // lands in the catch below.
                System.Drawing.Image img = System.Drawing.Image.FromStream(stream);

                if (System.IO.Directory.Exists(localFolderPath))
                {
                    // The earlier capture under the same name is removed first; File.Delete does
                    // not throw when the file is absent.
                    System.IO.File.Delete(localFolderPath + sImageFileName);
                    img.Save(localFolderPath + sImageFileName);

                    // The ticks value makes the URL unique so the browser shows the new capture,
                    // not the cached one.
                    imgVisitor.ImageUrl = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_Visitors) + sImageFileName + "?time=" + DateTime.Now.Ticks;
                }
                else
                {
                    lblErrMsg.Text = localFolderPath + "<BR>This folder path is invalid/does not exist!";
                    imgVisitor.ImageUrl = FOASCommon.GetNoImageURL();
                }
                stream.Close();
            }
            catch (Exception ex)
            {
                // Connection failures are recognised by their message text and replaced with a
                // hint to check the webcam and its server; the client address and the URL tried
                // are appended in every error case.
                if (ex.Message.ToLower().Contains("unable to connect to the remote server"))
                {
                    lblErrMsg.Text = "Unable to get Webcam image!";
                    lblErrMsg.Text += "<BR>Please check whether Webcam is connected and working and whether the Webcam Server is running!";
                }
                else
                {
                    lblErrMsg.Text = ex.Message;
                }

                lblErrMsg.Text += "<BR>Remote Host IP: " + sClientAddress;
                lblErrMsg.Text += "<BR>Configured/Default Webcam Server URL for the IP: " + sWebServerURL;

                // On any failure the form falls back to the no-image picture, which
                // UpdateVisitorImageData treats as no picture on save.
                imgVisitor.ImageUrl = FOASCommon.GetNoImageURL();
            }
        }

        /// <summary>
        /// Showing the no-image URL is how the form marks that the entry has no picture;
        /// UpdateVisitorImageData reads imgVisitor.ImageUrl to decide.
        /// </summary>
        private void ClearVisitorImage()
        {
            imgVisitor.ImageUrl = FOASCommon.GetNoImageURL();
        }

        /// <summary>
        /// Brings the stored picture in line with what the form shows. With no image shown it
        /// deletes the client's temporary file and blanks ImageFileName; otherwise it moves
        /// &lt;client address&gt;.&lt;ext&gt; to &lt;txtID&gt;.&lt;ext&gt; when that temporary file
        /// exists and stores the new name, so with ext jpg and txtID 42 the column becomes 42.jpg.
        /// Returns ExecCommand's error text, or empty on success.
        /// </summary>
        private string UpdateVisitorImageData(string ID)
        {
            string sSQLStr = string.Empty;

            string sClientAddress = GetClientAddress();
            string imgFolderPath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_Visitors, true);
            string ext = FOASCommon.GetApplicationVarValue("system/visitor_image_file_extension");
            
            string sSourceName = sClientAddress + "." + ext;
            string sTargetName = txtID.Text + "." + ext;

            // An empty URL, as left by ClearForm, counts the same as the no-image picture.
            if (imgVisitor.ImageUrl == string.Empty || imgVisitor.ImageUrl == FOASCommon.GetNoImageURL())
            {
                //Delete the image file
                try
                {
                    // A failure to delete the temporary file is ignored; only the column update
                    // decides the result.
                    System.IO.File.Delete(imgFolderPath + sSourceName);
                }
                catch { }

                //Update ImageFileName in visitorregister only
                sSQLStr = "Update visitorregister Set ImageFileName='' Where ID=" + ID;
            }
            else
            {
                try
                {
                    // When no temporary file exists, for example on an edit without a new capture,
                    // nothing is copied but ImageFileName is still set to the ID-based name.
                    if (System.IO.File.Exists(imgFolderPath + sSourceName))
                    {
                        // Copy with overwrite, then delete, replaces any earlier file for this ID
                        // with the new capture.
                        System.IO.File.Copy(imgFolderPath + sSourceName, imgFolderPath + sTargetName, true);
                        System.IO.File.Delete(imgFolderPath + sSourceName);
                    }
                }
                catch (Exception err)
                {
                    return "Webcam image could not be saved!<br/>" + err.Message;
                }

                //Update ImageFileName in visitorregister
                sSQLStr = "Update visitorregister Set ImageFileName='" + SqlText(sTargetName) + "' Where ID=" + ID;
            }

            return dataService.ExecCommand(sSQLStr);
        }

        /// <summary>
        /// Applies the signature pad's last action, read from hdnSignLastClick in any case. CLEAR
        /// deletes both the temporary and the ID-named file and blanks SignatureImageFileName;
        /// CAPTURE moves &lt;client address&gt;.jpg to &lt;txtID&gt;.jpg and stores that name. Any
        /// other value, such as an empty field, runs no SQL and returns an empty string, so a
        /// stored signature is kept.
        /// </summary>
        private string UpdateSignatureImageData(string ID)
        {
            string sSQLStr = string.Empty;

            string sClientAddress = GetClientAddress();
            string imgFolderPath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_Signature, true);
            // Signature files always use jpg, unlike webcam images, whose extension comes from a
            // setting.
            string ext = "jpg";
            
            string sSourceName = sClientAddress + "." + ext;
            string sTargetName = txtID.Text + "." + ext;

            if (hdnSignLastClick.Value.ToUpper() == "CLEAR")
            {
                //Delete the image file
                try
                {
                    System.IO.File.Delete(imgFolderPath + sSourceName);
                    System.IO.File.Delete(imgFolderPath + sTargetName);
                }
                catch { }

                sSQLStr = "Update VisitorRegister Set SignatureImageFileName='' Where ID=" + ID;
            }
            else if (hdnSignLastClick.Value.ToUpper() == "CAPTURE")
            {
                try
                {
                    if (System.IO.File.Exists(imgFolderPath + sSourceName))
                    {
                        System.IO.File.Copy(imgFolderPath + sSourceName, imgFolderPath + sTargetName, true);
                        System.IO.File.Delete(imgFolderPath + sSourceName);
                    }
                }
                catch (Exception err)
                {
                    return "Signature image could not be saved!<br/>" + err.Message;
                }

                sSQLStr = "Update VisitorRegister Set SignatureImageFileName='" + SqlText(sTargetName) + "' Where ID=" + ID;
            }

            // No SQL is run when neither action was chosen.
            if (sSQLStr.Trim().Length > 0)
            {
                return dataService.ExecCommand(sSQLStr);
            }
            else
            {
                return string.Empty;
            }            
        }

        /// <summary>
        /// Validates and saves the form: add mode (no id query value, or a Copy value) inserts a
        /// new entry, edit mode updates the entry in txtID. Company and contact inserts run at once
        /// through ExecCommand with a ref argument, because their new IDs are needed to build later
        /// statements; updates are gathered in sSQLStr, each ending with !|~|, and run in one
        /// ExecCommand call near the end. On success sLastInsertedID holds the entry ID; any
        /// failure sets lblErrMsg and returns false.
        /// </summary>
        private bool SaveVisitorData(ref string sLastInsertedID)
        {
            string sSQLStr = string.Empty;
            string sLookupValues = string.Empty;
            string sCompID = string.Empty;

            //================== Consolidate and Process Form Elements ==========
            string strCard = txtCard.Text.Trim();  //Card No Textbox
            string strName = txtName.Text.Trim();
            string strLName = txtLName.Text.Trim();
            string strInsertedContactID = string.Empty;
            string strInsertedVisitorRegisterID = string.Empty;
            string sErrMsg = string.Empty;
            string sTempStr = string.Empty;

            // User-defined fields are validated first; a non-empty result is shown as is and
            // nothing is written.
            string sResult = UDFLayout.ValidateBuildControls(MODULE_NAME, tblMain);
            if (sResult.Length > 0)
            {
                lblErrMsg.Text = sResult;
                return false;
            }

            /***************************************************************************/

            sLookupValues = "'" + SqlText(cboPOV.SelectedValue) + "',";
            // sLookupValues ends up with seven values, each followed by a comma, in the order of
            // the insert's columns Purpose, DeptID, SectID, [Floor], Building, VisitorType,
            // SecureArea, so both lists must keep the same order. Index 0 is the placeholder item
            // and gives null, except for the purpose list, whose value is always taken.
            sLookupValues += ((cboDepartment.SelectedIndex != 0) ? "'" + SqlText(cboDepartment.SelectedValue) + "'," : "null,");
            sLookupValues += ((cboSection.SelectedIndex != 0) ? "'" + SqlText(cboSection.SelectedValue) + "'," : "null,");
            sLookupValues += ((cboFloor.SelectedIndex != 0) ? "'" + SqlText(cboFloor.SelectedValue) + "'," : "null,");
            sLookupValues += ((cboBuilding.SelectedIndex != 0) ? "'" + SqlText(cboBuilding.SelectedValue) + "'," : "null,");
            sLookupValues += ((cboVisitorType.SelectedIndex != 0) ? "'" + SqlText(cboVisitorType.SelectedValue) + "'," : "null,");
            sLookupValues += ((cboSecureArea.SelectedIndex != 0) ? "'" + SqlText(cboSecureArea.SelectedValue) + "'," : "null,");

            // A count of "0" or blank becomes 1, so an empty box saves PersonCount 1; other values
            // pass through SqlNumber when the SQL is built.
            if (txtVisitorCount.Text == "0" || txtVisitorCount.Text.Trim() == string.Empty)
            {
                txtVisitorCount.Text = "1";
            }
            
	 
            /*************  INSERT THE DATA INTO THE DATABASE IN THE CASE OF ADD MODE *************/

            if (Request["id"] == null || Request["Copy"] != null)
            {
                /* ============ CHECK FOR DUPLICATE ENTRY ========================*/

                if (strCard != string.Empty && txtCard.ReadOnly == false)
                {
                    sSQLStr = "Select CardNo From VisitorRegister Where CardNo='" + SqlText(strCard) + "' And DateTimeOut Is Null";
                    if (dataService.GetScalar(sSQLStr) == strCard)
                    {
                        lblErrMsg.Text = "This Pass No is already in use! Please enter a different Pass No!";
                        return false;
                    }
                }

                /*===============================================================================*/
                /********************* Update the Company Database. Create New Record if not exists or Modify Existing  *******************/

                sSQLStr = string.Empty;

                if (txtCompany.Text != string.Empty)
                {
                    string strCompName = string.Empty;
                    // In add mode txtID usually names no saved entry, so strCompID is normally
                    // empty and matches an empty hdnCompanyID when a company name was typed
                    // without picking a stored company.
                    string strCompID = dataService.GetScalar("Select CompanyID from VisitorRegister where id=" + SqlNumber(txtID.Text));

                    // Equal IDs mean the form still points at the entry's stored company, or both
                    // are empty, and the branch checks whether the name was changed; different IDs
                    // mean another company was picked, handled by name lookup in the else branch.
                    if (strCompID.Trim() == hdnCompanyID.Value.Trim().ToLower())
                    {
                        if (strCompID != string.Empty)
                        {
                            strCompName = dataService.GetScalar("select CompanyName from Company where id=" + strCompID.Trim());
                        }

                        // A changed or new name is resolved by looking up the typed name: a
                        // company with that name gets the address details queued and becomes
                        // sCompID, otherwise a new Company row is inserted at once so its ID is
                        // available. An unchanged name only queues an update of the stored
                        // company's details.
                        if (strCompName.ToLower() != txtCompany.Text.Trim().ToLower())
                        {
                            string sCompNameID = dataService.GetScalar("Select ID from Company where CompanyName='" + SqlText(txtCompany.Text.Trim().ToLower()) + "'");
                            if (sCompNameID != string.Empty)
                            {
                                sSQLStr += " Update Company ";
                                sSQLStr = sSQLStr + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " City='" + SqlText(txtCity.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                                sSQLStr += " LastModifiedOn=now() ";
                                sSQLStr = sSQLStr + " Where ID=" + sCompNameID + "!|~|";
                                sCompID = sCompNameID;
                            }
                            else
                            {
                                sTempStr = " Insert into Company (CompanyName,AddressLine1,AddressLine2,City,PIN,IsActive,CreatedBy,CreatedOn) ";
                                sTempStr += " Values('";
                                sTempStr += SqlText(txtCompany.Text.Trim()) + "','";
                                sTempStr += SqlText(txtAddress.Text.Trim()) + "','";
                                sTempStr += SqlText(txtAddress2.Text.Trim()) + "','";
                                sTempStr += SqlText(txtCity.Text.Trim()) + "','";
                                sTempStr += SqlText(txtPinCode.Text.Trim()) + "','1','";
                                sTempStr += Session["LoginID"].ToString() + "',now()) !|~| ";

                                // ExecCommand fills sCompID through the ref argument; that value
                                // is later written to VisitorRegister.CompanyID and used for the
                                // contact and company links.
                                sErrMsg = dataService.ExecCommand(sTempStr, ref sCompID);
                                if (sErrMsg != string.Empty)
                                {
                                    lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                                    return false;
                                }
                                // sTempStr is emptied because the VisitorRegister insert below
                                // appends to it with +=.
                                sTempStr = "";
                            }
                        }
                        else
                        {
                            sSQLStr += " Update Company ";
                            sSQLStr = sSQLStr + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " City='" + SqlText(txtCity.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                            sSQLStr += " LastModifiedOn=now() ";
                            sSQLStr = sSQLStr + " Where ID=" + strCompID.Trim() + " !|~|";
                            sCompID = strCompID;
                        }
                    }
                    else
                    {
                        // The picked company ID is not used directly; the company is looked up
                        // again by the typed name, and its ID comes from that lookup or from a
                        // fresh insert.
                        string sCompanyID = dataService.GetScalar("Select ID from Company where CompanyName = '" + SqlText(txtCompany.Text.Trim()) + "'");
                        if (sCompanyID != string.Empty)
                        {
                            sSQLStr += " Update Company ";
                            sSQLStr = sSQLStr + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " City='" + SqlText(txtCity.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                            sSQLStr += " LastModifiedOn=now() ";
                            sSQLStr = sSQLStr + " Where ID=" + SqlNumber(sCompanyID) + " !|~|";
                            // sCompID receives the SqlNumber form of the looked-up ID, ready to go
                            // unquoted into later statements.
                            sCompID = SqlNumber(sCompanyID);
                        }
                        else
                        {
                            sTempStr = " Insert into Company (CompanyName,AddressLine1,AddressLine2,City,PIN,IsActive,CreatedBy,CreatedOn) ";
                            sTempStr += " Values('";
                            sTempStr += SqlText(txtCompany.Text.Trim()) + "','";
                            sTempStr += SqlText(txtAddress.Text.Trim()) + "','";
                            sTempStr += SqlText(txtAddress2.Text.Trim()) + "','";
                            sTempStr += SqlText(txtCity.Text.Trim()) + "','";
                            sTempStr += SqlText(txtPinCode.Text.Trim()) + "','1','";
                            sTempStr += Session["LoginID"].ToString() + "',now())!|~|";


                            sErrMsg = dataService.ExecCommand(sTempStr, ref sCompID);
                            if (sErrMsg != string.Empty)
                            {
                                lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                                return false;
                            }
                            sTempStr = "";
                        }
                    }
                } //Finish Company

                /* ************* Add Record to ContactsDBTable if Person Doesnot Exists  ************* */
                string strContactID = hdnContactID.Value.Trim();

                //If Contact ID is Empty Add Contact
                if (strContactID == string.Empty)
                {
                    // An empty hdnContactID means the visitor was not picked from stored contacts,
                    // so a Contacts row is inserted at once and its ID kept in
                    // strInsertedContactID for the links queued below.
                    sTempStr = " Insert into Contacts(FirstName,LastName,PhoneWork,Mail1,IsActive,CreatedBy,CreatedOn) ";
                    sTempStr += " Values('";
                    sTempStr += SqlText(strName.Trim()) + "','";
                    sTempStr += SqlText(strLName.Trim()) + "','";
                    sTempStr += SqlText(txtPhone.Text.Trim()) + "','";
                    sTempStr += SqlText(txtEmailID.Text.Trim()) + "','1','";
                    sTempStr += Session["LoginID"].ToString() + "',Now())!|~| ";
                    sErrMsg = dataService.ExecCommand(sTempStr, ref strInsertedContactID);
                    if (sErrMsg != string.Empty)
                    {
                        lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                        return false;
                    }
                    sTempStr = "";
                }


                /*****************   PASS NO FOR THE NEW ENTRY  **********************/

                strCard = string.Empty;

                // A read-only card box means the pass number is the entry number in txtID; a typed
                // card number is stored as quoted text.
                if (txtCard.ReadOnly)
                {
                    //If Auto Save re-generate pass no before saving in case it fails despite same no check earlier
                    if (FOASCommon.GetApplicationVarValue("Reg_Visitors/Auto_Generate_Pass_No").ToLower() == "true")
                    {
                        txtID.Text = FOASCommon.GetNextPassNo();
                    }

                    // strCard goes into the insert without quotes.
                    strCard = SqlNumber(txtID.Text);
                }
                else
                {
                    strCard = "'" + SqlText(txtCard.Text) + "'";
                }
                /* ---------- DateTime Validation -----------  */
                string strDTInExp = string.Empty;

                // strDTInExp holds the expected out time: null when the picker is empty, otherwise
                // the converted value in quotes.
                if (dpkDateTimeOutExpected.DateValue.Trim() == string.Empty)
                {
                    strDTInExp = "null";
                }
                else
                {
                    strDTInExp = "'" + SqlText(DateFunctions.ConvertDtFormat(dpkDateTimeOutExpected.DateValue)) + "'";
                }

                DateTime Dt = Convert.ToDateTime(DateFunctions.ConvertDtFormat(dpkDateTimeIn.DateValue));
                DateTime dtCurrentDateTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, 0);
                // Time In later than the current minute is refused: at 09:15:40 the limit is
                // 09:15:00, so 09:15 passes and 09:16 fails.
                if (dtCurrentDateTime.CompareTo(Dt) < 0)
                {
                    lblErrMsg.Text = "Time In cannot be in future!";
                    return false;
                }
                /* ------------- End of DateTime Validation ------------------------ */

                sTempStr += " Insert into VisitorRegister (SRegID,CardNo,VehicleNo,";
                sTempStr += " Purpose,DeptID,SectID,[Floor],Building,VisitorType,SecureArea,";
                sTempStr += " PersonCount,Remarks,DateTimeIn,DateTimeOutExpected,";

                sTempStr += " CreatedBy,CreatedOn) ";
                // Values follow the column list: sub-register, card, vehicle, the seven lookup
                // values, count, remarks, Time In, expected out, creator and Now(). The new
                // entry's ID comes back in strInsertedVisitorRegisterID and keys every queued
                // statement below.
                sTempStr += " Values (" + SqlNumber(cboSubRegister.SelectedValue) + ",";
                sTempStr += strCard + ",'";
                sTempStr += SqlText(txtVehicle.Text) + "',";
                sTempStr += sLookupValues;
                sTempStr += SqlNumber(txtVisitorCount.Text) + ",'";
                sTempStr += SqlText(txtRemarks.Text) + "','";
                sTempStr += DateFunctions.ConvertDtFormat(dpkDateTimeIn.DateValue) + "',";
                sTempStr += strDTInExp + ",'";
                sTempStr += Session["LoginID"].ToString() + "',now())!|~| ";
                sErrMsg = dataService.ExecCommand(sTempStr, ref strInsertedVisitorRegisterID);
                if (sErrMsg != string.Empty)
                {
                    lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                    return false;
                }
                sTempStr = "";

                // CompanyID is written by a separate queued UPDATE, null when no company was typed
                // or resolved.
                sSQLStr += " Update VisitorRegister ";
                if (sCompID != string.Empty)
                {
                    sSQLStr = sSQLStr + " Set CompanyID =" + sCompID;
                }
                else
                {
                    sSQLStr += " Set CompanyID = null";
                }
                sSQLStr = sSQLStr + " Where ID=" + strInsertedVisitorRegisterID + "!|~|";

                // A new contact is linked by its inserted ID; a picked contact is linked by
                // hdnContactID, and its name, phone and email are overwritten with the form's
                // values.
                if (strContactID == string.Empty)
                {
                    sSQLStr += " Update VisitorRegister ";
                    sSQLStr = sSQLStr + " Set ContactID= " + strInsertedContactID;
                    sSQLStr = sSQLStr + " Where ID = " + strInsertedVisitorRegisterID + "!|~|";
                }
                else
                {
                    sSQLStr += " Update VisitorRegister ";
                    sSQLStr = sSQLStr + " Set ContactID=" + SqlNumber(hdnContactID.Value);
                    sSQLStr = sSQLStr + " Where ID =" + strInsertedVisitorRegisterID + "!|~|";

                    //Update ContactsDBTable According to Changes
                    sSQLStr += " Update Contacts ";
                    sSQLStr = sSQLStr + " Set FirstName ='" + SqlText(strName.Trim()) + "', LastName='" + SqlText(strLName.Trim()) + "',";
                    sSQLStr = sSQLStr + " PhoneWork='" + SqlText(txtPhone.Text.Trim()) + "',";
                    sSQLStr = sSQLStr + " Mail1='" + SqlText(txtEmailID.Text.Trim()) + "',";
                    sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                    sSQLStr += " LastModifiedOn=now() ";
                    sSQLStr = sSQLStr + " Where ID=" + SqlNumber(hdnContactID.Value) + "!|~|";
                }
            
				/************** PERSON TO MEET ****************/
                if (hdnToMeetPersonID.Value.Trim() == string.Empty)
                {
                    // Without a picked employee the typed name is stored as ToMeetPersonName; with
                    // one, only ToMeetPersonID is set.
                    sSQLStr += " Update VisitorRegister ";
                    sSQLStr = sSQLStr + " Set ToMeetPersonName='" + SqlText(txtPerToMet.Text.Trim()) + "'";
                    sSQLStr = sSQLStr + " Where ID = " + strInsertedVisitorRegisterID + "!|~|";
                }
                else
                {
                    sSQLStr += " Update VisitorRegister ";
                    sSQLStr = sSQLStr + " Set ToMeetPersonID=" + SqlNumber(hdnToMeetPersonID.Value);
                    sSQLStr = sSQLStr + " Where ID = " + strInsertedVisitorRegisterID + "!|~|";
                }
                /**************** Update Company to Contact Table ****************/

                if ((hdnContactID.Value.Trim() == string.Empty) && (hdnCompanyID.Value.Trim() == string.Empty) && (sCompID != ""))
                {
                    // Contact and company links are added only where one side is new: a new
                    // contact with a resolved company gets its CompanyID and becomes that
                    // company's Contact1; a new contact with a picked company gets hdnCompanyID; a
                    // picked contact with a newly resolved company becomes its Contact1. A picked
                    // contact with a picked company gets no link statements.
                    sSQLStr += " Update Contacts ";
                    sSQLStr = sSQLStr + " Set CompanyID =" + sCompID;
                    sSQLStr = sSQLStr + " Where ID = " + strInsertedContactID + "!|~|";

                    sSQLStr += " Update Company ";
                    sSQLStr = sSQLStr + " Set Contact1 = " + strInsertedContactID;
                    sSQLStr = sSQLStr + " Where ID = " + sCompID + "!|~|";
                }
                else if ((hdnContactID.Value.Trim() == string.Empty) && (hdnCompanyID.Value.Trim() != string.Empty))
                {
                    sSQLStr += " Update Contacts ";
                    sSQLStr = sSQLStr + " Set CompanyID = " + SqlNumber(hdnCompanyID.Value);
                    sSQLStr = sSQLStr + " Where ID = " + strInsertedContactID + "!|~|";
                }
                else if ((hdnContactID.Value.Trim() != string.Empty) && (hdnCompanyID.Value.Trim() == string.Empty) && (sCompID != ""))
                {
                    sSQLStr += " Update Company ";
                    sSQLStr = sSQLStr + " Set Contact1 = " + SqlNumber(hdnContactID.Value);
                    sSQLStr = sSQLStr + " Where ID = " + sCompID + "!|~|";
                }

                /* ======================User Defined Fields: Add ======================*/

                sSQLStr = sSQLStr + " " + UDFLayout.updateBuildControl(MODULE_NAME, tblMain, strInsertedVisitorRegisterID);

                /* ======================================================================*/

                sErrMsg = dataService.ExecCommand(sSQLStr, ref sLastInsertedID);
                if (sErrMsg == string.Empty)
                {
                    // The ref value from the batch is replaced by the VisitorRegister ID inserted
                    // earlier, the ID the redirects in Page_Command use.
                    sLastInsertedID = strInsertedVisitorRegisterID;

                    // Items, picture and signature are saved one after another with the entry ID;
                    // the first non-empty error text stops the chain and is shown through
                    // GetErrorDescription.
                    sErrMsg = UpdateVisitorItems(sLastInsertedID);
                    if (sErrMsg == string.Empty)
                    {
                        sErrMsg = UpdateVisitorImageData(sLastInsertedID);
                        if (sErrMsg == string.Empty)
                        {
                            sErrMsg = UpdateSignatureImageData(sLastInsertedID);
                            if (sErrMsg == string.Empty)
                            {
                                return true;
                            }
                            else
                            {
                                lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                                return false;
                            }
                        }
                        else
                        {
                            lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                            return false;
                        }
                    }
                    else
                    {
                        lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                        return false;
                    }
                }
                else
                {
                    lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                    return false;
                }
            }

            /*************   SAVE VISITORDATA TO DB IN CASE OF EDIT MODE   ***************/
            else
            {
                /* ============ CHECK FOR DUPLICATE ENTRY ========================*/

                if (strCard != string.Empty && txtCard.ReadOnly == false)
                {
                    // In edit mode the duplicate check leaves out the entry itself, so saving an
                    // unchanged card number passes.
                    sSQLStr = "Select CardNo From VisitorRegister Where CardNo='" + SqlText(strCard) + "' And DateTimeOut Is Null And ID <> " + SqlNumber(txtID.Text);
                    if (dataService.GetScalar(sSQLStr) == strCard)
                    {
                        lblErrMsg.Text = "This Pass No is already in use! Please enter a different Pass No!";
                        return false;
                    }
                }

                /*===============================================================================*/

                sSQLStr = string.Empty;

                /*================ Update The Company Database. Create New Record if not exists or Modify Existing ================*/

                string strCompID = hdnCompanyID.Value.Trim();
                string strCompName = string.Empty;
                // strVisitCompID is the company stored on the entry and strCompID the one the form
                // points at; the same outcomes as in add mode follow: update the stored company,
                // or reuse or insert one by the typed name.
                string strVisitCompID = dataService.GetScalar("Select CompanyID from VisitorRegister where id=" + SqlNumber(txtID.Text));

                if (txtCompany.Text != string.Empty)
                {
                    if (strVisitCompID.Trim() == strCompID)
                    {
                        if (strVisitCompID != string.Empty)
                        {
                            strCompName = dataService.GetScalar("select CompanyName from Company where id=" + strVisitCompID.Trim());
                        }

                        // When the stored company is still selected but its name was retyped, the
                        // typed name is looked up: a match is reused and updated, no match inserts
                        // a new Company row, and the previously linked company row is not changed.
                        if (strCompName.ToLower() != txtCompany.Text.Trim().ToLower())
                        {
                            string sCompNameID = dataService.GetScalar("Select ID from Company where CompanyName='" + SqlText(txtCompany.Text.Trim().ToLower()) + "'");
                            if (sCompNameID != string.Empty)
                            {
                                sSQLStr += " Update Company ";
                                sSQLStr = sSQLStr + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " City='" + SqlText(txtCity.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
                                sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                                sSQLStr += " LastModifiedOn= Now() ";
                                sSQLStr = sSQLStr + " Where ID=" + sCompNameID + "!|~|";
                                sCompID = sCompNameID;
                            }
                            else
                            {
                                sTempStr = " Insert into Company (CompanyName,AddressLine1,AddressLine2,City,PIN,IsActive,CreatedBy,CreatedOn) ";
                                sTempStr += " Values('";
                                sTempStr += SqlText(txtCompany.Text.Trim()) + "','";
                                sTempStr += SqlText(txtAddress.Text.Trim()) + "','";
                                sTempStr += SqlText(txtAddress2.Text.Trim()) + "','";
                                sTempStr += SqlText(txtCity.Text.Trim()) + "','";
                                sTempStr += SqlText(txtPinCode.Text.Trim()) + "','1','";
                                sTempStr += Session["LoginID"].ToString() + "',Now())!|~|";

                                sErrMsg = dataService.ExecCommand(sTempStr, ref sCompID);
                                if (sErrMsg != string.Empty)
                                {
                                    lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                                    return false;
                                }
                                sTempStr = "";
                            }
                        }
                        else
                        {
                            sSQLStr += " Update Company ";
                            sSQLStr = sSQLStr + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " City='" + SqlText(txtCity.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                            sSQLStr += " LastModifiedOn=Now() ";
                            sSQLStr = sSQLStr + " Where ID=" + strVisitCompID.Trim() + "!|~|";
                            sCompID = strVisitCompID;
                        }
                    }
                    else
                    {
                        string strVarCompID = dataService.GetScalar("Select ID from Company where CompanyName = '" + SqlText(txtCompany.Text.Trim()) + "'");
                        if (strVarCompID != string.Empty)
                        {
                            sSQLStr += " Update Company ";
                            sSQLStr = sSQLStr + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " City='" + SqlText(txtCity.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
                            sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                            sSQLStr += " LastModifiedOn=Now() ";
                            sSQLStr = sSQLStr + " Where ID=" + SqlNumber(strVarCompID) + "!|~|";
                            sCompID = SqlNumber(strVarCompID);
                        }
                        else
                        {
                            sTempStr = " Insert into Company (CompanyName,AddressLine1,AddressLine2,City,PIN,IsActive,CreatedBy,CreatedOn) ";
                            sTempStr += " Values('";
                            sTempStr += SqlText(txtCompany.Text.Trim()) + "','";
                            sTempStr += SqlText(txtAddress.Text.Trim()) + "','";
                            sTempStr += SqlText(txtAddress2.Text.Trim()) + "','";
                            sTempStr += SqlText(txtCity.Text.Trim()) + "','";
                            sTempStr += SqlText(txtPinCode.Text.Trim()) + "','1','";
                            sTempStr += Session["LoginID"].ToString() + "',Now())!|~| ";

                            sErrMsg = dataService.ExecCommand(sTempStr, ref sCompID);
                            if (sErrMsg != string.Empty)
                            {
                                lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                                return false;
                            }
                            sTempStr = "";
                        }
                    }
                }//Finish Company

                /********** Update Record to ContactsDBTable According to Changes  **********/

                sSQLStr += " Update Contacts ";
                // Edit mode inserts no contact; the contact in hdnContactID is always updated with
                // the form's name, phone and email.
                sSQLStr = sSQLStr + " Set FirstName ='" + SqlText(strName.Trim()) + "', LastName='" + SqlText(strLName.Trim()) + "',";
                sSQLStr = sSQLStr + " PhoneWork='" + SqlText(txtPhone.Text.Trim()) + "',";
                sSQLStr = sSQLStr + " Mail1='" + SqlText(txtEmailID.Text.Trim()) + "',";
                sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
                sSQLStr += " LastModifiedOn=Now() ";
                sSQLStr = sSQLStr + " Where ID=" + SqlNumber(hdnContactID.Value) + "!|~|";

                /*****************   UPDATE VISITORSDB TABLE - EDIT MODE  **********************/
                strCard = string.Empty;

                // A blank card box stores the entry number from txtID unquoted; otherwise the
                // typed text is stored quoted.
                if (txtCard.Text.Trim() == string.Empty)
                {
                    strCard = SqlNumber(txtID.Text);
                }
                else
                {
                    strCard = "'" + SqlText(txtCard.Text) + "'";
                }

                /* ---------- DateTime Validation -----------  */
                string strDTInExp = string.Empty;

                if (dpkDateTimeOutExpected.DateValue.Trim() == string.Empty)
                {
                    strDTInExp = "null";
                }
                else
                {
                    strDTInExp = "'" + SqlText(DateFunctions.ConvertDtFormat(dpkDateTimeOutExpected.DateValue)) + "'";
                }

                DateTime Dt = Convert.ToDateTime(DateFunctions.ConvertDtFormat(dpkDateTimeIn.DateValue));
                DateTime dtCurrentDateTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, 0);
                // Same Time In rule as in add mode: a value later than the current minute is
                // refused.
                if (dtCurrentDateTime.CompareTo(Dt) < 0)
                {
                    lblErrMsg.Text = "Time In cannot be in future!";
                    return false;
                }
                /* ------------- End of DateTime Validation ------------------------ */

                sSQLStr += " Update VisitorRegister ";
                sSQLStr = sSQLStr + " Set SRegID=" + SqlNumber(cboSubRegister.SelectedValue) + ",";
                sSQLStr = sSQLStr + " CardNo=" + strCard + ",";
                sSQLStr = sSQLStr + " VehicleNo='" + SqlText(txtVehicle.Text) + "',";
                // Purpose is written unquoted through SqlNumber; the other lookups store quoted
                // values, or null for the placeholder at index 0.
                sSQLStr = sSQLStr + " Purpose=" + SqlNumber(cboPOV.SelectedValue) + ",";

                sSQLStr = sSQLStr + " DeptID=" + ((cboDepartment.SelectedIndex != 0) ? "'" + SqlText(cboDepartment.SelectedValue) + "'" : "null") + ",";
                sSQLStr = sSQLStr + " SectID=" + ((cboSection.SelectedIndex != 0) ? "'" + SqlText(cboSection.SelectedValue) + "'" : "null") + ",";
                sSQLStr = sSQLStr + " [Floor]=" + ((cboFloor.SelectedIndex != 0) ? "'" + SqlText(cboFloor.SelectedValue) + "'" : "null") + ",";
                sSQLStr = sSQLStr + " Building=" + ((cboBuilding.SelectedIndex != 0) ? "'" + SqlText(cboBuilding.SelectedValue) + "'" : "null") + ",";
                sSQLStr = sSQLStr + " VisitorType=" + ((cboVisitorType.SelectedIndex != 0) ? "'" + SqlText(cboVisitorType.SelectedValue) + "'" : "null") + ",";
                sSQLStr = sSQLStr + " SecureArea=" + ((cboSecureArea.SelectedIndex != 0) ? "'" + SqlText(cboSecureArea.SelectedValue) + "'" : "null") + ",";                

                sSQLStr = sSQLStr + " PersonCount=" + SqlNumber(txtVisitorCount.Text) + ",";
                sSQLStr = sSQLStr + " Remarks='" + SqlText(txtRemarks.Text) + "',";
                sSQLStr = sSQLStr + " DateTimeIn='" + DateFunctions.ConvertDtFormat(dpkDateTimeIn.DateValue) + "',";
                sSQLStr = sSQLStr + " DateTimeOutExpected=" + strDTInExp + ",";
                // Setting IsAppointment to 0 keeps the saved entry in ShowVisitorsList, whose
                // query lists only rows with IsAppointment = 0.
                sSQLStr += " IsAppointment=0,";
				sSQLStr = sSQLStr + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
				sSQLStr += " LastModifiedOn=Now() ";
				sSQLStr = sSQLStr + " Where ID=" + SqlNumber(txtID.Text) + "!|~|";

                sSQLStr += " Update VisitorRegister ";
                if (sCompID != string.Empty)
                {
                    sSQLStr = sSQLStr + " Set CompanyID=" + sCompID;
                }
                else
                {
                    sSQLStr += " Set CompanyID=null";
                }
                sSQLStr = sSQLStr + " Where ID=" + SqlNumber(txtID.Text) + "!|~|";

                sSQLStr += " Update VisitorRegister ";
                sSQLStr = sSQLStr + " Set ContactID=" + SqlNumber(hdnContactID.Value);
                sSQLStr = sSQLStr + " Where ID=" + SqlNumber(txtID.Text) + "!|~|";

                if (hdnToMeetPersonID.Value.Trim() != string.Empty)
                {
                    // With an employee picked, the stored ToMeetPersonID is compared with
                    // hdnToMeetPersonID. Same employee and a typed name that differs from that
                    // employee's name switches the entry to free text (ID null, name stored); same
                    // employee and same name queues nothing; a different employee stores the new
                    // ID and blanks the name. No employee picked always stores the typed name with
                    // a null ID.
                    string strToMeetPersonID = dataService.GetScalar("Select ToMeetPersonID from VisitorRegister where id=" + SqlNumber(txtID.Text));

                    if (strToMeetPersonID.Trim() == hdnToMeetPersonID.Value.Trim())
                    {

                        // The employee's name is built as first and last name, or last name alone
                        // when the first is null, and compared exactly with the trimmed box text.
                        string strToMeetPerson = dataService.GetScalar("select iif(isnull(Name),LastName,Name & ' ' & LastName) from employees where id=" + SqlNumber(hdnToMeetPersonID.Value));

                        if (strToMeetPerson !=txtPerToMet.Text.Trim())
                        {
                            sSQLStr += " Update VisitorRegister ";
                            sSQLStr = sSQLStr + " Set ToMeetPersonID=null,ToMeetPersonName='" + SqlText(txtPerToMet.Text.Trim()) + "'";
                            sSQLStr = sSQLStr + " Where ID=" + SqlNumber(txtID.Text) + "!|~|";
                        }
                    }
                    else
                    {
                        sSQLStr += " Update VisitorRegister ";
                        sSQLStr = sSQLStr + " Set ToMeetPersonID=" + SqlNumber(hdnToMeetPersonID.Value)  + ", ToMeetPersonName='' ";
                        sSQLStr = sSQLStr + " Where ID=" + SqlNumber(txtID.Text) + "!|~|";
                    }
                }
                else
                {
                    sSQLStr += " Update VisitorRegister ";
                    sSQLStr = sSQLStr + " Set ToMeetPersonID=null,ToMeetPersonName='" + SqlText(txtPerToMet.Text.Trim()) + "'";
                    sSQLStr = sSQLStr + " Where ID=" + SqlNumber(txtID.Text) + "!|~|";
                }

                /* ======================User Defined Fields: Add ======================*/

                sSQLStr += UDFLayout.updateBuildControl(MODULE_NAME, tblMain, Request["id"].ToString());

                /* ======================================================================*/

                sErrMsg = dataService.ExecCommand(sSQLStr);

                // sLastInsertedID is set before the result is checked, so it holds the entry ID
                // even when the batch fails.
                sLastInsertedID = SqlNumber(txtID.Text);

                if (sErrMsg == string.Empty)
                {
                    sErrMsg = UpdateVisitorItems(sLastInsertedID);
                    if (sErrMsg == string.Empty)
                    {
                        sErrMsg = UpdateVisitorImageData(sLastInsertedID);
                        if (sErrMsg == string.Empty)
                        {
                            sErrMsg = UpdateSignatureImageData(sLastInsertedID);
                            if (sErrMsg == string.Empty)
                            {
                                return true;
                            }
                            else
                            {
                                lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                                return false;
                            }
                        }
                        else
                        {
                            lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                            return false;
                        }
                    }
                    else
                    {
                        lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                        return false;
                    }
                }
                else
                {
                    lblErrMsg.Text = FOASCommon.GetErrorDescription(sErrMsg);
                    return false;
                }
            }//End - Edit Mode!
        }

        /// <summary>
        /// Replaces the entry's item rows with the list in hdnVisitorItems: one DELETE for every
        /// row with this EID, then one INSERT per item, all in a single ExecCommand batch. Rows are
        /// separated by | and fields by ^ in the order ItemID, ItemDesc, Qty, IsItemTaken, and
        /// SortNo is the 1-based position in the list.
        /// </summary>
        private string UpdateVisitorItems(string ID)
        {
            string sSQLStr = string.Empty;
            sSQLStr = sSQLStr + " Delete from VisitorItems Where EID=" + ID + "!|~|";

            string strCardDetails = hdnVisitorItems.Value;

            string[] sArrRows = strCardDetails.Split(new char[] { '|' });
            // The text ends with |, so Split leaves an empty last part that the loop skips by
            // stopping at Length - 1: "7^Pen^1^x|9^Bag^2^y|" splits into three parts and inserts
            // two rows. An empty value splits into one part and inserts none, leaving the entry
            // with no items.
            for (int rowcnt = 0; rowcnt < sArrRows.Length - 1; rowcnt++)
            {
                string strCardRow = sArrRows[rowcnt];
                string[] sArrCells = strCardRow.Split(new char[] { '^' });
                sSQLStr += " Insert into VisitorItems(EID,SortNo,ItemID,ItemDesc,Qty,IsItemTaken) ";
                // Each row must hold at least four ^-separated fields, or indexing sArrCells
                // throws; Qty goes in unquoted through SqlNumber and the other three fields as
                // quoted text.
                sSQLStr += " values(" + ID + "," + (rowcnt + 1) + ",'" + SqlText(sArrCells[0]) + "','" + SqlText(sArrCells[1]) + "'," + SqlNumber(sArrCells[2]) + ",'" + SqlText(sArrCells[3]) + "')!|~|";
            }

            return dataService.ExecCommand(sSQLStr);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL literal, and turns null
        /// into an empty string; O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the trimmed text when it parses as a decimal with only a leading sign and a
        /// decimal point allowed, in the invariant culture, and an empty string otherwise, null
        /// included. " 42 " gives "42" and "-3.5" gives "-3.5", while "1,000", "1e3" and "abc" give
        /// "". The original text is returned, not the parsed number, so "+7" stays "+7".
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (value != null && decimal.TryParse(value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                return value.Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Resets the form fields, the lookup lists to their first item and the hidden IDs that
        /// steer SaveVisitorData; the empty image URL counts as no picture in
        /// UpdateVisitorImageData. Each list must hold at least one item, since setting
        /// SelectedIndex to 0 on an empty list throws.
        /// </summary>
        private void ClearForm()
        {
            txtID.Text = string.Empty;
            txtCard.Text = string.Empty;
            txtName.Text = string.Empty;
            txtPhone.Text = string.Empty;
            txtEmailID.Text = string.Empty;
            txtCompany.Text = string.Empty;
            txtAddress.Text = string.Empty;
            txtAddress2.Text = string.Empty;
            txtCity.Text = string.Empty;
            txtPinCode.Text = string.Empty;
            dpkDateTimeIn.DateValue = string.Empty;
            dpkDateTimeOutExpected.DateValue = string.Empty;
            txtVisitorCount.Text = string.Empty;
            txtVehicle.Text = string.Empty;
            txtPerToMet.Text = string.Empty;
            txtRemarks.Text = string.Empty;
            cboDepartment.SelectedIndex = 0;
            cboSection.SelectedIndex = 0;
            cboBuilding.SelectedIndex = 0;
            cboFloor.SelectedIndex = 0;
            cboPOV.SelectedIndex = 0;
            cboVisitorType.SelectedIndex = 0;
            cboSecureArea.SelectedIndex = 0;

            hdnCompanyID.Value = string.Empty;
            hdnContactID.Value = string.Empty;
            hdnVisitorItems.Value = string.Empty;
            hdnToMeetPersonID.Value = string.Empty;
            hdnCurrentEntryID.Value = string.Empty;
            hdnPrintPassID.Value = string.Empty;
            hdnAutoPrintAfterSave.Value = string.Empty;
            imgVisitor.ImageUrl = string.Empty;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Changing the sub-register reloads the page through a redirect, so the form becomes a new
        /// add form and Page_Load selects the list item from the SubRegister query value.
        /// </summary>
        protected void cboSubRegister_SelectedIndexChanged(object sender, EventArgs e)
        {
            Response.Redirect("Visitors.aspx?SubRegister=" + cboSubRegister.SelectedValue);
        }


        /// <summary>
        /// The grid is bound in code, so it must be rebound after the page index changes for the
        /// new page to appear.
        /// </summary>
        protected void gvVisitorPass_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvVisitorPass.PageIndex = e.NewPageIndex;
            ShowVisitorsList();
        }

        /// <summary>
        /// Leaves cboSection with only the placeholder item of value "0"; index 0 is what
        /// SaveVisitorData stores as null and what ClearForm selects.
        /// </summary>
        private void ClearSectionList()
        {
            cboSection.Items.Clear();

            cboSection.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));

            cboSection.SelectedIndex = 0;
        }

        /// <summary>
        /// Reloads the sections for the new department and puts focus back on the department list
        /// after the postback.
        /// </summary>
        protected void cboDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSectionListForDepartment();
            SetFocus(cboDepartment);
        }

        /// <summary>
        /// An empty or "0" department, the placeholder, gets just the section placeholder. A real
        /// department loads its sections; if none come back the placeholder is restored, so
        /// cboSection never ends up empty.
        /// </summary>
        private void SetSectionListForDepartment()
        {
            string strSelDept = cboDepartment.SelectedValue.Trim();

            if (strSelDept != string.Empty && strSelDept != "0")
            {
                cboSection.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, string.Empty, strSelDept);
                cboSection.DataTextField = "Name";
                cboSection.DataValueField = "ID";
                cboSection.DataBind();

                if (cboSection.Items.Count == 0)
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
        /// Data rows whose Highlight text box reads "1" get the highlighted back colour;
        /// ShowVisitorsList supplies a HighLight column that is 1 once the expected out time has
        /// passed. The header row gets clickable captions built from the current sort state.
        /// </summary>
        protected void gvVisitorPass_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TextBox txtHighlight = (TextBox)(e.Row.FindControl("Highlight"));
                if (txtHighlight.Text == "1")
                {
                    e.Row.BackColor = FOASCommon.HighlightedRowBackColor();
                }
            }

            else if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(gvVisitorPass, e.Row, LastSortColumn, LastSortDirection, "Time In");
            }

        }

        /// <summary>
        /// Fetches the webcam picture into the client's temporary file and keeps focus on the
        /// button after the postback; the entry itself changes only on the next save.
        /// </summary>
        protected void btnGetImage_Click(object sender, EventArgs e)
        {
            GetVisitorImage();
            SetFocus(btnGetImage);
        }

        /// <summary>
        /// Only the shown picture changes here; ImageFileName is blanked when the entry is next
        /// saved.
        /// </summary>
        protected void btnClearImage_Click(object sender, EventArgs e)
        {
            ClearVisitorImage();
            SetFocus(btnClearImage);
        }

        /// <summary>
        /// Every header click flips the direction, whatever the column: anything but " DESC"
        /// becomes " DESC", and " DESC" becomes " ASC". So the first click sorts descending, and
        /// switching columns keeps toggling from the previous direction; the leading space lets
        /// ShowVisitorsList append the direction straight to the column name.
        /// </summary>
        protected void gvVisitorPass_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;

            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
            }
            else
            {
                LastSortDirection = " ASC";
            }

            ShowVisitorsList();
        }

        #endregion

        #region Controls Functions

        /// <summary>
        /// InitializeComponent runs before base.OnInit; on a postback it rebuilds the user-defined
        /// field layout in tblMain, so the layout exists before Page_Load and Page_Command, where
        /// SaveVisitorData validates and reads it.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // 
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            if (this.IsPostBack)
            {
                UDFLayout.BuildControl(MODULE_NAME, null, tblMain);
            }
        }

        #endregion
    }//End of page class

}//End of Namespace
