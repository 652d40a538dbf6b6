/*
 * Lists active contacts, joined to their company and designation, in a paged and sortable grid
 * that can be filtered by designation, name and company name. On the first request Page_Load fills
 * the designation list, binds the grid and keeps the caller's "callfrom" value in a hidden field.
 * Later Search, paging and sorting postbacks all rebind through BindGrid, which rebuilds the query
 * from the current filter controls each time. The sort state lives in the inherited LastSortColumn
 * and LastSortDirection; BindGrid applies it to the result view and the header row passes it to
 * the grid helper.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS
{
    public class PopupContacts : basePage
    {
        #region Variables/Controls
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnPath;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.DropDownList cboDesig;
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Button btnClear;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.WebControls.GridView grdMain;

        // variables
        #endregion

        #region Page Load
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Client key filters are attached on every request, postbacks included, before the
            // first-request setup.
            txtCompany.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
            
            if (!IsPostBack)
            {
                SetFocus(txtName);

                FOASCommon.SetGridSettings(grdMain);

                // The caller value is stored only when the query string carries it; otherwise the
                // hidden field is left untouched.
                if (Request["callfrom"] != null)
                {
                    hdnPath.Value = Request["callfrom"].ToString();
                }
                // The drop-down is filled before BindGrid because BindGrid reads its selected
                // value as a filter.
                FillDropDown();
                BindGrid();
            }
        }
        #endregion
        #region Page_Command
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Search")
            {
                BindGrid();
            }
        }
        #endregion
        #region FillDropDown
        protected void FillDropDown()
        {
            cboDesig.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_CONTACTS_DESIGNATION, true, "");
            cboDesig.DataTextField = "Name";
            cboDesig.DataValueField = "ID";
            cboDesig.DataBind();
        }
        #endregion
   
        #region grdMain_PageIndexChanging
        protected void grdMain_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            // The grid's data source is not kept across postbacks, so after moving to the new page
            // index the grid is rebound with the current filters.
            grdMain.PageIndex = e.NewPageIndex;
            BindGrid();
        }
        #endregion

        #region Bind Grid
        protected void BindGrid()
        {
            string strSQL = string.Empty;

            // The query uses Access-style SQL: iif, single-argument isnull, & for joining text,
            // and True. FullName is "Anne Smith", or just "Smith" when FirstName is null.
            // sFullName joins the parts with a pipe, giving "Anne|Smith" or " |Smith".
            strSQL = " SELECT ct.ID, STP.ID as Designation,ct.FirstName,ct.lastName,";
            strSQL += " iif(isnull(ct.Firstname),ct.LastName,ct.FirstName & ' ' & ct.LastName) as FullName,";
            strSQL += " iif(isnull(ct.firstname),' ' & '|' & ct.lastname,ct.firstname & '|' & ct.lastname) as sFullName,";		
            strSQL += " ct.PhoneWork, ct.Mail1, ct.CompanyID, C.CompanyName,C.AddressLine1 AS Address,";
            strSQL += " C.AddressLine2 AS Address1, C.City, C.PIN, ct.IsActive FROM  (Contacts AS ct ";
            strSQL += " LEFT OUTER JOIN Company AS C ON ct.CompanyID = C.ID)";
            strSQL += " LEFT OUTER JOIN SubTypes AS STP ON STP.ID = ct.Designation";
            strSQL += " WHERE ct.IsActive = True ";

            // A designation value of "0" adds no filter. Any other value is appended unquoted as a
            // numeric ID.
            if(cboDesig.SelectedValue != "0" )
            {
                strSQL = strSQL + " and designation=" + cboDesig.SelectedValue ;
            }
            if(txtName.Text.Trim() !="")
            {
                // The name text matches first or last name anywhere in the text. Single quotes are
                // doubled, so O'Neil becomes O''Neil inside the pattern.
                strSQL = strSQL + " and (ct.FirstName like '%" + txtName.Text.Trim().Replace("'", "''") + "%' or ct.LastName like '%" + txtName.Text.Trim().Replace("'", "''") + "%')";
            }
            if(txtCompany.Text.Trim() != "")
            {
                strSQL = strSQL + " and CompanyName like '%" + txtCompany.Text.Trim().Replace("'", "''") + "%'";
            }
            
            // Rows come back ordered by last name unless a saved sort is applied to the view
            // below.
            strSQL = strSQL + " order by LastName";

            
            DataTable tb = dataService.GetDataTable(strSQL);
            DataView dtView = tb.DefaultView;

            if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
            {                                
                // LastSortDirection carries its own leading space, so "CompanyName" + " DESC"
                // gives the sort string "CompanyName DESC".
                dtView.Sort = LastSortColumn + LastSortDirection;
            }

            grdMain.DataSource = dtView;              
            grdMain.DataBind();
        }
        #endregion

        #region gvSyscardView_Sort
        protected void grdMain_Sorting(Object sender, GridViewSortEventArgs e)
        {
            // The direction toggles whichever column is clicked. From empty, the first click sorts
            // descending and the next ascending. Clicking a different column right after a
            // descending sort therefore sorts it ascending.
            LastSortColumn = e.SortExpression;
      
            if (LastSortDirection != " DESC")
            {
                LastSortDirection = " DESC";
                BindGrid();
            }
            else
            {
                LastSortDirection = " ASC";
                BindGrid();
            }
        }
        #endregion

        protected void grdMain_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is changed; the helper gets the current sort column and
                // direction plus the "Company Name" label.
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Company Name");
            }
        }
        
   }
}
