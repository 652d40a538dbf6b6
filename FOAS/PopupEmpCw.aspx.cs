/*
 * Backs a pop-up search grid of active people. The query-string Value picks the list. "calls"
 * gives employees, "nonEmp" gives non-employees, and "contract" gives contract workers. Any other
 * value gives an employee or contractor list chosen in cboEmployeesType. Each bind method builds a
 * parameterised Jet SELECT from the code, name and department filters, fetches it through
 * dataService.GetDataTable, and applies the sort held in the inherited LastSortColumn and
 * LastSortDirection. It then binds gvPopupEmp with column 0 hidden and column 1 headed Code or
 * Token No. The search, paging and sorting handlers repeat the same Value dispatch, so every
 * postback rebinds the list the page opened with.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using FOAS.CodeLibrary;



namespace FOAS
{
    public partial class PopupEmpCw : basePage
    {

        /// <summary>
        /// SQL of the current bind. It is rebuilt on each bind and lives only for this request's
        /// page instance.
        /// </summary>
        private string popupgv = string.Empty;
        /// <summary>
        /// Title and search caption for the current list, assigned by the bind methods.
        /// </summary>
        protected string sTitle;
        protected string Search;
        protected void Page_Load(object sender, EventArgs e)
        {
            
            // Client-side key filters are attached on every request, postbacks included.
            txtEmpCode.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtEmpName.Attributes.Add("onkeypress", "return isAlpha(event);");
            if (!IsPostBack)
            {
                FOASCommon.SetGridSettings(gvPopupEmp);
                SetFocus(txtEmpCode);
                // The department list is filled before any bind, because every bind reads
                // cboDepartment.SelectedValue. Its placeholder row has value "0", which the binds
                // treat as no department filter.
                FillDropDown();                
                
                if (Request["Value"] == "calls")
                {
                    CallsBind();
                }
                else if (Request["Value"] == "nonEmp")
                {
                    NonEmployeesBind();
                }
                else if (Request["value"] == "contract")
                {
                    ContractWorkerBind();
                }
                else
                {
                    // Only this default mode shows the row with the employee or contractor type
                    // choice.
                    trType.Visible = true;
                    SetFocus(cboEmployeesType);

                    EmpConBind();
                }
            }
           
        }

       
        /// <summary>
        /// Index 0 lists employees keyed by Code, and index 1 lists contract workers keyed by
        /// TokenNo. Both queries return the same column names and fill Category, DeptName,
        /// subRegister and ImageFileExtn with empty strings, so one grid definition binds to either
        /// result. Each filter appends its ? marker and then its parameter, keeping the positional
        /// order aligned.
        /// </summary>
        private void EmpConBind()
        {
            sptoken.Visible = false;
            spCode.Visible = true;
            List<OleDbParameter> parameters = new List<OleDbParameter>();

            int index = cboEmployeesType.SelectedIndex;
            if (index == 0)
            {
                popupgv = @" SELECT E.ID, E.Code as Code, E.Name, ltrim(trim(E.Name) & '|' & trim(E.LastName)) as sFullName, ";
                popupgv += @" ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as FullName, S1.Name as Department, S2.Name as [Section], ";
                popupgv += @" '' as Category,'' as DeptName,'' as subRegister,'' as ImageFileExtn ";
                popupgv += @" from (Employees E ";
                popupgv += @" Left Join SubTypes S1 on E.DEPTID=S1.ID) ";
                popupgv += @" Left Join SubTypes S2 on E.SECTID=S2.ID ";
                popupgv += @" Where E.IsActive = True ";
                sTitle = "Employee List";
                Search = "Employee Search";

                //Filter by Token No
                string sCode = txtEmpCode.Text.Trim();
                if (sCode != string.Empty)
                {
                    popupgv += @" and E.CODE Like ?";
                    // The code filter is a substring match. Typing "12" sends "%12%", which
                    // matches codes such as "E123" or "512".
                    parameters.Add(new OleDbParameter("@Code", "%" + sCode + "%"));
                }
                //Filter By Department
                string sdept = cboDepartment.SelectedValue;
                // "0" is the placeholder row's ID from FillDropDown, meaning any department.
                if (sdept != "0")
                {
                    popupgv += @" and E.DeptID = ?";
                    parameters.Add(new OleDbParameter("@DeptID", sdept));
                }
                //Filter by NAme
                string sname = txtEmpName.Text.Trim();
                if (sname != string.Empty)
                {
                    // First and last name are trimmed and joined with one space before matching,
                    // so "Ann Le" can match across both fields.
                    popupgv += @" and (ltrim(trim(E.Name) & ' ' & trim(E.LastName)) Like ?)";
                    parameters.Add(new OleDbParameter("@Name", "%" + sname + "%"));
                }
                popupgv += @" Order By (ltrim(trim(E.Name) & ' ' & trim(E.LastName)))";

            }
            else if (index == 1)
            {
                sptoken.Visible = true;
                spCode.Visible = false;

                // Contract workers expose TokenNo under the alias Code, so the grid's code column
                // binds the same way for both types.
                popupgv = @" SELECT C.ID,C.TokenNo as Code, C.Name, ltrim(trim(C.Name) & '|' & trim(C.LastName)) as sFullName, ";
                popupgv += @" ltrim(trim(C.Name) & ' ' & trim(C.LastName)) as FullName, S1.Name as Department, S2.Name as [Section], ";
                popupgv += @" '' as Category,'' as DeptName,'' as subRegister,'' as ImageFileExtn ";
                popupgv += @" from (Contractworkers C ";
                popupgv += @" Left Join SubTypes S1 on C.DEPTID=S1.ID) ";
                popupgv += @" Left Join SubTypes S2 on C.SECTID=S2.ID ";
                popupgv += @" Where C.IsActive = True ";
                sTitle = "Contractor List";
                Search = "Contractor Search";
                //Filter by Token No
                string sCode = txtEmpCode.Text.Trim();
                if (sCode != string.Empty)
                {
                    popupgv += @" and C.TokenNo Like ?";
                    parameters.Add(new OleDbParameter("@TokenNo", "%" + sCode + "%"));
                }
                //Filter By Department
                string sdept = cboDepartment.SelectedValue;
                if (sdept != "0")
                {
                    popupgv += @" and C.DeptID = ?";
                    parameters.Add(new OleDbParameter("@DeptID", sdept));
                }
                //FIlter by Name
                string sname = txtEmpName.Text.Trim();
                if (sname != string.Empty)
                {
                    popupgv += @" and (ltrim(trim(C.Name) & ' ' & trim(C.LastName)) like ?) ";
                    parameters.Add(new OleDbParameter("@Name", "%" + sname + "%"));
                }

                popupgv += @" Order By ltrim(trim(C.Name) & ' ' & trim(C.LastName))";



            }

            gvPopupEmp.Columns[0].Visible = true;
            DataTable dt = dataService.GetDataTable(popupgv, parameters.ToArray());

            DataView dvPublic = dt.DefaultView;
            
            // A saved sort overrides the SQL ORDER BY. The direction carries its own leading
            // space, so column "FullName" and " DESC" give the sort "FullName DESC".
            if (LastSortDirection !=string.Empty && LastSortColumn != string.Empty)
            {
                dvPublic.Sort = LastSortColumn + LastSortDirection;
            }
           

            gvPopupEmp.DataSource = dvPublic;
            // Column 0 is hidden before DataBind, so it renders for no row.
            gvPopupEmp.Columns[0].Visible = false;
            if (index == 0)
            {
                // Column 1 shows Code for employees and Token No for contractors, matching the
                // code field each query uses.
                gvPopupEmp.Columns[1].HeaderText = "Code";
            }
            else
            {
                gvPopupEmp.Columns[1].HeaderText = "Token No";
            }
            gvPopupEmp.DataBind();
        }

        public void FillDropDown()
        {
            // Passing true adds the placeholder row with ID 0, which every bind reads as no
            // department filter.
            cboDepartment.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDepartment.DataTextField = "Name";
            cboDepartment.DataValueField = "ID";
            cboDepartment.DataBind();          
          
        }

        /// <summary>
        /// Handles only the Search command and rebinds the list chosen by Value. The filter boxes
        /// are read inside the bind methods, so the search uses what the user entered on this
        /// postback.
        /// </summary>
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Search")
            {
                if (Request["Value"] == "nonEmp")
                {
                    NonEmployeesBind();
                }
                else if (Request["Value"] == "calls")
                {
                    CallsBind();
                }
                else if (Request["Value"] == "contract")
                {
                    ContractWorkerBind();
                }
                else
                {
                    
                    EmpConBind();
                }
            }
        }

        protected void gvPopupEmp_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            // PageIndex is set before rebinding, because DataBind renders the page it names.
            gvPopupEmp.PageIndex = e.NewPageIndex;
            if (Request["Value"] == "nonEmp")
            {
                NonEmployeesBind();
            }
            else if (Request["Value"] == "calls")
            {
                CallsBind();
            }
            else if (Request["Value"] == "contract")
            {
                ContractWorkerBind();
            }
            else
            {
               
                EmpConBind();
            }
        }

        /// <summary>
        /// Lists active non-employees by token number. It joins SubTypes seven times to turn IDs
        /// into names, and iif(IsNull(...)) turns missing lookups into empty strings. Every join
        /// but the last is wrapped in parentheses, the nesting Jet SQL uses for chained joins.
        /// hdntxtNEmp is set to "1" here and "2" in ContractWorkerBind, marking which kind of list
        /// the page shows.
        /// </summary>
        protected void NonEmployeesBind()
        {
            trType.Visible = false;
            hdntxtNEmp.Value = "1";
            sptoken.Visible = true;
            spCode.Visible = false;
            sTitle = "NonEmployee List";
            Search = "NonEmployee search";
            List<OleDbParameter> parameters = new List<OleDbParameter>();

            string scommandText;
            scommandText = " SELECT NE.ID, NE.Tokenno as Code, ltrim(trim(NE.Name) & ' ' & trim(NE.LastName)) as FullName, ";
            scommandText += " ltrim(trim(NE.Name) & '|' & trim(NE.LastName)) as sFullName, NE.ImageFileExtn, iif(IsNull(B.Name), '', B.Name) as SubRegister, ";
            scommandText += " iif(IsNull(C.Name), '', C.Name) as DeptName, iif(IsNull(D.Name), '', D.Name) as Category, iif(IsNull(E.Name), '', E.Name) as  Department, ";
            scommandText += " iif(IsNull(F.Name), '', F.Name) as [Section], iif(IsNull(G.Name), '', G.Name) as  Building, iif(IsNull(H.Name), '', H.Name) as bGroup, ";
            scommandText += " NE.IsActive as IsActive, iif(IsNull(NE.ValidFrom), '', NE.ValidFrom) as ValidFrom, ";
            scommandText += " iif(IsNull(NE.ValidTo), '', NE.ValidTo) as ValidTo ";
            scommandText += " from ((((((NonEmployees NE ";
            scommandText += " Left Join SubTypes B on NE.SREGID=B.ID) ";
            scommandText += " Left Join SubTypes C on NE.DEPTID = C.ID) ";
            scommandText += " Left Join SubTypes D on NE.Category = D.ID) ";
            scommandText += " Left Join SubTypes E on NE.Deptid = E.ID) ";
            scommandText += " Left Join SubTypes F on NE.sectid = F.ID) ";
            scommandText += " Left Join SubTypes G on NE.Bldgid = G.ID) ";
            scommandText += " Left Join SubTypes H on NE.Bgrpid = H.ID ";
            scommandText += " Where NE.IsActive = True";
            
            string sCode = txtEmpCode.Text.Trim();
            if (sCode != string.Empty)
            {
                scommandText +=  @" and NE.Tokenno Like ?";
                parameters.Add(new OleDbParameter("@Tokenno", "%" + sCode + "%"));
            }
            string sFName = txtEmpName.Text.Trim();
            if (sFName != string.Empty)
            {
                scommandText += @" and (ltrim(trim(NE.Name) & ' ' & trim(NE.LastName)) like ?) ";
                parameters.Add(new OleDbParameter("@Name", "%" + sFName + "%"));
            }

            // Here the name filter is added before the department filter. The order still works
            // because each parameter is appended right after its own marker.
            string sDepartment = cboDepartment.SelectedValue;
            if (sDepartment != "0")
            {
                scommandText += @" and NE.DEPTID = ?";
                parameters.Add(new OleDbParameter("@DeptID", sDepartment));
            }

            scommandText += @" Order By ltrim(trim(NE.Name) & ' ' & trim(NE.LastName)) ";

            gvPopupEmp.Columns[0].Visible = true;
            DataTable dt = dataService.GetDataTable(scommandText, parameters.ToArray());
            DataView dvPublic = dt.DefaultView;

            if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
            {
                dvPublic.Sort = LastSortColumn + LastSortDirection;
            }


            gvPopupEmp.DataSource = dvPublic;
            gvPopupEmp.Columns[0].Visible = false;
            gvPopupEmp.Columns[1].HeaderText = "Token No";
            gvPopupEmp.DataBind();
        }

        /// <summary>
        /// Runs the same employee query as index 0 of EmpConBind. It hides the type choice and
        /// always heads column 1 with Code.
        /// </summary>
        protected void CallsBind()
        {
            trType.Visible = false;
            sptoken.Visible = false;
            spCode.Visible = true;
            sTitle = "Employee List";
            Search = "Employee Search";
            List<OleDbParameter> parameters = new List<OleDbParameter>();
            popupgv = @" SELECT E.ID, E.Code as Code, E.Name, ltrim(trim(E.Name) & '|' & trim(E.LastName)) as sFullName, ";
            popupgv += @" ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as FullName, S1.Name as Department, S2.Name as [Section], ";
            popupgv += @" '' as Category,'' as DeptName,'' as subRegister,'' as ImageFileExtn ";
            popupgv += @" from (Employees E ";
            popupgv += @" Left Join SubTypes S1 on E.DEPTID=S1.ID) ";
            popupgv += @" Left Join SubTypes S2 on E.SECTID=S2.ID ";
            popupgv += @" Where E.IsActive = True ";
            //Filter by Token No
            string sCode = txtEmpCode.Text.Trim();
            if (sCode != string.Empty)
            {
                popupgv += @" and E.CODE Like ?";
                parameters.Add(new OleDbParameter("@Code", "%" + sCode + "%"));
            }
            //Filter By Department
            string sdept = cboDepartment.SelectedValue;
            if (sdept != "0")
            {
                popupgv += @" and E.DeptID = ?";
                parameters.Add(new OleDbParameter("@DeptID", sdept));
            }
            //Filter by NAme
            string sname = txtEmpName.Text.Trim();
            if (sname != string.Empty)
            {
                popupgv += @" and (ltrim(trim(E.Name) & ' ' & trim(E.LastName)) Like ?)";
                parameters.Add(new OleDbParameter("@Name", "%" + sname + "%"));
            }
            popupgv += @" Order By (ltrim(trim(E.Name) & ' ' & trim(E.LastName)))";
            gvPopupEmp.Columns[0].Visible = true;
            DataTable dt = dataService.GetDataTable(popupgv, parameters.ToArray());

            DataView dvPublic =  dt.DefaultView;
            
            if (LastSortDirection !=string.Empty && LastSortColumn != string.Empty)
            {
                dvPublic.Sort = LastSortColumn + LastSortDirection;
            }
           

            gvPopupEmp.DataSource =   dvPublic;
            gvPopupEmp.Columns[0].Visible = false;
            gvPopupEmp.Columns[1].HeaderText = "Code";
            gvPopupEmp.DataBind();
        }

        /// <summary>
        /// Contract-worker counterpart of NonEmployeesBind. It uses the same seven joins and
        /// empty-string replacements, adds Name and LastName as separate columns, and filters the
        /// code on Tokenno.
        /// </summary>
        protected void ContractWorkerBind()
        {
            trType.Visible = false;
            hdntxtNEmp.Value = "2";
            sptoken.Visible = true;
            spCode.Visible = false;
            
            sTitle = "Contractor List";
            Search = "Contractor search";
            List<OleDbParameter> parameters = new List<OleDbParameter>();
            popupgv = @" Select CW.ID, CW.Tokenno as CODE, CW.Name, CW.LastName, ltrim(trim(CW.Name) & ' ' & trim(CW.LastName)) as FullName, ";
            popupgv += @" ltrim(trim(CW.Name) & '|' & trim(CW.LastName)) as sFullName, CW.ImageFileExtn, ";
            popupgv += @" iif(IsNull(B.Name), '', B.Name) as SubRegister, iif(IsNull(C.Name), '', C.Name) as DeptName, ";
            popupgv += @" iif(IsNull(D.Name), '', D.Name) as Category, iif(IsNull(E.Name), '', E.Name) as Department, ";
            popupgv += @" iif(IsNull(F.Name), '', F.Name) as [Section], iif(IsNull(G.Name), '', G.Name) as Building, ";
            popupgv += @" iif(IsNull(H.Name), '', H.Name) as bGroup, CW.IsActive as IsActive, ";
            popupgv += @" iif(IsNull(CW.ValidFrom), '', CW.ValidFrom) as ValidFrom, iif(IsNull(CW.ValidTo), '', CW.ValidTo) as ValidTo ";
            popupgv += @" from ((((((ContractWorkers CW ";
            popupgv += @" Left Join SubTypes B on CW.SREGID=B.ID) ";
            popupgv += @" Left Join SubTypes C on CW.DEPTID = C.ID) ";
            popupgv += @" Left Join SubTypes D on CW.Category = D.ID) ";
            popupgv += @" Left Join SubTypes E on CW.Deptid = E.ID) ";
            popupgv += @" Left Join SubTypes F on CW.sectid = F.ID) ";
            popupgv += @" Left Join SubTypes G on CW.Bldgid = G.ID) ";
            popupgv += @" Left Join SubTypes H on CW.Bgrpid = H.ID ";
            popupgv += @" Where CW.IsActive = True ";
            //Filter by Token No
            string sCode = txtEmpCode.Text.Trim();
            if (sCode != string.Empty)
            {
                popupgv += @" and CW.Tokenno Like ?";
                parameters.Add(new OleDbParameter("@Tokenno", "%" + sCode + "%"));
            }
            //Filter By Department
            string sdept = cboDepartment.SelectedValue;
            if (sdept != "0")
            {
                popupgv += @" and CW.DEPTID = ?";
                parameters.Add(new OleDbParameter("@DeptID", sdept));
            }
            //FIlter by Name
            string sname = txtEmpName.Text.Trim();
            if (sname != string.Empty)
            {
                popupgv += @" and (ltrim(trim(CW.Name) & ' ' & trim(CW.LastName)) Like ?) ";
                parameters.Add(new OleDbParameter("@Name", "%" + sname + "%"));
            }

            popupgv += @" Order By ltrim(trim(CW.Name) & ' ' & trim(CW.LastName)) ";
            gvPopupEmp.Columns[0].Visible = true;
              
            DataTable dt = dataService.GetDataTable(popupgv, parameters.ToArray());

            DataView dvPublic = dt.DefaultView;
              
              if (LastSortDirection !=string.Empty && LastSortColumn != string.Empty)
              {
                dvPublic.Sort = LastSortColumn + LastSortDirection;
              }

            gvPopupEmp.DataSource = dvPublic;
            gvPopupEmp.Columns[0].Visible = false;
            gvPopupEmp.Columns[1].HeaderText = "Token No";
            gvPopupEmp.DataBind();
        }


        protected void cboEmployeesType_SelectedIndexChanged1(object sender, EventArgs e)
        {
              
            // Changing the type rebinds at once with the current filters, switching the query and
            // column 1's header.
            EmpConBind();
        }

        /// <summary>
        /// Stores the clicked column and flips the direction. Any value other than " DESC",
        /// including the first, becomes " DESC", and " DESC" becomes " ASC". The flip ignores which
        /// column was clicked, so a new column can start in either direction. The list is then
        /// rebound by the same Value dispatch as the other handlers.
        /// </summary>
        protected void gvPopupEmp_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != @" DESC")
            {
                LastSortDirection = @" DESC";
                if (Request["Value"] == "nonEmp")
                {
                    NonEmployeesBind();
                }
                else if (Request["Value"] == "calls")
                {
                    CallsBind();
                }
                else if (Request["Value"] == "contract")
                {
                    ContractWorkerBind();
                }
                else
                {
                    EmpConBind();
                }
                
            }
            else
            {
                LastSortDirection = @" ASC";
                if (Request["Value"] == "nonEmp")
                {
                    NonEmployeesBind();
                }
                else if (Request["Value"] == "calls")
                {
                    CallsBind();
                }
                else if (Request["Value"] == "contract")
                {
                    ContractWorkerBind();
                }
                else
                {

                    EmpConBind();
                }                
            }
        }

        protected void gvPopupEmp_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is touched. It receives the current sort state and the text
                // "Token No".
                FOASCommon.MakeGridViewHeaderClickable(gvPopupEmp, e.Row, LastSortColumn, LastSortDirection, "Token No");
            }
              
        }
              
      
        
    }
}
