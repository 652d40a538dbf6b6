/*
 * Searches non-employee register entries by sub-register, token number, name, department, time-in
 * and time-out ranges, and user-defined fields, and lets permitted users delete an entry.
 * Page_Load runs two access checks before any setup; a failure stops loading and hides either the
 * main area or the search buttons. The user-defined field controls are built into Table1 on first
 * load by Page_Load and on postbacks by InitializeComponent during OnInit, so they exist when
 * GridViewBind asks UDFLayout for their search conditions. GridViewBind builds the SQL from the
 * filters, binds the grid, and briefly shows hidden columns so the delete handler can read the
 * entry ID from the row's first cell.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

using FOAS.CodeLibrary;

namespace FOAS.registers
{
  public partial class NonEmployeesSearch : basePage
  {
    #region Private Declarations
    private const string MODULE_NAME = "NonEmployee Register";
    protected string AccessMessage = string.Empty;
    protected string DEFAULT_REG = "";
    #endregion

    #region Overrides
    protected void Page_Load(object sender, EventArgs e)
    {
      txtName.Attributes.Add("onkeypress", "return isAlpha(event);");
      txtTokenNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");

      DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

      //help ToolTip
      FOASCommon.ToolTip(NonEmployeesSearch.MODULE_NAME, this.Table1);
      FOASCommon.ToolTip(NonEmployeesSearch.MODULE_NAME, this.Table3);

      //To Check the Entry Date User Wise 15/01/2008
      AccessMessage = FOASCommon.GetUserAccess(NonEmployeesSearch.MODULE_NAME, "E");
      // When the check with code "E" fails, the whole main area is hidden and the return skips the
      // later check and all first-load setup.
      if (AccessMessage != string.Empty)
      {
        FOASAccessError.ErrorMessage = AccessMessage;
        this.divMain.Visible = false;
        return;
      }

      //To Check the View(Query) Module will open/not(User Wise) 15/01/2008
      AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
      // When the "L" check fails, the main area stays visible but searching and clearing are
      // removed, and first-load setup is still skipped.
      if (AccessMessage != "")
      {
        this.btnSearch.Visible = false;
        this.btnClear.Visible = false;
        FOASAccessError.ErrorMessage = AccessMessage;
        return;
      }

      if (IsPostBack == false)
      {
        //set focus on control
        SetFocus(cboSubregister);

        //Set GridSettings i.e.Page Size
        FOASCommon.SetGridSettings(gvNonEmployeesReg);

        //to generate UDF controls
        UDFLayout.BuildControl(NonEmployeesSearch.MODULE_NAME, null, this.Table1);

        //populate data into controls
        FillDropDowns();
        // Binding a null source leaves the grid with no rows until the first search.
        try
        {
          gvNonEmployeesReg.DataSource = null;
          gvNonEmployeesReg.DataBind();
        }
        catch (Exception ex)
        {
          lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
        }
      }

    }
    #endregion

    #region Event Handlers

    protected void Page_Command(object sender, CommandEventArgs e)
    {
      if (e.CommandName == "Search")
      {
        GridViewBind();
      }

      // Deleting needs the "D" check to pass first; otherwise only the message is shown and
      // nothing else runs.
      if (e.CommandName == "DeleteEntry")
      {
        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
        if (AccessMessage != string.Empty)
        {
          lblMsg.Text = AccessMessage;
          return;
        }
        // CommandArgument is taken as a 1-based row number on the current page, so "3" selects
        // Rows[2]; the ID is read from that row's first cell.
        GridViewRow meRow = gvNonEmployeesReg.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
        string id = meRow.Cells[0].Text;

        //To check If the Entry can be Enter Delete i.e. User Wise Date Lock
        AccessMessage = FOASCommon.IsEntryDeletable(MODULE_NAME, id);

        if (AccessMessage == string.Empty)
        {
          // After a successful delete, the redirect reloads the page fresh, which clears the
          // filters and the grid. On failure the error text is shown and the page stays as it was.
          string err = dataService.ExecCommand("Delete from NonEmployeeRegister where ID=" + long.Parse(id.Trim()));

          if (err == string.Empty)
          {
            Response.Redirect("NonEmployeesSearch.aspx?");
          }
          else
            lblMsg.Text = FOASCommon.GetErrorDescription(err);
        }
        else
          lblMsg.Text = AccessMessage;
      }
    }
    #endregion

    #region Helper Functions

    /// <summary>
    /// Populate data into drop down lists when page is loaded
    /// </summary>
    private void FillDropDowns()
    {
      // GridViewBind treats the value "0" in either list as All, so the first item of each list
      // must carry that value for the no-filter case.
      cboSubregister.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_NONEMPLOYEES, true, "");
      cboSubregister.DataTextField = "Name";
      cboSubregister.DataValueField = "ID";
      cboSubregister.DataBind();

      cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
      cboDepartment.DataTextField = "Name";
      cboDepartment.DataValueField = "ID";
      cboDepartment.DataBind();
    }

    /// <summary>
    /// Populate the Gridview with required data
    /// </summary>
    private void GridViewBind()
    {
      string Subregister = string.Empty;
      string vehicleno = string.Empty;
      string fromdate = string.Empty;
      string todate = string.Empty;
      string fromdateout = string.Empty;
      string todateout = string.Empty;
      string department = string.Empty;
      string name = string.Empty;

      string sql = string.Empty;

      //case 1871
      sql = " SELECT NE.ID, NE.SRegID, NE.TokenNo,N.Name,N.LastName, ltrim(trim(N.Name) & ' ' & trim(N.LastName)) as FullName, ";
      sql += " S1.Name AS SubRegister, SU.name as DeptName, Nemp.DeptID, NE.DateTimeIn, NE.DateTimeOut, ";
      // FOASCommon.GetDateFormat adds two more select columns, built from DateTimeIn and
      // DateTimeOut.
      sql = sql + FOASCommon.GetDateFormat("DateTimeIn", "DateTime In") + ", " + FOASCommon.GetDateFormat("DateTimeOut", "DateTime Out");

      // NonEmployees is joined twice on TokenNo, as Nemp for the department and as N for the name.
      // Each earlier join is nested in parentheses, as Access-style SQL requires.
      sql += " from (((NonEmployeeRegister NE ";
      sql += " Left Join SubTypes S1 on NE.SRegID = S1.ID) ";
      sql += " Left Join NonEmployees Nemp on NE.TokenNo=Nemp.TokenNo) ";
      sql += " Left Join SubTypes SU on SU.ID=Nemp.DeptID) ";
      sql += " Left Join NonEmployees N on NE.TokenNo = N.TokenNo ";
      // "1=1" lets every filter below be added with a leading " and", whichever ones apply.
      sql += " Where 1=1 ";

      Subregister = cboSubregister.SelectedValue;
      // The value "0" means All; for example, "5" appends " and NE.SRegID =5".
      if (Subregister != "0")     //All 
        sql = sql + " and NE.SRegID =" + long.Parse(Subregister);


      vehicleno = txtTokenNo.Text.Trim();
      if (vehicleno != string.Empty)
        sql = sql + " and NE.TokenNo Like '%" + vehicleno.Replace("'", "''") + "%'";


      name = txtName.Text.Trim();
      if (name != string.Empty)
        sql = sql + " and  (ltrim(trim(N.Name) & ' ' & trim(N.LastName)) Like '%" + name.Replace("'", "''") + "%') ";

      string dept = cboDepartment.SelectedValue;
      if (dept != "0")
        sql = sql + " and Nemp.DeptID =" + long.Parse(dept.Trim());

      // Converted dates are wrapped in # as date literals; an empty result leaves that bound off,
      // so either end of a range can be given alone.
      fromdate = DateFunctions.ConvertDtFormat(dpDateTimeInFrom.DateValue.Trim());
      todate = DateFunctions.ConvertDtFormat(dpDateTimeInTo.DateValue.Trim());
      if (fromdate != string.Empty)
        sql = sql + " and NE.DateTimeIN >=#" + fromdate + "#";

      if (todate != string.Empty)
        sql = sql + " and NE.DateTimeIN <=#" + todate + "#";

      fromdateout = DateFunctions.ConvertDtFormat(dpDateTimeOutFrom.DateValue.Trim());
      todateout = DateFunctions.ConvertDtFormat(dpDateTimeOutTo.DateValue.Trim());
      if (fromdateout != string.Empty)
        sql = sql + " and NE.DateTimeOut >=#" + fromdateout + "#";

      if (todateout != string.Empty)
        sql = sql + " and NE.DateTimeOut <=#" + todateout + "#";

      #region UDF Variables Decleration
      // UDFLayout appends conditions from the user-defined controls in Table1, which must already
      // have been built for this request.
      sql += UDFLayout.SearchControl(NonEmployeesSearch.MODULE_NAME, this.Table1);

      #endregion

      sql += " Order by NE.DateTimeIn ";
      //end of 1871

      try
      {
        DataTable dt = dataService.GetDataTable(sql);
        DataView dv = dt.DefaultView;

        //to incorporate the sorting
        if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
          dv.Sort = LastSortColumn + LastSortDirection;

        gvNonEmployeesReg.DataSource = dv;
        // Columns 0 and 1 are shown only while binding and then hidden again, so their cells still
        // hold data, such as the ID the delete handler reads from Cells[0].
        gvNonEmployeesReg.Columns[0].Visible = true;
        gvNonEmployeesReg.Columns[1].Visible = true;
        gvNonEmployeesReg.DataBind();
        gvNonEmployeesReg.Columns[0].Visible = false;
        gvNonEmployeesReg.Columns[1].Visible = false;

        AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
        if (AccessMessage != string.Empty)
        {
          // The column at index 6 is hidden whenever the "D" check fails.
          gvNonEmployeesReg.Columns[6].Visible = false;
        }

      }
      catch (Exception ex)
      {
        // Errors from the query or the bind are shown in lblMsg rather than ending the request.
        lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
      }
    }

    protected void gvNonEmployeesReg_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
      gvNonEmployeesReg.PageIndex = e.NewPageIndex;
      GridViewBind();
    }

    protected void gvNonEmployeesReg_Sorting(object sender, GridViewSortEventArgs e)
    {
      LastSortColumn = e.SortExpression;
      // The direction toggle works the same way as on the material popup: the first click sorts
      // descending, and changing the column does not reset the direction.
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

    protected void gvNonEmployeesReg_RowDataBound(object sender, GridViewRowEventArgs e)
    {
      /// function is set on RowBinding because sorting requires the rows to be filled.
      if (e.Row.RowType == DataControlRowType.Header)
      {
        // "DateTime In" is passed alongside the current sort state; the query's own order is also
        // by DateTimeIn.
        FOASCommon.MakeGridViewHeaderClickable(gvNonEmployeesReg, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
      }
    }
    #endregion

    #region Web Form Designer generated code
    protected override void OnInit(EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      base.OnInit(e);
    }

    private void InitializeComponent()
    {
      if (this.IsPostBack == true)
      {
        UDFLayout.BuildControl(NonEmployeesSearch.MODULE_NAME, null, this.Table1);
      }

    }
    #endregion

  }
}
