/*
 * Searches the call register. The page builds a filter form, plus user-defined fields from
 * UDFLayout in Table1, and GridViewBind turns the filled filters into one SELECT over calls,
 * sub-registers and employees, bound to gvCalls. The user-defined controls are built in Page_Load
 * on the first request and in OnInit on postbacks, so they exist whenever UDFLayout.SearchControl
 * reads their values. Paging and sorting rebind from the current filters using the inherited
 * LastSortColumn and LastSortDirection. Deletion goes through Page_Command and redirects to a
 * fresh page.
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

namespace FOAS.registers
{
    /// <summary>
    /// Portal for the Call Register ( search ).
    /// </summary>
    public partial class CallsSearch : basePage
    {
        #region " Variables "

        /// <summary>
        /// Latest access check result, where an empty string means allowed.
        /// </summary>
        protected string AccessMessage = string.Empty;
        //main table
        private const string MODULE_NAME = "Call Register";

        
        /// <summary>
        /// Loaded from the application setting on every request, before the access checks run.
        /// </summary>
        protected string DEFAULT_REG = "";

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            txtAttendBy.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtCallforName.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            txtCallFrom.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtSubject.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");

            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table3);


            /**** E V E N T   L E V E L   S E C U R I T Y ***/
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            // A refused "E" check hides divMain, and a refused "L" check hides the search buttons.
            // Both return early, so the first-request set-up below is skipped.
            if (AccessMessage != string.Empty)
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }
            else
            {
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                // set button invisible
                if (AccessMessage != "")
                {
                    btnSearch.Visible = false;
                    btnClear.Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                    return;
                }
                /**** E N D   E V E N T   L E V E L   S E C U R I T Y ***/
            }

            // First request only: the grid is bound to null so it renders empty until Search is
            // pressed.
            if (!IsPostBack)
            {
                SetFocus(cboSubReg);
                FOASCommon.SetGridSettings(gvCalls);

                // User-defined controls are added to Table1 here on the first request;
                // InitializeComponent rebuilds them on postbacks.
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);

                FillDropDown();
                gvCalls.DataSource = null;
                gvCalls.DataBind();
            }
        }

        #region "Commands"

        protected void Page_Command(object sender, CommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "Search":
                    GridViewBind();
                    break;
                // CommandArgument is read as a 1-based row number, so an argument of 3 selects
                // Rows[2]. Delete access is checked first because the hidden column 8 is not
                // rechecked anywhere else.
                case "Delete":
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                    if (AccessMessage != "")
                    {
                        lblMesg.Text = AccessMessage;
                        return;
                    }
                    // identify the id of the record sent for deletion
                    GridViewRow gr = gvCalls.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                    // This cell holds the ID only because GridViewBind shows column 0 during the
                    // bind.
                    string hId = gr.Cells[0].Text;
                    // Despite its name, tmpQry receives ExecCommand's error text, which is empty
                    // on success.
                    string tmpQry = dataService.ExecCommand("Delete from CallsRegister where ID=" + hId);
                    if (tmpQry != string.Empty)
                    {
                        lblMesg.Text = FOASCommon.GetErrorDescription(tmpQry);
                    }
                    else
                    {
                        // The redirect reloads the page with an empty grid and cleared filters.
                        Response.Redirect("CallsSearch.aspx?");
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region "Methods"

        private void FillDropDown()
        {
            // Call sub-registers are listed with Name shown and ID as the value. GridViewBind
            // treats "0" and "" as no filter.
            cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_CALLS, true, "");
            cboSubReg.DataTextField = "Name";
            cboSubReg.DataValueField = "ID";
            cboSubReg.DataBind();
        }

        /// <summary>
        /// Doubles each single quote so the text stays inside a quoted literal; for example, a'b
        /// becomes a''b.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Uses int.TryParse: "7" and " 7 " pass, while "" and "7x" fail.
        /// </summary>
        private static bool IsNumericId(string value)
        {
            int parsed;
            return int.TryParse(value, out parsed);
        }
        #endregion "Methods"

        #region " Calls Grid "

        /// <summary>
        /// Builds the call search query from the filled filters and binds it. Search, paging and
        /// sorting all call it.
        /// </summary>
        private void GridViewBind()
        {
            // declare required local variables
            string tmpQry = string.Empty;
            string p_subReg = string.Empty;
            string p_callForName = string.Empty;
            string p_callFrom = string.Empty;
            string p_callSubject = string.Empty;
            string p_attendedBy = string.Empty;
            string cDateTimeTo = string.Empty;
            string cDateTimeFrom = string.Empty;

            // Build Select query string
            tmpQry = " Select CR.ID, SubReg.[Name] as SubRegName, ";
            tmpQry = tmpQry + FOASCommon.GetDateFormat("CR.[DateTime]", "CallDateTime") + ", ";
            // CallFor shows the free-text name when no employee ID is set; otherwise it shows the
            // employee's trimmed first and last name.
            tmpQry = tmpQry + " iif(isnull(CR.CallForID), CR.CallFor, ltrim(trim(E.Name) & ' ' & trim(E.LastName))) as [CallFor], ";
            tmpQry = tmpQry + " CallFrom, CallSubject, AttendedBy, iif(IsItemMailed=True, 'Yes', 'No') as ItemMailed, [DateTime] ";
            tmpQry = tmpQry + " From (CallsRegister CR ";
            // The inner join drops any call whose SRegID has no SubTypes row.
            tmpQry = tmpQry + " Inner Join SubTypes SubReg On CR.SRegID = SubReg.ID) ";
            tmpQry = tmpQry + " Left Join Employees E On CR.CallForID = E.ID Where 1 = 1 ";


            p_subReg = cboSubReg.SelectedValue.Trim();
            if (p_subReg != "0" && p_subReg != "" && IsNumericId(p_subReg))
            {
                tmpQry = tmpQry + " and SRegID=" + p_subReg;
            }

            #region "CallForName"
            p_callForName = SqlText(txtCallforName.Text.Trim());
            if (p_callForName != string.Empty)
            {
                // The call-for text matches either the free-text name or the employee name. For
                // example, ann adds two like '%ann%' tests joined by or, bracketed so they count
                // as one condition.
                tmpQry = tmpQry + " and (CR.CallFor Like '%" + p_callForName + "%' or ltrim(trim(E.Name) & ' ' & trim(E.LastName)) Like '%" + p_callForName + "%') ";
            }
            #endregion

            #region "CallFrom" 
            p_callFrom = SqlText(txtCallFrom.Text.Trim());
            if (p_callFrom != string.Empty)
            {
                tmpQry = tmpQry + " and CallFrom Like '%" + p_callFrom + "%' ";
            }
            #endregion

            #region "Callsubject"
            p_callSubject = SqlText(txtSubject.Text.Trim());
            if (p_callSubject != string.Empty)
            {
                tmpQry = tmpQry + " and CallSubject Like '%" + p_callSubject + "%' ";
            }
            #endregion

            #region "attendedBy" 
            p_attendedBy = SqlText(txtAttendBy.Text.Trim());
            if (p_attendedBy != string.Empty)
            {
                tmpQry = tmpQry + " and AttendedBy Like '%" + p_attendedBy + "%' ";
            }
            #endregion

            #region "CallDateDateFrom"
            // Both date bounds are optional and inclusive. The converted dates are wrapped in # as
            // date literals.
            cDateTimeFrom = DateFunctions.ConvertDtFormat(DPDateTimeFrom.DateValue.Trim());
            cDateTimeTo = DateFunctions.ConvertDtFormat(DPDateTimeTo.DateValue.Trim());
            if (cDateTimeFrom != string.Empty)
            {
                tmpQry = tmpQry + " and DateTime >=#" + cDateTimeFrom + "#";

            }
            #endregion

            #region "CallDateDateTo"
            if (cDateTimeTo != string.Empty)
            {
                tmpQry = tmpQry + " and DateTime <=#" + cDateTimeTo + "#";
            }
            #endregion

            // Conditions from the user-defined fields are appended as returned, before ORDER BY.
            // Their values are available because OnInit rebuilt the controls.
            tmpQry = tmpQry + UDFLayout.SearchControl(MODULE_NAME, Table1);

            //order by
            tmpQry = tmpQry + " Order By DateTime";
            // execute query, fill dataset
            try
            {
                DataTable dt = dataService.GetDataTable(tmpQry);
                DataView dv = (dt.DefaultView);
                if (!(LastSortDirection == string.Empty | LastSortColumn == string.Empty))
                {
                    dv.Sort = (LastSortColumn + LastSortDirection);
                }
                //bind fetched values to GRID
                gvCalls.DataSource = dv;
                // Columns 0 and 1 are shown only during the bind so their cells receive text, then
                // hidden again. Column 0's ID is what the Delete command reads.
                gvCalls.Columns[0].Visible = true;
                gvCalls.Columns[1].Visible = true;
                gvCalls.DataBind();
                gvCalls.Columns[0].Visible = false;
                gvCalls.Columns[1].Visible = false;
                /**** S E T   A C C E S S   L E V E L   C O N T R O L S ***/
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    // Without delete access, column 8 is hidden; the Delete command checks access
                    // again.
                    gvCalls.Columns[8].Visible = false;
                }
                /**** E N D   A C C E S S   L E V E L   C O N T R O L S ***/
            }
            catch (Exception ex)
            {
                lblMesg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        protected void gvCalls_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvCalls.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        /// <summary>
        /// The direction alternates on each click, whichever column is clicked: empty or " ASC"
        /// becomes " DESC", and " DESC" becomes " ASC".
        /// </summary>
        protected void gvCalls_Sorting(object sender, GridViewSortEventArgs e)
        {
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
        protected void gvCalls_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is passed on, with the stored sort state and "DateTime".
                FOASCommon.MakeGridViewHeaderClickable(gvCalls, e.Row, LastSortColumn, LastSortDirection, "DateTime");
            }
        }
        #endregion

        #region Code Generated by the Dynamic Layout Control


        /// <summary>
        /// InitializeComponent runs during Init, before view state and posted values are loaded, so
        /// user-defined controls rebuilt there on postback receive the values the user entered.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            ///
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
                FOAS.CodeLibrary.UDFLayout.BuildControl(MODULE_NAME, null, Table1);
        }

        #endregion

    }
}
