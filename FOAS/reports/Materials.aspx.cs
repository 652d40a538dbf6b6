/*
 * Sets up the filter form of the material report. Page_Load adds client-side key filters and
 * change handlers to the inputs and reads the sub-register caption. It then checks access to
 * "Material Report": without "E" access the main area is hidden and the method returns before
 * anything is bound. Without "X" access, only the Excel export button is hidden and the message is
 * shown. On the first request it fills the sub-register, department, report type and return type
 * lists. On every request that passes the "E" check, it builds the user-defined field layout into
 * tblMain.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FOAS._controls;
using FOAS.CodeLibrary;

namespace FOAS.reports
{
    public class Materials : basePage
    {
        private const string MODULE_NAME = "Material Report";
        /// <summary>
        /// Holds the message of the most recent access check; an empty string means the action is
        /// allowed.
        /// </summary>
        protected string AccessMessage = String.Empty;
        /// <summary>
        /// Refilled on every load from the "System/SubRegister_Label_Caption" application variable.
        /// </summary>
        protected string DEFAULT_REG = "";

        protected MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected AccessError FOASAccessError;
        protected ReportMenu FOASReportMenu;
        protected HtmlGenericControl divMain;
        protected HtmlTable tblMain;
        protected DropDownList cboReportType;
        protected DropDownList cboSubReg;
        protected HtmlTableCell tdType;
        protected DropDownList cboReturnType;
        protected TextBox txtGpNo;
        protected DropDownList cboDept;
        protected HtmlTableCell note;
        protected TextBox txtDcNo;
        protected TextBox txtAuthorizedBy;
        protected TextBox txtTakenBy;
        protected DatePicker DPFromDateIn;
        protected DatePicker DPToDateIn;
        protected DatePicker DPFromDateOut;
        protected DatePicker DPToDateOut;
        protected HtmlTableCell dateFrom;
        protected DatePicker DCFromDate;
        protected DatePicker DCToDate;
        protected HtmlTableCell tdRetDet;
        protected CheckBox chkRtnDetails;
        protected HtmlTableCell TDCaption1;
        protected HtmlTableCell TDUDF1;
        protected HtmlTableCell TDCaption4;
        protected HtmlTableCell TDUDF4;
        protected HtmlTableCell TDCaption2;
        protected HtmlTableCell TDUDF2;
        protected HtmlTableCell TDCaption5;
        protected HtmlTableCell TDUDF5;
        protected HtmlTableCell TDCaption3;
        protected HtmlTableCell TDUDF3;
        protected HtmlTableCell TDCaption6;
        protected HtmlTableCell TDUDF6;
        protected HtmlTable Table1;
        protected Button btnView;
        protected Button btnExpotoXL;
        protected Button btnClear;
        protected FOAS._controls.Footer FOASFooter;

        protected void Page_Load(object sender, EventArgs e)
        {
            //Add Java Script Events..
            txtDcNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtGpNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtTakenBy.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtAuthorizedBy.Attributes.Add("onkeypress", "return isAlpha(event)");
            cboSubReg.Attributes.Add("onchange", "return noteVal();");
            cboReportType.Attributes.Add("onchange", "return toggle();");
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            // The "E" check must come first, because its early return keeps a user without access
            // away from the list binding and the field layout below.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            //When export to excel is disabled
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "X");
            // The same error control receives the export message, yet the rest of the form stays
            // usable.
            if (AccessMessage != "")
            {
                btnExpotoXL.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
            }



            // The lists are bound only on the first request, so postbacks keep the user's
            // selections instead of resetting them by rebinding.
            if (!IsPostBack)
            {
                SetFocus(cboReportType);
                cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_MATERIALS);
                cboSubReg.DataTextField = "Name";
                cboSubReg.DataValueField = "ID";
                cboSubReg.DataBind();

                cboDept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
                cboDept.DataTextField = "Name";
                cboDept.DataValueField = "ID";
                cboDept.DataBind();
                // The report type list is cleared before its two entries are added; the return
                // type values are "1" for returnable and "0" for non-returnable.
                cboReportType.Items.Clear();
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_GENERAL);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_MATERIAL_NOT_RETURNED);
                cboReturnType.Items.Add(new ListItem("Returnable", "1"));
                cboReturnType.Items.Add(new ListItem("Non-Returnable", "0"));
            }
            // Placed outside the first-request block, so the user-defined field layout is built on
            // every request, postbacks included.
            UDFLayout.BuildControl(MODULE_NAME, null, tblMain);
        }
    }
}
