/*
 * Drives a visitor report filter page. Each load attaches client-side keypress filters to the text
 * boxes, reads the sub-register caption, and checks two rights for the module through
 * FOASCommon.GetUserAccess. A message for E hides divMain and stops the load, while one for X only
 * hides btnExpotoXL. On the first request the drop-downs are bound from dataService and the report
 * types are filled, and UDFLayout.BuildControl runs on every load past the E check. Choosing a
 * department reloads the sections for it, falling back to one placeholder item.
 */
using FOAS._controls;
using FOAS.CodeLibrary;
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace FOAS.reports
{
    public class Visitors : basePage
    {
        #region "--- Constant Declaration ---"

        private const string MODULE_NAME = "Visitor Report";
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";

        #endregion

        #region "--- Controls ---"

        protected MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected Header FOASHeader;
        protected AccessError FOASAccessError;
        protected ReportMenu FOASReportMenu;
        protected HtmlGenericControl divMain;
        protected HtmlTable tblMain;
        protected DropDownList cboReportType;
        protected DropDownList cboSubReg;
        protected DropDownList cboPurpose;
        protected TextBox txtCardNo;
        protected DropDownList cboVType;
        protected TextBox txtName;
        protected TextBox txtToMeet;
        protected TextBox txtCompany;
        protected DropDownList cboDept;
        protected TextBox txtVehicle;
        protected TextBox txtVisitorCnt;
        protected DatePicker DPFromDateIn;
        protected DatePicker DPToDateIn;
        protected DatePicker DPFromDateOut;
        protected DatePicker DPToDateOut;
        protected HtmlTableRow Tr1;
        protected DropDownList cboSect;
        protected DropDownList cboBuilding;
        protected HtmlTableRow Tr2;
        protected DropDownList cboFloor;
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
        protected Footer FOASFooter;

        #endregion

        #region "--- PAGE LOAD ---"

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // These are added on every request, postbacks included, and before the access check,
            // so they are set even when the page is then hidden; isAlpha, isAlphaNumeric_code and
            // isNumeric must come from script the page loads.
            txtCardNo.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtName.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtCompany.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtVehicle.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event)");
            txtToMeet.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtVisitorCnt.Attributes.Add("onkeypress", "return isNumeric(event)");

            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            //validate user authorizations
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            // An empty string means access is granted; the early return skips list binding and
            // UDFLayout.BuildControl, so a denied user gets no data.
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            // X is checked only after E passes, so at most one access message is set per request,
            // and lacking X leaves the rest of the page working.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "X");
            if (AccessMessage != "")
            {
                btnExpotoXL.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
            }

            // Binding only on the first request keeps postbacks from resetting the lists and
            // losing the user's choices.
            if (IsPostBack != true)
            {
                SetFocus(cboReportType);

                cboSubReg.DataSource = dataService.
                                        GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_VISITORS);
                cboSubReg.DataTextField = "Name";
                cboSubReg.DataValueField = "ID";
                cboSubReg.DataBind();

                cboDept.DataSource = dataService.
                                        GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true, "");
                cboDept.DataTextField = "Name";
                cboDept.DataValueField = "ID";
                cboDept.DataBind();

                // This first binding lists sections with no department filter;
                // SetSectionForDepartment replaces it once a department is picked.
                cboSect.DataSource = dataService.
                                        GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, "");
                cboSect.DataTextField = "Name";
                cboSect.DataValueField = "ID";
                cboSect.DataBind();

                cboPurpose.DataSource = dataService.
                                        GetSubTypeList(FOASCommon.ST_CODE_PURPOSE_OF_VISIT, true, "");
                cboPurpose.DataTextField = "Name";
                cboPurpose.DataValueField = "ID";
                cboPurpose.DataBind();

                cboFloor.DataSource = dataService.
                                        GetSubTypeList(FOASCommon.ST_CODE_FLOOR, true, "");
                cboFloor.DataTextField = "Name";
                cboFloor.DataValueField = "ID";
                cboFloor.DataBind();

                cboVType.DataSource = dataService.
                                        GetSubTypeList(FOASCommon.ST_CODE_VISITOR_TYPE, true, "");
                cboVType.DataTextField = "Name";
                cboVType.DataValueField = "ID";
                cboVType.DataBind();

                cboBuilding.DataSource = dataService.
                                            GetSubTypeList(FOASCommon.ST_CODE_BUILDING, true, "");
                cboBuilding.DataTextField = "Name";
                cboBuilding.DataValueField = "ID";
                cboBuilding.DataBind();

                // Clearing first makes the list hold exactly these seven report types in this
                // order.
                cboReportType.Items.Clear();
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_GENERAL);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_VISITORS_COUNT_DAY_WISE);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_VISIT_COUNT);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_VISITORS_OVERSTAYED);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_VISITORS_OVERSTAYING);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_APPOINTMENTS_LIST);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_APPOINTMENTS_MISSED);
            }
            
            // Runs after the first-request binding and on every postback, with the same module
            // name as the access checks.
            UDFLayout.BuildControl(MODULE_NAME, null, tblMain);
        }

        /// <summary>
        /// Leaves a single placeholder valued 0, the value SetSectionForDepartment treats as no
        /// department, and selects it.
        /// </summary>
        private void ClearSectionList()
        {
            cboSect.Items.Clear();
            cboSect.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
            cboSect.SelectedIndex = 0;
        }

        /// <summary>
        /// Focus goes back to cboDept so it is not lost after the postback that raises this event.
        /// </summary>
        protected void cboDept_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSectionForDepartment();
            SetFocus(cboDept);
        }

        private void SetSectionForDepartment()
        {
            // An empty value or 0 shows only the placeholder; otherwise the department's sections
            // are bound, and a department with no sections also falls back to the placeholder, so
            // the list is never empty. For example, picking the placeholder after a department
            // resets sections to the single 0 item.
            string sDeptID = cboDept.SelectedValue.Trim();
            if ((sDeptID != string.Empty) && sDeptID != "0")
            {
                cboSect.DataSource =
                dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true, string.Empty, sDeptID);
                cboSect.DataTextField = "Name";
                cboSect.DataValueField = "ID";
                cboSect.DataBind();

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


        #endregion
    }
}
