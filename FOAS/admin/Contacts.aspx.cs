/*
 * Runs one contact page in three modes chosen from the query string: a search list (plain URL or
 * ?Search), a new-contact form (?new) and an edit form (?id=n). Page_Load checks access for the
 * mode and sets the layout through toggleButtonStatus. Save builds an INSERT or UPDATE from the
 * text boxes, and Search builds a filtered SELECT in ContactGridBind; both write SQL as text, with
 * quotes doubled by SqlText. Paging, sorting and row deletion either rebind the grid or redirect
 * to plain Contacts.aspx, which resets the page to search mode. Sort state is kept in the
 * inherited LastSortColumn and LastSortDirection.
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

namespace FOAS.admin
{
    public partial class Contacts : basePage
    {
        #region " Variables "
        /// <summary>
        /// Holds the text of the latest access check, where empty means allowed. Each later check
        /// overwrites it.
        /// </summary>
        protected string AccessMessage = string.Empty;
        //main table
        private const string MODULE_NAME = "Contact";

        #endregion
        /// <summary>
        /// Runs on every request. Key filters and tooltips are set each time, while the mode set-up
        /// below runs only on the first request, so postbacks keep the control visibility set then.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each box's keypress is tied to a named script filter that runs only in the browser,
            // so the server code below still escapes and checks the values it uses.
            TxtFName.Attributes.Add("onkeypress", "return isAlpha(event)");
            TxtLtName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtCompany.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            TxtMail1.Attributes.Add("onkeypress", "return isEmailID(event)");
            TxtMail2.Attributes.Add("onkeypress", "return isEmailID(event)");
            TxtRemarks.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            TxtFax.Attributes.Add("onkeypress", "return isPhone(event)");
            TxtPhHome.Attributes.Add("onkeypress", "return isPhone(event)");
            txtPhMob.Attributes.Add("onkeypress", "return isPhone(event)");
            TxtPhWork.Attributes.Add("onkeypress", "return isPhone(event)");
            txtCompany.Attributes.Add("onblur", "javascript:return clearCompany()");
            FOASCommon.ToolTip(MODULE_NAME, Table1);

            // A refused "E" check hides both the shortcut and main panels, so nothing else on the
            // page can be used.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divShortcut.Visible = false;
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
            }
            else
            {
                // First request only: focus, grid settings and lists are set, then the query
                // string picks the mode.
                if (!IsPostBack)
                {
                    SetFocus("TxtFName");
                    FOASCommon.SetGridSettings(grdMain);
                    FillDropDown();
                    toggleButtonStatus(true);


                    #region "IN EDIT MODE"
                    // Edit mode hides the search table. A refused "U" or "V" check hides the save
                    // buttons, and the record is loaded only when the "V" check passes.
                    if (Request["id"] != null)
                    {
                        toggleButtonStatus(false);
                        ContactsSearchTable.Visible = false;

                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                        if (AccessMessage != "")
                        {
                            btnSave.Visible = false;
                            btnSvClear.Visible = false;
                            FOASAccessError.ErrorMessage = AccessMessage;
                        }
                        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                        if (AccessMessage != "")
                        {
                            FOASAccessError.ErrorMessage = AccessMessage;
                            btnSave.Visible = false;
                            btnSvClear.Visible = false;
                        }
                        else
                        {
                            // fillControls ignores a non-numeric id, so ?id=abc shows an empty
                            // form.
                            fillControls(Request["id"].ToString());
                        }
                    }
                    else
                    #endregion
                    {
                        // Search mode shows Search and Clear, gated on the "L" check. The ?new
                        // branch below opens an empty form gated on the "I" check.
                        if (Request["Search"] != null)
                        {
                            toggleButtonStatus(true);
                            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                            if (AccessMessage != "")
                            {
                                btnSearch.Visible = false;
                                btnClear.Visible = false;
                                FOASAccessError.ErrorMessage = AccessMessage;
                            }
                        }
                        else if (Request["new"] != null)
                        {
                            toggleButtonStatus(false);
                            ContactsSearchTable.Visible = false;

                            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                            if (AccessMessage != "")
                            {
                                btnSave.Visible = false;
                                btnSvClear.Visible = false;
                                FOASAccessError.ErrorMessage = AccessMessage;
                            }
                        }
                        else
                        {
                            // Plain Contacts.aspx is the target of the redirects after save,
                            // delete and clear, and it behaves like ?Search.
                            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                            if (AccessMessage != "")
                            {
                                btnSearch.Visible = false;
                                btnClear.Visible = false;
                                FOASAccessError.ErrorMessage = AccessMessage;
                            }
                        }
                    }
                }

            }
        }
        #region "FUNCTIONS"

        /// <summary>
        /// Passing true gives the search layout, with Search and Clear shown. Passing false gives
        /// the form layout, with both save buttons and the spans shown. Each control is set on
        /// every call, so no earlier state is kept.
        /// </summary>
        protected void toggleButtonStatus(bool status)
        {
            btnSave.Visible = !status;
            btnSearch.Visible = status;
            btnSvClear.Visible = !status;
            btnClear.Visible = status;
            spbtn.Visible = !status;
            spbtn2.Visible = !status;
            Span2.Visible = !status;
           SpCompany.Visible=!status;
           spComp.Visible=!status;
            
        }

        /// <summary>
        /// Search mode (neither ?new nor ?id) passes true to GetStatusList and the forms pass
        /// false. cboActive's value is later read as "" for no filter or "1" for active.
        /// </summary>
        protected void FillDropDown()
        {
            //Typename,status
            if ((Request["new"] == null) && (Request["id"] == null))
            {
                FOASCommon.GetStatusList(cboActive, true);
            }
            else
            {
                FOASCommon.GetStatusList(cboActive, false);
            }

            // Designations are listed with Name shown and ID as the value. Search and save both
            // treat "0" as no designation.
            cboDesig.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_CONTACTS_DESIGNATION, true, "");
            cboDesig.DataTextField = "Name";
            cboDesig.DataValueField = "ID";
            cboDesig.DataBind();

        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal; for example,
        /// a'b becomes a''b. Callers add the surrounding quotes themselves.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Uses int.TryParse with default styles: "42", "-5" and " 42 " pass, while "", "4 2" and
        /// "42a" fail. It is used before an ID is spliced into SQL without quotes.
        /// </summary>
        private static bool IsNumericId(string value)
        {
            int parsed;
            return int.TryParse(value, out parsed);
        }

        /// <summary>
        /// Accepts any integer text or a case-insensitive bool string. For example, "1", "0",
        /// "True" and "false" pass, while "" and "yes" fail. The value goes into SQL unquoted as
        /// isactive.
        /// </summary>
        private static bool IsFlagValue(string value)
        {
            bool flag;
            return IsNumericId(value) || bool.TryParse(value, out flag);
        }
        #endregion
        #region Grid
        //`ID`,`FirstName`,`LastName`,`FullName`,`Phone`,`Mobile`,`Fax`,`MailID`,`Status`,`CompanyID`,`Designation``Remarks`
        protected void ContactGridBind()
        {
            // Builds the search SELECT from every non-empty filter and binds the result. Search,
            // paging and sorting all call it, so each rebind rereads the current filter boxes.
            String Sql = String.Empty;

            // Build Select query string

            Sql = " select ct.id,ct.FirstName,ct.lastName,";
            // FullName falls back to the last name when the first name is null: null and Rao give
            // Rao, while Ana and Rao give Ana Rao.
            Sql = Sql + " iif(isnull(ct.firstname),ct.lastname,ct.firstname & ' ' & ct.lastname) as  FullName,";
            Sql = Sql + " ct.Phonehome as Phone,ct.Phonemobile as Mobile,ct.Fax,ct.Mail1 as MailID,";
            Sql = Sql + " switch (ct.IsActive = True,'Active', ct.IsActive = False,'InActive') as Status,cmy.companyname as CompanyID,st.Name as Designation,";
            Sql = Sql + " ct.Remarks from (contacts ct";
            Sql = Sql + " left join company cmy on ct.companyid=cmy.id)";
            // The trailing where 1=1 lets every filter below begin with and, whichever filters are
            // present.
            Sql = Sql + " left join subtypes st on st.id=ct.designation where 1=1";

            // Designation "0" means no filter. Non-numeric values are skipped too, since the value
            // is spliced in unquoted.
            if (cboDesig.SelectedValue != "0" && IsNumericId(cboDesig.SelectedValue))
            {
                Sql = Sql + " and ct.designation=" + cboDesig.SelectedValue;
            }
            if (TxtFName.Text.Trim() != "")
            {
                // Text filters match anywhere in the column; for example, a first name of an adds
                // and ct.firstname like '%an%'.
                Sql = Sql + " and ct.firstname like '%" + SqlText(TxtFName.Text.Trim()) + "%'";
            }
            if (TxtLtName.Text.Trim() != "")
            {
                Sql = Sql + " and ct.lastname like '%" + SqlText(TxtLtName.Text.Trim()) + "%'";
            }
            if (TxtPhHome.Text.Trim() != "")
            {
                Sql = Sql + " and ct.phonehome like '%" + SqlText(TxtPhHome.Text.Trim()) + "%'";
            }
            if (TxtPhWork.Text.Trim() != "")
            {
                Sql = Sql + " and ct.phonework like '%" + SqlText(TxtPhWork.Text.Trim()) + "%'";
            }
            if (txtPhMob.Text.Trim() != "")
            {
                Sql = Sql + " and ct.phonemobile like '%" + SqlText(txtPhMob.Text.Trim()) + "%'";
            }
            if (TxtFax.Text.Trim() != "")
            {
                Sql = Sql + " and ct.fax like '%" + SqlText(TxtFax.Text.Trim()) + "%'";
            }
            if (TxtMail1.Text.Trim() != "")
            {
                Sql = Sql + " and ct.mail1 like '%" + SqlText(TxtMail1.Text.Trim()) + "%'";
            }
            if (TxtMail2.Text.Trim() != "")
            {
                Sql = Sql + " and ct.mail2 like '%" + SqlText(TxtMail2.Text.Trim()) + "%'";
            }
            if (txtCompany.Text.Trim() != "")
            {
                // The company filter matches the joined company name, not the stored company ID.
                Sql = Sql + " and cmy.companyname like '%" + SqlText(txtCompany.Text.Trim()) + "%'";
            }
            if (TxtRemarks.Text.Trim() != "")
            {
                Sql = Sql + " and ct.remarks like '%" + SqlText(TxtRemarks.Text.Trim()) + "%'";
            }
            // An empty status gives no status filter, "1" selects active contacts and any other
            // value selects inactive ones.
            if (cboActive.SelectedValue != "")
            {
                if (cboActive.SelectedValue == "1")
                {
                    Sql = Sql + " and ct.isactive = True";
                }
                else
                {
                    Sql = Sql + " and ct.isactive = False";
                }
            }
           
            // Results default to last-name order; a stored grid sort replaces that order on the
            // DataView below.
            Sql = Sql + " Order By LastName";
            try
            {
                DataTable dt = dataService.GetDataTable(Sql);
                DataView dv = (dt.DefaultView);
                // The single | evaluates both tests. The sort is applied only when both column and
                // direction are set, giving for example LastName DESC.
                if (!(LastSortDirection == string.Empty | LastSortColumn == string.Empty))
                {
                    dv.Sort = (LastSortColumn + LastSortDirection);
                }
                grdMain.DataSource = dv;
                // Column 0 is shown only during the bind so its cells receive the ID text that
                // grdMain_RowDeleting reads from Cells[0]. It is hidden again right after.
                grdMain.Columns[0].Visible = true;
                grdMain.DataBind();
                grdMain.Columns[0].Visible = false;
                
                // Without delete access, column 8 is hidden and the refusal is shown.
                // grdMain_RowDeleting checks access again on its own.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    grdMain.Columns[8].Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
            }
            catch (Exception ex)
            {
                // Query and bind failures are shown in lblMsg instead of leaving the handler.
                lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Loads one contact into the form by ID. A non-numeric id returns at once, and zero rows
        /// leave the controls unchanged.
        /// </summary>
        protected void fillControls(string id)
        {
            if (!IsNumericId(id))
                return;
            String Sql = String.Empty;
            Sql = "select ct.id,ct.firstname,ct.lastname,ct.designation,ct.phoneHome,ct.phonework,ct.phonemobile,ct.fax,ct.mail1,ct.mail2,ct.Remarks,ct.isactive,ct.companyid as comid,";
            Sql = Sql + " co.companyname as companyname from contacts ct";
            Sql = Sql + " left join company co on co.id=ct.companyid where ct.id=" + id;
            DataTable dt = dataService.GetDataTable(Sql);
            foreach (DataRow Dr in dt.Rows)
            {
                // If the stored designation is not in the list, FindByValue returns null, IndexOf
                // gives -1 and the selection is cleared.
                cboDesig.SelectedIndex = cboDesig.Items.IndexOf(cboDesig.Items.FindByValue(Dr["designation"].ToString()));
                TxtFName.Text = Dr["firstname"].ToString();
                TxtLtName.Text = Dr["lastname"].ToString();
                TxtPhHome.Text = Dr["phoneHome"].ToString();
                txtPhMob.Text = Dr["phonemobile"].ToString();
                TxtPhWork.Text = Dr["phonework"].ToString();
                TxtMail1.Text = Dr["mail1"].ToString();
                TxtMail2.Text = Dr["mail2"].ToString();
                TxtFax.Text = Dr["fax"].ToString();
                TxtRemarks.Text = Dr["remarks"].ToString();
                txtCompany.Text = Dr["companyname"].ToString();
                // hdncomp1 carries the company ID to Save alongside the name shown in txtCompany.
                hdncomp1.Value = Dr["comid"].ToString();
                // The IsActive flag is mapped to list value "1" or "0" to select the matching
                // status.
                cboActive.SelectedIndex = cboActive.Items.IndexOf(cboActive.Items.FindByValue(Convert.ToBoolean(Dr["IsActive"]) ? "1" : "0"));
            }
        }

        #region Command button actions
        /// <summary>
        /// Handles the Save and Search command names; any other command does nothing.
        /// </summary>
        protected void Page_Command(object sender, CommandEventArgs e)
        {
            //Save and Search
            #region "Save"
            if (e.CommandName == "Save")
            {
                
                string fldNames = "";
                string fldVals = "";
                string updStr = "";
                string tmpQry = "";
                string ErrMesg = string.Empty;
                // Status is checked first because it is written unquoted into both the INSERT and
                // the UPDATE.
                string isActiveValue = cboActive.SelectedValue.Trim();
                if (!IsFlagValue(isActiveValue))
                {
                    lblMsg.Text = "Select a valid Status!";
                    return;
                }

                //Check for Company
                string companyExists;

                // Whenever the name box is non-empty, the name is looked up by exact match among
                // active companies, and the ID found replaces hdncomp1. An unknown name stops the
                // save with a message. An empty name box leaves hdncomp1 unchanged.
                if (hdncomp1.Value.Trim() == string.Empty)
                {
                    if (txtCompany.Text.Trim() != string.Empty)
                    {
                        companyExists = dataService.GetScalar("Select ID from Company where CompanyName='" + SqlText(txtCompany.Text.Trim()) + "' and IsActive=True");
                        if (companyExists != "")
                            hdncomp1.Value = companyExists;
                        else
                        {
                            lblMsg.Text = "Enter a valid Company or pick a Company from the list!";
                            return;
                        }
                    }
                }
                else
                {
                    // When an ID is already present, the typed name is looked up again, so a name
                    // typed over an earlier pick wins over that pick's ID.
                    if (hdncomp1.Value.Trim() != string.Empty)
                    {
                        if (txtCompany.Text.Trim() != string.Empty)
                        {
                            //Is company name still the same
                            companyExists = dataService.GetScalar("Select ID from Company where CompanyName='" + SqlText(txtCompany.Text.Trim()) + "' and IsActive=True");
                            if (companyExists != string.Empty)
                                hdncomp1.Value = companyExists;
                            else
                            {
                                lblMsg.Text = "Enter a valid Company or pick a Company from the list!";
                                return;
                            }
                        }
                    }
                }
                
                // Both fragments end in a comma so they splice straight into the value and SET
                // lists: hdncomp1 of 12 gives "12,", and an empty or non-numeric value gives
                // "null,".
                string companyID = IsNumericId(hdncomp1.Value.Trim()) ? (hdncomp1.Value.Trim() + ",") : "null,";
                string reportstoID = (hdnComp2.Value.Trim() != "") ? (hdnComp2.Value.Trim() + ",") : string.Empty;
                
                //Contact Designation.
                if (cboDesig.SelectedValue != "0" && IsNumericId(cboDesig.SelectedValue))
                {
                    // Designation is the only optional column. When one is chosen, its column
                    // name, value and assignment are each prefixed, keeping fldNames and fldVals
                    // aligned, for example Designation, with 5,.
                    fldNames = fldNames + "Designation,";
                    fldVals = fldVals + cboDesig.SelectedValue + ",";
                    updStr = updStr + "Designation=" + cboDesig.SelectedValue + ",";
                }

                //`FirstName`,`LastName`,`PhoneHome`,`PhoneMobile`,`PhoneWork`,`Fax`,`Mail1`,`Mail2`,`Remarks`,`IsActive``ReportsTo`,`CompanyID`
                fldVals = fldVals + ((TxtFName.Text.Trim() != "") ? ("'" + SqlText(TxtFName.Text.Trim()) + "',") : "null,");
                // The last name is always quoted, so an empty box inserts '' rather than null; the
                // other empty boxes give null.
                fldVals = fldVals + "'" + SqlText(TxtLtName.Text.Trim()) + "'" + ",";
                fldVals = fldVals + ((TxtPhHome.Text.Trim() != "") ? ("'" + SqlText(TxtPhHome.Text.Trim()) + "',") : "null,");
                fldVals = fldVals + ((TxtPhWork.Text.Trim() != "") ? ("'" + SqlText(TxtPhWork.Text.Trim()) + "',") : "null,");
                fldVals = fldVals + ((txtPhMob.Text.Trim() != "") ? ("'" + SqlText(txtPhMob.Text.Trim()) + "',") : "null,");
                fldVals = fldVals + ((TxtFax.Text.Trim() != "") ? ("'" + SqlText(TxtFax.Text.Trim()) + "',") : "null,");
                fldVals = fldVals + ((TxtMail1.Text.Trim() != "") ? ("'" + SqlText(TxtMail1.Text.Trim()) + "',") : "null,");
                fldVals = fldVals + ((TxtMail2.Text.Trim() != "") ? ("'" + SqlText(TxtMail2.Text.Trim()) + "',") : "null,");

                // companyID already carries its trailing comma.
                fldVals = fldVals + companyID;
                fldVals = fldVals + ((TxtRemarks.Text.Trim() != "") ? ("'" + SqlText(TxtRemarks.Text.Trim()) + "',") : "null,");

                //filldvalcontinued

                fldVals = fldVals + isActiveValue + ",'" + Session["LoginID"] + "',date()";

                #region "NEW & SAVE"
                // An insert runs for ?new or when hdnSave holds SAVE. The single | evaluates both
                // tests.
                if (Request["new"] != null | hdnSave.Value.Trim() == "SAVE")
                {
                    // fldVals must follow this column order: first name, last name, home, work,
                    // mobile, fax, both mails, company, remarks, status, Session LoginID as
                    // creator, then date().
                    tmpQry = "insert into contacts(" + fldNames + "firstname,lastname,phonehome,phonework,phonemobile,fax,mail1,mail2,companyid,remarks,isactive,createdby,createdon)" + "values(" + fldVals + ")";
                    // hdnSave is reset so the same marker is not carried into the next postback.
                    hdnSave.Value = "";
                }
                #endregion
                #region "EDIT"
                else if (Request["id"] != null && IsNumericId(Request["id"]))
                {
                    // An update runs only for a numeric ?id, which is also spliced unquoted into
                    // the WHERE clause. updStr contributes the designation assignment when one was
                    // chosen.
                    tmpQry = "Update contacts set " + updStr;
                    tmpQry = tmpQry + ((TxtFName.Text.Trim() != "") ? ("firstname='" + SqlText(TxtFName.Text.Trim()) + "',") : "firstname=null,");
                    // Editing requires a last name and stops with a message when it is empty.
                    if (TxtLtName.Text.Trim() == "")
                    {
                        lblMsg.Text = "Lastname should not be Empty";
                        return;
                    }
                    else
                    {
                        tmpQry = tmpQry + "lastname='" + SqlText(TxtLtName.Text.Trim()) + "',";
                    }
                    tmpQry = tmpQry + ((TxtPhHome.Text.Trim() != "") ? ("phonehome='" + SqlText(TxtPhHome.Text.Trim()) + "',") : "phonehome=null,");
                    tmpQry = tmpQry + ((TxtPhWork.Text.Trim() != "") ? ("phonework='" + SqlText(TxtPhWork.Text.Trim()) + "',") : "phonework=null,");
                    tmpQry = tmpQry + ((txtPhMob.Text.Trim() != "") ? ("phonemobile='" + SqlText(txtPhMob.Text.Trim()) + "',") : "phonemobile=null,");
                    tmpQry = tmpQry + ((TxtFax.Text.Trim() != "") ? ("fax='" + SqlText(TxtFax.Text.Trim()) + "',") : "fax=null,");
                    tmpQry = tmpQry + ((TxtMail1.Text.Trim() != "") ? ("mail1='" + SqlText(TxtMail1.Text.Trim()) + "',") : "mail1=null,");
                    tmpQry = tmpQry + ((TxtMail2.Text.Trim() != "") ? ("mail2='" + SqlText(TxtMail2.Text.Trim()) + "',") : "mail2=null,");
                    tmpQry = tmpQry + "companyid=" + companyID;
                    tmpQry = tmpQry + ((TxtRemarks.Text.Trim() != "") ? ("remarks='" + SqlText(TxtRemarks.Text.Trim()) + "',") : "remarks=null,");
                    // Status, modifier and date() close the SET list, which is why every earlier
                    // assignment ends in a comma.
                    tmpQry = tmpQry + "isactive=" + isActiveValue + ",lastmodifiedby='" + Session["LoginID"] + "',lastmodifiedon=date() where id=" + Request["id"].ToString();
                }

                #endregion
                // ExecCommand's result is treated as error text, empty on success. A successful
                // save redirects to the plain search page.
                ErrMesg = dataService.ExecCommand(tmpQry);
                if (ErrMesg == string.Empty)
                {
                    Response.Redirect("Contacts.aspx");
                }
                else
                {
                    lblMsg.Text = FOASCommon.GetErrorDescription(ErrMesg);
                }
            }

            #endregion Save
            #region "Search"
            else if (e.CommandName == "Search")
            {
                // Search rebinds the grid from the current filter boxes.
                ContactGridBind();
            }
            #endregion search
        }

        #endregion "Commands"
        /// <summary>
        /// Paging rebinds from the current filter boxes, so filters changed without pressing Search
        /// also affect the pages shown.
        /// </summary>
        protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdMain.PageIndex = e.NewPageIndex;
            ContactGridBind();
        }

        /// <summary>
        /// Delete access is checked again here, independent of whether column 8 was hidden during
        /// the bind.
        /// </summary>
        protected void grdMain_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMsg.Text = AccessMessage;
                return;
            }
            // The ID comes from the column 0 cell that ContactGridBind filled by showing that
            // column during the bind.
            string Ids = grdMain.Rows[e.RowIndex].Cells[0].Text.Trim();
            String Sql = String.Empty;
            String ErrMesg = String.Empty;

            // Company.Contact1 and Contact2 references are set to null first, then the contact is
            // deleted. The three statements go to ExecCommand as one string joined by the !|~|
            // marker.
            Sql = Sql + "Update Company Set Contact1=null Where Contact1=" + Ids + "!|~|";
            Sql = Sql + "Update Company Set Contact2=null Where Contact2=" + Ids + "!|~|";
            Sql = Sql + "Delete from Contacts where id=" + grdMain.Rows[e.RowIndex].Cells[0].Text.Trim();
            ErrMesg = dataService.ExecCommand(Sql);
            if (ErrMesg == string.Empty)
            {
                Response.Redirect("Contacts.aspx");
            }
            else
            {
                string lErrMesg = ErrMesg.ToLower();
                // An error containing this phrase, compared in lower case, gets a fixed message
                // about references from the company or visitor register.
                if (lErrMesg.Contains("the record cannot be deleted"))
                {
                    lblMsg.Text = "Cannot delete this Contact! It's being referenced by Company/Visitor Register!";
                }
                else
                {
                    lblMsg.Text = FOASCommon.GetErrorDescription(ErrMesg);
                }
            }
        }
        /// <summary>
        /// Clear redirects to the plain page, which resets every filter and the mode.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            Response.Redirect("Contacts.aspx");
        }
        /// <summary>
        /// Only the header row is handled; it is passed to MakeGridViewHeaderClickable with the
        /// stored sort state and "Name".
        /// </summary>
        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Name");
            }
        }

        /// <summary>
        /// The direction alternates on each click, whichever column is clicked: empty or " ASC"
        /// becomes " DESC", and " DESC" becomes " ASC". The leading space lets the direction append
        /// straight to the column name.
        /// </summary>
        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                ContactGridBind();
            }
            else
            {
                LastSortDirection = " ASC";
                ContactGridBind();
            }
        }
    }
}
