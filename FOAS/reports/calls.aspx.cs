/*
 * Prepares the call report filter page. Page_Load attaches browser key filters to the text boxes,
 * reads the sub-register caption into DEFAULT_REG, and then checks rights. A refused E hides the
 * page and stops, while a refused X only hides the Excel export button. On the first request it
 * fills the sub-register list and limits report types to one general entry.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using FOAS.CodeLibrary;

namespace FOAS.reports
{
    public partial class Calls : FOAS.CodeLibrary.basePage
    {
        private const string MODULE_NAME = "Call Report";
        protected String AccessMessage = String.Empty;
        protected string DEFAULT_REG = "";
        
        protected void Page_Load(object sender, EventArgs e)
        {

            txtCallFor.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtCallFrom.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtAttend.Attributes.Add("onkeypress", "return isAlpha(event)");
            txtSubject.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");

            DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            #region Security Check
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (!AccessMessage.Equals(""))
            {
                divMain.Visible = false;

                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // A refused X does not return, so the rest of the page still loads.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "X");
            if (!AccessMessage.Equals(""))
            {
                btnExpotoXL.Visible = false;

                FOASAccessError.ErrorMessage = AccessMessage;
            }
            #endregion

            if (!IsPostBack)
            {

                SetFocus(cboReportType);
                cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_CALLS);
                cboSubReg.DataTextField = "Name";
                cboSubReg.DataValueField = "ID";
                cboSubReg.DataBind();

                cboReportType.Items.Clear();
                cboReportType.Items.Add(FOASCommon.MIS_REPORTS_GENERAL);
            }

            // Outside the postback check, so the user-defined field layout is rebuilt on every
            // request once E passes.
            UDFLayout.BuildControl(MODULE_NAME, null, tblMain);

        }
    }
}
