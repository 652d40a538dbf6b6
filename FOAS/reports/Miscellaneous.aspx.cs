/*
 * Runs the miscellaneous report's filter page. On every request it reads the sub-register caption
 * and checks the user's access for codes "E" and "X". If "E" is refused, the whole form is hidden.
 * If only "X" is refused, just the Excel export button is hidden. On the first load it fills the
 * dropdowns, then on every load it lays out custom captions in the main table.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.reports
{
    public partial class Miscellaneous : basePage
    {
        private const string MODULE_NAME = "Miscellaneous Report";
        protected string AccessMessage = string.Empty;
        protected string DEFAULT_REG = "";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            txtName.Attributes.Add("onkeypress", "return isAlpha(event)");
            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");

            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
               
                // Returning here skips the dropdown binding and the caption layout, so a refused
                // user gets no form content.
                return;
            }

            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "X");
            if (AccessMessage != "")
            {
                btnExpotoXL.Visible = false;
                // The page stays usable here, and the error control shows the second access
                // message.
                FOASAccessError.ErrorMessage = AccessMessage;
                
            }

            // The lists are bound only on the first request, so postbacks keep the user's
            // selections through view state.
            if (!IsPostBack)
            {
                SetFocus(cboReportType);

                cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_MISCELLANEOUS);
                cboSubReg.DataTextField = "Name";
                cboSubReg.DataValueField = "ID";
                cboSubReg.DataBind();

                // Clearing first removes any items declared in the markup, leaving exactly the two
                // report types.
                cboReportType.Items.Clear();
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_GENERAL);
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_MISCELLANEOUS_COUNT);
            }

            // ====================================================
            // L O A D   C U S T O M   C A P T I O N S  ( U D F s )
            // ====================================================
            UDFLayout.BuildControl(MODULE_NAME, null, tblMain);               
        }      
    }
}
