/*
 * Popup page that lists active employees in a grid, which the user can narrow by code, department
 * and name. On the first request Page_Load sets up the grid, fills the department list and binds
 * once. The Search button, paging and header sorting each rebuild the query from the current
 * filter controls and rebind through GridViewBind. Sort state is kept in the inherited
 * LastSortColumn and LastSortDirection members: grdMain_Sorting flips them and GridViewBind
 * applies them to the result view. When the IsAuthorizer query value is "True", only employees
 * flagged as authorizers are listed.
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

namespace FOAS
{
    public class PopupEmployees : basePage
    {
        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected TextBox txtEmpCode;
        protected TextBox txtEmpName;
        protected DropDownList cboDepartment;
        protected Button btnImgSearch;
        protected Button btnImgClear;
        protected Button btnimgCancel;
        protected Label lblMsg;
        protected GridView grdMain;
        protected Image image3;
        protected Image image4;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // These client-side keypress filters are attached on every request, postbacks
            // included.
            txtEmpName.Attributes.Add("onkeypress", "return isAlpha(event);");
            txtEmpCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");

            // Setup and the first bind run only on the first request. Calling FillDropDown again
            // on a postback would rebind the department list and lose the user's selection.
            if (!this.IsPostBack)
            {
                SetFocus(txtEmpCode);
                FOASCommon.SetGridSettings(grdMain);
                FillDropDown();
                GridViewBind();
            }
        }

        public void FillDropDown()
        {
            // The ID values in this list drive the department filter in GridViewBind, where "0"
            // means no filter.
            cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDepartment.DataTextField = "Name";
            cboDepartment.DataValueField = "ID";
            cboDepartment.DataBind();
        }


        protected void btnImgSearch_Click(object sender, System.EventArgs e)
        {
            GridViewBind();
        }

        private void GridViewBind()
        {
            try
            {
                // The comparison is exact and case-sensitive, so a missing value or any other text
                // takes the else branch and lists all active employees. The two branches build the
                // same query except for the extra E.IsAuthorizer = True condition.
                if (Request["IsAuthorizer"] == "True")
                {
                    String sSQLString = String.Empty;

                    // Lookup names are returned under ID-style aliases, so DeptID, SectID, BGrpID
                    // and ReportsToID hold names, not keys. FullName joins first and last name
                    // with a space; sFullName joins them with a pipe. The bracketed joins, &
                    // concatenation and True literals follow Access SQL syntax.
                    sSQLString = " Select E.ID, E.Code, E.Name, E.LastName, ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as FullName, ";
                    sSQLString += " ltrim(trim(E.Name) & '|' & trim(E.LastName)) as sFullName, S.Name as DeptID, ";
                    sSQLString += " SU.Name as SectID, SUB.Name as BGrpID, SUBT.Name as CategoryName, Emp.Name as ReportsToID, ";
                    sSQLString += " E.MailID1 as MailID, E.MailID2 as MailID1, E.IsActive ";
                    sSQLString += " from ((((Employees E ";
                    sSQLString += " Left Join SubTypes S on S.ID = E.DeptID) ";
                    sSQLString += " Left Join SubTypes SU on SU.ID = E.SectID) ";
                    sSQLString += " Left Join SubTypes SUB on  SUB.ID = E.BgrpID) ";
                    sSQLString += " Left Join SubTypes SUBT on SUBT.ID = E.Category) ";
                    sSQLString += " Left Join Employees EMP on  EMP.ID = E.ReportsToID ";
                    sSQLString += " where E.IsActive = True and E.IsAuthorizer = True ";
                    String sEmpCode = txtEmpCode.Text.Trim();
                    if (sEmpCode != string.Empty)
                    {
                        // Single quotes are doubled so the text stays inside the SQL literal; for
                        // example, ab'c becomes ab''c. The % signs on both sides make this a
                        // contains match.
                        sSQLString = sSQLString + " and E.Code Like '%" + sEmpCode.Replace("'", "''") + "%'";
                    }
                    String sDepartment = cboDepartment.SelectedValue;
                    if (sDepartment != "0")
                    {
                        // Any value other than "0" must parse as a long. If it doesn't, long.Parse
                        // throws and the catch below shows the error in place of a fresh grid.
                        sSQLString = sSQLString + " and E.DeptID = " + long.Parse(sDepartment);
                    }
                    String sEmpName = txtEmpName.Text.Trim();
                    //Some of the Employees may not have any Lastname.  So tried with total STRING TO.

                    if (sEmpName != string.Empty)
                    {
                        // Matching against the joined first and last name lets a search span both
                        // parts of a name. It also still works for employees with an empty last
                        // name.
                        sSQLString = sSQLString + " and (ltrim(trim(E.Name) & ' ' & trim(E.LastName)) Like '%" + sEmpName.Replace("'", "''") + "%') ";
                    }

                    //to display in the order
                    sSQLString += " Order By ltrim(trim(E.Name) & ' ' & trim(E.LastName))";

                    System.Data.DataTable MyDataTable = dataService.GetDataTable(sSQLString);
                    System.Data.DataView MyDataView = MyDataTable.DefaultView;
                    // A sort chosen from the grid header overrides the SQL Order By.
                    // LastSortDirection includes its leading space, so the sort string reads like
                    // "Code DESC".
                    if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                    {
                        MyDataView.Sort = LastSortColumn + LastSortDirection;
                    }
                    grdMain.DataSource = MyDataView;
                    grdMain.DataBind();
                }
                else
                {
                    String sSQLString = String.Empty;

                    sSQLString = " Select E.ID, E.Code, E.Name, E.LastName, ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as FullName, ";
                    sSQLString += " ltrim(trim(E.Name) & '|' & trim(E.LastName)) as sFullName, S.Name as DeptID, ";
                    sSQLString += " SU.Name as SectID, SUB.Name as BGrpID, SUBT.Name as CategoryName, Emp.Name as ReportsToID, ";
                    sSQLString += " E.MailID1 as MailID, E.MailID2 as MailID1, E.IsActive ";
                    sSQLString += " from ((((Employees E ";
                    sSQLString += " Left Join SubTypes S on S.ID = E.DeptID) ";
                    sSQLString += " Left Join SubTypes SU on SU.ID = E.SectID) ";
                    sSQLString += " Left Join SubTypes SUB on  SUB.ID = E.BgrpID) ";
                    sSQLString += " Left Join SubTypes SUBT on SUBT.ID = E.Category) ";
                    sSQLString += " Left Join Employees EMP on  EMP.ID = E.ReportsToID ";
                    sSQLString += " where E.IsActive = True ";

                    String sEmpCode = txtEmpCode.Text.Trim();
                    if (sEmpCode != string.Empty)
                    {
                        sSQLString = sSQLString + " and E.Code Like '%" + sEmpCode.Replace("'", "''") + "%'";
                    }

                    String sDepartment = cboDepartment.SelectedValue;
                    if (sDepartment != "0")
                    {
                        sSQLString = sSQLString + " and E.DeptID = " + long.Parse(sDepartment);
                    }

                    String sEmpName = txtEmpName.Text.Trim();
                    //Some of the Employees may not have any Lastname.  So tried with total STRING TO.

                    if (sEmpName != string.Empty)
                    {
                        sSQLString = sSQLString + " and (ltrim(trim(E.Name) & ' ' & trim(E.LastName)) Like '%" + sEmpName.Replace("'", "''") + "%') ";
                    }

                    //to display in the order
                    sSQLString += " Order By ltrim(trim(E.Name) & ' ' & trim(E.LastName))";

                    System.Data.DataTable MyDataTable = dataService.GetDataTable(sSQLString);
                    System.Data.DataView MyDataView = MyDataTable.DefaultView;
                    if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                    {
                        MyDataView.Sort = LastSortColumn + LastSortDirection;
                    }
                    grdMain.DataSource = MyDataView;
                    grdMain.DataBind();
                }
            }
            catch (Exception ex)
            {
                // On any failure the grid keeps what it last showed, and only the message label
                // changes.
                lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid is rebound after the page index changes, because the data source set in
            // GridViewBind is not kept between requests.
            grdMain.PageIndex = e.NewPageIndex;
            this.GridViewBind();
        }



        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The direction toggles on every header click, whichever column is clicked. Any value
            // other than " DESC", including empty, switches to " DESC". For example, clicking Name
            // gives Name DESC, and clicking Code next gives Code ASC.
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

        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is handed on, together with the current sort column, the
                // direction and "Name".
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Name");
            }
        }
    }
}
