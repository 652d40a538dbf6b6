using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;
using FOAS._controls;

namespace FOAS.registers
{
    public partial class MaterialReturn : basePage
    {
        #region FORM ELEMENTS

        // The variables like cboSubReg, cboDept, etc., are the controls
        // dragged and dropped on the user form. All UI control names start
        // with 3 letters to indicate their type thus: cbo = ComboBox,
        // txt = TextBox, lbl = Label, btn = Button, etc. The remaining part
        // of their names should be meaningful to the programmer.
        // These elements are included in the MaterialReturn.aspx.designer.cs file of this form
        // MODULE_NAME constant defines the SubTypeCode that is used to check user access.
        private const string MODULE_NAME = "Material register";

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
            txtAuthBy.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtTakenBy.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtGpNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtDcNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            cboSubReg.Attributes.Add("onchange", "return noteVal();");
            this.DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
            FOASCommon.ToolTip(MODULE_NAME, Table1);

            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != string.Empty)
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            if (!IsPostBack)
            {
                SetFocus(cboSubReg);
                FOASCommon.SetGridSettings(grdMain);

                btnSave.Enabled = false;
                btnCancel.Enabled = false;
                FillDropDown();
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
                if (AccessMessage != string.Empty)
                {
                    btnSearch.Visible = false;
                    btnClear.Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
                else
                {
                    AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
                    if (AccessMessage != string.Empty)
                    {
                        btnSave.Visible = false;
                        btnCancel.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                }

                grdMain.DataSource = null;
                grdMain.DataBind();

                hdnDate.Value = FOASCommon.GetCurrentDate_DMY_HM().Substring(0, 10);
            }
        }

        /// <summary>
        /// This function will fill all the ComboBox with static date
        /// </summary>
        private void FillDropDown()
        {
            cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_MATERIALS);
            cboSubReg.DataTextField = "Name";
            cboSubReg.DataValueField = "ID";
            cboSubReg.DataBind();

            cboDept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
            cboDept.DataTextField = "Name";
            cboDept.DataValueField = "ID";
            cboDept.DataBind();
        }

