/*
 * Code-behind for the key report's filter form. On every load it adds client-side keypress filters
 * to the text boxes, reads the sub-register caption setting and checks the user's "E" and "X"
 * rights for the module. If "E" is refused, the whole form is hidden; if "X" is refused, only the
 * export button is hidden. On the first load it fills the sub-register, department and report-type
 * lists and leaves the section list with one placeholder item. Choosing a department reloads the
 * section list for that department.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace FOAS.reports
{
    public class Keys : FOAS.CodeLibrary.basePage
    {
        /// <summary>
        /// The same name is passed to both access checks and to the user-defined field layout
        /// builder, so rights and layout are looked up under one module.
        /// </summary>
        private const string MODULE_NAME = "Key Report";

        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected FOAS._controls.ReportMenu FOASReportMenu;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected System.Web.UI.HtmlControls.HtmlTable tblMain;
        protected System.Web.UI.WebControls.DropDownList cboReportType;
        protected System.Web.UI.WebControls.DropDownList cboSubReg;
        protected System.Web.UI.WebControls.TextBox txtKeyCnt;
        protected System.Web.UI.HtmlControls.HtmlTableRow Tr1;
        protected System.Web.UI.WebControls.TextBox txtEmpID;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtKeyNo;
        protected System.Web.UI.WebControls.DropDownList cboDept;
        protected System.Web.UI.WebControls.DropDownList cboSect;
        protected FOAS._controls.DatePicker DPFromDateOut;
        protected FOAS._controls.DatePicker DPToDateOut;
        protected FOAS._controls.DatePicker DPFromDateIn;
        protected FOAS._controls.DatePicker DPToDateIn;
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

        /// <summary>
        /// Holds the result of the latest access check; an empty string means access was granted.
        /// </summary>
        protected string AccessMessage = string.Empty;
       /// <summary>
       /// Starts empty and is refilled from the application setting on every load, postbacks
       /// included.
       /// </summary>
       protected string DEFAULT_REG = "";

        protected void Page_Load(object sender, EventArgs e)
        {

            // The keypress filters are re-added on every load because they are not tied to the
            // first-load branch; they act only in the browser.
            txtEmpID.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtKeyNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtKeyCnt.Attributes.Add("onkeypress", "return isNumeric(event)");

            DEFAULT_REG = CodeLibrary.FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            // Access Control
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");
            // A non-empty message means "E" access is refused: the main div is hidden and the
            // early return skips list binding and the UDF layout build.
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            // The export right is checked separately, so refusing it keeps the report usable and
            // only hides the export button. It writes to the same error control, so its message
            // replaces any earlier one.
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "X"); // export
            if (AccessMessage != "")
            {
                btnExpotoXL.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
            }

            // Lists are bound only on the first request; on postbacks they keep their items and
            // selections, and rebinding would reset the user's choices.
            if (!IsPostBack)
            {
                SetFocus(cboReportType);
                cboSubReg.DataSource = CodeLibrary.dataService.GetSubRegisterList(CodeLibrary.FOASCommon.ST_CODE_REG_NAME_KEYS);
                cboSubReg.DataTextField = "Name";
                cboSubReg.DataValueField = "ID";
                cboSubReg.DataBind();
                cboDept.DataSource = CodeLibrary.dataService.GetSubTypeList(CodeLibrary.FOASCommon.ST_CODE_DEPARTMENT, true, "");
                cboDept.DataTextField = "Name";
                cboDept.DataValueField = "ID";
                cboDept.DataBind();
                // Sections depend on the department, so the list holds only the placeholder until
                // a department is chosen.
                ClearSectionList();

                // Cleared before adding so each report type appears exactly once.
                cboReportType.Items.Clear();
                cboReportType.Items.Add(CodeLibrary.FOASCommon.MIS_REPORTS_GENERAL);
                cboReportType.Items.Add(CodeLibrary.FOASCommon.MIS_REPORTS_KEYS_NOT_RETURNED);
            }
            // Runs on every load that passes the "E" check, postbacks included, with null as the
            // second argument.
            CodeLibrary.UDFLayout.BuildControl(MODULE_NAME, null, tblMain);

        }


        /// <summary>
        /// Leaves exactly one item, with value "0"; SetSectionForDepartment treats "0" as "nothing
        /// chosen".
        /// </summary>
        private void ClearSectionList()
        {
            cboSect.Items.Clear();
            cboSect.Items.Add(new ListItem(CodeLibrary.FOASCommon.GetDropDownSelectText(), "0"));
            cboSect.SelectedIndex = 0;
        }

        /// <summary>
        /// Reloads the sections for the newly chosen department, then returns focus to the
        /// department list.
        /// </summary>
        protected void cboDept_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSectionForDepartment();
            SetFocus(cboDept);
        }

        /// <summary>
        /// Example: a department value of "" or "0" restores the placeholder. A value of "12" binds
        /// that department's sections, and if none come back, the placeholder is restored instead.
        /// </summary>
        private void SetSectionForDepartment()
        {
            string DeptID = cboDept.SelectedValue.Trim();
            if ((DeptID != string.Empty) && (DeptID != "0"))
            {
                cboSect.DataSource = CodeLibrary.dataService.GetSubTypeList(CodeLibrary.FOASCommon.ST_CODE_SECTION, true, string.Empty, DeptID);
                cboSect.DataTextField = "Name";
                cboSect.DataValueField = "ID";
                cboSect.DataBind();
                // DataBind replaces the items, so an empty result would leave the list blank; this
                // check puts the placeholder back.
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
