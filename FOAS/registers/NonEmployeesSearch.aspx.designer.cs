namespace FOAS.registers
{
  public partial class NonEmployeesSearch
  {
    protected global::FOAS._controls.MetaHeader FOASMetaHeader;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::FOAS._controls.Header FOASHeader;
    protected global::FOAS._controls.AccessError FOASAccessError;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
    protected global::FOAS._controls.Shortcut FOASShortcut;
    protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
    protected global::System.Web.UI.WebControls.DropDownList cboSubregister;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtTokenNo;
    protected global::System.Web.UI.WebControls.DropDownList cboDepartment;
    protected global::FOAS._controls.DatePicker dpDateTimeInFrom;
    protected global::FOAS._controls.DatePicker dpDateTimeInTo;
    protected global::FOAS._controls.DatePicker dpDateTimeOutFrom;
    protected global::FOAS._controls.DatePicker dpDateTimeOutTo;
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
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.HtmlControls.HtmlTable Table3;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnClear;
    protected global::System.Web.UI.WebControls.Image image3;
    protected global::System.Web.UI.WebControls.Image image4;
    protected global::System.Web.UI.HtmlControls.HtmlTable NonEmployeesSearchTable;
    protected global::System.Web.UI.WebControls.GridView gvNonEmployeesReg;
    protected global::FOAS._controls.Footer FOASFooter;
  }
}
