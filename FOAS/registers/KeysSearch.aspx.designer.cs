namespace FOAS.registers
{
    public partial class KeysSearch
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::FOAS._controls.Shortcut FOASShortcut;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.WebControls.DropDownList cboSubreg;
        protected global::System.Web.UI.WebControls.TextBox txtEmpName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblDept;
        protected global::System.Web.UI.WebControls.TextBox txtNoofKeys;
        protected global::System.Web.UI.WebControls.DropDownList cbodept;
        protected global::System.Web.UI.WebControls.TextBox txtKeyNo;
        protected global::System.Web.UI.WebControls.DropDownList cboSect;
        protected global::FOAS._controls.DatePicker dpDateTimeOutFrom;
        protected global::FOAS._controls.DatePicker dpDateTimeOutTo;
        protected global::FOAS._controls.DatePicker dpDateTimeInFrom;
        protected global::FOAS._controls.DatePicker dpDatetimeInTo;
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
        protected global::System.Web.UI.WebControls.Label lblMesg;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table3;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
        protected global::System.Web.UI.HtmlControls.HtmlTable KeysSearchTable;
        protected global::System.Web.UI.WebControls.GridView gvKeysReg;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
