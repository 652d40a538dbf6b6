namespace FOAS.registers
{
    public partial class Miscellaneous
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::FOAS._controls.Shortcut Shortcut_Menu;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSubRegSM;
        protected global::System.Web.UI.WebControls.DropDownList cbosubreg;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblNameSM;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtQty;
        protected global::System.Web.UI.WebControls.TextBox txtRemarks;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblDateTimeIN;
        protected global::FOAS._controls.DatePicker DPDate;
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
        protected global::System.Web.UI.WebControls.Label lblMessg;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table2;
        protected global::System.Web.UI.WebControls.Button btnImgSave;
        protected global::System.Web.UI.WebControls.Button btnImgCancel;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
        protected global::System.Web.UI.HtmlControls.HtmlTable MiscellaneousSearchTable;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdRegListCaption;
        protected global::System.Web.UI.WebControls.GridView gvMiscelleous;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
