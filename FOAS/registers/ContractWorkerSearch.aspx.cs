/*
 * Search page over contract worker register entries, with deletion from the results. Each request
 * first checks two user rights for the module, and a message from either stops loading: the first
 * hides the whole page body, the second hides the search and clear buttons. On the first allowed
 * request the grid is shown empty, the lists are filled and UDFLayout builds its part of Table1;
 * on postbacks OnInit rebuilds that part instead. Search, paging and sorting all call
 * GridViewBind, which turns the filters into SQL and binds the rows under the stored sort.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FOAS.CodeLibrary;

namespace FOAS.registers
{
    public class ContractWorkersSearch :basePage
    {
        /// <summary>
        /// Holds the last text returned by GetUserAccess or IsEntryDeletable. An empty string means
        /// the check passed; any other text is shown to the user.
        /// </summary>
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";
        private const string MODULE_NAME = "Contractor Register";

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected HtmlGenericControl divMain;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected HtmlTable Table1;
        protected DropDownList cboSubregister;
        protected HtmlGenericControl Span1;
        protected TextBox txtName;
        protected TextBox txtTokenNo;
        protected HtmlGenericControl Span2;
        protected DropDownList cboDepartment;
        protected FOAS._controls.DatePicker DPTimeInFrom;
        protected FOAS._controls.DatePicker DPTimeInTo;
        protected FOAS._controls.DatePicker DPTimeOutFrom;
        protected FOAS._controls.DatePicker DPTimeOutTo;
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
        protected Label lblMsg;
        protected HtmlTable Table3;
        protected Button btnSearch;
        protected Button btnClear;
        protected Image image3;
        protected Image image4;
        protected HtmlTable ContractWorkerSearchTable;
        protected GridView gvContractWorkerReg;
        protected FOAS._controls.Footer FOASFooter;

        protected void Page_Load(object sender, EventArgs e)
        {
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtTokenNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table3);

            //User Access Control Start
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            // A message here ends the request with only the access error showing. divMain is
            // hidden and none of the setup below runs.
            if (AccessMessage != "")
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }

            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
            // With this message the page body stays visible but searching is removed. Returning
            // here also skips the first-request setup, so the lists stay unfilled and the grid
            // unbound.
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
                FOASCommon.SetGridSettings(gvContractWorkerReg);
                SetFocus(cboSubregister);
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                FillDropDowns();
                // Binding to null shows an empty grid until the user runs a search.
                gvContractWorkerReg.DataSource = null;
                gvContractWorkerReg.DataBind();
            }
        }

        protected void Page_Command(object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Search")
            {
                GridViewBind();
            }
            // The delete right is checked again on the server here, whether or not GridViewBind
            // hid the grid column tied to that right.
            if (e.CommandName == "DeleteEntry")
            {
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblMsg.Text = AccessMessage;
                    return;
                }
                string ID = string.Empty;
                // The command argument is read as a 1-based row number within the current grid
                // page, so 1 selects Rows[0]. The ID comes from that row's first cell, which
                // GridViewBind fills while that column is briefly visible.
                GridViewRow row = gvContractWorkerReg.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                ID = row.Cells[0].Text;

                AccessMessage = FOASCommon.IsEntryDeletable(MODULE_NAME, ID);
                if (AccessMessage == string.Empty)
                {
                    // ExecCommand returns an empty string on success and an error text otherwise.
                    // On success the page redirects to itself as a fresh request, so the filters
                    // reset and the grid starts empty again.
                    string strDeleteCmd = dataService.ExecCommand("Delete from ContractWorkerRegister where ID=" + ID);
                    if (strDeleteCmd == string.Empty)
                        Response.Redirect("ContractWorkersSearch.aspx?");
                    else
                        lblMsg.Text = FOASCommon.GetErrorDescription(strDeleteCmd);
                }
                else
                {
                    lblMsg.Text = AccessMessage;
                }
            }
        }

        public void FillDropDowns()
        {
            // The lists carry IDs as values, and GridViewBind treats a value of "0" as no filter.
            cboSubregister.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_CONTRACTWORKERS, true, "");
            cboSubregister.DataTextField = "Name";
            cboSubregister.DataValueField = "ID";
            cboSubregister.DataBind();

            cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDepartment.DataTextField = "Name";
            cboDepartment.DataValueField = "ID";
            cboDepartment.DataBind();
        }
      
        private void GridViewBind()
        {
            string seltokno = string.Empty;
            string selsubreg = string.Empty;
            string selfromdt = string.Empty;
            string seltodt = string.Empty;
            string selfromdt1 = string.Empty;
            string seltodt1 = string.Empty;
            string selname = string.Empty;
            string strSelectCmd = string.Empty;

            // The full name is the trimmed first name, a space and the trimmed last name, with any
            // leading space dropped: an empty first name and Rao give Rao. The name filter below
            // matches against the same expression. The joins are nested in parentheses as Access
            // SQL requires, and where 1=1 lets each filter begin with and.
            strSelectCmd = " SELECT CW.ID, CW.SRegID, CW.TokenNo, C.Name, C.LastName, ltrim(trim(C.Name) & ' ' & trim(C.LastName)) as FullName, ";
            strSelectCmd += " S1.Name AS SubRegister, SU.name as DeptName, CWS.DeptID, CW.DateTimeIn, CW.DateTimeOut, ";
            strSelectCmd = strSelectCmd + FOASCommon.GetDateFormat("DateTimeIn", "DateTime In") + ", " + FOASCommon.GetDateFormat("DateTimeOut", "DateTime Out");
            strSelectCmd += " from (((ContractWorkerRegister CW ";
            strSelectCmd += " Left Join SubTypes S1 on CW.SRegID = S1.ID) ";
            strSelectCmd += " Left Join ContractWorkers CWS on CW.TokenNo=CWS.TokenNo) ";
            strSelectCmd += " Left Join SubTypes SU on SU.ID=CWS.DeptID) ";
            strSelectCmd += " Left Join ContractWorkers C on CW.TokenNo = C.TokenNo ";
            strSelectCmd += " Where 1=1 ";

            seltokno = txtTokenNo.Text.Trim();
            if (seltokno != string.Empty)
            {
                // Single quotes are doubled so the typed text stays inside the quoted Like
                // pattern; the pattern matches the text anywhere in the token number.
                strSelectCmd = strSelectCmd + " and CW.TokenNo Like '%" + seltokno.Replace("'", "''") + "%'";
            }

            selsubreg = cboSubregister.SelectedValue;
            // The list value is parsed as a long before being appended. This parsing and all the
            // query building run outside the try below, so a format error here is not shown in
            // lblMsg.
            if (selsubreg != "0")
            {
                strSelectCmd = strSelectCmd + " and CW.SRegID =" + long.Parse(selsubreg);
            }

            selname = txtName.Text.Trim();

            if (selname != string.Empty)
            {
                strSelectCmd = strSelectCmd + " and (ltrim(trim(C.Name) & ' ' & trim(C.LastName)) Like '%" + selname.Replace("'", "''") + "%') ";
            }

            string seldep = cboDepartment.SelectedValue;
            if (seldep != "0")
            {
                strSelectCmd = strSelectCmd + " and C.DEPTID =" + long.Parse(seldep);
            }

            // ConvertDtFormat's result goes between # marks, Access's date literal delimiters.
            // When it returns an empty string that bound is skipped, so either end of a range can
            // be left open.
            selfromdt = DateFunctions.ConvertDtFormat(DPTimeInFrom.DateValue.Trim());
            seltodt = DateFunctions.ConvertDtFormat(DPTimeInTo.DateValue.Trim());

            if (selfromdt != string.Empty) strSelectCmd = strSelectCmd + " and CW.DateTimeIN >=#" + selfromdt + "#";
            if (seltodt != string.Empty) strSelectCmd = strSelectCmd + " and CW.DateTimeIN <=#" + seltodt + "#";

            selfromdt1 = DateFunctions.ConvertDtFormat(DPTimeOutFrom.DateValue.Trim());
            seltodt1 = DateFunctions.ConvertDtFormat(DPTimeOutTo.DateValue.Trim());

            if (selfromdt1 != string.Empty) strSelectCmd = strSelectCmd + " and CW.DateTimeOut >=#" + selfromdt1 + "#";
            if (seltodt1 != string.Empty) strSelectCmd = strSelectCmd + " and CW.DateTimeOut <=#" + seltodt1 + "#";

            // SearchControl reads Table1 and its text is appended to the WHERE clause just before
            // ORDER BY. UDFLayout's part of Table1 therefore has to exist on every postback, which
            // InitializeComponent provides.
            strSelectCmd = strSelectCmd + UDFLayout.SearchControl(MODULE_NAME, Table1);
            strSelectCmd = strSelectCmd + " Order By CW.DateTimeIN";
            try
            {
                DataTable dtbl;
                dtbl = dataService.GetDataTable(strSelectCmd);
                DataView DTV = dtbl.DefaultView;
                if ((LastSortDirection != string.Empty) && (LastSortColumn != string.Empty))
                {
                    DTV.Sort = LastSortColumn + LastSortDirection;
                }
                gvContractWorkerReg.DataSource = DTV;
                // The first two columns are made visible only while binding, so their cells
                // receive data, and are hidden again afterwards. The delete command later reads
                // the ID from the first of them.
                gvContractWorkerReg.Columns[0].Visible = true;
                gvContractWorkerReg.Columns[1].Visible = true;

                gvContractWorkerReg.DataBind();
                gvContractWorkerReg.Columns[0].Visible = false;
                gvContractWorkerReg.Columns[1].Visible = false;

                //User Access Control Start
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                // A message from the delete right check hides column 6 for this bind. The next
                // bind recomputes this.
                if (AccessMessage != "")
                {
                    gvContractWorkerReg.Columns[6].Visible = false;
                }
            }
            //User Access Control End 
            catch (Exception ex)
            {
                // Errors from running the query or binding are described in lblMsg instead of
                // ending the request.
                lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        protected void gvContractWorkerReg_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvContractWorkerReg.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        protected void gvContractWorkerReg_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The direction flips on every click, whichever column is clicked: empty or ASC
            // becomes DESC, and DESC becomes ASC. Switching columns right after a descending sort
            // therefore sorts the new column ascending.
            LastSortColumn = e.SortExpression;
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

        protected void gvContractWorkerReg_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(gvContractWorkerReg, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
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
        /// On postbacks UDFLayout's part of Table1 is rebuilt during Init, before view state and
        /// posted values are loaded, so what it added keeps the user's input for SearchControl. On
        /// the first request Page_Load builds it instead, after the access checks pass.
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