        /// <summary>
        /// This function binds the material quantities of the gate passes matching the
        /// search criteria to the grdMain gridview.
        /// </summary>
        private void GridViewBind()
        {
            string sqlquery = string.Empty;
            string subregID = string.Empty;
            string DeptId = string.Empty;
            string gpNo = string.Empty;
            string dcNo = string.Empty;
            string takenBy = string.Empty;
            string authBy = string.Empty;
            string gpFrom = string.Empty;
            string gpTo = string.Empty;
            string dcFrom = string.Empty;
            string dcTo = string.Empty;
            string dueFrom = string.Empty;
            string dueTo = string.Empty;

           
            sqlquery = " Select vmq.GPNo, m.dcno, m.id, m.SRegID, vmq.mtrldesc, iif(isnull(vmq.mtrlid), '', vmq.mtrlid) as MtrlID, ";
            sqlquery += " CDbl(vmq.qtysent) as Sent, CDbl(vmq.qtyrec) as Received, CDbl(vmq.QtyPend) as Pending, ";
            sqlquery += " iif(IsNull(e.[Name]), '', e.[Name]) as TakenBy, iif(IsNull(emp.[Name]), '', emp.[Name]) as AuthorizedBy, ";
            sqlquery += " St.Name as Department, ";
            sqlquery += FOASCommon.GetDateFormat("M.GPDt", "GP Dt", false) + ", ";
            sqlquery += FOASCommon.GetDateFormat("M.DueDt", "Due Dt", false) + ", ";
            sqlquery += FOASCommon.GetDateFormat("M.DCDt", "DCDt", false) + ", ";
            sqlquery += " M.GPDt, M.DueDt";


            if (cboSubReg.SelectedItem.Text == "Inward")
            {
                sqlquery += " from (((vwmaterialQty_in vmq";
            }
            if (cboSubReg.SelectedItem.Text == "Outward")
            {
                sqlquery += " from (((vwmaterialQty_out vmq";
            }

            sqlquery += " inner join materialregister m on m.gpno=vmq.gpno) ";
            sqlquery += " left join Employees e on e.code=m.takenbycode) ";
            sqlquery += " left join Employees emp on emp.code=m.authorizedbycode) ";
            sqlquery += " inner join SubTypes St on st.id=m.deptid";
            sqlquery += " Where m.isreturnentry=False";

            subregID = cboSubReg.SelectedValue.Trim();
            int subregIDValue;
            if (subregID != "0" && int.TryParse(subregID, out subregIDValue))
            {
                sqlquery = sqlquery + " and M.SregID =" + subregIDValue;
            }

            DeptId = cboDept.SelectedValue.Trim();
            if (DeptId != "0")
            {
                sqlquery = sqlquery + " and M.DeptID = " + long.Parse(DeptId);
            }

            gpNo = txtGpNo.Text.Trim();
            if (gpNo != string.Empty)
            {
                sqlquery = sqlquery + " and M.GpNo Like '%" + gpNo.Replace("'", "''") + "%'";
            }

            dcNo = txtDcNo.Text.Trim();
            if (dcNo != string.Empty)
            {
                sqlquery = sqlquery + " and M.DCNo Like '%" + dcNo.Replace("'", "''") + "%'";
            }

            takenBy = txtTakenBy.Text.Trim();
            if (takenBy != string.Empty)
            {
                sqlquery = sqlquery + " and (ltrim(trim(e.Name) & ' ' & trim(e.LastName)) like '%" + takenBy.Replace("'", "''") + "%')";
            }

            authBy = txtAuthBy.Text.Trim();
            if (authBy != string.Empty)
            {
                sqlquery = sqlquery + " and (ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) like '%" + authBy.Replace("'", "''") + "%') ";
            }

            gpFrom = DateFunctions.ConvertDtFormat(dpGpDTFrom.DateValue.Trim());
            gpTo = DateFunctions.ConvertDtFormat(dpGpDTTo.DateValue.Trim());

            if (gpFrom != string.Empty)
            {
                sqlquery = sqlquery + " and GPDt >=#" + gpFrom + "#";
            }

            if (gpTo != string.Empty)
            {
                sqlquery = sqlquery + " and GPDt <=#" + gpTo + "#";
            }

            dcFrom = DateFunctions.ConvertDtFormat(dpDCDTFrom.DateValue.Trim());
            dcTo = DateFunctions.ConvertDtFormat(dpDCDTTo.DateValue.Trim());

            if (dcFrom != string.Empty)
            {
                sqlquery = sqlquery + " and DCDt >=#" + dcFrom + "#";
            }

            if (dcTo != string.Empty)
            {
                sqlquery = sqlquery + " and DCDt <=#" + dcTo + "#";
            }

            dueFrom = DateFunctions.ConvertDtFormat(dpDueDTFrom.DateValue.Trim());
            dueTo = DateFunctions.ConvertDtFormat(dpDueDTTo.DateValue.Trim());

            if (dueFrom != string.Empty)
            {
                sqlquery = sqlquery + " and DueDt >=#" + dueFrom + "#";
            }

            if (dueTo != string.Empty)
            {
                sqlquery = sqlquery + " and DueDt <=#" + dueTo + "#";
            }

            sqlquery += " Order By GpDt";

            try
            {
                DataTable vwMaterialReturn = dataService.GetDataTable(sqlquery);
                DataView dataView = vwMaterialReturn.DefaultView;

                if (LastSortDirection != string.Empty && LastSortColumn != string.Empty)
                {
                    dataView.Sort = LastSortColumn + LastSortDirection;
                }

                grdMain.DataSource = dataView; // bind the datasource as a view instead of table
                grdMain.Columns[1].Visible = true; // For the  showing column, we need to have() this columns should be visible in order to see the values. 
                grdMain.Columns[2].Visible = true; // For the  showing column, we need to have() this columns should be visible in order to see the values. 
                grdMain.DataBind();
                grdMain.Columns[1].Visible = false; // Now we can hide the  column after the data bind() 
                grdMain.Columns[2].Visible = false; // Now we can hide the  column after the data bind() 

                if (grdMain.Rows.Count == 0)
                {
                    btnSave.Enabled = false;
                    btnCancel.Enabled = false;
                }
                else
                {
                    btnSave.Enabled = true;
                    btnCancel.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                lblMsg.Text = FOASCommon.GetErrorDescription(ex.Message);
                return;
            }
        }

        /// <summary>
        /// This function will trigger when the 'ADD' button is been clicked.
        /// </summary>
        protected void btnSave_Click1(object sender, EventArgs e)
        {
            // The returns of all rows are saved together once every row has passed its checks.
            string commands = string.Empty;
            for (int i = 0; i < grdMain.Rows.Count; i++)
            {
                GridViewRow row = grdMain.Rows[i];
                DatePicker txtDate = (DatePicker)grdMain.Rows[i].Cells[7].FindControl("txtDate");
                string gpdate = DateFunctions.ConvertDtFormat(grdMain.Rows[i].Cells[9].Text);
                string returnDate = DateFunctions.ConvertDtFormat(txtDate.DateValue);
                DateTime returndt, today;

                if (returnDate != string.Empty)
                {
                    returndt = Convert.ToDateTime(returnDate);
                    DateTime date = DateTime.Now;
                    today = new DateTime(date.Year, DateTime.Now.Month, DateTime.Now.Day);
                    if (today.CompareTo(returndt) < 0)
                    {
                        lblMsg.Text = "Return Date cannot be in future!";
                        return;
                    }
                    if (returndt.CompareTo(Convert.ToDateTime(gpdate)) < 0)
                    {
                        lblMsg.Text = "Return Date cannot be less than GP Date!";
                        return;
                    }
                }

                TextBox txtCurrent = (TextBox)grdMain.Rows[i].Cells[5].FindControl("txtCurrent");
                TextBox txtPending = (TextBox)grdMain.Rows[i].Cells[5].FindControl("txtPending");
                if (txtCurrent.Text == "")
                {
                    txtCurrent.Text = "0";
                }

                float testinput;
                if (!float.TryParse(txtCurrent.Text.Trim(), out testinput))
                {
                    lblMsg.Text = "Return quantity must be a number!";
                    return;
                }

                if (testinput > 0 && returnDate != string.Empty)
                {
                    string command = string.Empty;
                    command += " Insert into MaterialRegister(SRegID,GPNo,GPDt,";
                    command += " IsReturnable,IsReturnEntry,DueDt,TakenByCode,AuthorizedByCode,DeptID,";
                    command += " Remarks1,Remarks2,CreatedBy,CreatedOn) Select SRegID,GPNo,'" + returnDate + "',";
                    command += " IsReturnable,1,DueDt,null,null,null,null,null,CreatedBy,CreatedOn from MaterialRegister";
                    command += " where id=" + grdMain.Rows[i].Cells[1].Text.Trim() + "!|~|";

                    if (grdMain.Rows[i].Cells[2].Text.Trim() != "0" && grdMain.Rows[i].Cells[2].Text != "&nbsp;")
                    {
                        command += " insert into MaterialRegisterDetail(EID,SLNo,MtrlID,MtrlDesc,Qty)";
                        command += " Select (Select Max(Id) from MaterialRegister), ";
                        command += " SLNo+" + i + "+1,MtrlID,'', ";
                        command += testinput + " from materialregisterdetail where";
                        command += " EID=" + grdMain.Rows[i].Cells[1].Text.Trim();
                        command += " and Mtrlid=" + grdMain.Rows[i].Cells[2].Text.Trim();
                    }
                    else
                    {
                        command += " insert into MaterialRegisterDetail(EID,SLNo,MtrlID,MtrlDesc,Qty)";
                        command += " Select (Select Max(Id) from MaterialRegister), ";
                        command += " SLNo+" + i + "+1,null,MtrlDesc, ";
                        
                        command += testinput + " from materialregisterdetail where";
                        command += " EID=" + grdMain.Rows[i].Cells[1].Text.Trim();

                        if ((grdMain.Rows[i].Cells[4].Text.Trim() != string.Empty) && (grdMain.Rows[i].Cells[4].Text != "&nbsp;")) 
                            command = command  + " and MtrlDesc='" + grdMain.Rows[i].Cells[4].Text.Trim().Replace("'", "''") + "'";
                    }

                    commands += command + "!|~|";
                }
            }
            string result = dataService.ExecCommand(commands);
            if (result == string.Empty)
                Response.Redirect("MaterialReturn.aspx?");
            else
            {
                lblMsg.Text = FOASCommon.GetErrorDescription(result);
            }
        }



        /// <summary>
        /// This function will trigger when the 'SEARCH' button is been clicked
        /// </summary>
        protected void btnSearch_Click1(object sender, EventArgs e)
        {
            GridViewBind();
            FOASCommon.ToolTip(MODULE_NAME, this.MaterialReturnSearch);
        }

        /// <summary>
        /// This function will help to display the paging of gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdMain.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        /// <summary>
        /// This function makes the page cancel
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("MaterialReturn.aspx?");
        }

        /// <summary>
        /// This function adds the controls / properties for the particular rows
        /// </summary>
        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TextBox txtCurrent = (TextBox)e.Row.FindControl("txtCurrent");
                txtCurrent.Attributes.Add("onkeypress", "return isFloat(event,this.value);");
            }


            //The first row is called the header and we need to make
            //it so that column names can be clicked for sorting.
            //LastSortColumn would contain the name of the column used
            //for sorting. for the date fields, the state variable contains
            //the display name (in this case "GP Date") so we have to pass
            //it to the function as well for more meaningful display.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "GP Date");
            }
        }

        /// <summary>
        /// This function helps to sort the data displayed using the column header
        /// </summary>
        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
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
            {
            }
        }

        #endregion;
    }

}
