/*
 * Search page over employee register entries, with deletion from the results. Two module rights
 * are checked on every request, and a message from either stops loading: the first hides the page
 * body, the second hides the search and clear buttons. On the first allowed request the grid is
 * shown empty, the lists are filled and UDFLayout builds its part of Table1; on postbacks OnInit
 * rebuilds that part instead. Search, paging and sorting all run GridViewBind, which turns the
 * filters into SQL and binds the rows using the stored sort.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FOAS.CodeLibrary;

namespace FOAS.registers
{
    public class EmployeesSearch :basePage
    {
        /// <summary>
        /// Holds the last text returned by GetUserAccess or IsEntryDeletable. Empty means the check
        /// passed; anything else is shown to the user.
        /// </summary>
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";
        private const string MODULE_NAME = "Employee Register";

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected HtmlGenericControl divMain;
        protected HtmlInputHidden hdnEmpID;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected HtmlTable Table1;
        protected DropDownList cboSubReg;
        protected TextBox txtEmpName;
        protected TextBox txtEmCode;
        protected DropDownList cboDepartment;
        protected FOAS._controls.DatePicker DPDateTimeInFrom;
        protected FOAS._controls.DatePicker DPDateTimeInTo;
        protected FOAS._controls.DatePicker DPDateTimeOutFrom;
        protected FOAS._controls.DatePicker DPDateTimeOutTo;
        protected HtmlTableCell TDCaption1;
        protected HtmlTableCell TDUDF1;
        protected HtmlTableCell TDCaption4;
        protected HtmlTableCell TDUDF4;
        protected HtmlTableCell TDCaption2;
        protected HtmlTableCell TDUDF2;
        protected HtmlTableCell TDCaption5;
        protected HtmlTableCell TDUDF5;
        protected HtmlTableCell TDCaption3;
        protected HtmlTableCell TDUDF3;
        protected HtmlTableCell TDCaption6;
        protected HtmlTableCell TDUDF6;
        protected Label lblMesg;
        protected HtmlTable Table3;
        protected Button btnSearch;
        protected Button btnClear;
        protected Image image3;
        protected Image image4;
        protected HtmlTable EmployeesSearchTable;
        protected GridView gvEmployeesReg;
        protected FOAS._controls.Footer FOASFooter;

        protected void Page_Load(object sender, EventArgs e)
        {
            txtEmpName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtEmCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table3);

            //User Access Control Start
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            // A message here ends the request with only the access error shown: divMain is hidden
            // and no setup below runs.
            if (AccessMessage != "")
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
            // The page body stays visible but searching is removed. Returning here also skips the
            // first-request setup, so the lists stay empty and the grid unbound.
            if (AccessMessage != "")
            {
                btnSearch.Visible = false;
                btnClear.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            //User Access Control End

            if (!IsPostBack)
            {
                SetFocus(cboSubReg);
                FOASCommon.SetGridSettings(gvEmployeesReg);
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                FillDropDown();
                // Binding to null leaves the grid empty until the first search.
                gvEmployeesReg.DataSource = null;
                gvEmployeesReg.DataBind();
            }
        }

        private void FillDropDown()
        {
            // Both lists carry IDs as values, and GridViewBind treats a value of "0" as no filter.
            cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_EMPLOYEES, true, "");
            cboSubReg.DataTextField = "Name";
            cboSubReg.DataValueField = "ID";
            cboSubReg.DataBind();
            cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDepartment.DataTextField = "Name";
            cboDepartment.DataValueField = "ID";
            cboDepartment.DataBind();
        }

        private void GridViewBind()
        {
            string strSelectCmd = string.Empty;
            string selsubreg = string.Empty;
            string selcode = string.Empty;
            string selfromdt = string.Empty;
            string seltodt = string.Empty;
            string selfromdt1 = string.Empty;
            string seltodt1 = string.Empty;
            string seldept = string.Empty;
            string selenm = string.Empty;

            // ER.* brings every register column, including the ID that the delete reads from the
            // first grid cell. The full name is trimmed first name, a space and trimmed last name
            // with any leading space dropped: an empty first name and Rao give Rao.
            strSelectCmd = " Select ER.*, E.Name, ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as FullName, E.Code, ";
            strSelectCmd += " E1.Name as Department, E2.Name as [Section], S1.Name as SubRegister, ";
            // The raw date values come back under their own names alongside the formatted DateTime
            // In and DateTime Out columns that GetDateFormat produces.
            strSelectCmd += " DateTimeIn as [DateTime InDate], DateTimeOut as [DateTime OutDate], ";
            strSelectCmd = strSelectCmd + FOASCommon.GetDateFormat("DateTimeIn", "DateTime In") + ", " + FOASCommon.GetDateFormat("DateTimeOut", "DateTime Out");
            // Joins are nested in parentheses as Access SQL requires for several joins. where 1=1
            // lets each filter below begin with and.
            strSelectCmd += " from (((EmployeeRegister ER ";
            strSelectCmd += " Left Join SubTypes S1 on ER.SRegID=S1.ID) ";
            strSelectCmd += " Left Join Employees E on ER.EmpID=E.ID) ";
            strSelectCmd += " Left Join SubTypes E1 on E.DeptId=E1.ID) ";
            strSelectCmd += " Left Join SubTypes E2 on E.SectID=E2.ID ";
            strSelectCmd += " Where 1=1 ";

            selsubreg = cboSubReg.SelectedValue.Trim();
            // The value is trimmed before comparing with "0" and parsed as a long. This parsing
            // runs outside the try below, so a format error here does not reach lblMesg.
            if (selsubreg != "0")
            {
                strSelectCmd = strSelectCmd + " and ER.SRegID =" + long.Parse(selsubreg);
            }
            selcode = txtEmCode.Text.Trim();
            if (selcode != string.Empty)
            {
                // Single quotes are doubled so the typed text stays inside the Like pattern, which
                // matches it anywhere in the code.
                strSelectCmd = strSelectCmd + " and E.Code Like '%" + selcode.Replace("'", "''") + "%'";
            }

            selenm = (txtEmpName.Text.Trim());
            if (selenm != string.Empty)
            {
                // The name filter matches against the same joined-name expression as the FullName
                // column, so typing first and last name together can match.
                strSelectCmd = strSelectCmd + " and  (ltrim(trim(E.Name) & ' ' & trim(E.LastName)) Like '%" + selenm.Replace("'", "''") + "%')";
            }

            string seldep = cboDepartment.SelectedValue;
            if (seldep != "0")
            {
                strSelectCmd = strSelectCmd + " and E.DeptId =" + long.Parse(seldep);
            }

            // ConvertDtFormat's result is wrapped in # marks, Access's date literal delimiters. An
            // empty result skips that bound, leaving that end of the range open.
            selfromdt = DateFunctions.ConvertDtFormat(DPDateTimeInFrom.DateValue.Trim());
            seltodt = DateFunctions.ConvertDtFormat(DPDateTimeInTo.DateValue.Trim());

            if (selfromdt != string.Empty) strSelectCmd = strSelectCmd + " and ER.DateTimeIn >=#" + selfromdt + "#";
            if (seltodt != string.Empty) strSelectCmd = strSelectCmd + " and ER.DateTimeIn <=#" + seltodt + "#";

            selfromdt1 = DateFunctions.ConvertDtFormat(DPDateTimeOutFrom.DateValue.Trim());
            seltodt1 = DateFunctions.ConvertDtFormat(DPDateTimeOutTo.DateValue.Trim());

            if (selfromdt1 != string.Empty) strSelectCmd = strSelectCmd + " and ER.DateTimeOut >=#" + selfromdt1 + "#";
            if (seltodt1 != string.Empty) strSelectCmd = strSelectCmd + " and ER.DateTimeOut <=#" + seltodt1 + "#";

            // SearchControl reads Table1, and its text joins the WHERE clause just before ORDER
            // BY. UDFLayout's part of Table1 must therefore exist on each postback, which
            // InitializeComponent provides.
            strSelectCmd = strSelectCmd + UDFLayout.SearchControl(MODULE_NAME, Table1);
            strSelectCmd = strSelectCmd + " Order By DateTimeIn";
            try
            {
                DataTable dtbl;
                dtbl = dataService.GetDataTable(strSelectCmd);
                DataView DTV = dtbl.DefaultView;
                if ((LastSortDirection != string.Empty) && (LastSortColumn != string.Empty))
                {
                    DTV.Sort = LastSortColumn + LastSortDirection;
                }
                gvEmployeesReg.DataSource = DTV;
                // The first two columns are shown only while binding so their cells receive data,
                // then hidden again. The delete command reads the ID from the first of them.
                gvEmployeesReg.Columns[0].Visible = true;
                gvEmployeesReg.Columns[1].Visible = true;
                gvEmployeesReg.DataBind();
                gvEmployeesReg.Columns[0].Visible = false;
                gvEmployeesReg.Columns[1].Visible = false;

                // User Access Control Start
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                // A message from the delete right check hides column 6 for this bind only.
                if (AccessMessage != "")
                {
                    gvEmployeesReg.Columns[6].Visible = false;
                }
            }
            // User Access Control End
            catch (Exception ex)
            {
                // Query and binding errors are described in lblMesg rather than ending the
                // request.
                lblMesg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        protected void Page_Command(object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Search")
            {
                GridViewBind();
            }

            if (e.CommandName == "DeleteEmployee")
            {
                // The delete right is checked again on the server, whether or not GridViewBind hid
                // the grid column tied to that right.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblMesg.Text = AccessMessage;
                    return;
                }
                string ID = string.Empty;
                // The command argument is taken as a 1-based row number on the current grid page,
                // so 1 selects Rows[0].
                GridViewRow row = gvEmployeesReg.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                ID = row.Cells[0].Text;
                AccessMessage = FOASCommon.IsEntryDeletable(MODULE_NAME , ID);
                if (AccessMessage == string.Empty)
                {
                    // An empty return from ExecCommand means success. The page then redirects to
                    // itself as a fresh request, so the filters reset and the grid starts empty.
                    string strDeleteCmd = dataService.ExecCommand("Delete from EmployeeRegister where ID=" + ID);
                    if (strDeleteCmd == string.Empty)
                        Response.Redirect("EmployeesSearch.aspx?");
                    else
                        lblMesg.Text = FOASCommon.GetErrorDescription(strDeleteCmd);
                }
                else
                {
                    lblMesg.Text = AccessMessage;
                }
            }
        }

        protected void gvEmployeesReg_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvEmployeesReg.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        protected void gvEmployeesReg_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            // The direction toggles on each click, whichever column is clicked: empty or ASC
            // becomes DESC, and DESC becomes ASC. The stored column and direction are then applied
            // as, for example, Code DESC in GridViewBind.
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                GridViewBind();
            }
            else
            {
                LastSortDirection = " ASC";
                GridViewBind();
            }
        }

        protected void gvEmployeesReg_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(gvEmployeesReg, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
            }
        }

        #region Web Form Designer generated code

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            if (IsPostBack)
            {
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }
        }
        #endregion
    }
}
