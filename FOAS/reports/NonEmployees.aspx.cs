/*
 * Sets up the filter form for the non-employee report. The filters are sub-register, department
 * with its dependent section list, category, token number, name, in and out date ranges, and
 * user-defined fields. Page_Load checks access first, fills the lists once on the first request,
 * and rebuilds the UDF controls in tblMain on every request, postbacks included. Choosing a
 * department refills the section list through SetSectionForDepartment. That method falls back to a
 * single placeholder item when there is no department or the department has no sections.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.reports
{
	/// <summary>
	/// Summary description for NonEmployees.
	/// </summary>
    public class NonEmployees : basePage
    {
        #region constants
        private const string MODULE_NAME = "NonEmployee Report";
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = string.Empty;
        #endregion

        #region controls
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
        protected System.Web.UI.WebControls.TextBox txtTokenNo;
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
        #endregion

		#region Page Load
		protected void Page_Load(object sender, System.EventArgs e)
		{			
			txtTokenNo.Attributes.Add("onkeypress","return isAlphaNumeric_code(event)");
			txtName.Attributes.Add("onkeypress","return isAlpha(event)");
			DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption"); 

            // An "E" message hides the whole form and stops loading, so neither the lists nor the
            // UDF controls are built.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != string.Empty)
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // An "X" message only hides the export button and shows the message; loading carries
            // on.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "X");
            if (AccessMessage != string.Empty)
            {
                btnExpotoXL.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
            }

            // The lists are bound only on the first request. The UDF build after this block runs
            // on every request, so its controls exist on postbacks too.
            if(!IsPostBack)
            {
                SetFocus(cboReportType);

                // Unlike the other lists, the sub-register call passes only the register code.
                cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_NONEMPLOYEES);
                cboSubReg.DataTextField = "Name";
                cboSubReg.DataValueField = "ID";
                cboSubReg.DataBind();

                // department
                cboDept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
                cboDept.DataTextField = "Name";
                cboDept.DataValueField = "ID";
                cboDept.DataBind();

                // clears the section list
                ClearSectionList();

                // category
                cboCategory.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_NONEMP_CATEGORY, true, "");
                cboCategory.DataTextField = "name";
                cboCategory.DataValueField = "id";
                cboCategory.DataBind();

                // bind the report type drop down
                cboReportType.Items.Clear();
                // The report type list is cleared first and then holds the single general entry.
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_GENERAL);
            }

            // UDF bind
            UDFLayout.BuildControl(MODULE_NAME, null, tblMain);
		}
		#endregion
        
        #region ClearSectionList
        /// <summary>
        /// Resets the sections to one placeholder item with value "0" and selects it. This is the
        /// same "0" that SetSectionForDepartment treats as no department.
        /// </summary>
        private void ClearSectionList()
        {
            cboSect.Items.Clear();
            cboSect.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
            cboSect.SelectedIndex = 0;
        }
        #endregion
        #region cboDept_SelectedIndexChanged
        protected void cboDept_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Refills the sections for the new department, then puts focus back on the department
            // list.
            SetSectionForDepartment();
            SetFocus(cboDept);
        }
        #endregion
        // sets the section based on the department
        private void SetSectionForDepartment()
        {
            string strDeptID = cboDept.SelectedValue.Trim();
            // An empty or "0" department means none is chosen, so the sections fall back to the
            // placeholder. For department ID 5, the sections are fetched filtered by "5".
            if (strDeptID != string.Empty && strDeptID != "0")
            {
                cboSect.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, string.Empty, strDeptID);
                cboSect.DataTextField = "Name";
                cboSect.DataValueField = "ID";
                cboSect.DataBind();

                // A department without sections gets the placeholder instead, so the section list
                // is never left empty.
                if (cboSect.Items.Count == 0)
                {
                    ClearSectionList();
                }
            }
            else
            {
                ClearSectionList();
            }
        }
    }
}
