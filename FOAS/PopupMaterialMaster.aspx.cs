/*
 * Lists active materials in a paged, sortable grid, filtered by code and description text and by
 * the type, category and group drop-downs. On first load it sets focus and grid page size, fills
 * the drop-downs, then binds the grid. After that, a Search command, a page change or a header
 * click each rebuild the whole query through BindGrid. The sort column and direction are held in
 * LastSortColumn and LastSortDirection, which BindGrid applies to the result view after the query
 * runs.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

using FOAS.CodeLibrary;

namespace FOAS
{
  public partial class PopupMaterialMaster : basePage
  {
    #region Private Constants

    private const string ST_CODE_MATERIALTYPE = "MtrlType";

    private const string ST_CODE_MATERIALCATEGORY = "MtrlCatg";

    private const string ST_CODE_MATERIALGROUP = "MtrlGroup";

    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
      txtCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
      txtDescri.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");

      // Setup runs only on first load, because calling DataBind on the drop-downs again would
      // reset the selections that BindGrid reads as filters.
      if (!IsPostBack)
      {
        //set focus on control
        SetFocus(txtCode);

        //Set GridSettings i.e.Page Size
        FOASCommon.SetGridSettings(grdMain);

        //populate data into controls
        FillDropDown();

        //** Grid filling
        BindGrid();
      }
    }

    /// <summary>
    /// BindGrid skips a filter when its list's SelectedIndex is 0, so the first item of each list
    /// stands for no filter.
    /// </summary>
    protected void FillDropDown()
    {
      cboType.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_TYPE, true, "");
      cboType.DataTextField = "Name";
      cboType.DataValueField = "ID";
      cboType.DataBind();

      cboCategory.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_CATEGORY, true, "");
      cboCategory.DataTextField = "Name";
      cboCategory.DataValueField = "ID";
      cboCategory.DataBind();

      cboGroup.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_MATERIAL_GROUP, true, "");
      cboGroup.DataTextField = "Name";
      cboGroup.DataValueField = "ID";
      cboGroup.DataBind();
    }

    protected void Page_Command(object sender, CommandEventArgs e)
    {
      if (e.CommandName == "Search")
      {
        BindGrid();
      }
    }

    protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
      grdMain.PageIndex = e.NewPageIndex;
      BindGrid();
    }

    protected void BindGrid()
    {
      string sql = string.Empty;

      sql = " Select M.ID, M.Code, M.Description, M.Rate, M.[Type], M.Category, M.[Group], ";
      sql += " M.Make, M.AssetID, M.AssetOwner, M.AssetGroup, M.AssetType, ";
      sql += " iif(M.IsActive = True, 'Active', 'InActive') as IsActive, ";
      sql += " M.CreatedBy, M.CreatedOn, M.LastModifiedBy, M.LastModifiedOn, ";
      sql += " ltrim(trim(E.name) & ' ' & trim(E.lastname)) as AssetName, ";
      sql += " S.Name as TypeName ";
      // Access-style SQL needs the first join wrapped in parentheses before a second join can
      // follow.
      sql += " from (Materials M ";
      sql += " left join Employees E on M.AssetOwner=E.ID)";
      sql += " left join SubTypes S on M.Type=S.ID ";
      sql += " Where M.IsActive = True ";

      // Single quotes are doubled so the text stays inside the literal, for example O'Ring becomes
      // '%O''Ring%'.
      if (txtCode.Text.Trim() != "")
      {
        sql = sql + " and M.code like '%" + txtCode.Text.Trim().Replace("'", "''") + "%'";
      }

      if (txtDescri.Text.Trim() != "")
      {
        sql = sql + " and M.Description like '%" + txtDescri.Text.Trim().Replace("'", "''") + "%'";
      }

      if (cboCategory.SelectedIndex != 0)
      {
        // long.Parse turns the selected value into a number, so "12" appends " and M.Category=12";
        // a non-numeric value throws FormatException.
        sql = sql + " and M.Category=" + long.Parse(cboCategory.SelectedValue.Trim());
      }

      if (cboType.SelectedIndex != 0)
      {
        sql = sql + " and M.[Type]=" + long.Parse(cboType.SelectedValue.Trim());
      }

      if (cboGroup.SelectedIndex != 0)
      {
        sql = sql + " and M.[Group]=" + long.Parse(cboGroup.SelectedValue.Trim());
      }
      sql += " Order By M.Code";

      // The SQL orders by Code, but a remembered sort replaces that order on the view; " DESC"
      // carries its own leading space, so column Code gives "Code DESC".
      DataTable dt = dataService.GetDataTable(sql);
      DataView dv = dt.DefaultView;

      //to incorporate the sorting
      if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
        dv.Sort = LastSortColumn + LastSortDirection;

      grdMain.DataSource = dv;
      grdMain.DataBind();

    }

    /// <summary>
    /// Any direction other than " DESC", including the empty one before the first click, becomes "
    /// DESC". The direction is not reset when the column changes, so clicking a new column after a
    /// descending sort sorts it ascending.
    /// </summary>
    protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
    {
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

    protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
    {
      /// function is set on RowBinding because sorting requires the rows to be filled.
      if (e.Row.RowType == DataControlRowType.Header)
      {
        // The header is rebuilt on every bind, so it is made clickable again each time using the
        // current sort state.
        FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Company Name");
      }
    }
  }
}
