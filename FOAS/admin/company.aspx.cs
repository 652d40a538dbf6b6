/*
 * Runs the company admin page, which acts as search list, edit form or new-record form depending
 * on the query string. Page_Load checks access rights, fills the dropdowns and picks the mode from
 * Search, id or new. Page_Command saves (insert with new, update with id) or searches.
 * CompgridBind builds a filtered query and binds grdMain; paging, sorting and the delete handler's
 * redirect all lead back to it, with the sort state kept in LastSortColumn and LastSortDirection.
 * SqlText and SqlNumber shape every user value before it is spliced into SQL text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using FOAS.CodeLibrary;

namespace FOAS.admin
{
    public partial class Company : basePage
    {

        /// <summary>
        /// Names the module for every access check and for the tooltips.
        /// </summary>
        private const string MODULE_NAME = "Company";
        /// <summary>
        /// Holds the result of the latest access check; the code treats an empty string as allowed
        /// and any other text as the message to show.
        /// </summary>
        protected string AccessMessage = String.Empty;

        

        protected void Page_Load(object sender, EventArgs e)
        {
            FOASCommon.ToolTip(MODULE_NAME, Table1);

            #region Security Check
            // Right E gates the whole page: without it both panels are hidden and the method
            // returns before any dropdown is filled.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (!AccessMessage.Equals(""))
            {
                divShortcut.Visible = false;
                divMain.Visible = false;

                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            #endregion


            // Setup runs only on the first request; on postbacks the command and grid handlers act
            // on the state the controls already carry.
            if (!IsPostBack)
            {
                SetFocus(TxtCompName);
                FOASCommon.SetGridSettings(grdMain);

                // These key filters run only in the browser; the server code applies no matching
                // check to the typed text.
                TxtCompName.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");

                TxtEmail.Attributes.Add("onkeypress", "return isEmailID(event)");
                TxtAddress1.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
                TxtAddress2.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
                TxtCity.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
                TxtPin.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
				TxtFax.Attributes.Add("onkeypress", "return isPhone(event)");
                TxtPhone1.Attributes.Add("onkeypress", "return isPhone(event)");
                TxtPhone2.Attributes.Add("onkeypress", "return isPhone(event)");
                TxtWeb.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
                // Must run before the mode branch, because fillControls selects list items by
                // value in these lists.
                FillDropDown();

                // Starts in search layout; the edit and new branches below switch to form layout.
                toggleButtonStatus(true);
                // Modes are tested in the order Search, id, new, so a query string carrying both
                // id and new is handled as an edit.
                if (Request["Search"] != null)
                {
                    toggleButtonStatus(true);

                    #region For Security
                    // Right L covers listing; without it the search buttons are hidden.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (!AccessMessage.Equals(""))
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                        return;
                    }
                    #endregion
                }
                else if (Request["id"] != null)
                {

                    toggleButtonStatus(false);
                    CompanySearchTable.Visible = false;

                    #region For Security
                    // A refused U only hides the save buttons and lets loading go on.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (!AccessMessage.Equals(""))
                    {
                        btnSave.Visible = false;
                        btnSvClear.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                    }

                    // A refused V hides the save buttons and returns before fillControls, so the
                    // form stays blank.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if (!AccessMessage.Equals(""))
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                        btnSave.Visible = false;
                        btnSvClear.Visible = false;

                        return;
                    }
                    #endregion

                    // Loads the record into the form.
                    fillControls(Request["id"].ToString());
                }
                else if (Request["new"] != null)
                {
                    toggleButtonStatus(false);
                    CompanySearchTable.Visible = false;

                    #region For Security
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (!AccessMessage.Equals(""))
                    {
                        btnSave.Visible = false;
                        btnSvClear.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                        return;
                    }
                    #endregion
                }
                else
                {
                    #region For Security
                    // Plain search mode with no query parameters; only L is checked, and the page
                    // keeps loading either way.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (!AccessMessage.Equals(""))
                    {
                        btnSearch.Visible = false;
                        btnClear.Visible = false;

                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    #endregion
                }
            }
        }



        /// <summary>
        /// For Save, both contact names are resolved to IDs first and the optional list choices are
        /// collected. One INSERT or UPDATE is then built as text and run. Success redirects to the
        /// bare page, which reopens in search mode; failure shows the translated error. A failed
        /// contact lookup or a duplicate company name returns early with a message in lblMsg.
        /// </summary>
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Save")
            {
                string _insert_columns = "";
                string _insert_values = "";
                string _sql = "";
                string _update_sets = "";
                string _ErrorString = string.Empty;

                // This value goes into the SQL unquoted, as the isactive value.
                string _active = cboActive.SelectedValue.Trim();
   

                // A contact typed by hand with no picked ID is looked up by its name as shown
                // ("First Last", or the last name alone) among active contacts. No match stops the
                // save with a message.
                if (hdncont1.Value.Trim() == string.Empty && txtContact1.Text.Trim() != string.Empty)
                {

                    string _contactid = dataService.GetScalar("Select ID from Contacts where trim(iif(isnull(FirstName),LastName,FirstName & ' ' & LastName))='" + SqlText(txtContact1.Text.Trim()) + "' and IsActive=True");
                    if (_contactid != "")
                    {
                        hdncont1.Value = _contactid;
                    }
                    else
                    {
                        lblMsg.Text = "Contact 1!"
                                      + "This field value is invalid! <br> Enter a valid Contact or pick a Contact from the list!";
                        return;
                    }
                }
                // Even with a picked ID the name is looked up again and the ID is replaced by the
                // first match, so two active contacts sharing a name resolve to whichever
                // GetScalar returns.
                if (hdncont1.Value.Trim() != string.Empty && txtContact1.Text.Trim() != string.Empty)
                {
                    string _contactid = dataService.GetScalar("Select ID from Contacts where trim(iif(isnull(FirstName),LastName,FirstName & ' ' & LastName))='" + SqlText(txtContact1.Text.Trim()) + "' and IsActive=True");
                    if (_contactid != string.Empty)
                    {
                        hdncont1.Value = _contactid;
                    }
                    else
                    {
                        lblMsg.Text = "Contact 1!"
                                       + "This field value is invalid! <br> Enter a valid Contact or pick a Contact from the list!";
                        return;
                    }
                }



                // Contact 2 goes through the same two lookups as contact 1.
                if (hdncont2.Value.Trim() == string.Empty && TxtContact2.Text.Trim() != string.Empty)
                {

                    string _contactid = dataService.GetScalar("Select ID from Contacts where trim(iif(isnull(FirstName),LastName,FirstName & ' ' & LastName))='" + SqlText(TxtContact2.Text.Trim()) + "' and IsActive=True");
                    if (_contactid != "")
                    {
                        hdncont2.Value = _contactid;
                    }
                    else
                    {
                        lblMsg.Text = "Contact 2!"
                                      + "This field value is invalid! <br> Enter a valid Contact or pick a Contact from the list!";
                        return;
                    }
                }
                if (hdncont2.Value.Trim() != string.Empty && TxtContact2.Text.Trim() != string.Empty)
                {
                    string _contactid = dataService.GetScalar("Select ID from Contacts where trim(iif(isnull(FirstName),LastName,FirstName & ' ' & LastName))='" + SqlText(TxtContact2.Text.Trim()) + "' and IsActive=True");
                    if (_contactid != string.Empty)
                    {
                        hdncont2.Value = _contactid;
                    }
                    else
                    {
                        lblMsg.Text = "Contact 2!"
                                     + "This field value is invalid! <br> Enter a valid Contact or pick a Contact from the list!";
                        return;
                    }
                }


                // An empty hidden ID gives SQL null. An ID that does not parse as a whole number
                // also gives null through SqlNumber.
                string _contact1ID = hdncont1.Value.Trim() != "" ? SqlNumber(hdncont1.Value.Trim()) : "null";
                string _contact2ID = hdncont2.Value.Trim() != "" ? SqlNumber(hdncont2.Value.Trim()) : "null";



                // Value "0" is the list's "none" entry. Each chosen list adds to three strings
                // kept in step: _insert_values holds values for insert, _insert_columns the column names,
                // _update_sets "col=value," pairs for update. For example category 5 and type 2
                // give _insert_values "5,2," and _insert_columns "category,type,".
                if (cboCategory.SelectedValue != "0")
                {
                    _insert_values = _insert_values + SqlNumber(cboCategory.SelectedValue.Trim()) + ","; _insert_columns = _insert_columns + "category,"; _update_sets = _update_sets + "Category=" + SqlNumber(cboCategory.SelectedValue.Trim()) + ",";
                }
                if (cboGroup.SelectedValue != "0")
                {
                    _insert_values = _insert_values + SqlNumber(cboGroup.SelectedValue.Trim()) + ","; _insert_columns = _insert_columns + "[group],"; _update_sets = _update_sets + "[Group]=" + SqlNumber(cboGroup.SelectedValue.Trim()) + ",";
                }
                if (cbotype.SelectedValue != "0")
                {
                    _insert_values = _insert_values + SqlNumber(cbotype.SelectedValue.Trim()) + ","; _insert_columns = _insert_columns + "type,"; _update_sets = _update_sets + "type=" + SqlNumber(cbotype.SelectedValue.Trim()) + ",";
                }

                if (Request["new"] != null)
                {

                    // The name found is compared to the typed name ignoring case in C#. The save
                    // stops only when that lookup returned a row with the same name.
                    string _comp = dataService.GetScalar("Select CompanyName from Company where CompanyName='" + SqlText(TxtCompName.Text.Trim()) + "'");
                    if (_comp.ToLower() == TxtCompName.Text.Trim().ToLower())
                    {
                        lblMsg.Text = "Company already exists!";
                        return;
                    }
                    // _insert_columns and _insert_values both end with a comma, so they slot in just before
                    // contact1 in the column and value lists; when no list is chosen both are
                    // empty and the columns line up without them.
                    _sql = @"Insert into company(CompanyName,AddressLine1,Addressline2,city,pin,"
                                          + _insert_columns + @"contact1,contact2,phone1,phone2,fax,Email,Website,isactive,createdby,createdon)values('"
                                          + SqlText(TxtCompName.Text.Trim()) + @"','"
                                          + SqlText(TxtAddress1.Text.Trim()) + @"','"
                                          + SqlText(TxtAddress2.Text.Trim()) + @"','"
                                          + SqlText(TxtCity.Text.Trim()) + @"','"
                                          + SqlText(TxtPin.Text.Trim()) + @"',"
                                          + _insert_values + _contact1ID + @","
                                          + _contact2ID + @",'"
                                          + SqlText(TxtPhone1.Text.Trim()) + @"','"
                                          + SqlText(TxtPhone2.Text.Trim()) + @"','"
                                          + SqlText(TxtFax.Text.Trim()) + @"','"
                                          + SqlText(TxtEmail.Text.Trim()) + @"','"
                                          + SqlText(TxtWeb.Text.Trim()) + @"',"
                                          + _active + @",'"
                                          + Session["LoginID"] + @"',date())";
                    hdnSave.Value = "";
                }
                else if (Request["id"] != null)
                {

                    // A non-numeric id becomes the word null, and "where id=null" matches no row,
                    // so nothing is updated.
                    string _update_id = SqlNumber(Request["id"].ToString());

                    _sql = @"Update company set ";

                    // Every text field is written on update. An empty box sets its column to null
                    // instead of leaving it as it was, so clearing a box clears the stored value.
                    _sql += TxtCompName.Text.Trim() != "" ? "Companyname='" + SqlText(TxtCompName.Text.Trim()) + "'," : "Companyname=null,";
                    _sql += TxtAddress1.Text.Trim() != "" ? "AddressLine1='" + SqlText(TxtAddress1.Text.Trim()) + "'," : "AddressLine1=null,";
                    _sql += TxtAddress2.Text.Trim() != "" ? "addressline2='" + SqlText(TxtAddress2.Text.Trim()) + "'," : "addressline2=null,";
                    _sql += TxtCity.Text.Trim() != "" ? "city='" + SqlText(TxtCity.Text.Trim()) + "'," : "city=null,";
                    _sql += TxtPin.Text.Trim() != "" ? "pin='" + SqlText(TxtPin.Text.Trim()) + "'," : "pin=null,";
                    // A list left at its "none" entry adds nothing here, so that column keeps its
                    // stored value on update. The contact pairs always follow, so the comma that
                    // ends _update_sets never closes the list.
                    _sql += _update_sets;
                    _sql += hdncont1.Value.Trim() != "" ? "contact1=" + _contact1ID + "," : "contact1=null,";
                    _sql += hdncont2.Value.Trim() != "" ? "contact2=" + _contact2ID + "," : "contact2=null,";
                    _sql += TxtPhone1.Text.Trim() != "" ? "Phone1='" + SqlText(TxtPhone1.Text.Trim()) + "'," : "Phone1=null,";
                    _sql += TxtPhone2.Text.Trim() != "" ? "Phone2='" + SqlText(TxtPhone2.Text.Trim()) + "'," : "Phone2=null,";
                    _sql += TxtFax.Text.Trim() != "" ? "fax='" + SqlText(TxtFax.Text.Trim()) + "'," : "fax=null,";
                    _sql += TxtEmail.Text.Trim() != "" ? "Email='" + SqlText(TxtEmail.Text.Trim()) + "'," : "Email=null,";
                    _sql += TxtWeb.Text.Trim() != "" ? "website='" + SqlText(TxtWeb.Text.Trim()) + "'," : "website=null,";
                    // This last pair has no trailing comma, so the set list closes cleanly before
                    // the where clause.
                    _sql += "isactive=" + _active + ",lastmodifiedby='" + Session["LoginID"] + "',lastmodifiedon=date() where id=" + _update_id + "";
                }

                // The code reads an empty return as success; any other text is an error mapped
                // through GetErrorDescription.
                _ErrorString = dataService.ExecCommand(_sql);

                if (_ErrorString == "")
                {
                    Response.Redirect("company.aspx");
                }
                else
                {
                    lblMsg.Text = FOASCommon.GetErrorDescription(_ErrorString);
                }

            }
            else if (e.CommandName == "Search")
            {
                // Search rebinds using whatever the form fields hold now as filters.
                CompgridBind();
            }
        }
    
        /// <summary>
        /// In search mode the status list is built with the true flag, while edit and new modes
        /// pass false. Each subtype list shows Name and uses ID as its value, and that value is the
        /// one Page_Command and CompgridBind test against "0".
        /// </summary>
        protected void FillDropDown()
        {
            if (Request["new"] == null && Request["id"] == null)
            {
                FOASCommon.GetStatusList(cboActive, true);
            }
            else
            {
                FOASCommon.GetStatusList(cboActive, false);
            }

            cbotype.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_COMPANY_TYPE, true,"");
            cbotype.DataTextField = "Name";
            cbotype.DataValueField = "ID";
            cbotype.DataBind();

            cboCategory.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_COMPANY_CATEGORY, true,"");
            cboCategory.DataTextField = "Name";
            cboCategory.DataValueField = "ID";
            cboCategory.DataBind();

            cboGroup.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_COMPANY_GROUP, true,"");
            cboGroup.DataTextField = "Name";
            cboGroup.DataValueField = "ID";
            cboGroup.DataBind();
        }

        /// <summary>
        /// Builds the company query joined three times to subtypes for the type, category and group
        /// names. It adds one AND condition per filled field, binds the result to grdMain, and then
        /// hides the ID column, plus the delete column when right D is refused. "where 1=1" lets
        /// every filter start with " and".
        /// </summary>
        protected void CompgridBind()
        {
            string _search_query = string.Empty;

            _search_query = " select co.id,co.companyname, co.addressline1 as address,co.city,co.pin,co.phone1 as phone,co.Email,co.fax,co.website,";
            _search_query += " switch( co.isactive=True, 'Active',co.isactive=False, 'InActive') as Status,st.name as ";
            // Jet SQL needs the nested parentheses when more than two tables are joined.
            _search_query += " type,st1.name as category,gp.name as [group] from ((company co";
            _search_query += " left join subtypes st on st.ID=co.type )";
            _search_query += " left join subtypes st1 on co.category=st1.id )";
            _search_query += " left join subtypes gp on co.[group]=gp.id ";
            _search_query += " where 1=1";


            if (TxtCompName.Text.Trim() != "")
            {
                // Text filters are substring matches; for example a typed Smith's becomes
                // companyname like '%Smith''s%'.
                _search_query = _search_query + " and companyname like '%" + SqlText(TxtCompName.Text.Trim()) + "%'";
            }
            if (TxtCity.Text.Trim() != "")
            {
                _search_query = _search_query + " and co.city like '%" + SqlText(TxtCity.Text.Trim()) + "%'";

            }
            // An empty status value means any status. "1" keeps active rows, and any other value
            // keeps inactive ones.
            if (cboActive.SelectedValue != "")
            {
                if (cboActive.SelectedValue == "1")
                {
                    _search_query += " and co.isActive = True";
                }
                else
                {
                    _search_query += " and co.isActive = False";
                }
            }
            // "0" skips the filter, as on save.
            if (cbotype.SelectedValue != "0")
            {
                _search_query = _search_query + " and co.type=" + SqlNumber(cbotype.SelectedValue);
            }
            if (cboCategory.SelectedValue != "0")
            {

                _search_query = _search_query + " and category=" + SqlNumber(cboCategory.SelectedValue);
               
            }
            if (cboGroup.SelectedValue != "0")
            {
                
                _search_query = _search_query + " and [group]=" + SqlNumber(cboGroup.SelectedValue);
            }

                if (TxtAddress1.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.addressline1 like '%" + SqlText(TxtAddress1.Text.Trim()) + "%'";
                }
                if (TxtAddress2.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.addressline2 like '%" + SqlText(TxtAddress2.Text.Trim()) + "%'";
                }
                if (TxtPhone1.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.phone1 like '%" + SqlText(TxtPhone1.Text.Trim()) + "%'";
                }
                if (TxtPhone2.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.phone2 like '%" + SqlText(TxtPhone2.Text.Trim()) + "%'";
                }
                if (TxtPin.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.pin like '%" + SqlText(TxtPin.Text.Trim()) + "%'";
                }
                if (TxtFax.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.fax like '%" + SqlText(TxtFax.Text.Trim()) + "%'";
                }
                if (TxtEmail.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.email like '%" + SqlText(TxtEmail.Text.Trim()) + "%'";
                }
                if (TxtWeb.Text.Trim() != "")
                {
                    _search_query = _search_query + " and co.website like '%" + SqlText(TxtWeb.Text.Trim()) + "%'";
                }

            // This is the base order; a stored grid sort is applied over it on the DataView.
            _search_query += " Order By CompanyName";
            try
            {
                DataTable _dtView = dataService.GetDataTable(_search_query);
                DataView _dvEmp = _dtView.DefaultView;

                // The sort values start as null, not empty, so on the first bind the check
                // passes and Sort becomes an empty string, keeping the query's own name order.
                if ((LastSortDirection != string.Empty) && (LastSortColumn != string.Empty))
                {
                    // The direction strings carry their own leading space, so this yields text
                    // such as "city DESC".
                    _dvEmp.Sort = LastSortColumn + LastSortDirection;
                }

                grdMain.DataSource = _dvEmp;
                // A hidden BoundField keeps no cell text, so column 0 is shown while binding. That
                // way each row keeps the ID that grdMain_RowDeleting reads from Cells[0], and the
                // column is hidden again once binding is done.
                grdMain.Columns[0].Visible = true;
                grdMain.DataBind();
                

                grdMain.Columns[0].Visible = false;
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (!AccessMessage.Equals(""))
                {
                    // Column 7 is hidden when right D is refused.
                    grdMain.Columns[7].Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
              
            }
            catch (Exception ex)
            {
                // Query or bind failures are shown as a message and are not rethrown.
                lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        /// <summary>
        /// Loads one company by ID, with its two contacts' display names, and copies the row into
        /// the form. Names are built the same way as the lookup in Page_Command, so a loaded name
        /// matches again on save, and the hidden fields receive the contact IDs. With no matching
        /// row the loop does nothing and the form stays empty.
        /// </summary>
        protected void fillControls(string id)
        {
            string _search_query = string.Empty;

            _search_query = " select co.id,co.companyname, co.addressline1 as address1,co.addressline2 as address2,co.city,co.pin,type,category,[group],contact1 as contact1id,contact2 as contact2id,";
            _search_query += " iif(isnull(ct1.Firstname),ct1.LastName,ct1.FirstName & ' ' & ct1.LastName) as contact1,";
            _search_query += " iif(isnull(ct2.Firstname),ct2.LastName,ct2.FirstName & ' ' & ct2.LastName) as contact2,co.phone1,co.Phone2,co.fax,co.Email,co.website,co.IsActive";
            _search_query += " from (company co ";
            _search_query += " left join contacts ct1 on co.contact1=ct1.id )";
            _search_query = _search_query + " left join Contacts ct2 on co.Contact2=ct2.id where co.id=" + SqlNumber(id);

            DataTable _dtView = dataService.GetDataTable(_search_query);

            foreach (DataRow _rRow in _dtView.Rows)
            {
                TxtCompName.Text = _rRow["Companyname"].ToString().Trim();
                TxtAddress1.Text = _rRow["address1"].ToString().Trim();
                TxtAddress2.Text = _rRow["address2"].ToString().Trim();
                TxtCity.Text = _rRow["city"].ToString().Trim();
                TxtPin.Text = _rRow["pin"].ToString().Trim();

                // FindByValue gives null when the stored value is not in the list, IndexOf then
                // gives -1, and that clears the selection.
                cbotype.SelectedIndex = cbotype.Items.IndexOf(cbotype.Items.FindByValue(_rRow["type"].ToString()));
                cboCategory.SelectedIndex = cboCategory.Items.IndexOf(cboCategory.Items.FindByValue(_rRow["category"].ToString()));
                cboGroup.SelectedIndex = cboGroup.Items.IndexOf(cboGroup.Items.FindByValue(_rRow["group"].ToString()));

                txtContact1.Text = _rRow["contact1"].ToString().Trim();
                TxtContact2.Text = _rRow["contact2"].ToString().Trim();
                hdncont1.Value = _rRow["contact1id"].ToString().Trim();
                hdncont2.Value = _rRow["contact2id"].ToString().Trim();


                TxtPhone1.Text = _rRow["Phone1"].ToString().Trim();
                TxtPhone2.Text = _rRow["Phone2"].ToString().Trim();
                TxtFax.Text = _rRow["fax"].ToString().Trim();
                TxtEmail.Text = _rRow["Email"].ToString().Trim();
                TxtWeb.Text = _rRow["website"].ToString().Trim();

                // IsActive text "True" maps to "1"; anything else, including a null column, maps
                // to "0".
                string _active = _rRow["IsActive"].ToString().ToLower() == "true" ? "1" : "0";
                cboActive.SelectedIndex = (cboActive.Items.IndexOf(cboActive.Items.FindByValue(_active)));

            }

        }

        /// <summary>
        /// true gives the search layout with Search and Clear. false gives the form layout with
        /// Save, Save-Clear, Span1 and the two contact spans.
        /// </summary>
        protected void toggleButtonStatus(bool status)
        {
            Span1.Visible = !status;
            spconbtn.Visible = !status;
            spcont2.Visible = !status;
            btnSave.Visible = !status;
            btnSearch.Visible = status;
            btnSvClear.Visible = !status;
            btnClear.Visible = status;
        }

        protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new page index is set before rebinding, so the current filters and sort carry
            // over.
            grdMain.PageIndex = e.NewPageIndex;
            CompgridBind();
        }


        /// <summary>
        /// Right D is checked again here before deleting, not only through the hidden column.
        /// </summary>
        protected void grdMain_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (!AccessMessage.Equals(""))
                {
                    lblMsg.Text = AccessMessage;
                    return;
                }
                // Reads the ID from the row's first cell, which CompgridBind filled while that
                // column was visible.
                string _delete_id = grdMain.Rows[e.RowIndex].Cells[0].Text.Trim();
                string _ErrorString = dataService.ExecCommand("Delete from Company where id=" + _delete_id);

                if (_ErrorString == "")
                {
                    Response.Redirect("company.aspx");
                }
                else
                {
                    string _ErrorString1 = _ErrorString.ToLower();
                    // An error containing this phrase, in any case, is reported as the company
                    // still being referenced elsewhere. Any other error is shown as returned.
                    if (_ErrorString1.Contains("the record cannot be deleted"))
                    {
                        lblMsg.Text = "Cannot delete this Company! It's being referenced by Contact/Visitor Register!";
                    }
                    else
                    {
                        lblMsg.Text = _ErrorString;
                    }
                }
            }
        

        /// <summary>
        /// Stores the clicked column and flips the direction. Any state other than " DESC",
        /// including the first click, goes to descending, and " DESC" goes to ascending. For
        /// example, the first click on city sorts city DESC and the next sorts city ASC. The
        /// direction is not reset when a different column is clicked.
        /// </summary>
        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;

            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                CompgridBind();
            }
            else
            {
                LastSortDirection = " ASC";
                CompgridBind();
            }

        }

        protected void grdMain_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is passed on, along with the current sort state and "Company
                // Name".
                FOASCommon.MakeGridViewHeaderClickable(grdMain,
                                                       e.Row,
                                                       LastSortColumn,
                                                       LastSortDirection,
                                                       "Company Name");
            }
        }

        /// <summary>
        /// Doubles apostrophes so the value stays inside a single-quoted SQL literal; null gives an
        /// empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the value as a parsed long, or the word null for anything that does not parse.
        /// For example "007" gives "7", " 12 " gives "12", and "12a" gives "null". Callers splice
        /// the result in unquoted.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long _number;
            return long.TryParse(value, out _number) ? _number.ToString() : "null";
        }
    }
}
