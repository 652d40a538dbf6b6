/*
 * Runs the admin page that searches, adds, edits and deletes employee records. Page_Load checks
 * the user's rights for the module and picks a mode from the request: "new" shows an empty entry
 * form, "ID" loads one employee for editing, and anything else shows the search form. bindgrid
 * builds a filtered query from whatever search fields are filled and binds the results to grdMain,
 * which handles sorting, paging and deleting. btnUpdate_Click inserts or updates a row, depending
 * on whether the code box was locked when an existing record was loaded.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.admin
{
    /// <summary>
    /// Code-behind for the employee page; dataService, LastSortColumn and LastSortDirection come
    /// from basePage and are shared by loading, searching, sorting and deleting.
    /// </summary>
    public class Employees : basePage
    {
        /// <summary>
        /// Holds the text returned by the latest FOASCommon.GetUserAccess call; an empty string
        /// means the right was granted. Each check overwrites it.
        /// </summary>
        protected string AccessMessage = string.Empty;


        /// <summary>
        /// Module key passed to every rights check and to the tooltip setup.
        /// </summary>
        private const string MODULE_NAME = "Employee";

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divShortcuts;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected FOAS._controls.AdminMenu FOASAdminMenu;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl CodeSM;
        protected System.Web.UI.WebControls.TextBox txtCode;
        protected System.Web.UI.WebControls.DropDownList cboStatus;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.DropDownList cboAuthorizer;
        protected System.Web.UI.HtmlControls.HtmlGenericControl NameSM;
        protected System.Web.UI.WebControls.TextBox txtLName;
        protected System.Web.UI.WebControls.DropDownList cboBGrpID;
        protected System.Web.UI.WebControls.TextBox txtAddress;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spnReportto;
        protected System.Web.UI.WebControls.DropDownList cboDepartment;
        protected System.Web.UI.WebControls.DropDownList cboSectID;
        protected System.Web.UI.WebControls.TextBox txtMailID1;
        protected System.Web.UI.WebControls.DropDownList cboCatg;
        protected System.Web.UI.WebControls.TextBox txtMailID2;
        protected System.Web.UI.WebControls.TextBox txtReportsTo;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnPopup;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnEmpID;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spFName;
        protected System.Web.UI.WebControls.TextBox txtFatherName;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td4;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td5;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdlblactstart;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td2;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
        protected System.Web.UI.WebControls.Label lblMsg;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Button btnClear;
        protected System.Web.UI.WebControls.Button btnUpdate;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.HtmlControls.HtmlTable EmployeesSearchTable;
        protected System.Web.UI.WebControls.GridView grdMain;
        protected FOAS._controls.Footer FOASFooter;

        /// <summary>
        /// Doubles each single quote so user text can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeQuote(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a list value into an integer literal for SQL, e.g. "12" stays 12, while "" or
        /// "abc" becomes NULL. A filter such as E.Category = NULL then matches no rows under
        /// standard SQL comparison rules.
        /// </summary>
        private static string SqlInteger(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString() : "NULL";
        }

        /// <summary>
        /// Runs on every request. The rights check comes first; after that, mode selection and
        /// loading happen only on the first request, not on postbacks.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            #region Client Scripts
            // Attaches named client-side keypress filters to the text boxes, so characters are
            // limited in the browser before any postback.
            spFName.Visible = false;
            txtCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtFatherName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtAddress.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtMailID1.Attributes.Add("onkeypress", "return isEmailID(event);");
            txtMailID2.Attributes.Add("onkeypress", "return isEmailID(event);");
            txtReportsTo.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtReportsTo.Attributes.Add("onblur", "javascript:return clearReportsTo()");
            txtLName.Attributes.Add("onkeypress", "return isAlpha(event);");
            #endregion
            // "E" is the right to enter the page at all. When it is denied, the page hides the
            // shortcuts and main area and returns early, so neither the lists nor the tooltips are
            // set up.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if ((AccessMessage != ""))
            {
                // If no access is allowed for the user for this page display proper error message and stop further processing
                this.divShortcuts.Visible = false;
                this.divMain.Visible = false;
                this.FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            if (!IsPostBack)
            {
                // Sets the default search layout first; the mode branches below switch it to the
                // edit layout where needed.
                this.SetFocus(this.txtCode);
                FOASCommon.SetGridSettings(this.grdMain);
                // Must run before the ID branch, because that branch selects values inside these
                // lists.
                FillUserType();
                ToggleButtonStatus(false);
                ToggleSMButtonStatus(false);
                string strEmpID = string.Empty;

                if ((Request["new"] != null))
                {
                    // In new mode the authorizer list has only Yes ("1") and No ("0"), so new
                    // employees start as non-authorizers.
                    this.cboAuthorizer.SelectedValue = "0";
                    ToggleSMButtonStatus(true);
                    ToggleButtonStatus(true);
                    EmployeesSearchTable.Visible = false;
                    this.txtCode.ReadOnly = false;
                    this.txtCode.CssClass = "inputstyle";
                    // "I" is the insert right. When it is denied, the entry form still shows, but
                    // without Update and Cancel, so nothing can be saved.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if ((AccessMessage != ""))
                    {
                        this.btnUpdate.Visible = false;
                        this.btnCancel.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if ((Request["search"] != null))
                {
                    ToggleSMButtonStatus(false);
                    ToggleButtonStatus(false);
                    EmployeesSearchTable.Visible = true;
                    // "L" is the list right; without it the search and clear buttons are hidden.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if ((AccessMessage != ""))
                    {
                        this.btnSearch.Visible = false;
                        this.btnClear.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
                else if ((Request["ID"] != null))
                {
                    strEmpID = Request.QueryString["ID"].ToString();
                    ToggleButtonStatus(true);
                    ToggleSMButtonStatus(true);
                    // "U" (update) and "V" (view) are checked in order. If U is denied but V is
                    // granted, the record loads with Update hidden, so it can only be read. If V
                    // is denied, nothing loads.
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if ((AccessMessage != ""))
                    {
                        this.btnUpdate.Visible = false;
                        this.btnCancel.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
                    if ((AccessMessage != ""))
                    {
                        this.btnUpdate.Visible = false;
                        this.btnCancel.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    else
                    {
                        #region Populating the control with details from database
                        int iEmpID;
                        // A non-numeric ID leaves iEmpID at 0, so the query looks for ID 0 and
                        // normally finds nothing, leaving the form empty.
                        int.TryParse(strEmpID.Trim(), out iEmpID);
                        // Self-joins Employees to get the manager's display name. When the
                        // manager's first name is null, only the last name is shown.
                        string strQuery = "Select E.*,iif(isnull(EMP.Name),EMP.LastName,EMP.Name & ' ' & EMP.LastName) as ReportName from Employees E left join Employees EMP on E.ReportsToID = EMP.ID where E.ID =" + iEmpID.ToString();

                        DataTable dtMain = dataService.GetDataTable(strQuery);

                        if (dtMain.Rows.Count > 0)
                        {
                            // Each returned row overwrites the controls, so if there were several
                            // rows the last one would win.
                            foreach (DataRow dr in dtMain.Rows)
                            {
                                EmployeesSearchTable.Visible = false;
                                this.txtCode.Text = dr["Code"].ToString();
                                this.txtName.Text = dr["Name"].ToString();
                                this.txtLName.Text = dr["LastName"].ToString();
                                // FindByValue returns null for an unknown ID, and IndexOf then
                                // gives -1, which leaves the list with no selected item.
                                this.cboDepartment.SelectedIndex = this.cboDepartment.Items.IndexOf(this.cboDepartment.Items.FindByValue(dr["DeptID"].ToString()));
                                // Rebinds the section list for the department just selected. It
                                // must run before the section is chosen, or SectID would be looked
                                // up in the wrong list.
                                SetSectionForDepartment();
                                this.cboSectID.SelectedIndex = this.cboSectID.Items.IndexOf(this.cboSectID.Items.FindByValue(dr["SectID"].ToString()));
                                this.cboCatg.SelectedIndex = this.cboCatg.Items.IndexOf(this.cboCatg.Items.FindByValue(dr["Category"].ToString()));
                                this.cboBGrpID.SelectedIndex = this.cboBGrpID.Items.IndexOf(this.cboBGrpID.Items.FindByValue(dr["BGrpID"].ToString()));
                                this.txtReportsTo.Text = dr["ReportName"].ToString();
                                this.txtMailID1.Text = dr["MailID1"].ToString();
                                this.txtMailID2.Text = dr["MailID2"].ToString();
                                this.txtFatherName.Text = dr["FatherName"].ToString();
                                this.txtAddress.Text = dr["Address"].ToString();
                                int iStatusValue = Convert.ToInt32(dr["IsActive"]);
                                // Relies on the list order: the first item means active. IsActive
                                // 1 selects index 0; any other value selects index 1.
                                this.cboStatus.SelectedIndex = (iStatusValue == 1) ? 0 : 1;
                                int iValue = Convert.ToInt32(dr["IsAuthorizer"]);
                                // In edit mode the authorizer list is Yes then No, so IsAuthorizer
                                // 1 selects Yes and anything else selects No.
                                this.cboAuthorizer.SelectedIndex = (iValue == 1) ? 0 : 1;
                                // A read-only code box marks edit mode. btnUpdate_Click tests this
                                // flag to choose UPDATE over INSERT, and the update is keyed on
                                // this code.
                                this.txtCode.ReadOnly = true;
                                this.txtCode.CssClass = "inputstyle_readonly";
                                grdMain.Visible = false;
                                this.SetFocus(this.txtName);
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    // Default mode is the search form. The code box stays editable so it can be
                    // used as a filter.
                    this.txtCode.ReadOnly = false;
                    this.txtCode.CssClass = "inputstyle";
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if ((AccessMessage != ""))
                    {
                        this.btnSearch.Visible = false;
                        this.btnClear.Visible = false;
                        this.FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }
            }
            // Sets up tooltips for the form table on every request that passed the entry check.
            FOASCommon.ToolTip(MODULE_NAME, Table1);
        }

        /// <summary>
        /// Builds one SELECT with lookup joins for department, section, business group, category
        /// and manager name. It adds a condition for each filled field, binds the result to
        /// grdMain, and applies any sort the user has chosen.
        /// </summary>
        public void bindgrid()
        {
            string strQuery = string.Empty;
            strQuery = " Select E.ID,E.Code,E.Name,E.LastName,E.Category,E.DeptID,E.SectID,E.Address,";
            strQuery += " ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as FullName,";
            strQuery += " E.BGrpID,E.ReportsToID,E.MailID1,E.MailID2, E.IsAuthorizer,";
            strQuery += " Switch(E.IsActive=True,'Active',E.IsActive=False,'InActive') as IsActive, E.CreatedBy,";
            strQuery += " E.CreatedOn,E.LastModifiedBy,E.LastModifiedOn, S.name as DeptName,SU.name as SectName,";
            strQuery += " SUB.name as BGrpName,SUBT.name as CategoryName , ltrim(trim(EMP.Name) & ' ' & trim(EMP.LastName)) as ReportsToName";
            strQuery += " From ((((employees E ";
            strQuery += " left join SubTypes S on E.DeptID= S.ID)";
            strQuery += " left join SubTypes SU on E.SectID = SU.ID) ";
            strQuery += " left join SubTypes SUB on E.BgrpID = SUB.ID)";
            strQuery += " left join SubTypes SUBT on SUBT.ID=E.Category)";
            strQuery += " left join Employees EMP on E.ReportsToID = EMP.ID";
            // "1=1" lets every optional filter below start with " and", whatever combination is
            // used.
            strQuery += " Where 1=1 ";
            string strName = txtName.Text.Trim();
            if (strName != string.Empty)
            {
                // Text filters match substrings, e.g. "an" matches both Ann and Brian.
                strQuery = strQuery + " and E.Name like '%" + EscapeQuote(strName) + "%' ";
            }
            string strLName = txtLName.Text.Trim();
            if (strLName != string.Empty)
            {
                strQuery = strQuery + " and E.LastName like '%" + EscapeQuote(strLName) + "%' ";
            }
            string strCode = txtCode.Text.Trim();
            if (strCode != string.Empty)
            {
                strQuery = strQuery + " and E.Code like '%" + EscapeQuote(strCode) + "%' ";
            }
            string strAddress = txtAddress.Text.Trim();
            if (strAddress != string.Empty)
            {
                strQuery = strQuery + " and E.Address like '%" + EscapeQuote(strAddress) + "%' ";
            }
            string strCategory = cboCatg.SelectedValue.Trim();
            // "0" is the placeholder value in these lists (see ClearSectionList), so it means
            // "any".
            if (strCategory != "0")
            {
                strQuery = strQuery + " and E.Category = " + SqlInteger(strCategory) + " ";
            }
            string strDepartment = cboDepartment.SelectedValue.Trim();
            if ((cboDepartment.SelectedValue.Trim() != "0"))
            {
                strQuery = strQuery + " and E.DeptID = " + SqlInteger(strDepartment);
            }
            string strSectID = cboSectID.SelectedValue.Trim();
            if (cboSectID.SelectedValue.Trim() != "0")
            {
                strQuery = strQuery + " and E.SectID = " + SqlInteger(strSectID);
            }
            string strBGrpID = cboBGrpID.SelectedValue.Trim();
            if (cboBGrpID.SelectedValue.Trim() != "0")
            {
                strQuery = strQuery + " and E.BGrpID = " + SqlInteger(strBGrpID);
            }

            string strReportsTo = txtReportsTo.Text.Trim();
            if (strReportsTo != string.Empty)
            {
                // Filters on the manager's joined full name, so "Ann L" matches a manager named
                // Ann Lee.
                strQuery = strQuery + " and ltrim(trim(EMP.Name) & ' ' & trim(EMP.LastName)) like'%" + EscapeQuote(strReportsTo) + "%'";
            }
            string strMailID_1 = txtMailID1.Text.Trim();
            if (strMailID_1 != string.Empty)
            {
                strQuery = strQuery + " and E.MailID1 like '%" + EscapeQuote(strMailID_1) + "%' ";
            }
            string strMailID_2 = txtMailID2.Text.Trim();
            if (strMailID_2 != string.Empty)
            {
                strQuery = strQuery + " and E.MailID2 like '%" + EscapeQuote(strMailID_2) + "%' ";
            }
            // Index 0 means no status filter. Otherwise value "1" keeps active employees and any
            // other value keeps inactive ones. The authorizer filter below works the same way.
            if (cboStatus.SelectedIndex != 0)
            {
                if (cboStatus.SelectedItem.Value == "1")
                {
                    strQuery += " and E.IsActive= True";
                }
                else
                {
                    strQuery += " and E.IsActive= False";
                }
            }
            if (cboAuthorizer.SelectedIndex != 0)
            {
                if (cboAuthorizer.SelectedItem.Value == "1")
                {
                    strQuery += " and E.IsAuthorizer = True";
                }
                else
                {
                    strQuery += " and E.IsAuthorizer = False";
                }
            }
            // Rows come back ordered by code. A sort the user chose in the grid is applied
            // afterwards through the DataView.
            strQuery += " Order By E.Code ";
            try
            {
                DataTable table = dataService.GetDataTable(strQuery);
                DataView dataView = table.DefaultView;
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    // The stored direction carries its own leading space, so this yields e.g.
                    // "Name DESC".
                    dataView.Sort = LastSortColumn + LastSortDirection;
                }

                grdMain.DataSource = dataView;
                // Column 1 is made visible only while binding, so its cells get their text, then
                // hidden again. grdMain_RowDeleting reads that cell's text as the employee ID.
                grdMain.Columns[1].Visible = true;
                grdMain.DataBind();
                grdMain.Columns[1].Visible = false;
                // Column 8 is hidden when the "D" delete right is denied.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if ((AccessMessage != ""))
                {
                     //If no Delete access is allowed for the user for this page display proper error message and stop further processing
                    grdMain.Columns[8].Visible = false;
                    this.FOASAccessError.ErrorMessage = AccessMessage;
                }
            }
            catch (Exception er)
            {
                // On a query failure the message goes to lblMsg and the grid keeps its previous
                // contents.
                lblMsg.Text = FOASCommon.GetErrorDescription(er.Message);
            }

        }

        /// <summary>
        /// Saves the form. It checks validators, resolves the Reports To name to an ID, and then
        /// either inserts (editable code) or updates by code (locked code). On success it redirects
        /// back to the search page.
        /// </summary>
        protected void btnUpdate_Click(object sender, System.EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            string Query = string.Empty;
            // Status and authorizer go into the SQL unquoted; a non-numeric list value becomes
            // NULL.
            string statusVal = SqlInteger(cboStatus.SelectedValue.Trim());
            string strResultCode;
            string authVal = SqlInteger(cboAuthorizer.SelectedValue.Trim());
            // Three builders run side by side. strFields lists the optional columns for INSERT,
            // strValues holds their values, and strSetValues holds the UPDATE assignments. In the
            // UPDATE a "0" selection becomes NULL, while in the INSERT it is left out.
            string strValues = "";
            string strFields = "";
            string strSetValues = "";
            if (cboCatg.SelectedValue != "0")
            {
                // Each value ends with "','" so it fits into the quoted VALUES list. With category
                // 5 and department 7 the list reads 'code','name','5','7','father',...
                strValues = strValues + EscapeQuote(cboCatg.SelectedValue.Trim()) + "','";
                strFields = strFields + "Category,";
                strSetValues = strSetValues + "Category" + "='" + EscapeQuote(cboCatg.SelectedValue.Trim()) + "',";
            }
            else
                strSetValues += "Category" + "=NULL" + ",";
            if (cboDepartment.SelectedValue != "0")
            {
                strValues = strValues + EscapeQuote(cboDepartment.SelectedValue.Trim()) + "','";
                strFields = strFields + "DeptID,";
                strSetValues = strSetValues + "DeptID" + "='" + EscapeQuote(cboDepartment.SelectedValue.Trim()) + "',";
            }
            else
                strSetValues += "DeptID" + "=NULL" + ",";
            if (cboSectID.SelectedValue != "0")
            {
                strValues = strValues + EscapeQuote(cboSectID.SelectedValue.Trim()) + "','";
                strFields = strFields + "SectID,";
                strSetValues = strSetValues + "SectID" + "='" + EscapeQuote(cboSectID.SelectedValue.Trim()) + "',";
            }
            else
                strSetValues += "SectID" + "=NULL" + ",";
            if (cboBGrpID.SelectedValue != "0")
            {
                strValues = strValues + EscapeQuote(cboBGrpID.SelectedValue.Trim()) + "','";
                strFields = strFields + "BGrpID,";
                strSetValues = strSetValues + "BGrpID" + "='" + EscapeQuote(cboBGrpID.SelectedValue.Trim()) + "',";
            }
            else
                strSetValues += "BGrpID" + "=NULL" + ",";

            // No ID was picked but a name was typed, so the exact trimmed full name is looked up
            // among active employees. An empty result stops the save with a message.
            if (hdnEmpID.Value.Trim() == string.Empty && txtReportsTo.Text.Trim() != string.Empty)
            {
                string strResult = dataService.GetScalar("Select ID from employees where  trim(trim(Name) & ' ' & trim(LastName))='" + EscapeQuote(txtReportsTo.Text.Trim()) + "' and IsActive=True");
                if (strResult != "")
                {
                    hdnEmpID.Value = strResult;
                }
                else
                {
                    lblMsg.Text = "Enter a valid Reports To employee name or pick an employee from the list!";
                    return;
                }
            }
            // When an ID is already present, the typed name is looked up again, and its result
            // replaces the posted ID. If the name box is empty, the posted ID is kept and decides
            // the branches below.
            if (hdnEmpID.Value.Trim() != string.Empty && txtReportsTo.Text.Trim() != string.Empty)
            {
                string strReport = dataService.GetScalar("Select ID from employees where  trim(trim(Name) & ' ' & trim(LastName))='" + EscapeQuote(txtReportsTo.Text.Trim()) + "' and IsActive=True");
                if (strReport != string.Empty)
                {
                    hdnEmpID.Value = strReport;
                }
                else
                {
                        lblMsg.Text = "Enter a valid Reports To employee name or pick an employee from the list!";
                        return;
                }
            }

            // An editable code means a new employee.
            if (!this.txtCode.ReadOnly)
            {
                Query = "";
                string code = string.Empty;
                //Checking whether the code is already present
                code = dataService.GetScalar("Select Code from Employees where Code='" + EscapeQuote(txtCode.Text.Trim()) + "'");
                if ((code.Trim().ToLower() == txtCode.Text.Trim().ToLower()))
                {
                    lblMsg.Text = "Code already exists!";
                    return;
                }
                else
                {
                    // Without a manager ID, ReportsToID is written as null. CreatedBy comes from
                    // the session login and CreatedOn from the database's date().
                    if (hdnEmpID.Value.Trim() == "")
                    {
                        Query = "insert into Employees(code,Name," + strFields + "FatherName,ReportsToID,Address,MailID1,MailID2,IsActive,IsAuthorizer,CreatedBy,CreatedOn,LastName) values('" + EscapeQuote(this.txtCode.Text.Trim()) + "','" + EscapeQuote(this.txtName.Text.Trim()) + "','" + strValues + EscapeQuote(this.txtFatherName.Text.Trim()) + "',null,'" + EscapeQuote(this.txtAddress.Text.Trim()) + "','" + EscapeQuote(this.txtMailID1.Text.Trim()) + "','" + EscapeQuote(this.txtMailID2.Text.Trim()) + "'," + statusVal + "," + authVal + ",'" + Session["LoginID"] + "',date(),'" + EscapeQuote(this.txtLName.Text.Trim()) + "')";

                    }
                    else
                    {
                        Query = "insert into Employees(code,Name," + strFields + "ReportsToID,FatherName,Address,MailID1,MailID2,IsActive,IsAuthorizer,CreatedBy,CreatedOn,LastName) values('" + EscapeQuote(this.txtCode.Text.Trim()) + "','" + EscapeQuote(this.txtName.Text.Trim()) + "','" + strValues + EscapeQuote(hdnEmpID.Value.Trim()) + "','" + EscapeQuote(this.txtFatherName.Text.Trim()) + "','" + EscapeQuote(this.txtAddress.Text.Trim()) + "','" + EscapeQuote(this.txtMailID1.Text.Trim()) + "','" + EscapeQuote(this.txtMailID2.Text.Trim()) + "'," + statusVal + "," + authVal + ",'" + Session["LoginID"] + "',date(),'" + EscapeQuote(this.txtLName.Text.Trim()) + "')";
                    }
                    // ExecCommand returns an empty string on success; anything else is error text.
                    strResultCode = dataService.ExecCommand(Query);
                    if ((strResultCode == string.Empty))
                    {
                        //Go back to the search screen
                        Response.Redirect("Employees.aspx");
                    }
                    else
                    {
                        string errorMsg = strResultCode.ToLower();
                        // A failure mentioning the ck_employees_name constraint gets a specific
                        // message. Any other error goes through GetErrorDescription.
                        if ((errorMsg.Contains("insert statement conflicted") && errorMsg.Contains("ck_employees_name")))
                        {
                            this.lblMsg.Text = "Cannot Update the Name! Name should contain atleast 3 characters!";
                            return;
                        }
                        else
                        {
                            this.lblMsg.Text = FOASCommon.GetErrorDescription(strResultCode);
                        }
                    }
                }
            }
            else
            {
                // Edit mode: the row is found by its locked code. Optional lookups set to "0" are
                // cleared to NULL through strSetValues.
                if (hdnEmpID.Value.Trim() == "")
                {
                    Query = "update Employees set Name='" + EscapeQuote(this.txtName.Text.Trim()) + "',Code='" + EscapeQuote(this.txtCode.Text.Trim()) + "'," + strSetValues + " ReportsToID=null,FatherName='" + EscapeQuote(this.txtFatherName.Text.Trim()) + "',Address='" + EscapeQuote(this.txtAddress.Text.Trim()) + "',MailID1='" + EscapeQuote(this.txtMailID1.Text.Trim()) + "',MailID2='" + EscapeQuote(this.txtMailID2.Text.Trim()) + "',IsActive=" + statusVal + ",IsAuthorizer=" + authVal + ", LastName='" + EscapeQuote(this.txtLName.Text.Trim()) + "' where Code='" + EscapeQuote(this.txtCode.Text) + "'";

                }
                else
                {
                    Query = "update Employees set Name='" + EscapeQuote(this.txtName.Text.Trim()) + "',Code='" + EscapeQuote(this.txtCode.Text.Trim()) + "'," + strSetValues + " ReportsToID='" + EscapeQuote(hdnEmpID.Value.Trim()) + "',FatherName='" + EscapeQuote(this.txtFatherName.Text.Trim()) + "',Address='" + EscapeQuote(this.txtAddress.Text.Trim()) + "',MailID1='" + EscapeQuote(this.txtMailID1.Text.Trim()) + "',MailID2='" + EscapeQuote(this.txtMailID2.Text.Trim()) + "',IsActive=" + statusVal + ",IsAuthorizer=" + authVal + ", LastName='" + EscapeQuote(this.txtLName.Text.Trim()) + "' where Code='" + EscapeQuote(this.txtCode.Text) + "'";
                } 
                strResultCode = dataService.ExecCommand(Query);

                if ((strResultCode == string.Empty))
                {
                    //Go back to the search screen
                    Response.Redirect("Employees.aspx");
                }
                else
                {
                    string errorMsg = strResultCode.ToLower();
                    // Maps errors the same way as the insert branch.
                    if ((errorMsg.Contains("insert statement conflicted") && errorMsg.Contains("ck_employees_name")))
                    {
                        this.lblMsg.Text = "Cannot Update the Name! Name should contain atleast 3 characters!";
                        return;
                    }
                    else
                    {
                        this.lblMsg.Text = FOASCommon.GetErrorDescription(strResultCode);
                    }
                }
            }

        }

        /// <summary>
        /// Fills the department, business group and category lists and resets sections. In search
        /// mode (no "new" or "id" in the request) the status and authorizer lists start with a
        /// placeholder item, so index 0 means "any" in bindgrid. In new or edit mode they have only
        /// real choices, which the index mapping in Page_Load relies on.
        /// </summary>
        public void FillUserType()
        {
            cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDepartment.DataTextField = "Name";
            cboDepartment.DataValueField = "ID";
            cboDepartment.DataBind();
            // Sections depend on the department, so the list starts with only its placeholder
            // until a department is chosen.
            ClearSectionList();

            cboBGrpID.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_BUSINESS_GROUP, true, "");
            cboBGrpID.DataTextField = "Name";
            cboBGrpID.DataValueField = "ID";
            cboBGrpID.DataBind();            

            cboCatg.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_EMP_CATEGORY, true, "");
            cboCatg.DataTextField = "Name";
            cboCatg.DataValueField = "ID";
            cboCatg.DataBind();            

            // Request keys are matched without regard to case, so "id" here covers the "ID" used
            // in Page_Load.
            if ((Request["new"] == null && Request["id"] == null))
            {
                FOASCommon.GetStatusList(cboStatus, true);
            }
            else
            {
                FOASCommon.GetStatusList(cboStatus, false);
            }

            if ((Request["new"] == null && Request["id"] == null))
            {
                cboAuthorizer.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), ""));
                cboAuthorizer.Items.Add(new ListItem("Yes", "1"));
                cboAuthorizer.Items.Add(new ListItem("No", "0"));
            }
            else
            {
                cboAuthorizer.Items.Add(new ListItem("Yes", "1"));
                cboAuthorizer.Items.Add(new ListItem("No", "0"));
            }

        }

        /// <summary>
        /// true shows the edit layout (Update and Cancel); false shows the search layout (Search
        /// and Clear).
        /// </summary>
        private void ToggleButtonStatus(bool ButtonStatus)
        {
            this.btnSearch.Visible = !(ButtonStatus);
            this.btnClear.Visible = !(ButtonStatus);
            this.btnUpdate.Visible = ButtonStatus;
            this.btnCancel.Visible = ButtonStatus;
        }

        /// <summary>
        /// Shows or hides CodeSM, NameSM and spnReportto together; true in new and edit modes.
        /// </summary>
        private void ToggleSMButtonStatus(bool ButtonStatus)
        {
            this.CodeSM.Visible = ButtonStatus;
            this.NameSM.Visible = ButtonStatus;
            this.spnReportto.Visible = ButtonStatus;

        }

        protected void btnSearch_Click(object sender, System.EventArgs e)
        {
            this.bindgrid();
        }

        /// <summary>
        /// Switches to edit buttons and clears some fields. bindgrid then runs with whatever
        /// filters remain, and the grid is hidden anyway. Status ends on index 1.
        /// </summary>
        protected void btnAdd_Click(object sender, System.EventArgs e)
        {
            ToggleButtonStatus(true);
            clearfield();

            bindgrid();
            cboStatus.SelectedIndex = 1;
            this.grdMain.Visible = false;
        }

        protected void btnCancel_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Employees.aspx");
        }

        /// <summary>
        /// Resets only name, code, e-mails, business group, section, department and status. Last
        /// name, father name, address, category, reports-to and authorizer keep their values.
        /// </summary>
        private void clearfield()
        {
            this.txtName.Text = "";
            this.txtMailID2.Text = "";
            this.txtMailID1.Text = "";
            this.txtCode.Text = "";
            this.cboBGrpID.SelectedIndex = 0;
            this.cboSectID.SelectedIndex = 0;
            this.cboDepartment.SelectedIndex = 0;
            this.cboStatus.SelectedIndex = 0;
            this.txtCode.ReadOnly = false;
            this.txtCode.CssClass = "inputstyle";		
            this.lblMsg.Text = "";

        }

        /// <summary>
        /// Redirecting reloads the page in default search mode, which discards every posted value.
        /// </summary>
        protected void btnClear_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Employees.aspx");
        }

        /// <summary>
        /// Deletes the employee whose ID is in the row's hidden column 1. The delete right is
        /// re-checked first, and any MaterialRegister row that names the employee as taker or
        /// authorizer blocks the delete.
        /// </summary>
        protected void grdMain_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if ((AccessMessage != ""))
            {
                this.lblMsg.Text = AccessMessage;
                return;
            }
            string strDeleteMsg = string.Empty;
            // Employees are joined to registers by code. Any returned row, whichever side matched,
            // counts as a reference.
            string sQuery = "Select iif(E.ID <> " + grdMain.Rows[e.RowIndex].Cells[1].Text + ",";
            sQuery += " Emp.ID, E.ID) as EmpCode ";
            sQuery += " from (MaterialRegister MR ";
            sQuery += " Left Join Employees E on E.Code=MR.TakenByCode) ";
            sQuery += " Left Join Employees Emp on Emp.Code=MR.AuthorizedByCode ";
            sQuery = sQuery + " where E.ID=" + grdMain.Rows[e.RowIndex].Cells[1].Text;
            sQuery = sQuery + " or Emp.ID=" + grdMain.Rows[e.RowIndex].Cells[1].Text;
            DataTable dtReferences = dataService.GetDataTable(sQuery);
            if (dtReferences.Rows.Count > 0)
            {
                // This sentinel text is matched again below to show the friendly message. A
                // database error containing the same phrase is handled the same way.
                strDeleteMsg = "the record cannot be deleted";
            }
            else
            {
                strDeleteMsg = dataService.ExecCommand("Delete from employees where ID = " + grdMain.Rows[e.RowIndex].Cells[1].Text);
            }
            if ((strDeleteMsg == string.Empty))
            {
                // Success reloads the page in search mode.
                Response.Redirect("Employees.aspx?");
            }
            else
            {
                string errorMsg = strDeleteMsg.ToLower();
                if (errorMsg.Contains("the record cannot be deleted"))
                {
                    this.lblMsg.Text = "Cannot delete this Employee! It's being referenced by one or more Registers!";
                    return;
                }
                else
                {
                    this.lblMsg.Text = FOASCommon.GetErrorDescription(strDeleteMsg);
                }
            }
        }

        protected void grdMain_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        protected void grdMain_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            // The grid keeps no data between requests, so each page change rebuilds the query.
            this.grdMain.PageIndex = e.NewPageIndex;
            this.bindgrid();
        }

        /// <summary>
        /// Leaves a single placeholder item with value "0", which bindgrid and btnUpdate_Click
        /// treat as no section.
        /// </summary>
        private void ClearSectionList()
        {
            cboSectID.Items.Clear();
            cboSectID.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
            cboSectID.SelectedIndex = 0;
        }

        protected void cboDepartment_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetSectionForDepartment();
            this.SetFocus(this.cboDepartment);
        }

        /// <summary>
        /// Loads the sections for the selected department. An empty or "0" department, or a bind
        /// that yields no items, falls back to the placeholder only.
        /// </summary>
        private void SetSectionForDepartment()
        {
            string departmentID = cboDepartment.SelectedValue.Trim();
            if (departmentID != string.Empty && departmentID != "0")
            {
                cboSectID.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, string.Empty, departmentID);
                cboSectID.DataTextField = "Name";
                cboSectID.DataValueField = "ID";
                cboSectID.DataBind();
                if (cboSectID.Items.Count == 0)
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
        /// Remembers the clicked column and flips the direction, then rebinds. Any direction other
        /// than " DESC" (including none) becomes " DESC", and " DESC" becomes " ASC". The direction
        /// is not reset when the column changes, so after Code DESC a click on Name gives Name ASC.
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
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Header rows get clickable sort links built from the stored sort state, with
                // "Code" passed to match the query's default order.
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Code");
            }
        }
    }
}
