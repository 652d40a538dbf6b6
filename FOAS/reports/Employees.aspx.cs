/*
 * Prepares the employee report's filter form, following the same sequence as the contractor report
 * but with the employee register, the employee ID box and the employee category list. Access
 * rights are checked before anything is bound, and the drop-downs are filled only on the first
 * request. Changing the department refills the dependent section list. The employee report's
 * user-defined field layout is added to tblMain on each request that passes the access check.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.reports
{
	public class Employees : basePage
	{
		/// <summary>
		/// Single key used for the access checks and the UDF layout of this page.
		/// </summary>
		private const string MODULE_NAME = "Employee Report";

		protected FOAS._controls.MetaHeader FOASMetaHeader;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected FOAS._controls.Header FOASHeader;
		protected FOAS._controls.AccessError FOASAccessError;
		protected FOAS._controls.ReportMenu FOASReportMenu;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
		protected System.Web.UI.HtmlControls.HtmlTable tblMain;
		protected System.Web.UI.WebControls.DropDownList cboReportType;
		protected System.Web.UI.WebControls.DropDownList cboSubReg;
		protected System.Web.UI.WebControls.DropDownList cboDept;
		protected System.Web.UI.WebControls.TextBox txtEmpID;
		protected System.Web.UI.WebControls.DropDownList cboSect;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.DropDownList cboCategory;
		protected FOAS._controls.DatePicker DPFromDateIn;
		protected FOAS._controls.DatePicker DPToDateIn;
		protected FOAS._controls.DatePicker DPFromDateOut;
		protected FOAS._controls.DatePicker DPToDateOut;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption1;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF1;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption4;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF4;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption2;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF2;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption5;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF5;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption3;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF3;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption6;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF6;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.WebControls.Button btnView;
		protected System.Web.UI.WebControls.Button btnExpotoXL;
		protected System.Web.UI.WebControls.Button btnClear;
		protected FOAS._controls.Footer FOASFooter;

		protected string AccessMessage = string.Empty;
		protected string DEFAULT_REG = "";

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Set filter characters
			txtEmpID.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
			// The isAlpha script limits the name box to letters in the browser, while the ID box
			// allows letters and digits.
			txtName.Attributes.Add("onkeypress", "return isAlpha(event)");
			DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

			// Check if Tab and Buttons is accessible to the user
			AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
			// Denied access returns before any binding, so the error control is the only part of
			// the form left showing content.
			if (AccessMessage != string.Empty)
			{
				divMain.Visible = false;
				FOASAccessError.ErrorMessage = AccessMessage;
				return;
			}

			// Check if Export to Excel button is accessible to the user
			AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "X");
			// The export check overwrites AccessMessage, so when the first check passed, only this
			// second message reaches FOASAccessError.
			if (AccessMessage != string.Empty)
			{
				btnExpotoXL.Visible = false;
				FOASAccessError.ErrorMessage = AccessMessage;
			}

			if (!IsPostBack)
			{
				SetFocus(cboReportType);
				// Sub-registers come from the employee register code, which is what sets this
				// page's list apart from the contractor one.
				cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_EMPLOYEES);
				cboSubReg.DataTextField = "Name";
				cboSubReg.DataValueField = "ID";
				cboSubReg.DataBind();

				cboDept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
				cboDept.DataTextField = "Name";
				cboDept.DataValueField = "ID";
				cboDept.DataBind();

				ClearSectionList();

				// Category entries use the employee category code, bound by the lowercase field
				// names "name" and "id".
				cboCategory.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_EMP_CATEGORY, true, "");
				cboCategory.DataTextField = "name";
				cboCategory.DataValueField = "id";
				cboCategory.DataBind();

				cboReportType.Items.Clear();
				cboReportType.Items.Add(FOASCommon.MIS_REPORTS_GENERAL);
			}

			// Display UDFs
			UDFLayout.BuildControl(MODULE_NAME, null, tblMain);
		}

		#region Clear Section List
		private void ClearSectionList()
		{
			cboSect.Items.Clear();
			cboSect.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
			cboSect.SelectedIndex = 0;
		}
		#endregion

		#region Department Events
		#region Selected Index Changed
		protected void cboDept_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetSectionForDepartment();
			SetFocus(cboDept);
		}
		#endregion

		#region Set Section for Department
		private void SetSectionForDepartment()
		{
			// The value is trimmed before use; the department ID is then passed as the parent
			// filter for the section sub-types.
			string strSelectedDeptID = cboDept.SelectedValue.Trim();

			if (strSelectedDeptID != string.Empty && strSelectedDeptID != "0")
			{
				cboSect.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, string.Empty, strSelectedDeptID);
				cboSect.DataTextField = "Name";
				cboSect.DataValueField = "ID";
				cboSect.DataBind();

				// Resetting on an empty result keeps the "0" placeholder as the only item, so the
				// section list always has a selectable entry.
				if (cboSect.Items.Count == 0)
					ClearSectionList();
			}
			else
			{
				ClearSectionList();
			}
		}
		#endregion
		#endregion
	}
}
