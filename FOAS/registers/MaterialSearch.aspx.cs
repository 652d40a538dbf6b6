/*
 * Search page for material register entries; rows flagged as return entries are never listed.
 * Page_Load runs two access checks on every request. On the first request it then fills the filter
 * lists, builds the user-defined field controls in Table1 and shows an empty grid. Results appear
 * only after a Search command: GridViewBind turns each filled filter into a SQL condition, appends
 * UDFLayout's conditions and binds the grid, and paging and header sorting rebind with the same
 * filters. A DeleteMaterial command removes an entry and its detail rows, unless a return entry
 * shares its GP number.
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
    public class MaterialSearch : basePage
    {
        private const String MODULE_NAME = "Material register";
        protected string AccessMessage = String.Empty;
        protected string DEFAULT_REG = "";

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected HtmlGenericControl divMain;
        protected FOAS._controls.Shortcut Shortcut_Menu;
        protected HtmlTable Table1;
        protected DropDownList cboSubReg;
        protected DropDownList cboType;
        protected TextBox txtGpNo;
        protected DropDownList cboDept;
        protected HtmlTableCell note;
        protected TextBox txtDcNo;
        protected TextBox txtAuthBy;
        protected TextBox txtTakenBy;
        protected FOAS._controls.DatePicker dpGpDTFrom;
        protected FOAS._controls.DatePicker dpGpDTTo;
        protected HtmlTableCell dateFrom;
        protected FOAS._controls.DatePicker dpDCDTFrom;
        protected HtmlTableCell dateTo;
        protected FOAS._controls.DatePicker dpDCDTTo;
        protected FOAS._controls.DatePicker dpDueDTFrom;
        protected FOAS._controls.DatePicker dpDueDTTo;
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
        protected HtmlInputButton btnClear;
        protected Image image3;
        protected Image image4;
        protected HtmlTable MaterialsSearchTable;
        protected GridView gvMaterialSearch;
        protected FOAS._controls.Footer FOASFooter;

        protected override void OnInit(EventArgs e)
        {
            // The user-defined field controls must exist before view state and posted values are
            // loaded. On postbacks they are rebuilt here during Init; on the first request
            // Page_Load builds them instead.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            if (IsPostBack)
            {
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            txtAuthBy.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtTakenBy.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtGpNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtDcNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");

            //call event-on-change
            cboSubReg.Attributes.Add("onchange", "return noteVal();");
            // This value is read on every request, postbacks included.
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table3);

            // These checks run on every request, before any setup. A non-empty "E" message hides
            // the whole main section and ends the load, so nothing below it runs.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != string.Empty)
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }

            //check for only view
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
            // A non-empty "L" message keeps the section visible but hides the search and clear
            // buttons. It also skips first-load setup, so the dropdowns are never filled.
            if (AccessMessage != "")
            {
                btnClear.Visible = false;
                btnSearch.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            if (!this.IsPostBack)
            {
                SetFocus(cboSubReg);
                FOASCommon.SetGridSettings(gvMaterialSearch);
                // The user-defined controls are built here on the first request, because
                // InitializeComponent builds them only on postbacks.
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                FillDropDown();

                // Binding a null source renders an empty grid until a search is run.
                gvMaterialSearch.DataSource = null;
                gvMaterialSearch.DataBind();
            }
        }

        private void FillDropDown()
        {
            cboType.Items.Clear();
            // The first item has an empty value, which GridViewBind treats as no type filter. "1"
            // and "0" select returnable and non-returnable entries.
            cboType.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), ""));
            cboType.Items.Add(new ListItem("Returnable", "1"));
            cboType.Items.Add(new ListItem("Non-Returnable", "0"));
            cboType.SelectedIndex = 0;

            cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_MATERIALS, true, "");
            cboSubReg.DataTextField = "Name";
            cboSubReg.DataValueField = "ID";
            cboSubReg.DataBind();

            cboDept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDept.DataTextField = "Name";
            cboDept.DataValueField = "ID";
            cboDept.DataBind();
        }

        private void GridViewBind()
        {
            String sSQLString = String.Empty;
            String sSubReg = String.Empty;
            String sDept = String.Empty;
            String sType = String.Empty;
            String sGpNo = String.Empty;
            String sDcNo = String.Empty;
            String sAuthBy = String.Empty;
            String sTakenBy = String.Empty;

            String sGpDtFrom = String.Empty;
            String sGpDtTo = String.Empty;
            String sDcDtFrom = String.Empty;
            String sDcDtTo = String.Empty;
            String sDueDtFrom = String.Empty;
            String sDueDtTo = String.Empty;

            sSQLString = " Select MR.ID, MR.SregID, MR.GpNo, MR.DCNo, MR.IsReturnable, ";
            sSQLString += " MR.IsReturnEntry, MR.TakenByCode, MR.AuthorizedByCode, MR.DeptID, ";
            // GetDateFormat supplies the select expression for each date column under the given
            // alias. The raw GPDt and DueDt values are also selected further down.
            sSQLString += FOASCommon.GetDateFormat("MR.GPDt", "GP Dt") + ", ";
            sSQLString += FOASCommon.GetDateFormat("MR.DueDt", "Due Dt") + ", ";
            sSQLString += FOASCommon.GetDateFormat("MR.DCDt", "DCDt") + ", ";
            sSQLString += " MR.Remarks1, S1.Name as SubRegister, S2.Name as DeptName, ";
            sSQLString += " ltrim(trim(E1.Name) & ' ' & trim(E1.LastName)) as AuthorizedBy, ";
            sSQLString += " ltrim(trim(E2.Name) & ' ' & trim(E2.LastName)) as TakenBy, ";
            sSQLString += " MR.GPDt, MR.DueDt ";
            sSQLString += " From (((Materialregister MR ";
            sSQLString += " LEFT JOIN Employees E1 ON MR.AuthorizedByCode = E1.Code) ";
            sSQLString += " LEFT JOIN Employees E2 ON MR.TakenByCode = E2.Code) ";
            sSQLString += " LEFT JOIN SubTypes S1 ON MR.SregID = S1.ID) ";
            sSQLString += " LEFT JOIN SubTypes S2 ON MR.DeptID = S2.ID ";
            // Rows flagged as return entries are never listed.
            sSQLString += " Where IsReturnEntry = False ";

            sSubReg = cboSubReg.SelectedValue.Trim();
            // For the sub register and department lists, "0" means no filter, and any other value
            // must parse as a long. These parses run before the try block, so a failure propagates
            // out of GridViewBind instead of appearing in lblMesg.
            if (sSubReg != "0")
            {
                sSQLString = sSQLString + " and MR.SregID = " + long.Parse(sSubReg);
            }

            sType = cboType.SelectedValue.Trim();
            if (sType != "")
            {
                // sType is either "1" or "0" from the type list and is matched with Like against
                // IsReturnable.
                sSQLString = sSQLString + " and MR.IsReturnable Like '%" + sType.Replace("'", "''") + "%'";
            }

            sDept = cboDept.SelectedValue.Trim();
            if (sDept != "0")
            {
                sSQLString = sSQLString + " and MR.DeptID = " + long.Parse(sDept);
            }

            sGpNo = txtGpNo.Text.Trim();
            if (sGpNo != String.Empty)
            {
                // Single quotes are doubled to keep the text inside the SQL literal, and % on both
                // sides makes each text filter a contains match.
                sSQLString = sSQLString + " and MR.GpNo Like '%" + sGpNo.Replace("'", "''") + "%'";
            }

            sDcNo = txtDcNo.Text.Trim();
            if (sDcNo != String.Empty)
            {
                sSQLString = sSQLString + " and MR.DCNo Like '%" + sDcNo.Replace("'", "''") + "%'";
            }

            sTakenBy = txtTakenBy.Text.Trim();
            if (sTakenBy != String.Empty)
            {
                // Person filters match the joined first and last name of the employee whose code
                // is stored on the entry, so a search can span both parts of a name.
                sSQLString = sSQLString + " and (ltrim(trim(E2.Name) & ' ' & trim(E2.LastName)) Like '%" + sTakenBy.Replace("'", "''") + "%') ";
            }

            sAuthBy = txtAuthBy.Text.Trim();
            if (sAuthBy != String.Empty)
            {
                sSQLString = sSQLString + " and (ltrim(trim(E1.Name) & ' ' & trim(E1.LastName)) Like '%" + sAuthBy.Replace("'", "''") + "%') ";
            }

            // An empty converted value leaves that bound out, so a range can be open at either
            // end. Filled bounds are inclusive and are wrapped in # as Access date literals.
            sGpDtFrom = DateFunctions.ConvertDtFormat(dpGpDTFrom.DateValue.Trim());
            sGpDtTo = DateFunctions.ConvertDtFormat(dpGpDTTo.DateValue.Trim());
            if (sGpDtFrom != String.Empty)
            {
                sSQLString = sSQLString + " and GPDt >=#" + sGpDtFrom + "#";
            }
            if (sGpDtTo != String.Empty)
            {
                sSQLString = sSQLString + " and GPDt <=#" + sGpDtTo + "#";
            }

            sDcDtFrom = DateFunctions.ConvertDtFormat(dpDCDTFrom.DateValue.Trim());
            sDcDtTo = DateFunctions.ConvertDtFormat(dpDCDTTo.DateValue.Trim());
            if (sDcDtFrom != String.Empty)
            {
                sSQLString = sSQLString + " and DCDt >=#" + sDcDtFrom + "#";
            }
            if (sDcDtTo != String.Empty)
            {
                sSQLString = sSQLString + " and DCDt <=#" + sDcDtTo + "#";
            }

            sDueDtFrom = DateFunctions.ConvertDtFormat(dpDueDTFrom.DateValue.Trim());
            sDueDtTo = DateFunctions.ConvertDtFormat(dpDueDTTo.DateValue.Trim());

            if (sDueDtFrom != String.Empty)
            {
                sSQLString = sSQLString + " and DueDt >=#" + sDueDtFrom + "#";
            }
            if (sDueDtTo != String.Empty)
            {
                sSQLString = sSQLString + " and DueDt <=#" + sDueDtTo + "#";
            }
            // Whatever condition text UDFLayout returns for the controls in Table1 is appended
            // after the fixed filters and before Order By.
            sSQLString += UDFLayout.SearchControl(MODULE_NAME, Table1);

            //order by
            sSQLString += " Order By GpDt";

            try
            {
                DataTable MyDataTable = dataService.GetDataTable(sSQLString);
                DataView MyDataView = MyDataTable.DefaultView;
                // A sort chosen from the grid header overrides Order By GpDt. With no header sort,
                // rows stay in GP date order.
                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    MyDataView.Sort = LastSortColumn + LastSortDirection;
                }
                gvMaterialSearch.DataSource = MyDataView;

                // Columns 0 and 1 are made visible only while binding, so their cells receive
                // text, and are hidden again before rendering. Page_Command reads the GP number
                // from Cells[0] of a bound row.
                gvMaterialSearch.Columns[0].Visible = true;
                gvMaterialSearch.Columns[1].Visible = true;

                gvMaterialSearch.DataBind();

                gvMaterialSearch.Columns[0].Visible = false;
                gvMaterialSearch.Columns[1].Visible = false;

                // Without "D" access, column 8 is hidden after each bind. Page_Command repeats the
                // check, so a delete is refused even if the command is raised.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    gvMaterialSearch.Columns[8].Visible = false;
                }
            }
            catch (Exception ex)
            {
                lblMesg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        protected void Page_Command(object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Search")
            {
                GridViewBind();
            }
            if (e.CommandName == "DeleteMaterial")
            {
                // Access is checked again here, whatever the grid showed.
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblMesg.Text = AccessMessage;
                    return;
                }
                // CommandArgument carries a one-based row number within the current page; for
                // example, "3" selects Rows[2]. A non-numeric or out-of-range value throws.
                GridViewRow g = gvMaterialSearch.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                String sGP = g.Cells[0].Text.Replace("'", "''");

                //check return entry
                String sReturnEntry = dataService.GetScalar("Select GPNo from MaterialRegister where GPNo='" + sGP + "' and IsReturnEntry=True");
                // A non-empty result means an entry with this GP number is flagged as a return
                // entry, and that blocks the delete.
                if (sReturnEntry != String.Empty)
                {
                    lblMesg.Text = "Return entry exists! Cannot be deleted!";
                    return;
                }

                //deletion
                String ID = dataService.GetScalar("select id from MaterialRegister where GPNo='" + sGP + "'");
                String sSQLString = String.Empty;
                String sErrorDescription = String.Empty;
                // The entry's ID is looked up by GP number and inserted unquoted into both
                // statements. Detail rows are deleted before their parent entry. Both statements
                // go to ExecCommand in one string, each ending with the "!|~|" marker.
                sSQLString = sSQLString + " Delete from MaterialRegisterDetail where EID=" + ID + "!|~|";
                sSQLString = sSQLString + " Delete from MaterialRegister where ID=" + ID + "!|~|";

                sErrorDescription = dataService.ExecCommand(sSQLString);
                // An empty string from ExecCommand means success.
                if (sErrorDescription == String.Empty)
                {
                    // Redirecting reloads the page as a fresh first request, so the filters reset
                    // and the grid is empty again.
                    Response.Redirect("MaterialSearch.aspx?");
                    return;

                }
                else
                {
                    lblMesg.Text = FOASCommon.GetErrorDescription(sErrorDescription);
                }
            }
        }


        protected void gvMaterialSearch_PageIndexChanging1(object sender, GridViewPageEventArgs e)
        {
            // Rebinding re-runs the search with the filter values the controls still hold from the
            // postback.
            gvMaterialSearch.PageIndex = e.NewPageIndex;
            this.GridViewBind();
        }

        protected void gvMaterialSearch_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The direction toggles on every header click, whichever column is chosen. Any value
            // other than " DESC", including empty, switches to " DESC".
            LastSortColumn = e.SortExpression;

            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                this.GridViewBind();
            }
            else
            {
                LastSortDirection = " ASC";
                this.GridViewBind();
            }
        }

        protected void gvMaterialSearch_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is handed on, with the current sort state and "GP Date".
                FOASCommon.MakeGridViewHeaderClickable(gvMaterialSearch, e.Row, LastSortColumn, LastSortDirection, "GP Date");
            }
        }
    }
}
