/*
 * Builds an HTML preview of a register report from request inputs. Page_Load picks the register
 * and report type and assembles one SQL text in sWhere: the FROM clause, the joins and the
 * filters, and for the general report a column list read from ReportsConfig. It also builds a
 * pipe-separated list of column widths and passes both to BuildReportsTable, or in the Material
 * return-details mode to BuildMaterialDetailTable. Both builders run the query, cut the rows into
 * pages of nRowsPerPage and append each page to sReportHTMLContent: title rows from
 * GetPageTitleTR, a header row, the data rows and a footer. The heading date fields must be set in
 * Page_Load before a builder runs, because GetPageTitleTR reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

using FOAS.CodeLibrary;

namespace FOAS.reports
{
    public partial class ReportPreview : System.Web.UI.Page
    {
        /// <summary>
        /// Accumulates the HTML of every report page, or a "No records found" span. It stays empty
        /// when Page_Load stops before a builder runs. It is protected so the page can emit it.
        /// </summary>
        protected string sReportHTMLContent = string.Empty;
        /// <summary>
        /// Name of the selected sub-register, read from SubTypes by ID. The Material branches
        /// compare it with "Inward" and "Outward" to choose the quantity view.
        /// </summary>
        protected string sSubRegisterSelected = string.Empty;

        /// <summary>
        /// Starts as "800px", but each builder overwrites it with a bare number such as "600". That
        /// number is the sum of the column widths, raised to at least 600.
        /// </summary>
        protected string sReportTableWidth = "800px";

        /// <summary>
        /// Register name from the PageName parameter, with "Key" rewritten to "Keys". It selects
        /// the switch case and the alias used in each user-defined list join, and GetPageTitleTR
        /// uses it to choose the heading layout.
        /// </summary>
        private string sRegisterName;
        /// <summary>
        /// Report type followed by " Report". GetPageTitleTR HTML-encodes it into every page title;
        /// the builders' own heading parameter is not used for this.
        /// </summary>
        private string sReportName = string.Empty;

        /// <summary>
        /// Date range strings used only in the page headings. The SQL filters use the local dtFrom,
        /// dtTo, dtOutFrom and dtOutTo values instead. Each one stays empty when its input is blank
        /// or absent.
        /// </summary>
        private string sOutDateFrom = string.Empty;
        private string sOutDateTo = string.Empty;
        private string sInDateFrom = string.Empty;
        private string sInDateTo = string.Empty;

        // For Paging 
        private string sPageHeader;
        /// <summary>
        /// Column header row, built once per report from the result's column names and repeated on
        /// every page.
        /// </summary>
        private string sPageHeader2;
        /// <summary>
        /// Footer rows: the version line and a thin silver rule, repeated after each page. It is
        /// built by appending to its current value, which starts as null and acts as an empty
        /// string in the concatenation.
        /// </summary>
        private string sPageFooter;
        /// <summary>
        /// Data rows of the page being filled. It is cleared after each full page is flushed, and
        /// whatever is left after the loop becomes the last page.
        /// </summary>
        private string sPageContent;

        /// <summary>
        /// Rows per page, from the application setting. It must be positive: when the result is
        /// larger than one page, PageCount divides by it, and a zero would throw into the builder's
        /// catch.
        /// </summary>
        private int nRowsPerPage;
        private int TotalRecords;
        private int CurrentPageNo;
        /// <summary>
        /// Rows written to the current page. When it reaches nRowsPerPage, the page is flushed into
        /// sReportHTMLContent.
        /// </summary>
        private int nCurrentRowNo;
        private int PageCount;
        /// <summary>
        /// Rows processed across all pages. It is never reset, and it is compared with the table's
        /// row count to tell whether a flushed page was the last one.
        /// </summary>
        private int nRowNo;

        /// <summary>
        /// Builds the report only on the first request; a postback does nothing here. HttpRequest's
        /// indexer returns null for a missing key, so calling ToString on an absent required
        /// parameter throws inside the try block. The catch at the end shows that error on lblError
        /// instead of a report.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string sReportTypeSelected = string.Empty;
            string sSubRegIDSelected = string.Empty;

            string dtFrom = string.Empty;
            string dtTo = string.Empty;
            string dtOutFrom = string.Empty;
            string dtOutTo = string.Empty;

            string fName = string.Empty;
            string sWhere = string.Empty;
            string sUDFWhere = string.Empty;

            string sJoin = string.Empty;
            // The meaning of these builders changes from case to case. In most cases sWhere1 holds
            // a join chain shared by several queries and sWhere2 holds filter clauses, each
            // starting with " and". In the Material general report, sWhere1 holds the filters
            // instead.
            StringBuilder sWhere1 = new StringBuilder(string.Empty);
            StringBuilder sWhere2 = new StringBuilder(string.Empty);

            // Placeholder text of an unselected drop-down. A drop-down filter whose value equals
            // it is skipped.
            string strSelect = FOASCommon.GetDropDownSelectText();
            // The setting is copied into the hidden field hdnPrint so the client side can read it.
            hdnPrint.Value = FOASCommon.GetApplicationVarValue("System/show_auto_print_dialog_in_reports");
            // Convert.ToInt32 throws on a non-numeric setting. This line runs before the try block
            // below.
            nRowsPerPage = Convert.ToInt32(FOASCommon.GetApplicationVarValue("System/reports_preview_rows_per_page"));

            // Counts user-defined List fields. Each one adds a left join, so each FROM clause gets
            // one extra '(' per list field.
            int nListCount = 0;
            // Holds one width per output column, each followed by '|', for example "100|200|". The
            // builders skip the empty piece after the last '|'.
            string sFieldWidth = string.Empty;

            if (!IsPostBack)
            {
                try
                {
                    sReportTypeSelected = Request["ReportType"].ToString();
                    sRegisterName = Request["PageName"].ToString();
                    // SqlNumber turns a non-numeric SubRegID into "0". The value is placed
                    // unquoted in this lookup and in every sregid filter below.
                    sSubRegIDSelected = SqlNumber(Request["SubRegID"].ToString());
                    sSubRegisterSelected = dataService.GetScalar("Select [Name] from SubTypes where ID=" + sSubRegIDSelected.Trim());
                    sReportName = sReportTypeSelected + " Report";

                    // toExcel=1 sends the same HTML with the spreadsheet MIME type, so the browser
                    // treats the response as an Excel file rather than a page.
                    if (Request["toExcel"] != null)
                    {
                        if (Request["toExcel"].ToString() == "1")
                        {
                            Response.ContentType = "application/vnd.ms-excel";
                        }
                    }
                    // The In dates are required parameters. Their converted values go between #
                    // marks in the date filters below, and an empty result skips that bound.
                    dtFrom = DateFunctions.ConvertDtFormat(Request["InDateFrom"].ToString());
                    dtTo = DateFunctions.ConvertDtFormat(Request["InDateTo"].ToString());
                    // Material headings keep only the first ten characters of the formatted date.
                    // The other registers show the full value from GetDate_DMY_HM.
                    if (sRegisterName == "Material")
                    {
                        if (dtFrom != "")
                        {
                            sInDateFrom = FOASCommon.GetDate_DMY_HM(dtFrom).Substring(0, 10);
                        }
                        if (dtTo != "")
                        {
                            sInDateTo = FOASCommon.GetDate_DMY_HM(dtTo).Substring(0, 10);
                        }
                        // The Out dates are optional, so they are checked for null before
                        // ToString, unlike the In dates.
                        if (Request["OutDateFrom"] != null)
                        {
                            dtOutFrom = DateFunctions.ConvertDtFormat(Request["OutDateFrom"].ToString());
                            if (dtOutFrom != "")
                            {
                                sOutDateFrom = FOASCommon.GetDate_DMY_HM(dtOutFrom).Substring(0, 10);
                            }
                        }
                        if (Request["OutDateTo"] != null)
                        {
                            dtOutTo = DateFunctions.ConvertDtFormat(Request["OutDateTo"].ToString());
                            if (dtOutTo != "")
                            {
                                sOutDateTo = FOASCommon.GetDate_DMY_HM(dtOutTo).Substring(0, 10);
                            }
                        }
                    }
                    else
                    {
                        if (dtFrom != "")
                        {
                            sInDateFrom = FOASCommon.GetDate_DMY_HM(dtFrom);
                        }
                        if (dtTo != "")
                        {
                            sInDateTo = FOASCommon.GetDate_DMY_HM(dtTo);
                        }
                        if (Request["OutDateFrom"] != null)
                        {
                            dtOutFrom = DateFunctions.ConvertDtFormat(Request["OutDateFrom"].ToString());
                            if (dtOutFrom != "")
                            {
                                sOutDateFrom = FOASCommon.GetDate_DMY_HM(dtOutFrom);
                            }
                        }
                        if (Request["OutDateTo"] != null)
                        {
                            dtOutTo = DateFunctions.ConvertDtFormat(Request["OutDateTo"].ToString());
                            if (dtOutTo != "")
                            {
                                sOutDateTo = FOASCommon.GetDate_DMY_HM(dtOutTo);
                            }
                        }
                    }

                    // The rename must happen before the general query is built. The switch case
                    // and the alias in each list join expect "Keys", and the ReportsConfig lookup
                    // below has its own branch for it.
                    if (sRegisterName == "Key")
                    {
                        sRegisterName = "Keys";
                    }

                    // The general report takes its columns from ReportsConfig and adds
                    // user-defined field filters. The other report types replace sWhere with their
                    // own complete SELECT inside the switch.
                    if (sReportTypeSelected == FOASCommon.MIS_REPORTS_GENERAL)
                    {
                        string sResponse;

                        // A non-empty response means the user-defined field update failed. Its
                        // description is shown, and no report is built.
                        sResponse = FOASCommon.UpdateReportsUDF();
                        if (sResponse != string.Empty)
                        {
                            lblError.Text = FOASCommon.GetErrorDescription(sResponse);
                            return;
                        }

                        // Fetches the active fields marked for the report, ordered by SortNo. The
                        // register row is found by SubTypes name, "<register> Register", within
                        // the module code group.
                        sWhere = " Select S.Name as Register,R.* from ReportsConfig R, SubTypes S ";
                        sWhere += " where S.ID=R.RegID and S.Code='" + FOASCommon.ST_CODE_ACL_MODULES + "'";
                        // The Keys register is matched by the singular name "Key Register".
                        if (sRegisterName.ToLower() == "keys")
                        {
                            sWhere += " and S.Name like 'Key Register' ";
                        }
                        else
                        {
                            sWhere += " and S.Name like '" + SqlText(sRegisterName) + " Register' ";
                        }
                        sWhere += " and R.IncludedInReport = True and R.IsActive = True order by R.SortNo ";

                        DataTable dtReportFields = dataService.GetDataTable(sWhere);

                        // From here sWhere holds the SELECT list, each item followed by a comma.
                        // The switch appends the FROM clause to it later.
                        sWhere = " Select ";

                        foreach (DataRow dtr in dtReportFields.Rows)
                        {
                            // A non-empty UDF_FieldName marks a user-defined field. That name is
                            // both the column used in the join or filter and the name of the
                            // request parameter that carries its filter value.
                            fName = dtr["UDF_FieldName"].ToString();

                            // For dates, GetDateFormat builds the select item for FieldExp under
                            // the display name. The third argument is false for Date and true for
                            // DateTime, and the fourth is passed only for user-defined fields.
                            // Dots in the name become '$'; the builders turn '$' back into '.' in
                            // the header.
                            if (dtr["FieldType"].ToString() == "Date")
                            {
                                if (fName != string.Empty)
                                {
                                    sWhere += FOASCommon.GetDateFormat(dtr["FieldExp"].ToString(),
                                                               dtr["DisplayName"].ToString().Replace(".", "$"), false, true) + ",";

                                    // A user-defined date filter is a substring match, not a
                                    // range: the converted input only has to appear inside the
                                    // column value. An empty input adds no filter.
                                    if (Request[fName].ToString() != string.Empty)
                                    {
                                        sUDFWhere += " and " + fName + " like '%" + SqlText(DateFunctions.ConvertDtFormat(Request[fName].ToString())) + "%'";
                                    }
                                }
                                else
                                {
                                    // Built-in date fields are only formatted here. Their date
                                    // ranges come from the register-specific filters in the
                                    // switch.
                                    sWhere += FOASCommon.GetDateFormat(dtr["FieldExp"].ToString(),
                                                               dtr["DisplayName"].ToString().Replace(".", "$"), false) + ",";
                                }
                            }
                            else if (dtr["FieldType"].ToString() == "DateTime")
                            {
                                if (fName != string.Empty)
                                {
                                    sWhere += FOASCommon.GetDateFormat(dtr["FieldExp"].ToString(),
                                                               dtr["DisplayName"].ToString().Replace(".", "$"), true, true) + ",";

                                    // Uses the same substring match as user-defined Date fields.
                                    if (Request[fName].ToString() != string.Empty)
                                    {
                                        sUDFWhere += " and " + fName + " like '%" + SqlText(DateFunctions.ConvertDtFormat(Request[fName].ToString())) + "%'";
                                    }
                                }
                                else
                                {
                                    sWhere += FOASCommon.GetDateFormat(dtr["FieldExp"].ToString(),
                                                               dtr["DisplayName"].ToString().Replace(".", "$"), true) + ",";
                                }
                            }
                            else
                            {
                                // Only user-defined display names get '.' replaced by '$'.
                                // Built-in names keep their dots.
                                string sDisplayName = dtr["DisplayName"].ToString();
                                if (fName != string.Empty)
                                {
                                    sDisplayName = sDisplayName.Replace(".", "$");
                                }
                                // The placeholder name is replaced by the caption configured in
                                // System/SubRegister_Label_Caption.
                                if (sDisplayName.Trim() == "<%SUB_REG_CAPTION%>")
                                {
                                    sDisplayName = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
                                }
                                // FieldExp becomes the column expression and the display name its
                                // bracketed alias.
                                sWhere = sWhere + dtr["FieldExp"].ToString() + " as [" + sDisplayName + "],";

                                // A List field also gets a join to SubTypes aliased by the field
                                // name, so the filter below can compare that alias's Name.
                                if (dtr["FieldType"].ToString() == "List")
                                {
                                    // This to maintain count of List items and to build the FROM clause for the SQL statement.
                                    nListCount++;

                                    // The first list join opens with ')'. It closes the last join
                                    // of the register's own FROM chain, which each case leaves
                                    // open.
                                    if (nListCount == 1)
                                    {
                                        sJoin += ")";
                                    }

                                    // Each join compares the SubTypes ID, converted to text by
                                    // Cstr, with the register column and ends with ')'. With
                                    // fields A and B on Employee, sJoin becomes ") left join
                                    // SubTypes A on Cstr(A.ID)=Employee.A) left join SubTypes B on
                                    // Cstr(B.ID)=Employee.B)". After the loop the final ')' is
                                    // trimmed, and the case writes "((" before its base tables, so
                                    // the parentheses balance.
                                    sJoin = sJoin + " left join SubTypes " + fName +
                                        " on Cstr(" + fName + ".ID)=" + sRegisterName.Replace(" ", "") + "." + fName + ")";

                                    // A List filter needs the joined name to equal the input
                                    // exactly. It is skipped when the drop-down shows the
                                    // placeholder or is empty.
                                    if (fName != string.Empty && Request[fName].ToString() != strSelect
                                        && Request[fName].ToString() != string.Empty)
                                    {
                                        sUDFWhere = sUDFWhere + " and " + fName + ".Name = '" + SqlText(Request[fName].ToString()) + "'";
                                    }
                                }
                                else if (dtr["FieldType"].ToString() == "Text")
                                {
                                    // A Text filter matches the input anywhere in the column and
                                    // is skipped when the input is empty.
                                    if (fName != string.Empty && Request[fName].ToString() != string.Empty)
                                    {
                                        sUDFWhere = sUDFWhere + " and " + fName + " like '%" + SqlText(Request[fName].ToString()) + "%'";
                                    }
                                }
                            }
                            // A width is added for every configured field in SELECT order, so the
                            // width at index k belongs to column k.
                            sFieldWidth += dtr["Width"].ToString() + "|";
                        }

                        // Removes the comma after the last item. With no configured fields, "
                        // Select " loses its last space and trims to "Select", which the check
                        // below catches.
                        sWhere = sWhere.Substring(0, sWhere.Length - 1);
                        if (sJoin != "")
                        {
                            // Removes the ')' after the last list join, so the closing parentheses
                            // match the '(' prefix each case writes.
                            sJoin = sJoin.Substring(0, sJoin.Length - 1);
                        }

                        if (sWhere.Trim() == "Select")
                        {
                            lblError.Text = "No fields selected for Report preview in this Register.<br/>";
                            lblError.Text += "Use Reports Config to select the fields to be displayed!";
                            return;
                        }
                    }

                    // Each case adds its FROM clause, joins and filters to the general column
                    // list, or replaces sWhere with a fixed query for another report type. Fixed
                    // queries also set sFieldWidth to match their own columns.
                    switch (sRegisterName)
                    {
                        case "Employee":
                            string sEmpCode = Request["EmpNo"].ToString();
                            string sEmpName = Request["Name"].ToString();
                            string sDept = Request["Dept"].ToString();
                            string sSect = Request["Sect"].ToString();
                            string sCategory = Request["Category"].ToString();

                            // One '(' is written per list field so that the ')' characters in
                            // sJoin have something to close.
                            sWhere += " from ";
                            if (nListCount != 0)
                            {
                                for (int i = 0; i <= nListCount - 1; i++)
                                {
                                    sWhere += "(";
                                }
                            }

                            // The dialect of these queries, with # dates, iif and &, needs each
                            // join after the first nested in parentheses. The four '(' here pair
                            // with the ')' that ends each of the next four joins, and the last
                            // join stays open for sJoin.
                            sWhere += " ((((EmployeeRegister Employee";
                            sWhere += " left join Subtypes st on st.id=Employee.sregid)";
                            sWhere += " left join Employees e on e.id=Employee.empid)";
                            sWhere += " left join Subtypes d on d.id=e.deptid)";
                            sWhere += " left join Subtypes s on s.id=e.sectid)";
                            sWhere += " left join Subtypes c on c.id=e.category ";

                            sWhere += sJoin;
                            // The sub-register id went through SqlNumber, so it is placed without
                            // quotes.
                            sWhere += " where Employee.sregid=" + sSubRegIDSelected;

                            // Free-text filters match anywhere in the value through like '%...%',
                            // and an empty input adds no condition.
                            if (sEmpCode != "")
                            {
                                sWhere += " and E.Code like '%" + SqlText(sEmpCode.Trim()) + "%'";
                            }
                            if (sEmpName != "")
                            {
                                // The name filter matches the trimmed first and last names joined
                                // by one space, so a full name such as "Ann Lee" can match.
                                sWhere += " and ltrim(trim(E.Name) & ' ' & trim(E.LastName)) like '%" + SqlText(sEmpName.Trim()) + "%'";
                            }
                            // Drop-down filters apply only when something other than the
                            // placeholder is chosen. Employee compares names exactly, while
                            // Contractor and NonEmployee use substring matches.
                            if (sDept != strSelect)
                            {
                                sWhere += " and d.name = '" + SqlText(sDept.Trim()) + "'";
                            }
                            if (sSect != strSelect)
                            {
                                sWhere += " and s.name = '" + SqlText(sSect.Trim()) + "'";
                            }
                            if (sCategory != strSelect)
                            {
                                sWhere += " and c.name = '" + SqlText(sCategory.Trim()) + "'";
                            }

                            // Both date bounds are inclusive, and each one is optional.
                            if (dtFrom != "")
                            {
                                sWhere += " and Employee.DateTimeIn >=#" + dtFrom + "#";
                            }
                            if (dtTo != "")
                            {
                                sWhere += " and Employee.DateTimeIn <=#" + dtTo + "#";
                            }
                            if (dtOutFrom != "")
                            {
                                sWhere += " and Employee.DateTimeOut >=#" + dtOutFrom + "#";
                            }
                            if (dtOutTo != "")
                            {
                                sWhere += " and Employee.DateTimeOut <=#" + dtOutTo + "#";
                            }
                            // User-defined field filters come last. Each starts with " and", so it
                            // can follow the register filters.
                            sWhere += sUDFWhere;

                            sWhere += " Order By Employee.DateTimeIn";
                            break;

                        case "Vehicle":

                            // sName, declared here, is reused by later cases. C# scopes a local
                            // declared in one switch section to the whole switch block, and each
                            // later case assigns it before use.
                            string sName = Request["Name"].ToString();
                            string sVehicleNo = Request["VehicleNo"].ToString();
                            string sPurpose = Request["Purpose"].ToString();

                            // This join chain is shared by the general and fuel queries. Its three
                            // ')' pair with the "(((" written before VehicleRegister.
                            sWhere1 = new StringBuilder(string.Empty);
                            sWhere1.Append(" left join Subtypes sReg on sReg.id=Vehicle.sregid) ");
                            sWhere1.Append(" left join Employees e on e.id=Vehicle.empid) ");
                            sWhere1.Append(" left join ContractWorkers emp on emp.id=Vehicle.cwid) ");
                            sWhere1.Append(" left join Vehicles v on v.id=Vehicle.vehicleid ");

                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_GENERAL)
                            {
                                sWhere += " from ";
                                if (nListCount != 0)
                                {
                                    for (int i = 0; i <= nListCount - 1; i++)
                                    {
                                        sWhere += "(";
                                    }
                                }
                                // Three '(' pair with the three ')' in sWhere1. The fourth join,
                                // to Vehicles, stays open for sJoin.
                                sWhere += " (((VehicleRegister Vehicle";
                                sWhere += sWhere1.ToString();

                                sWhere += sJoin;
                                sWhere += " where Vehicle.sregid=" + sSubRegIDSelected;

                                // VehicleNo comes from a drop-down, so the placeholder means no
                                // filter. Any other value is matched as a substring of the
                                // registration number.
                                if (sVehicleNo != strSelect)
                                {
                                    sWhere += " and v.RegNo like '%" + SqlText(sVehicleNo.Trim()) + "%'";
                                }
                                if (sName != "")
                                {
                                    // The name can match the register's own Name column, the
                                    // contract worker's full name or the employee's full name.
                                    sWhere += " and (Vehicle.[Name] like '%"
                                        + SqlText(sName.Trim()) + "%' or ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) like '%"
                                        + SqlText(sName.Trim()) + "%' or ltrim(trim(e.Name) & ' ' & trim(e.LastName)) like '%"
                                        + SqlText(sName.Trim()) + "%')";

                                }
                                if (sPurpose != "")
                                {
                                    sWhere += " and Vehicle.Purpose like '%" + SqlText(sPurpose.Trim()) + "%'";
                                }
                                // For Vehicle, the In range filters DateTimeIn and the Out range
                                // filters DateTimeOut. The page title shows the Out range first.
                                if (dtFrom != "")
                                {
                                    sWhere += " and Vehicle.DateTimeIn >=#" + dtFrom + "#";
                                }
                                if (dtTo != "")
                                {
                                    sWhere += " and Vehicle.DateTimeIn <=#" + dtTo + "#";
                                }
                                if (dtOutFrom != "")
                                {
                                    sWhere += " and Vehicle.DateTimeOut >=#" + dtOutFrom + "#";
                                }
                                if (dtOutTo != "")
                                {
                                    sWhere += " and Vehicle.DateTimeOut <=#" + dtOutTo + "#";
                                }
                                sWhere += sUDFWhere;

                                sWhere += " Order By Vehicle.DateTimeOut";
                            }

                            // The fuel report discards the column list and runs a grouped union.
                            // It returns one row per registration number with its total fuel, then
                            // a row labelled 'Total' with the overall sum.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_VEHICLE_FUEL_CONSUMPTION)
                            {
                                // The filters go into sWhere2 so that both halves of the union
                                // apply the same conditions.
                                sWhere2 = new StringBuilder(string.Empty);
                                sWhere2.Append(" and Vehicle.sregid=" + sSubRegIDSelected);

                                if (sVehicleNo != strSelect)
                                {
                                    sWhere2.Append(" and v.RegNo like '%" + SqlText(sVehicleNo.Trim()) + "%'");
                                }
                                if (sName != "")
                                {
                                    sWhere2.Append(" and (Vehicle.[Name] like '%"
                                        + SqlText(sName.Trim()) + "%' or ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) like '%"
                                        + SqlText(sName.Trim()) + "%' or ltrim(trim(e.Name) & ' ' & trim(e.LastName)) like '%"
                                        + SqlText(sName.Trim()) + "%')");

                                }
                                if (sPurpose != "")
                                {
                                    sWhere2.Append(" and Vehicle.Purpose like '%" + SqlText(sPurpose.Trim()) + "%'");
                                }
                                if (dtFrom != "")
                                {
                                    sWhere2.Append(" and Vehicle.DateTimeIn >=#" + dtFrom + "#");
                                }
                                if (dtTo != "")
                                {
                                    sWhere2.Append(" and Vehicle.DateTimeIn <=#" + dtTo + "#");
                                }
                                if (dtOutFrom != "")
                                {
                                    sWhere2.Append(" and Vehicle.DateTimeOut >=#" + dtOutFrom + "#");
                                }
                                if (dtOutTo != "")
                                {
                                    sWhere2.Append(" and Vehicle.DateTimeOut <=#" + dtOutTo + "#");
                                }

                                // The hidden column holds Now() on the detail rows and Now()+1 on
                                // the total row. Ordering by columns 1 and 2 therefore places the
                                // total row last, and the builder never displays __hidden.
                                sWhere = " Select Now() as [__hidden], V.RegNo as [Vehicle No], Sum(Fuel) as [Fuel] ";
                                sWhere += " From (((VehicleRegister Vehicle  ";
                                sWhere += sWhere1.ToString();
                                // Only entries with Fuel greater than zero count, in both halves
                                // of the union.
                                sWhere += " Where Fuel > 0  ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Group By V.RegNo ";
                                sWhere += " Union ";
                                sWhere += " Select Now()+1, 'Total', Sum(Fuel) ";
                                sWhere += " From (((VehicleRegister Vehicle  ";
                                sWhere += sWhere1.ToString();
                                sWhere += " Where Fuel > 0  ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Order By 1,2";

                                // There are three widths for three columns; the 1 belongs to the
                                // hidden column. Their sum, 301, is raised to the 600 minimum in
                                // the builder.
                                sFieldWidth = "1|200|100|";
                            }
                            break;

                        case "Visitor":
                            string sCardNo = Request["CardNo"].ToString();
                            string sVName = Request["Name"].ToString();
                            string sCompany = Request["Company"].ToString();
                            string sVehicle = Request["Vehicle"].ToString();
                            string sToMeet = Request["ToMeet"].ToString();
                            string sVisitorCnt = Request["VisitorCnt"].ToString();
                            string sVPurpose = Request["Purpose"].ToString();
                            string sVType = Request["VType"].ToString();
                            string sVDept = Request["Dept"].ToString();

                            // These ten joins are shared by every visitor report. Nine of them end
                            // with ')', pairing with the nine '(' written before VisitorRegister
                            // in each query, and the last is left open.
                            sWhere1 = new StringBuilder(string.Empty);
                            sWhere1.Append(" Left Join Contacts Cn on Visitor.ContactID = Cn.ID) ");
                            sWhere1.Append(" Left Join Company Cm on Visitor.CompanyID = Cm.ID) ");
                            sWhere1.Append(" Left Join Employees E on Visitor.ToMeetPersonID = E.ID) ");
                            sWhere1.Append(" Left Join SubTypes st on st.id=Visitor.sregid) ");
                            sWhere1.Append(" Left Join SubTypes p on p.id=Visitor.Purpose) ");
                            sWhere1.Append(" Left Join SubTypes vt on vt.id=Visitor.VisitorType) ");
                            sWhere1.Append(" Left Join SubTypes d on d.id=Visitor.deptid) ");
                            sWhere1.Append(" Left Join SubTypes s on s.id=Visitor.sectid) ");
                            sWhere1.Append(" Left Join SubTypes b on b.id=Visitor.building) ");
                            sWhere1.Append(" Left join SubTypes f on f.id=Visitor.[floor] ");

                            sWhere2 = new StringBuilder(string.Empty);

                            // Every visitor query includes these filters after its own WHERE
                            // condition.
                            sWhere2.Append(" and Visitor.sregid=" + sSubRegIDSelected);
                            if (sCardNo != "")
                            {
                                // The card-number input also matches the record ID as text.
                                sWhere2.Append(" and (Visitor.CardNo like '%" + SqlText(sCardNo.Trim()) + "%' or Visitor.ID like '%" + SqlText(sCardNo.Trim()) + "%')");
                            }
                            if (sVName != "")
                            {
                                // The visitor name is the contact's trimmed first and last name
                                // joined by a space.
                                sWhere2.Append(" and (ltrim(trim(cn.firstname) & ' ' & trim(cn.LastName)) like '%" + SqlText(sVName.Trim()) + "%') ");
                            }
                            if (sCompany != "")
                            {
                                sWhere2.Append(" and cm.Companyname like '%" + SqlText(sCompany.Trim()) + "%'");
                            }
                            if (sVehicle != "")
                            {
                                sWhere2.Append(" and Visitor.vehicleno like '%" + SqlText(sVehicle.Trim()) + "%'");
                            }
                            if (sToMeet != "")
                            {
                                // The person to meet can match either the free-text name stored on
                                // the visit or the joined employee's full name.
                                sWhere2.Append(" and (tomeetpersonname like '%" + SqlText(sToMeet.Trim())
                                    + "%' or (ltrim(trim(E.[Name]) & ' ' & trim(E.LastName)) like '%" + SqlText(sToMeet.Trim()) + "%'))");
                            }
                            if (sVisitorCnt != "")
                            {
                                sWhere2.Append(" and Visitor.personcount like '%" + SqlText(sVisitorCnt.Trim()) + "%'");
                            }
                            // The Purpose, Type and Department drop-downs filter by substring of
                            // the joined SubTypes name, except when the placeholder is chosen.
                            if (sVPurpose != strSelect)
                            {
                                sWhere2.Append(" and p.[Name] like '%" + SqlText(sVPurpose.Trim()) + "%'");
                            }
                            if (sVType != strSelect)
                            {
                                sWhere2.Append(" and vt.[Name] like '%" + SqlText(sVType.Trim()) + "%'");
                            }
                            if (sVDept != strSelect)
                            {
                                sWhere2.Append(" and d.[Name] like '%" + SqlText(sVDept.Trim()) + "%'");
                            }
                            // Visitor date bounds filter DateTimeIn and DateTimeOut inclusively.
                            if (dtFrom != "")
                            {
                                sWhere2.Append(" and Visitor.DateTimeIn >=#" + dtFrom + "#");
                            }
                            if (dtTo != "")
                            {
                                sWhere2.Append(" and Visitor.DateTimeIn <=#" + dtTo + "#");
                            }
                            if (dtOutFrom != "")
                            {
                                sWhere2.Append(" and Visitor.DateTimeOut >=#" + dtOutFrom + "#");
                            }
                            if (dtOutTo != "")
                            {
                                sWhere2.Append(" and Visitor.DateTimeOut <=#" + dtOutTo + "#");
                            }

                            // Counts visits per day, leaving out appointments. The hidden column
                            // rebuilds the check-in date without its time from month, day and
                            // year, and rows with no check-in get ''. The query groups on that
                            // value together with the displayed date, then a union adds a 'Total'
                            // row.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_VISITORS_COUNT_DAY_WISE)
                            {
                                sWhere = " select  iif(isnull(datetimein),'',CDATE(iif(isnull(DateTimeIn), '', ";
                                sWhere += " (Month(DateTimeIn) & '/' & Day(DateTimeIn) & '/' & Year(DateTimeIn))))) ";
                                sWhere += " as [__hidden],";
                                // GetDateFormat provides the visible "Date" column. The GROUP BY
                                // below repeats the same expression with an empty alias.
                                sWhere += FOASCommon.GetDateFormat("DateTimeIn", "Date", false);

                                sWhere += ", Count(*) as [Visitors Count] ";
                                sWhere += " from ";
                                if (nListCount != 0)
                                {
                                    for (int i = 0; i <= nListCount - 1; i++)
                                    {
                                        sWhere += "(";
                                    }
                                }
                                // The nine '(' pair with the nine ')' in sWhere1.
                                sWhere += " (((((((((visitorregister visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += " where IsAppointment = False ";
                                sWhere += sWhere2.ToString();
                                sWhere += " group by iif(isnull(datetimein),'',CDATE(iif(isnull(DateTimeIn), '', ";
                                sWhere += " (Month(DateTimeIn) & '/' & Day(DateTimeIn) & '/' & Year(DateTimeIn))))),";
                                sWhere += FOASCommon.GetDateFormat("DateTimeIn", "", false);
                                sWhere += " union ";
                                // The total row carries Now() as its hidden value. After ORDER BY
                                // 1 it therefore follows every day that sorts before the current
                                // moment.
                                sWhere += " select Now(),'Total',count(*) ";
                                sWhere += " from (((((((((VisitorRegister visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += " where IsAppointment = False ";
                                sWhere += sWhere2.ToString();
                                sWhere += " order by 1";

                                // There are three widths for three columns, the first for the
                                // hidden column.
                                sFieldWidth = "1|200|100|";
                            }

                            // Counts visits per visitor, company and department, leaving out
                            // appointments. The total row puts 'Total' in the Department position,
                            // and its Now()+1 hidden value sorts it after the detail rows, which
                            // carry Now().
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_VISIT_COUNT)
                            {
                                sWhere = "select Now() as [__hidden],ltrim(trim(cn.firstname) & ' ' & trim(cn.lastname)) as [Visitor Name],";
                                sWhere += " iif(isnull(cm.[companyname]), '', cm.[companyname]) as [CompanyName], ";
                                sWhere += " iif(isnull(D.[Name]), '', D.[Name]) as [Department], ";
                                sWhere += "count(*) as [Visit Count] ";
                                sWhere += "from (((((((((visitorregister visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += "where IsAppointment = False ";
                                sWhere += sWhere2.ToString();
                                sWhere += " group by ltrim(trim(cn.firstname) & ' ' & trim(cn.lastname)), ";
                                sWhere += " iif (isnull(cm.[companyname]), '', cm.[companyname]), ";
                                sWhere += " iif (isnull(d.[Name]), '', d.[Name]) ";
                                sWhere += "union ";
                                sWhere += "select Now() + 1,'','','Total',count(*)  ";
                                sWhere += "from (((((((((visitorregister visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += "where IsAppointment = False ";
                                sWhere += sWhere2.ToString();
                                sWhere += " order by 1";

                                // There are five widths for five columns, the first for the hidden
                                // column.
                                sFieldWidth = "1|250|250|200|100|";
                            }

                            // Lists visitors who checked out later than expected. Rows missing
                            // either time are excluded.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_VISITORS_OVERSTAYED)
                            {
                                sWhere = " Select ltrim(trim(cn.FirstName) & ' ' & trim(cn.LastName)) as [Visitor Name], ";
                                sWhere += " Cm.CompanyName as [Company Name], ";
                                // When no employee ID is linked, the free-text name is shown;
                                // otherwise the employee's full name.
                                sWhere += " iif(IsNull(ToMeetPersonID), ToMeetPersonName, ltrim(trim(E.[Name]) & ' ' & trim(E.LastName))) as [Person To Meet], ";
                                sWhere += " iif(IsNull(D.[Name]), '', D.[Name]) as [Department], ";
                                sWhere += " iif(IsNull(P.[Name]), '', P.[Name]) as [Purpose], ";
                                sWhere += FOASCommon.GetDateFormat("DateTimeOutExpected", "Expected DateTime Out", true) + ", ";
                                sWhere += FOASCommon.GetDateFormat("DateTimeOut", "DateTime Out", true);
                                sWhere += " From (((((((((VisitorRegister Visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += " where datetimeout > datetimeoutexpected  ";
                                sWhere += " and datetimeout is not null ";
                                sWhere += " and datetimeoutexpected is not null ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Order By DateTimeout";
                                // There are seven widths for seven columns; this query has no
                                // hidden column.
                                sFieldWidth = "175|175|175|100|70|130|130|";
                            }

                            // Lists visitors still inside, with no check-out, whose expected
                            // check-out time has already passed.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_VISITORS_OVERSTAYING)
                            {
                                sWhere = " Select ltrim(trim(Cn.FirstName) & ' ' & trim(Cn.LastName)) as [Visitor Name], ";
                                sWhere += " Cm.CompanyName as [Company Name], ";
                                sWhere += " iif(IsNull(ToMeetPersonID), ToMeetPersonName, ltrim(rtrim(E.[Name]) & ' ' & trim(E.LastName))) as [Person To Meet], ";
                                sWhere += " iif(IsNull(D.[Name]), '', D.[Name]) as [Department], ";
                                sWhere += " iif(IsNull(P.[Name]), '', P.[Name]) as [Purpose], ";
                                sWhere += FOASCommon.GetDateFormat("DateTimeOutExpected", "Expected DateTime Out", true);
                                sWhere += " From (((((((((VisitorRegister Visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += " where Now() > datetimeoutexpected  ";
                                sWhere += " and datetimeout is null ";
                                sWhere += " and datetimeoutexpected is not null ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Order By DateTimeout";
                                sFieldWidth = "200|200|130|100|70|130|";
                            }

                            // Lists appointments whose expected arrival is now or later, soonest
                            // first.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_APPOINTMENTS_LIST)
                            {
                                sWhere = " Select ltrim(trim(Cn.FirstName) & ' ' & trim(Cn.LastName)) as [Visitor Name], ";
                                sWhere += " Cm.CompanyName as [Company Name], ";
                                sWhere += " iif(IsNull(ToMeetPersonID), ToMeetPersonName, ltrim(rtrim(E.[Name]) & ' ' & trim(E.LastName))) as [Person To Meet], ";
                                sWhere += " iif(IsNull(D.[Name]), '', D.[Name]) as [Department], ";
                                sWhere += " iif(IsNull(P.[Name]), '', P.[Name]) as [Purpose], ";
                                sWhere += FOASCommon.GetDateFormat("DateTimeInExpected", "Expected DateTime In", true);
                                sWhere += " From (((((((((VisitorRegister Visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += " Where Visitor.IsAppointment=True and datetimeinexpected >= Now() ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Order By DateTimeInExpected";
                                sFieldWidth = "200|200|200|120|70|160|";
                            }

                            // Lists appointments whose expected arrival time has already passed.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_APPOINTMENTS_MISSED)
                            {
                                sWhere = " Select ltrim(trim(Cn.FirstName) & ' ' & trim(Cn.LastName)) as [Visitor Name], ";
                                sWhere += " Cm.CompanyName as [Company Name], ";
                                sWhere += " iif(IsNull(ToMeetPersonID), ToMeetPersonName, ltrim(rtrim(E.[Name]) & ' ' & trim(E.LastName))) as [Person To Meet], ";
                                sWhere += " iif(IsNull(D.[Name]), '', D.[Name]) as [Department], ";
                                sWhere += " iif(IsNull(P.[Name]), '', P.[Name]) as [Purpose], ";
                                sWhere += FOASCommon.GetDateFormat("DateTimeInExpected", "Expected DateTime In", true);

                                sWhere += " From (((((((((VisitorRegister Visitor ";
                                sWhere += sWhere1.ToString();
                                sWhere += " Where Visitor.IsAppointment = True and datetimeinexpected < Now() ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Order By DateTimeInExpected";
                                sFieldWidth = "200|200|200|120|70|160|";
                            }

                            // The general visitor report appends its FROM clause to the configured
                            // column list and shows only visits that are not appointments.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_GENERAL)
                            {
                                sWhere += " From ";
                                if (nListCount != 0)
                                {
                                    for (int i = 0; i <= nListCount - 1; i++)
                                    {
                                        sWhere += "(";
                                    }
                                }

                                // The '(' for list fields come first, then the nine that pair with
                                // sWhere1. The last join in sWhere1 is left open for sJoin.
                                sWhere += "(((((((((VisitorRegister Visitor ";
                                sWhere += sWhere1.ToString();

                                sWhere += sJoin;
                                sWhere += " where Visitor.IsAppointment = False ";
                                sWhere += sWhere2.ToString();
                                sWhere += sUDFWhere;
                                sWhere += " Order By Visitor.DateTimeIn";
                            }
                            break;

                        case "Miscellaneous":
                            sName = Request["Name"].ToString();

                            sWhere1 = new StringBuilder();
                            // A single join needs no parentheses. Without list fields, no ')'
                            // follows it.
                            sWhere1.Append(" left join Subtypes s on s.id=Miscellaneous.sregid");

                            sWhere2 = new StringBuilder();

                            sWhere2.Append(" and Miscellaneous.sregid=" + sSubRegIDSelected);

                            if (sName != "")
                            {
                                sWhere2.Append(" and Miscellaneous.Name like '%" + SqlText(sName.Trim()) + "%'");
                            }
                            if (dtFrom != "")
                            {
                                sWhere2.Append(" and Miscellaneous.DateTimeIn >=#" + dtFrom + "#");
                            }
                            if (dtTo != "")
                            {
                                sWhere2.Append(" and Miscellaneous.DateTimeIn <=#" + dtTo + "#");
                            }
                            if (dtOutFrom != "")
                            {
                                sWhere2.Append(" and Miscellaneous.DateTimeOut >=#" + dtOutFrom + "#");
                            }
                            if (dtOutTo != "")
                            {
                                sWhere2.Append(" and Miscellaneous.DateTimeOut <=#" + dtOutTo + "#");
                            }

                            // Sums Qty per item name, then adds a 'Total' row that sorts last
                            // through its Now()+1 hidden value.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_MISCELLANEOUS_COUNT)
                            {
                                sWhere = " Select Now() as [__hidden],Miscellaneous.[Name], Sum(Miscellaneous.Qty) as Quantity ";
                                sWhere += " From MiscellaneousRegister Miscellaneous ";
                                sWhere += sWhere1.ToString();
                                // "1=1" lets every filter in sWhere2 start with " and".
                                sWhere += " Where 1=1 ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Group by Miscellaneous.[Name] ";
                                sWhere += "Union ";
                                sWhere += " Select Now()+1, 'Total', Sum(Miscellaneous.Qty) ";
                                sWhere += " From MiscellaneousRegister Miscellaneous ";
                                sWhere += sWhere1.ToString();
                                sWhere += " Where 1=1  ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Order By 1,2,3";
                                // There are three widths for three columns, the first for the
                                // hidden column.
                                sFieldWidth = "1|350|100|";
                            }

                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_GENERAL)
                            {
                                sWhere += " from ";
                                if (nListCount != 0)
                                {
                                    for (int i = 0; i <= nListCount - 1; i++)
                                    {
                                        sWhere += "(";
                                    }
                                }
                                // The base table follows any list '(' prefix. sWhere1's join is
                                // the one sJoin's leading ')' closes.
                                sWhere += " MiscellaneousRegister Miscellaneous";
                                sWhere += sWhere1.ToString();

                                sWhere += sJoin;
                                sWhere += " where 1=1 ";
                                sWhere += sWhere2.ToString();
                                sWhere += sUDFWhere;

                                sWhere += " Order By Miscellaneous.DateTimeIn";
                            }

                            break;

                        case "Material":
                            // ReturnType and RtnDetails choose one of three general layouts.
                            // RtnDetails is compared with the literal strings "true" and "false".
                            string sReturnType = Request["ReturnType"].ToString();
                            string sReturnDetails = Request["RtnDetails"].ToString();
                            string sGPNo = Request["GpNo"].ToString();
                            string sDCNo = Request["DcNo"].ToString();
                            string sMtrlDept = Request["Dept"].ToString();
                            string sTakenBy = Request["TakenBy"].ToString();
                            string sAuthorizedBy = Request["AuthorizedBy"].ToString();
                            // The DC dates are converted like the other dates. They filter
                            // Material.DCDt and never appear in the page heading.
                            string sDCDateFrom = DateFunctions.ConvertDtFormat(Request["DCDateFrom"].ToString());
                            string sDCDateTo = DateFunctions.ConvertDtFormat(Request["DCDateTo"].ToString());

                            sWhere1 = new StringBuilder();
                            sWhere2 = new StringBuilder();

                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_GENERAL)
                            {
                                // In this report sWhere1 collects filters, not joins. They are
                                // appended after the chosen mode's WHERE clause.
                                if (sGPNo != "")
                                {
                                    sWhere1.Append(" and Material.GpNo like '%" + SqlText(sGPNo.Trim()) + "%'");
                                }
                                if (sDCNo != "")
                                {
                                    sWhere1.Append(" and Material.DCNo like '%" + SqlText(sDCNo.Trim()) + "%'");
                                }
                                if (sTakenBy != "")
                                {
                                    sWhere1.Append(" and (ltrim(trim(t.[Name]) & ' ' & trim(t.LastName)) like '%" + SqlText(sTakenBy.Trim()) + "%')");
                                }
                                if (sAuthorizedBy != "")
                                {
                                    sWhere1.Append(" and (ltrim(trim(emp.[Name]) & ' ' & trim(emp.LastName)) like '%" + SqlText(sAuthorizedBy.Trim()) + "%')");
                                }
                                if (sMtrlDept != strSelect)
                                {
                                    sWhere1.Append(" and dept.[Name] like '%" + SqlText(sMtrlDept.Trim()) + "%'");
                                }
                                if (sDCDateFrom != "")
                                {
                                    sWhere1.Append(" and Material.DCDt >=#" + sDCDateFrom + "#");
                                }
                                if (sDCDateTo != "")
                                {
                                    sWhere1.Append(" and Material.DCDt <=#" + sDCDateTo + "#");
                                }
                                // For Material, the In range filters GpDt and the Out range
                                // filters DueDt.
                                if (dtFrom != "")
                                {
                                    sWhere1.Append(" and Material.GpDt >=#" + dtFrom + "#");
                                }
                                if (dtTo != "")
                                {
                                    sWhere1.Append(" and Material.GpDt <=#" + dtTo + "#");
                                }
                                if (dtOutFrom != "")
                                {
                                    sWhere1.Append(" and Material.DueDt >=#" + dtOutFrom + "#");
                                }
                                if (dtOutTo != "")
                                {
                                    sWhere1.Append(" and Material.DueDt <=#" + dtOutTo + "#");
                                }
                                // Return-details mode replaces the configured column list with
                                // eight fixed columns, one row per material line. It joins the
                                // detail view to the sent and returned views on material
                                // description and entry id, and keeps only returnable entries of
                                // this sub-register.
                                if (sReturnDetails == "true")
                                {
                                    sWhere = " Select Material.GpNo as [GP No],";
                                    sWhere += FOASCommon.GetDateFormat("Material.gpdt", "GP Date", false) + ",";
                                    sWhere += " Material.DCNo as [GSN/GRN No],";
                                    sWhere += FOASCommon.GetDateFormat("Material.dcdt", "GSN/GRN Date", false) + ",";
                                    sWhere += " mrd.mtrldesc as [Material],";
                                    // A missing sent or returned quantity shows as 0.00.
                                    sWhere += " iif(IsNull(s.qty),0.00,s.qty) AS Sent, ";
                                    // Return Date is an empty placeholder column.
                                    // BuildMaterialDetailTable fills that position from the GP
                                    // Date value on return rows.
                                    sWhere += " '' as [Return Date], ";
                                    sWhere += " iif(IsNull(rm.qty),0.00,rm.qty) AS [Return Qty] ";

                                    // The five '(' pair with the five joins below that end in ')'.
                                    // The join to vwReturnMaterials stays open.
                                    sWhere += " from (((((MaterialRegister Material";
                                    sWhere += " inner join vwmaterialregisterdetail mrd on mrd.eid=Material.id) ";
                                    sWhere += " left join Subtypes dept on Material.deptid = dept.id) ";
                                    sWhere += " left join Employees t on t.code = Material.TakenByCode) ";
                                    sWhere += " left join Employees emp on emp.code = Material.Authorizedbycode) ";

                                    sWhere += " left join vwSentMaterials as s on (s.mtrldesc=mrd.mtrldesc) and (s.id=mrd.eid)) ";
                                    sWhere += " left join vwReturnMaterials as rm on (rm.id=mrd.eid) and (rm.mtrldesc=mrd.mtrldesc) ";

                                    sWhere += " where Material.IsReturnable=True ";
                                    sWhere += " and Material.sRegid=" + sSubRegIDSelected;
                                    // There are eight widths for the eight fixed columns.
                                    sFieldWidth = "100|100|100|100|200|50|100|50|";
                                }
                                // Returnable-summary mode keeps the configured column list. It
                                // reads from the all-quantities view for the selected direction
                                // and joins the register row by GP number.
                                if (sReturnType == "1" && sReturnDetails == "false")
                                {
                                    sWhere += " from ";
                                    if (nListCount != 0)
                                    {
                                        for (int i = 0; i <= nListCount - 1; i++)
                                        {
                                            sWhere += "(";
                                        }
                                    }
                                    if (sSubRegisterSelected == "Inward")
                                    {
                                        // Three '(' pair with the next three joins. The Employees
                                        // join for the authoriser stays open for sJoin.
                                        sWhere += " (((vwMaterialQty_In_All mq";
                                    }
                                    if (sSubRegisterSelected == "Outward")
                                    {
                                        sWhere += " (((vwMaterialQty_Out_All mq";
                                    }

                                    sWhere += " inner join MaterialRegister Material on Material.GpNo=mq.GpNo) ";
                                    sWhere += " left join Subtypes dept on Material.deptid = dept.id) ";
                                    sWhere += " left join Employees t on t.code = Material.TakenByCode) ";
                                    sWhere += " left join Employees emp on emp.code = Material.Authorizedbycode";

                                    sWhere += sJoin;
                                    // Return entries are excluded from the summary.
                                    sWhere += " where Material.IsReturnEntry=False ";
                                }
                                // Non-returnable mode replaces the column list with fixed columns:
                                // one row per material line with its quantity sent, for
                                // non-returnable, non-return entries of this sub-register.
                                if (sReturnType == "0" && sReturnDetails == "false")
                                {
                                    sWhere = " Select Material.GpNo as [GP No],"
                                        + FOASCommon.GetDateFormat("Material.gpdt", "GP Date", false) + ","
                                        + " Material.DCNo as [GSN/GRN No],"
                                        + FOASCommon.GetDateFormat("Material.dcdt", "GSN/GRN Date", false) + ","
                                        + " mrd.MtrlDesc as [Material], iif(IsNull(mrd.qty),0.00,mrd.qty) as Sent ";


                                    // new string('(', nListCount) writes the same prefix as the
                                    // loops in the other cases, one '(' per list join.
                                    sWhere += " from " + new string('(', nListCount) + " (((MaterialRegister Material ";
                                    sWhere += " inner join vwmaterialregisterdetail mrd on mrd.eid=Material.id) ";
                                    sWhere += " left join Subtypes dept on Material.deptid = dept.id) ";
                                    sWhere += " left join Employees t on t.code = Material.TakenByCode) ";
                                    sWhere += " left join Employees emp on emp.code = Material.Authorizedbycode ";

                                    sWhere += sJoin;
                                    sWhere += " where Material.IsReturnable=False and Material.IsReturnEntry=False and Material.sregid=" + sSubRegIDSelected;
                                    // There are six widths for six columns.
                                    sFieldWidth = "100|200|120|300|200|100|";
                                }

                                // Rows are ordered by GP number and then material, so the detail
                                // builder sees the lines of one GP together. That builder renders
                                // the page itself, and the method returns without reaching
                                // BuildReportsTable.
                                if (sReturnDetails == "true")
                                {
                                    sWhere += sWhere1.ToString();
                                    sWhere += " Order by Material.GpNo,mrd.MtrlDesc,rm.Qty,Material.GpDt";

                                    // Special function to build the Report for Material Sub Register
                                    BuildMaterialDetailTable(sWhere, sFieldWidth, sReportName);
                                    return;
                                }
                                else
                                {
                                    sWhere += sWhere1.ToString();
                                    sWhere += sUDFWhere;
                                    sWhere += " Order by Material.GpDt";
                                }

                            }

                            // The not-returned report lists pending quantities per GP number and
                            // material from the direction-specific quantity view, joined to the
                            // register row aliased m. For that reason its filters in sWhere2 refer
                            // to m instead of Material.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_MATERIAL_NOT_RETURNED)
                            {
                                if (sGPNo != "")
                                {
                                    sWhere2.Append(" and m.GpNo like '%" + SqlText(sGPNo.Trim()) + "%'");
                                }
                                if (sDCNo != "")
                                {
                                    sWhere2.Append(" and m.DCNo like '%" + SqlText(sDCNo.Trim()) + "%'");
                                }
                                if (sTakenBy != "")
                                {
                                    sWhere2.Append(" and (ltrim(trim(t.[Name]) & ' ' & trim(t.LastName)) like '%" + SqlText(sTakenBy.Trim()) + "%')");
                                }
                                if (sAuthorizedBy != "")
                                {
                                    sWhere2.Append(" and (ltrim(trim(emp.[Name]) &  ' ' & trim(emp.LastName)) like '%" + SqlText(sAuthorizedBy.Trim()) + "%')");
                                }
                                if (sMtrlDept != strSelect)
                                {
                                    sWhere2.Append(" and dept.[Name] like '%" + SqlText(sMtrlDept.Trim()) + "%'");
                                }
                                if (sDCDateFrom != "")
                                {
                                    sWhere2.Append(" and m.DCDt >=#" + sDCDateFrom + "#");
                                }
                                if (sDCDateTo != "")
                                {
                                    sWhere2.Append(" and m.DCDt <=#" + sDCDateTo + "#");
                                }
                                if (dtFrom != "")
                                {
                                    sWhere2.Append(" and m.GpDt >=#" + dtFrom + "#");
                                }
                                if (dtTo != "")
                                {
                                    sWhere2.Append(" and m.GpDt <=#" + dtTo + "#");
                                }
                                if (dtOutFrom != "")
                                {
                                    sWhere2.Append(" and m.DueDt >=#" + dtOutFrom + "#");
                                }
                                if (dtOutTo != "")
                                {
                                    sWhere2.Append(" and m.DueDt <=#" + dtOutTo + "#");
                                }

                                // Each row shows the sent, received and pending quantities with
                                // the full names of the person who took the goods and the
                                // authoriser.
                                sWhere = "select Material.gpno as GPNo,Material.mtrldesc as Material,Material.qtysent as Sent,Material.qtyrec as Received,Material.Qtypend as Pending,";
                                sWhere += " ltrim(trim(t.Name) &  ' ' & trim(t.lastName)) as [Taken By], ltrim(trim(emp.Name) & ' ' & trim(emp.lastName)) as Authorizer,"
                                    + FOASCommon.GetDateFormat("m.gpdt", "GP Date", false) + ","
                                    + FOASCommon.GetDateFormat("m.duedt", "Due Date", false);

                                if (sSubRegisterSelected == "Inward")
                                {
                                    sWhere += " from (((vwMaterialQty_In Material";
                                }
                                if (sSubRegisterSelected == "Outward")
                                {
                                    sWhere += " from (((vwMaterialQty_Out Material";
                                }

                                // Three '(' pair with the next three joins. The inner join to the
                                // department stays open.
                                sWhere += " inner join materialregister m on m.gpno=Material.gpno) ";
                                sWhere += " left join Employees t on t.code=m.takenbycode) ";
                                sWhere += " left join Employees emp on emp.code=m.authorizedbycode) ";
                                sWhere += " inner join SubTypes dept on dept.id=m.deptid ";
                                sWhere += " where m.isreturnentry=False ";

                                sWhere += sWhere2.ToString();
                                // Grouping on every selected value, with no aggregate, merges
                                // identical rows that the joins produce.
                                sWhere += " group by Material.gpno,Material.mtrldesc,Material.qtysent,Material.qtyrec,Material.Qtypend,t.Name,t.LastName,emp.Name,emp.LastName,dept.name,m.gpdt,m.duedt";
                                // There are nine widths for nine columns.
                                sFieldWidth = "75|175|70|70|70|170|170|130|130|";
                            }
                            break;

                        case "Keys":
                            string sKeyNo = Request["KeyNo"].ToString();
                            sName = Request["Name"].ToString();
                            string sDeptName = Request["Dept"].ToString();
                            string sSectName = Request["Sect"].ToString();
                            string sKeyCnt = Request["KeyCnt"].ToString();
                            sWhere2 = new StringBuilder(string.Empty);
                            // Every Keys query includes the sub-register filter.
                            sWhere2.Append(" and Keys.sregid=" + sSubRegIDSelected);

                            if (sName != "")
                            {
                                // The name can match the employee, the contract worker or the
                                // free-text name on the key record.
                                sWhere2.Append(" and (ltrim(trim(E.Name) & ' ' & trim(E.LastName)) like '%" + SqlText(sName.Trim()) + "%' or ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) like '%" + SqlText(sName.Trim()) + "%' or Keys.Name like '%" + SqlText(sName.Trim()) + "%')");
                            }
                            if (sKeyCnt != "")
                            {
                                // KeyCount is compared as a number, so the input goes through
                                // SqlNumber. A non-numeric value filters on 0.
                                sWhere2.Append(" and Keys.KeyCount =" + SqlNumber(sKeyCnt.Trim()));
                            }
                            // The Department and Section drop-downs match the joined SubTypes
                            // aliases st and sut, which both Keys queries define.
                            if (sDeptName != strSelect)
                            {
                                sWhere2.Append(" and st.[Name] like '%" + SqlText(sDeptName.Trim()) + "%'");
                            }
                            if (sSectName != strSelect)
                            {
                                sWhere2.Append(" and sut.[Name] like '%" + SqlText(sSectName.Trim()) + "%'");
                            }
                            // Key numbers are stored as one text value, so a single number is
                            // found by substring.
                            if (sKeyNo != "")
                            {
                                sWhere2.Append(" and Keys.KeyNumbers like '%" + SqlText(sKeyNo.Trim()) + "%'");
                            }
                            // Keys swap the meaning of the ranges in the heading: GetPageTitleTR
                            // shows Out on the left and In on the right.
                            if (dtFrom != "")
                            {
                                sWhere2.Append(" and Keys.DateTimeIn >=#" + dtFrom + "#");
                            }
                            if (dtTo != "")
                            {
                                sWhere2.Append(" and Keys.DateTimeIn <=#" + dtTo + "#");
                            }
                            if (dtOutFrom != "")
                            {
                                sWhere2.Append(" and Keys.DateTimeOut >=#" + dtOutFrom + "#");
                            }
                            if (dtOutTo != "")
                            {
                                sWhere2.Append(" and Keys.DateTimeOut <=#" + dtOutTo + "#");
                            }

                            // The not-returned report covers key records with no check-in time.
                            // Switch returns the employee name when EmpId is set, otherwise the
                            // contract worker name when CWId is set, otherwise the free-text
                            // Keys.Name.
                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_KEYS_NOT_RETURNED)
                            {
                                sWhere = " Select Switch(Not IsNull(Keys.EmpId), ltrim(trim(E.Name) & ' ' & trim(E.LastName)), Not IsNull(Keys.CWId), ";
                                sWhere += " ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)), (isnull(Keys.EmpId) and isnull(Keys.CWID)), Keys.Name) as [Name], ";
                                sWhere += " st.Name as Department, sut.Name as [Section], Keys.KeyNumbers as [Key Numbers], Keys.KeyCount as [Key Count], ";
                                // Three '(' pair with the next three joins. The join to
                                // ContractWorkers stays open.
                                sWhere += " Keys.DateTimeOut from (((KeysRegister Keys ";
                                sWhere += " Left Join Employees E on E.ID = Keys.EmpID) ";
                                sWhere += " Left Join Subtypes st on st.ID = Keys.DeptID) ";
                                sWhere += " Left Join Subtypes sut on sut.ID = Keys.sectID) ";
                                sWhere += " Left Join ContractWorkers Emp on Emp.ID = Keys.CWID ";
                                sWhere += " where Keys.DateTimeIn is null ";
                                sWhere += sWhere2.ToString();
                                sWhere += " Order by Keys.DateTimeOut";
                                // There are six widths for the six selected columns.
                                sFieldWidth = "200|200|200|120|70|160|";
                            }

                            if (sReportTypeSelected == FOASCommon.MIS_REPORTS_GENERAL)
                            {
                                sWhere += " from ";
                                if (nListCount != 0)
                                {
                                    for (int i = 0; i <= nListCount - 1; i++)
                                    {
                                        sWhere += "(";
                                    }
                                }

                                // Four '(' pair with the next four joins. The ContractWorkers join
                                // stays open for sJoin.
                                sWhere += " ((((KeysRegister Keys";
                                sWhere += " left join Subtypes s on s.id=Keys.sregid)";
                                sWhere += " left join SubTypes st on st.id=Keys.deptid)";
                                sWhere += " left join SubTypes sut on sut.id=Keys.sectid)";
                                sWhere += " left join Employees e on e.id=Keys.empid)";
                                sWhere += " left join ContractWorkers emp on emp.id=Keys.cwid";

                                sWhere += sJoin;
                                // "1=1" lets the shared filters and the user-defined filters each
                                // start with " and".
                                sWhere += " where 1=1 ";
                                sWhere += sWhere2.ToString();
                                sWhere += sUDFWhere;

                                sWhere += " Order By Keys.DateTimeOut";

                            }
                            break;

                        // The contract worker's details are joined on TokenNo, not on an ID. The
                        // drop-down filters here match by substring.
                        case "Contractor":
                            string sTokenNo = Request["TokenNo"].ToString();
                            sName = Request["Name"].ToString();
                            sDept = Request["Dept"].ToString();
                            sSect = Request["Sect"].ToString();
                            sCategory = Request["Category"].ToString();

                            sWhere += " from ";

                            if (nListCount != 0)
                            {
                                for (int i = 0; i <= nListCount - 1; i++)
                                {
                                    sWhere += "(";
                                }
                            }

                            // Four '(' pair with the next four joins. The category join stays open
                            // for sJoin.
                            sWhere += " ((((ContractWorkerRegister Contractor ";
                            sWhere += " left join ContractWorkers cw on cw.TokenNo=Contractor.tokenno) ";
                            sWhere += " left join Subtypes st on st.id=cw.sregid) ";
                            sWhere += " left join Subtypes d on d.id=cw.deptid) ";
                            sWhere += " left join Subtypes s on s.id=cw.sectid) ";
                            sWhere += " left join Subtypes c on c.id=cw.category ";

                            sWhere += sJoin;
                            // This case writes the FROM clause for any report type, so the query
                            // rests on the general column list built above.
                            sWhere += " where Contractor.sregid=" + sSubRegIDSelected;

                            if (sTokenNo != "")
                            {
                                sWhere += " and Contractor.TokenNo like '%" + SqlText(sTokenNo.Trim()) + "%'";
                            }
                            if (sName != "")
                            {
                                sWhere += " and ltrim(trim(cw.Name) & ' ' & trim(cw.LastName)) like '%" + SqlText(sName.Trim()) + "%'";
                            }
                            if (sDept != strSelect)
                            {
                                sWhere += " and d.name like '%" + SqlText(sDept.Trim()) + "%'";
                            }
                            if (sSect != strSelect)
                            {
                                sWhere += " and s.name like '%" + SqlText(sSect.Trim()) + "%'";
                            }
                            if (sCategory != strSelect)
                            {
                                sWhere += " and c.name like '%" + SqlText(sCategory.Trim()) + "%'";
                            }

                            if (dtFrom != "")
                            {
                                sWhere += " and Contractor.DateTimeIn >=#" + dtFrom + "#";
                            }
                            if (dtTo != "")
                            {
                                sWhere += " and Contractor.DateTimeIn <=#" + dtTo + "#";
                            }
                            if (dtOutFrom != "")
                            {
                                sWhere += " and Contractor.DateTimeOut >=#" + dtOutFrom + "#";
                            }
                            if (dtOutTo != "")
                            {
                                sWhere += " and Contractor.DateTimeOut <=#" + dtOutTo + "#";
                            }
                            sWhere += sUDFWhere;

                            sWhere += " Order By Contractor.DateTimeIn";
                            break;

                        // A call has a single DateTime column, so only the In range filters it and
                        // the Out inputs are not read. GetPageTitleTR shows one range for Call.
                        case "Call":
                            string sCallFor = Request["CallFor"].ToString();
                            string sCallFrom = Request["CallFrom"].ToString();
                            string sAttended = Request["Attended"].ToString();
                            string sSubject = Request["Subject"].ToString();

                            sWhere += " from ";

                            if (nListCount != 0)
                            {
                                for (int i = 0; i <= nListCount - 1; i++)
                                {
                                    sWhere += "(";
                                }
                            }

                            // One '(' pairs with the first join's ')'. The Employees join stays
                            // open for sJoin.
                            sWhere += " (CallsRegister Call";
                            sWhere += " left join Subtypes s on s.id=Call.sregid)";
                            sWhere += " left join Employees e on e.id=Call.callforid";

                            sWhere += sJoin;
                            sWhere += " where Call.sregid=" + sSubRegIDSelected;

                            if (sCallFor != "")
                            {
                                // CallFor can match the free-text recipient or the linked
                                // employee's full name.
                                sWhere += " and (Call.CallFor like '%" + SqlText(sCallFor.Trim())
                                    + "%' or ltrim(trim(e.[Name]) & ' ' & trim(e.LastName)) like '%"
                                    + SqlText(sCallFor.Trim()) + "%')";
                            }
                            if (sCallFrom != "")
                            {
                                sWhere += " and Call.CallFrom like '%" + SqlText(sCallFrom.Trim()) + "%'";
                            }
                            if (sAttended != "")
                            {
                                sWhere += " and Call.AttendedBy like '%" + SqlText(sAttended.Trim()) + "%'";
                            }
                            if (sSubject != "")
                            {
                                sWhere += " and Call.CallSubject like '%" + SqlText(sSubject.Trim()) + "%'";
                            }
                            // Both bounds are inclusive and apply to the call's own DateTime.
                            if (dtFrom != "")
                            {
                                sWhere += " and Call.DateTime >=#" + dtFrom + "#";
                            }
                            if (dtTo != "")
                            {
                                sWhere += " and Call.DateTime <=#" + dtTo + "#";
                            }
                            sWhere += sUDFWhere;

                            sWhere += " Order By Call.DateTime";
                            break;

                        // Follows the same pattern as Contractor, with NonEmployees joined on
                        // TokenNo. Rows are ordered by check-out time.
                        case "NonEmployee":
                            string sTNo = Request["TokenNo"].ToString();
                            sName = Request["Name"].ToString();
                            sDept = Request["Dept"].ToString();
                            sSect = Request["Sect"].ToString();
                            sCategory = Request["Category"].ToString();

                            sWhere += " from ";

                            if (nListCount != 0)
                            {
                                for (int i = 0; i <= nListCount - 1; i++)
                                {
                                    sWhere += "(";
                                }
                            }

                            // Four '(' pair with the next four joins. The category join stays open
                            // for sJoin.
                            sWhere += " ((((NonEmployeeRegister NonEmployee";
                            sWhere += " left join NonEmployees e on e.tokenno = NonEmployee.tokenno)";
                            sWhere += " left join Subtypes st on st.id = e.sregid)";
                            sWhere += " left join Subtypes d on d.id = e.deptid)";
                            sWhere += " left join Subtypes s on s.id = e.sectid)";
                            sWhere += " left join Subtypes c on c.id = e.category";

                            sWhere += sJoin;
                            sWhere += " where NonEmployee.sregid=" + sSubRegIDSelected;

                            if (sTNo != "")
                            {
                                sWhere += " and NonEmployee.TokenNo like '%" + SqlText(sTNo.Trim()) + "%'";
                            }
                            if (sName != "")
                            {
                                // The name is matched against the joined non-employee's full name.
                                sWhere += " and ltrim(trim(e.Name) & ' ' & trim(e.LastName)) like '%" + SqlText(sName.Trim()) + "%'";
                            }
                            if (sDept != strSelect)
                            {
                                sWhere += " and d.name like '%" + SqlText(sDept.Trim()) + "%'";
                            }
                            if (sSect != strSelect)
                            {
                                sWhere += " and s.name like '%" + SqlText(sSect.Trim()) + "%'";
                            }
                            if (sCategory != strSelect)
                            {
                                sWhere += " and c.name like '%" + SqlText(sCategory.Trim()) + "%'";
                            }
                            if (dtFrom != "")
                            {
                                sWhere += " and NonEmployee.DateTimeIn >=#" + dtFrom + "#";
                            }
                            if (dtTo != "")
                            {
                                sWhere += " and NonEmployee.DateTimeIn <=#" + dtTo + "#";
                            }
                            if (dtOutFrom != "")
                            {
                                sWhere += " and NonEmployee.DateTimeOut >=#" + dtOutFrom + "#";
                            }
                            if (dtOutTo != "")
                            {
                                sWhere += " and NonEmployee.DateTimeOut <=#" + dtOutTo + "#";
                            }
                            sWhere += sUDFWhere;

                            sWhere += " Order By NonEmployee.DateTimeOut";
                            break;
                    }

                    // sWhere stays empty only when no code wrote to it, for example an unknown
                    // register with a report type other than general. The register name is
                    // HTML-encoded before it goes into the message.
                    if (sWhere != string.Empty)
                    {
                        BuildReportsTable(sWhere, sFieldWidth, sReportName);
                    }
                    else
                    {
                        lblError.Text = HttpUtility.HtmlEncode(sRegisterName) + "<br/>Invalid/Unknown Report Module!";
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the block above, including a missing request parameter,
                    // ends here. Its text is mapped by GetErrorDescription.
                    lblError.Text = FOASCommon.GetErrorDescription(ex.Message);
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so that the value can sit inside a quoted SQL literal; for
        /// example, it's becomes it''s, and null becomes an empty string. Characters such as % and
        /// _ are left as they are, so inside a like pattern they still act as wildcards.
        /// </summary>
        private static string SqlText(string sValue)
        {
            return (sValue == null) ? string.Empty : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns the trimmed text when it parses as a 64-bit integer, and "0" otherwise.
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 12 " gives
        /// "12" and "-3" gives "-3". "1,000", "12a", an empty string, null and a value out of long
        /// range all give "0".
        /// </summary>
        private static string SqlNumber(string sValue)
        {
            long nValue;
            if (sValue != null
                && long.TryParse(sValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
            {
                return sValue.Trim();
            }
            return "0";
        }

        /// <summary>
        /// Returns the title rows for one page: the report name with "Page X of Y", a row of range
        /// captions and a row of From/To values. The date parameters hide the fields of the same
        /// names, and every caller passes those fields. Only the report name is HTML-encoded; the
        /// page numbers and dates are inserted as given.
        /// </summary>
        private string GetPageTitleTR(string CurrentPageNumber, string TotalPageCount,
            string sInDateFrom, string sInDateTo, string sOutDateFrom, string sOutDateTo)
        {
            StringBuilder sPageTitleTR = new StringBuilder();

            sPageTitleTR.Append("<tr>");

            sPageTitleTR.Append("<td align='left' nowrap class='report_top_heading'>");
            sPageTitleTR.Append(HttpUtility.HtmlEncode(sReportName));
            sPageTitleTR.Append("</td><td align='right'>");
            sPageTitleTR.Append("<span class='report_top_heading'>Page </span>");
            sPageTitleTR.Append("<span class='report_body_text'>" + CurrentPageNumber + "</span>");
            sPageTitleTR.Append("<span class='report_top_heading'> of </span>");
            sPageTitleTR.Append("<span class='report_body_text'>" + TotalPageCount + "</span></td>");
            sPageTitleTR.Append("</tr>");

            sPageTitleTR.Append("<tr>");
            // Keys and Vehicle put the Out range on the left and the In range on the right, the
            // reverse of the default layout below.
            if (sRegisterName == "Keys" || sRegisterName == "Vehicle")
            {
                sPageTitleTR.Append("<td align='left'><span class='report_top_heading'>Date Time Out</span></td>");
                sPageTitleTR.Append("<td align='right'><span class='report_top_heading'>Date Time In</span></td>");

                sPageTitleTR.Append("</tr><tr>");

                sPageTitleTR.Append("<td align='left'><span class='report_top_heading'>From </span><span class='report_body_text'>"
                    + sOutDateFrom + "</span><span class='report_top_heading'>&nbsp; To </span><span class='report_body_text'>"
                    + sOutDateTo + "</span></td>");

                sPageTitleTR.Append("<td align='right'><span class='report_top_heading'>From </span><span class='report_body_text'>"
                    + sInDateFrom + "</span><span class='report_top_heading'>&nbsp; To </span><span class='report_body_text'>"
                    + sInDateTo + "</span></td>");
            }
            else if (sRegisterName == "Call")
            {
                // Call shows one "DateTime" range built from the In values. The second cell of
                // each row is left empty so that the two-column layout holds.
                sPageTitleTR.Append("<td align='left'><span class='report_top_heading'>DateTime </span></td>");
                sPageTitleTR.Append("<td></td></tr>");

                sPageTitleTR.Append("<tr><td align='left'><span class='report_top_heading'>From </span><span class='report_body_text'>"
                    + sInDateFrom + "</span><span class='report_top_heading'> To </span><span class='report_body_text'>"
                    + sInDateTo + "</span></td>");
                sPageTitleTR.Append("<td></td>");
            }
            else
            {
                // The default layout shows the In range on the left and the Out range on the
                // right. For Material these are the GpDt and DueDt ranges.
                sPageTitleTR.Append("<td align='left'><span class='report_top_heading'>Date Time In </span></td>");
                sPageTitleTR.Append("<td align='right'><span class='report_top_heading'>Date Time Out</span></td>");

                sPageTitleTR.Append("</tr><tr>");

                sPageTitleTR.Append("<td align='left'><span class='report_top_heading'>From </span><span class='report_body_text'>"
                    + sInDateFrom + "</span><span class='report_top_heading'>&nbsp; To </span><span class='report_body_text'>"
                    + sInDateTo + "</span></td>");

                sPageTitleTR.Append("<td align='right'><span class='report_top_heading'>From </span><span class='report_body_text'>"
                    + sOutDateFrom + "</span><span class='report_top_heading'>&nbsp; To </span><span class='report_body_text'>"
                    + sOutDateTo + "</span></td>");
            }
            // Closes the last row, which every branch leaves open.
            sPageTitleTR.Append("</tr>");

            return sPageTitleTR.ToString();
        }

        /// <summary>
        /// Runs sSQL and renders the result as pages. Each page holds the title rows, a nested
        /// table with the header row and up to nRowsPerPage data rows, and the footer, and is
        /// appended to sReportHTMLContent. Columns named __hidden are left out of the output. The
        /// sReportHeading parameter is not read; the titles use sReportName.
        /// </summary>
        private void BuildReportsTable(string sSQL, string tdWidth, string sReportHeading)
        {
            try
            {
                DataTable dsGeneral = dataService.GetDataTable(sSQL);

                // A null table is handled the same way as an empty result.
                if (dsGeneral == null)
                {
                    sReportHTMLContent = "<span class='report_top_heading'>&nbsp;No records found matching"
                        + " the input criteria</span>";

                    return;
                }

                TotalRecords = dsGeneral.Rows.Count;
                if (TotalRecords < 1)
                {
                    sReportHTMLContent = "<span class='report_top_heading'>&nbsp;No records found matching"
                        + " the input criteria</span>";

                    return;
                }
                else
                {
                    // Example: 45 rows at 20 per page gives (45-1)/20 = 2, plus 1, so 3 pages.
                    // Exactly 20 rows is not more than 20, so the count stays 0 and becomes 1
                    // page.
                    if (TotalRecords > nRowsPerPage)
                    {
                        PageCount = (TotalRecords - 1) / nRowsPerPage;
                    }
                    else
                    {
                        PageCount = 0;
                    }
                    PageCount = PageCount + 1;

                    CurrentPageNo = 1;

                    // The first title is built here. After each flushed page it is rebuilt with
                    // the next page number.
                    sPageHeader = GetPageTitleTR(CurrentPageNo.ToString(), PageCount.ToString(),
                        sInDateFrom, sInDateTo, sOutDateFrom, sOutDateTo);

                    int iReportTableWidth = 0;
                    // tdWidth ends with '|', so Split leaves one empty piece at the end, which the
                    // bound Length-2 skips. For example, "1|200|100|" splits into four pieces and
                    // only the first three are summed.
                    string[] sFieldWidths = tdWidth.Split('|');

                    for (int k = 0; k <= sFieldWidths.Length - 2; k++)
                    {
                        // A blank or zero width becomes 25 pixels, both in the total and in the
                        // header cell that uses it.
                        if (sFieldWidths[k].Trim().Length == 0 || sFieldWidths[k].Trim() == "0")
                        {
                            sFieldWidths[k] = "25";
                        }
                        // Convert.ToInt32 throws on a non-numeric width, and the catch below
                        // reports it.
                        iReportTableWidth = iReportTableWidth + Convert.ToInt32(sFieldWidths[k]);
                    }

                    // The table is at least 600 pixels wide. For example, widths summing to 301
                    // give 600, and a sum of 850 stays 850.
                    iReportTableWidth = (iReportTableWidth < 600) ? 600 : iReportTableWidth;
                    sReportTableWidth = iReportTableWidth.ToString();

                    // The footer is appended to its current value. This method runs once per
                    // request, so the footer is built once.
                    sPageFooter = sPageFooter + "<tr><td colspan='2' width='100%'"
                        + " align='right' class='report_body_text'>Front Office Automation System "
                        + FOASCommon.APP_VERSION_NO_STRING + "</td></tr>";
                    sPageFooter += "<tr bgcolor='silver' height='1px'><td colspan='2'></td></tr>";

                    DataColumnCollection dcc = dsGeneral.Columns;
                    int nColCount = dcc.Count;
                    sPageHeader2 = "<tr>";

                    // The width at the same column index as the result is used. A '$' in a column
                    // name is turned back into the '.' that Page_Load replaced.
                    for (int k = 0; k < nColCount; k++)
                    {
                        if (dcc[k].ColumnName != "__hidden")
                        {
                            sPageHeader2 = sPageHeader2 + "<td height='25' align='left' width='" + sFieldWidths[k]
                                + "' bgcolor='#C9C9C9' class='report_table_heading'>&nbsp;"
                                + dcc[k].ColumnName.Replace("$", ".") + "</td>";
                        }
                    }
                    sPageHeader2 += "</tr>";
                    // The row counter restarts for the first page. nRowNo keeps counting across
                    // all pages.
                    nCurrentRowNo = 0;

                    foreach (DataRow dtr in dsGeneral.Rows)
                    {
                        nCurrentRowNo++;
                        nRowNo++;

                        // Shading alternates within a page: odd rows are #F2F2F2 and even rows are
                        // white, and the first row of each page is shaded again.
                        sPageContent += ((nCurrentRowNo % 2 == 0)
                            ? "<tr bgcolor='#FFFFFF'>" : "<tr bgcolor='#F2F2F2'>");

                        // dcc1 is the row table's column collection, the same one as dcc, so index
                        // k names the same column in the header and the body.
                        DataColumnCollection dcc1 = dtr.Table.Columns;

                        for (int k = 0; k < nColCount; k++)
                        {
                            if (dcc[k].ColumnName != "__hidden")
                            {
                                // Cell values are HTML-encoded before they go into the markup.
                                sPageContent = sPageContent
                                    + "<td height='20' align='left' class='report_body_text'>&nbsp;"
                                    + HttpUtility.HtmlEncode(dtr[dcc1[k].ColumnName].ToString()) + "</td>";
                            }
                        }
                        sPageContent += "</tr>";

                        // A full page is flushed. The row counter and page number advance only
                        // when rows remain. With 40 rows at 20 per page, the flushes happen at
                        // rows 20 and 40, the second without advancing, and sPageContent is then
                        // empty so nothing more is written after the loop.
                        if (nCurrentRowNo == nRowsPerPage)
                        {
                            sReportHTMLContent += sPageHeader;
                            sReportHTMLContent += "<tr><td colspan='2'><table border='0' align='left'"
                                + " cellspacing='1' cellpadding='2' >";

                            sReportHTMLContent += sPageHeader2;
                            sReportHTMLContent += sPageContent;
                            sReportHTMLContent += "</table></td></tr>";
                            sReportHTMLContent += sPageFooter;

                            if (nRowNo != dsGeneral.Rows.Count)
                            {
                                nCurrentRowNo = 0;
                                CurrentPageNo = CurrentPageNo + 1;
                            }

                            // The content is cleared after every flush, so the check after the
                            // loop sees only rows that did not fill a page.
                            sPageContent = string.Empty;

                            // The title for the next page is prepared here. After the final flush
                            // it is built but not used.
                            sPageHeader = GetPageTitleTR(CurrentPageNo.ToString(), PageCount.ToString(),
                                sInDateFrom, sInDateTo, sOutDateFrom, sOutDateTo);
                        }
                    }
                    // Writes the last, partly filled page, for example the 5 rows of page 3 when
                    // 45 rows are paged by 20.
                    if (sPageContent != string.Empty)
                    {
                        sReportHTMLContent += sPageHeader;
                        sReportHTMLContent += "<tr><td colspan='2'><table border='0' align='left' cellspacing='1'"
                            + " cellpadding='2' >";
                        sReportHTMLContent += sPageHeader2;
                        sReportHTMLContent += sPageContent;
                        sReportHTMLContent += "</table></td></tr>";
                        sReportHTMLContent += sPageFooter;
                    }
                }
            }
            catch (Exception ex)
            {
                // A message naming a multi-part identifier that could not be bound is replaced by
                // a hint to check the inputs. All other errors go through GetErrorDescription.
                if ((ex.Message.Contains("The multi-part identifier"))
                    && (ex.Message.Contains("could not be bound")))
                {
                    lblError.Text = "The inputs you have given is invalid for the Report Type you have selected!";
                    lblError.Text += "<br/>Please check the inputs and try again!";
                }
                else
                {
                    lblError.Text = FOASCommon.GetErrorDescription(ex.Message);
                }
            }
        }

        /// <summary>
        /// Renders the Material return-details query with the same paging, width, header and footer
        /// logic as BuildReportsTable, but shapes each data row by GP number. A row that starts a
        /// new GP, or has no return quantity, shows the line's details. A return row of the same GP
        /// shows only its date and returned quantity. The query aliases the columns [GP No] and [GP
        /// Date]; DataTable lookup by name falls back to ignoring case, so "Gp No" and "Gp Date"
        /// find them.
        /// </summary>
        private void BuildMaterialDetailTable(string sSQL, string tdWidth, string sReportHeading)
        {
            string tmpGpNo = string.Empty;

            try
            {
                DataTable dsGeneral = dataService.GetDataTable(sSQL);

                // A null table is handled the same way as an empty result.
                if (dsGeneral == null)
                {
                    sReportHTMLContent = "<span class='report_top_heading'>&nbsp;No records found matching"
                        + " the input criteria</span>";

                    return;
                }

                TotalRecords = dsGeneral.Rows.Count;
                if (TotalRecords < 1)
                {
                    sReportHTMLContent = "<span class='report_top_heading'>&nbsp;No records found matching"
                        + " the input criteria</span>";

                    return;
                }
                else
                {
                    if (TotalRecords > nRowsPerPage)
                    {
                        // The page count is worked out as in BuildReportsTable: for example, 21
                        // rows at 10 per page gives 20/10 + 1 = 3 pages.
                        PageCount = (TotalRecords - 1) / nRowsPerPage;
                    }
                    else
                    {
                        PageCount = 0;
                    }
                    PageCount = PageCount + 1;

                    CurrentPageNo = 1;

                    sPageHeader = GetPageTitleTR(CurrentPageNo.ToString(), PageCount.ToString(), sInDateFrom, sInDateTo, sOutDateFrom, sOutDateTo);

                    int iReportTableWidth = 0;
                    // The width handling matches BuildReportsTable: the trailing empty piece is
                    // skipped, blank or zero widths become 25, and the total has a minimum of 600.
                    string[] sFieldWidths = tdWidth.Split('|');

                    for (int k = 0; k <= sFieldWidths.Length - 2; k++)
                    {
                        if (sFieldWidths[k].Trim().Length == 0 || sFieldWidths[k].Trim() == "0")
                        {
                            sFieldWidths[k] = "25";
                        }
                        iReportTableWidth = iReportTableWidth + Convert.ToInt32(sFieldWidths[k]);
                    }
                    iReportTableWidth = (iReportTableWidth < 600) ? 600 : iReportTableWidth;
                    sReportTableWidth = iReportTableWidth.ToString();

                    // The footer is appended once per request, as in BuildReportsTable.
                    sPageFooter = sPageFooter + "<tr><td colspan='2' width='100%'"
                        + " align='right' class='report_body_text'>Front Office Automation System "
                        + FOASCommon.APP_VERSION_NO_STRING + "</td></tr>";
                    sPageFooter += "<tr bgcolor='silver' height='1px'><td colspan='2'></td></tr>";

                    DataColumnCollection dcc = dsGeneral.Columns;
                    int nColCount = dcc.Count;
                    sPageHeader2 = "<tr>";

                    // Every column gets a header cell here, because this query has no __hidden
                    // column.
                    for (int k = 0; k < nColCount; k++)
                    {
                        sPageHeader2 = sPageHeader2 + "<td height='20' align='left' width='" + sFieldWidths[k]
                            + "' bgcolor='#C9C9C9' class='report_table_heading'>&nbsp;"
                            + dcc[k].ColumnName.Replace("$", ".") + "</td>";
                    }
                    sPageHeader2 += "</tr>";
                    nCurrentRowNo = 0;

                    // tmpGpNo starts as the first row's GP number, so the first row goes through
                    // the same-GP branch below.
                    tmpGpNo = dsGeneral.Rows[0]["Gp No"].ToString();
                    foreach (DataRow dtr in dsGeneral.Rows)
                    {
                        nCurrentRowNo++;
                        nRowNo++;

                        sPageContent += ((nCurrentRowNo % 2 == 0)
                            ? "<tr bgcolor='#FFFFFF'>" : "<tr bgcolor='#F2F2F2'>");

                        // On a new GP number, every column except the last two is written, with
                        // "Sent" right-aligned and empty values as blank cells. Two blank cells
                        // then stand in for Return Date and Return Qty.
                        if (tmpGpNo != dtr["Gp No"].ToString())
                        {
                            // Length - 2 leaves out Return Date and Return Qty. For the
                            // eight-column query this writes six cells.
                            for (int k = 0; k < dtr.ItemArray.Length - 2; k++)
                            {
                                if (dtr.ItemArray[k].ToString() == "")
                                {
                                    sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                }
                                else
                                {
                                    if (dsGeneral.Columns[k].ColumnName.ToString() == "Sent")
                                    {
                                        sPageContent = sPageContent
                                        + "<td height='20' align='right' class='report_body_text'>&nbsp;"
                                        + HttpUtility.HtmlEncode(dtr.ItemArray[k].ToString()) + "</td>";
                                    }
                                    else
                                    {
                                        sPageContent = sPageContent
                                        + "<td height='20' align='left' class='report_body_text'>&nbsp;"
                                        + HttpUtility.HtmlEncode(dtr.ItemArray[k].ToString()) + "</td>";
                                    }
                                }
                            }
                            sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                            sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";

                            // The GP number is remembered so that the following rows of the same
                            // GP take the other branch.
                            tmpGpNo = dtr["Gp No"].ToString();
                        }
                        else
                        {
                            // A row of the same GP with no return is written like a new-GP row.
                            // The test compares text, so only a value whose string form is exactly
                            // "0.00" or "0" counts as no return.
                            if (dtr["Return Qty"].ToString() == "0.00" || dtr["Return Qty"].ToString() == "0")
                            {
                                for (int k = 0; k < dtr.ItemArray.Length - 2; k++)
                                {
                                    if (dtr.ItemArray[k].ToString() == "")
                                    {
                                        sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                    }
                                    else
                                    {
                                        if (dsGeneral.Columns[k].ColumnName.ToString() == "Sent")
                                        {
                                            sPageContent = sPageContent
                                            + "<td height='20' align='right' class='report_body_text'>&nbsp;"
                                            + HttpUtility.HtmlEncode(dtr.ItemArray[k].ToString()) + "</td>";
                                        }
                                        else
                                        {
                                            sPageContent = sPageContent
                                            + "<td height='20' align='left' class='report_body_text'>&nbsp;"
                                            + HttpUtility.HtmlEncode(dtr.ItemArray[k].ToString()) + "</td>";
                                        }
                                    }
                                }
                                sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                tmpGpNo = dtr["Gp No"].ToString();
                            }
                            else
                            {
                                // A row of the same GP with a return gets six blank cells under
                                // the detail columns. Then the GP Date value goes in the Return
                                // Date position, followed by the Return Qty value; tmpGpNo is left
                                // unchanged.
                                sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                sPageContent += "<td height='20' align='left' class='report_body_text'>&nbsp;</td>";
                                sPageContent += "<td height='20' align='right' class='report_body_text'>&nbsp;</td>";

                                sPageContent = sPageContent + "<td height='20' align='left' class='report_body_text'>&nbsp;" + dtr["Gp Date"].ToString() + "</td>";
                                sPageContent = sPageContent + "<td height='20' align='right' class='report_body_text'>&nbsp;" + dtr["Return Qty"].ToString() + "</td>";
                            }
                        }
                        // Every branch writes eight cells, so each row lines up with the eight
                        // header cells.
                        sPageContent += "</tr>";

                        // A full page is flushed with the same rules as in BuildReportsTable: the
                        // page number advances only while rows remain.
                        if (nCurrentRowNo == nRowsPerPage)
                        {
                            sReportHTMLContent += sPageHeader;
                            sReportHTMLContent += "<tr><td colspan='2'><table border='0' align='left'"
                                + " cellspacing='1' cellpadding='2' >";

                            sReportHTMLContent += sPageHeader2;
                            sReportHTMLContent += sPageContent;
                            sReportHTMLContent += "</table></td></tr>";
                            sReportHTMLContent += sPageFooter;

                            if (nRowNo != dsGeneral.Rows.Count)
                            {
                                nCurrentRowNo = 0;
                                CurrentPageNo = CurrentPageNo + 1;
                            }

                            sPageContent = string.Empty;

                            sPageHeader = GetPageTitleTR(CurrentPageNo.ToString(), PageCount.ToString(),
                                sInDateFrom, sInDateTo, sOutDateFrom, sOutDateTo);
                        }
                    }
                    // Writes the last, partly filled page.
                    if (sPageContent != string.Empty)
                    {
                        sReportHTMLContent += sPageHeader;
                        sReportHTMLContent += "<tr><td colspan='2'><table border='0' align='left' cellspacing='1'"
                            + " cellpadding='2' >";
                        sReportHTMLContent += sPageHeader2;
                        sReportHTMLContent += sPageContent;
                        sReportHTMLContent += "</table></td></tr>";
                        sReportHTMLContent += sPageFooter;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error text is mapped the same way as in BuildReportsTable.
                if ((ex.Message.Contains("The multi-part identifier"))
                    && (ex.Message.Contains("could not be bound")))
                {
                    lblError.Text = "The inputs you have given is invalid for the Report Type you have selected!";
                    lblError.Text += "<br/>Please check the inputs and try again!";
                }
                else
                {
                    lblError.Text = FOASCommon.GetErrorDescription(ex.Message);
                }
            }
        }
    }
}
