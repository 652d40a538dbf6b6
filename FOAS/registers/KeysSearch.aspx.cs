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
    public partial class KeysSearch : basePage
    {
        #region Form ELEMETNS

        // The variables like cboSubreg, txtName, txtKeyNo, etc., are controls
        // dragged and dropped on the user form. All UI control names start
        //with 3 letters to indicate their type thus: cbo = ComboBox,
        // txt = TextBox, lbl = Label, btn = Button, etc. The remaining part
        // of their names should be meaningful to the programmer.
        // MODULE_NAME constant defines the SubTypeCode that is used to check user access.
        //This elements are been declared in the KeysSearch.aspx.designer.cs
        private const string MODULE_NAME = "Key Register";
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";


        #endregion

        #region Event Handlers

        /// <summary>
        ///	Page_Load event handler. This page is called as the first event of this page.
        ///	<param name="sender">Reference to the object that fired the event.</param>
        ///	<param name="e">Event Class</param>
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            txtEmpName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtNoofKeys.Attributes.Add("onkeypress", "return isNumeric(event)");
            txtKeyNo.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
            this.DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table3);

            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != string.Empty)
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
            if (AccessMessage != string.Empty)
            {
                btnSearch.Visible = false;
                btnClear.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            if (!IsPostBack)
            {
                SetFocus(cboSubreg);
                FOASCommon.SetGridSettings(gvKeysReg);
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
                FillDropDown();
                gvKeysReg.DataSource = null;
                gvKeysReg.DataBind();
            }
        }

        /// <summary>
        /// This function will help to do the appropriate action by the command name 
        /// here it could be search and deleteentry
        /// Here we will be checking where the particular row is deletable or not, if not it will display error else it will perform delete
        /// </summary>
        protected void Page_Command(object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Search")
            {
                GridViewBind();
            }
            else if (e.CommandName == "DeleteEntry")
            {
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != string.Empty)
                {
                    lblMesg.Text = AccessMessage;
                    return;
                }
                GridViewRow row = gvKeysReg.Rows[int.Parse(e.CommandArgument.ToString()) - 1];
                string id = row.Cells[0].Text;
                AccessMessage = FOASCommon.IsEntryDeletable(MODULE_NAME, id);
                if (AccessMessage == string.Empty)
                {
                    string result = dataService.ExecCommand("Delete from KeysRegister where ID=" + id);
                    if (result == string.Empty)
                        Response.Redirect("KeysSearch.aspx?");
                    else
                        lblMesg.Text = FOASCommon.GetErrorDescription(result);
                }
                else
                {
                    lblMesg.Text = AccessMessage;
                }
            }
        }

        /// <summary>
        /// This function will fill all the ComboBox with static date
        /// </summary>
        private void FillDropDown()
        {
            cboSubreg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_KEYS, true, "");
            cboSubreg.DataTextField = "Name";
            cboSubreg.DataValueField = "ID";
            cboSubreg.DataBind();

            cbodept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cbodept.DataTextField = "Name";
            cbodept.DataValueField = "ID";
            cbodept.DataBind();

            ClearSectionList();
        }

        /// <summary>
        /// This function binds the records from the table KeysRegister to the gvKeysReg gridview.
        /// </summary>
        private void GridViewBind()
        {
            string sqlquery = string.Empty;
            string subregID = string.Empty;
            string deptId = string.Empty;
            string sectId = string.Empty;
            string empName = string.Empty;
            string keyNo = string.Empty;
            string keyCount = string.Empty;
            string dateOutFrom = string.Empty;
            string dateOutTo = string.Empty;
            string dateInFrom = string.Empty;
            string dateInTo = string.Empty;

            sqlquery += " Select KR.*, Switch(Not IsNull(KR.EmpId), ltrim(trim(E.Name) & ' ' & trim(E.LastName)), ";
            sqlquery += " Not IsNull(KR.CWId), ltrim(trim(C.Name) & ' ' & trim(C.LastName)), ";
            sqlquery += " (isnull(KR.EmpId) and isnull(KR.CWID)), KR.Name) as EmpName, ";
            sqlquery += " iif(isnull(E.code), C.TokenNo, E.Code) as EmpCode, S1.NAME AS SubRegister, ";
            sqlquery += " S2.Name as Department, S3.Name as [Section], ";
            sqlquery += FOASCommon.GetDateFormat("DateTimeOut", "DateTime Out") + ",";
            sqlquery += FOASCommon.GetDateFormat("DateTimeIn", "DateTime In") + ",";
            sqlquery += " iif(now() > DateTimeInExpected, 1, 0) as Highlight ";
            sqlquery += " from ((((KeysRegister KR ";
            sqlquery += " Left Join SUBTYPES S1 ON KR.SRegID=S1.ID) ";
            sqlquery += " Left Join SUBTYPES S2 ON KR.DeptID=S2.ID) ";
            sqlquery += " Left Join SUBTYPES S3 ON KR.SectID=S3.ID) ";
            sqlquery += " Left Join EMPLOYEES E ON KR.EmpID=E.ID or KR.Name= E.Name) ";
            sqlquery += " Left Join Contractworkers C on KR.CWID=C.ID or KR.Name= C.Name ";
            sqlquery += " where 1=1 ";

            subregID = cboSubreg.SelectedValue.Trim();
            int subregIDValue;
            if (subregID != "0" && int.TryParse(subregID, out subregIDValue))
            {
                sqlquery = sqlquery + " and KR.SregID = " + subregIDValue;
            }

            deptId = cbodept.SelectedValue.Trim();
            int deptIdValue;
            if (deptId != "0" && int.TryParse(deptId, out deptIdValue))
            {
                sqlquery = sqlquery + " and KR.DeptId =" + deptIdValue;
            }

            sectId = cboSect.SelectedValue.Trim();
            int sectIdValue;
            if (sectId != "0" && int.TryParse(sectId, out sectIdValue))
            {
                sqlquery = sqlquery + " and KR.SectID =" + sectIdValue;
            }

            empName = txtEmpName.Text.Trim();
            if (empName != string.Empty)
            {
                empName = empName.Replace("'", "''");
                sqlquery = sqlquery + " and (ltrim(trim(E.Name) & ' ' & trim(E.LastName)) like '%" + empName + "%' or ltrim(trim(C.Name) & ' ' & trim(C.LastName)) like '%" + empName + "%' or KR.Name like '%" + empName + "%')";
            }

            keyNo = txtKeyNo.Text.Trim();
            if (keyNo != string.Empty)
            {
                sqlquery = sqlquery + " and KeyNumbers like '%" + keyNo.Replace("'", "''") + "%'";
            }

            keyCount = txtNoofKeys.Text.Trim();
            int keyCountValue;
            if (keyCount != string.Empty && int.TryParse(keyCount, out keyCountValue))
            {
                sqlquery = sqlquery + " and KeyCount =" + keyCountValue;
            }

            dateOutFrom = DateFunctions.ConvertDtFormat(dpDateTimeOutFrom.DateValue.Trim());
            dateOutTo = DateFunctions.ConvertDtFormat(dpDateTimeOutTo.DateValue.Trim());

            if (dateOutFrom != string.Empty)
            {
                sqlquery = sqlquery + " and DateTimeOut >=#" + dateOutFrom + "#";
            }

            if (dateOutTo != string.Empty)
            {
                sqlquery = sqlquery + " and DateTimeOut <=#" + dateOutTo + "#";
            }

            dateInFrom = DateFunctions.ConvertDtFormat(dpDateTimeInFrom.DateValue.Trim());
            dateInTo = DateFunctions.ConvertDtFormat(dpDatetimeInTo.DateValue.Trim());

            if (dateInFrom != string.Empty)
            {
                sqlquery = sqlquery + " and DateTimeIn >=#" + dateInFrom + "#";
            }

            if (dateInTo != string.Empty)
            {
                sqlquery = sqlquery + " and DateTimeIn <=#" + dateInTo + "#";
            }

            sqlquery += UDFLayout.SearchControl(MODULE_NAME, Table1);

            sqlquery += " Order By DateTimeOut";

            try
            {
                DataTable ds = dataService.GetDataTable(sqlquery);
                DataView dataView = ds.DefaultView;

                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    dataView.Sort = LastSortColumn + LastSortDirection;
                }

                gvKeysReg.DataSource = dataView; // bind the datasource as a dataview instead of table
                gvKeysReg.Columns[0].Visible = true;// For the id column, we need to have() the id column should be visible in order to see the id values. 
                gvKeysReg.Columns[1].Visible = true;// For the EmpID column, we need to have() the EmpID column should be visible in order to see the EmpID values. 
                gvKeysReg.Columns[2].Visible = true;// For the CwID column, we need to have() the CwID column should be visible in order to see the CwID values. 
                gvKeysReg.DataBind();
                gvKeysReg.Columns[0].Visible = false; //Now we can hide the id column after the data bind()
                gvKeysReg.Columns[1].Visible = false; //Now we can hide the EmpID column after the data bind()
                gvKeysReg.Columns[2].Visible = false; //Now we can hide the CwID column after the data bind()
                gvKeysReg.Columns[10].Visible = false;
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != string.Empty)
                {
                    gvKeysReg.Columns[11].Visible = false;
                }
            }
            catch (Exception ex)
            {
                lblMesg.Text = FOASCommon.GetErrorDescription(ex.Message);
            }
        }

        /// <summary>
        /// This function helps to highlight the particular row if do not have the other value; if it has other value
        /// it will change the color to highlight the data
        /// </summary>
        protected void gvKeysReg_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TextBox HighLight = (TextBox)e.Row.FindControl("Highlight");
                if (HighLight.Text == "1")
                {
                    e.Row.BackColor = FOASCommon.HighlightedRowBackColor();
                }
            }

            //The first row is called the header and we need to make
            //it so that column names can be clicked for sorting.
            //LastSortColumn would contain the name of the column used
            //for sorting. for the date fields, the state variable contains
            //the display name (in this case "DateTime Out") so we have to pass
            //it to the function as well for more meaningful display.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(gvKeysReg, e.Row, LastSortColumn, LastSortDirection, "DateTime Out");
            }
        }

        /// <summary>
        /// This function helps to display the paging of gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvKeysReg_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvKeysReg.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        /// <summary>
        /// This function sets the dropdown seciton list details
        /// </summary>
        private void ClearSectionList()
        {
            cboSect.Items.Clear();
            cboSect.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
            cboSect.SelectedIndex = 0;
        }


        /// <summary>
        /// This function the based on the department value which is then selected it will fill the section 
        /// details based on that department only
        /// </summary>
        protected void cbodept_SelectedIndexChanged(object sender, EventArgs e)
        {
            string deptId = cbodept.SelectedValue.Trim();
            if (deptId != string.Empty && deptId != "0")
            {
                cboSect.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, string.Empty, deptId);
                cboSect.DataTextField = "Name";
                cboSect.DataValueField = "ID";
                cboSect.DataBind();
                SetFocus(cbodept);
                if (cboSect.Items.Count == 0)
                {
                    ClearSectionList();
                }
            }
            else
                ClearSectionList();
        }

        /// <summary>
        /// This function helps to sort the data displayed using the column header
        /// </summary>
        protected void gvKeysReg_Sorting(object sender, GridViewSortEventArgs e)
        {
            //Get the column by which sorting is to be done
            LastSortColumn = e.SortExpression;

            //We have to alternatively sort data in ascending and descending order
            //so if there is a need to Ascending order then we sort in DESC order
            //and vice versa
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

        #endregion

        #region Web Form Designer generated code

        /// <summary>
        /// InitializeComponent Method 
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// This method is reserved for the ASP.NET Webform Designer.
        /// Modification of this method is not allowed.
        /// </summary>
        private void InitializeComponent()
        {
            if (IsPostBack)
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
        }

        #endregion;
    }
}
