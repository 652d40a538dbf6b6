namespace FOAS.reports
{
    public partial class Miscellaneous
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::FOAS._controls.ReportMenu FOASReportMenu;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblMain;
        protected global::System.Web.UI.WebControls.DropDownList cboReportType;
        protected global::System.Web.UI.WebControls.DropDownList cboSubReg;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::FOAS._controls.DatePicker DPFromDateIn;
        protected global::FOAS._controls.DatePicker DPToDateIn;
        protected global::FOAS._controls.DatePicker DPFromDateOut;
        protected global::FOAS._controls.DatePicker DPToDateOut;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption4;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF4;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption5;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF5;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption6;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF6;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.WebControls.Button btnView;
        protected global::System.Web.UI.WebControls.Button btnExpotoXL;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
