namespace FOAS.registers
{
    public partial class MaterialReturn
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::FOAS._controls.Shortcut Shortcut_Menu;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnDate;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnCheckVal;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.WebControls.DropDownList cboSubReg;
        protected global::System.Web.UI.WebControls.DropDownList cboDept;
        protected global::System.Web.UI.WebControls.TextBox txtGpNo;
        protected global::System.Web.UI.WebControls.TextBox txtAuthBy;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell note;
        protected global::System.Web.UI.WebControls.TextBox txtDcNo;
        protected global::System.Web.UI.WebControls.TextBox txtTakenBy;
        protected global::FOAS._controls.DatePicker dpGpDTFrom;
        protected global::FOAS._controls.DatePicker dpGpDTTo;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell dateFrom;
        protected global::FOAS._controls.DatePicker dpDCDTFrom;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell dateTo;
        protected global::FOAS._controls.DatePicker dpDCDTTo;
        protected global::FOAS._controls.DatePicker dpDueDTFrom;
        protected global::FOAS._controls.DatePicker dpDueDTTo;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnClear;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
        protected global::System.Web.UI.HtmlControls.HtmlTable MaterialReturnSearch;
        protected global::System.Web.UI.WebControls.GridView grdMain;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
