namespace FOAS.admin
{
    public partial class Company
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnSave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divShortcut;
        protected global::FOAS._controls.Shortcut FOASShortcut;
        protected global::FOAS._controls.AdminMenu FOASAdminMenu;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span1;
        protected global::System.Web.UI.WebControls.TextBox TxtCompName;
        protected global::System.Web.UI.WebControls.DropDownList cboActive;
        protected global::System.Web.UI.WebControls.TextBox TxtAddress1;
        protected global::System.Web.UI.WebControls.DropDownList cbotype;
        protected global::System.Web.UI.WebControls.TextBox TxtAddress2;
        protected global::System.Web.UI.WebControls.DropDownList cboCategory;
        protected global::System.Web.UI.WebControls.TextBox TxtCity;
        protected global::System.Web.UI.WebControls.DropDownList cboGroup;
        protected global::System.Web.UI.WebControls.TextBox TxtPin;
        protected global::System.Web.UI.WebControls.TextBox TxtPhone1;
        protected global::System.Web.UI.WebControls.TextBox TxtEmail;
        protected global::System.Web.UI.WebControls.TextBox TxtPhone2;
        protected global::System.Web.UI.WebControls.TextBox TxtWeb;
        protected global::System.Web.UI.WebControls.TextBox TxtFax;
        protected global::System.Web.UI.WebControls.TextBox txtContact1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdncont1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spconbtn;
        protected global::System.Web.UI.WebControls.TextBox TxtContact2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdncont2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spcont2;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnSvClear;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.HtmlControls.HtmlTable CompanySearchTable;
        protected global::System.Web.UI.WebControls.GridView grdMain;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
