namespace FOAS.admin
{
    public partial class Contacts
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
        protected global::System.Web.UI.WebControls.DropDownList cboSalute;
        protected global::System.Web.UI.WebControls.TextBox TxtFName;
        protected global::System.Web.UI.WebControls.DropDownList cboActive;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span2;
        protected global::System.Web.UI.WebControls.TextBox TxtLtName;
        protected global::System.Web.UI.WebControls.DropDownList cboDesig;
        protected global::System.Web.UI.WebControls.TextBox txtCompany;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdncomp1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spComp;
        protected global::System.Web.UI.WebControls.TextBox txtPhMob;
        protected global::System.Web.UI.WebControls.TextBox TxtMail1;
        protected global::System.Web.UI.WebControls.TextBox TxtPhHome;
        protected global::System.Web.UI.WebControls.TextBox TxtMail2;
        protected global::System.Web.UI.WebControls.TextBox TxtPhWork;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SpCompany;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spbtn;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spbtn2;
        protected global::System.Web.UI.WebControls.TextBox TxtRemarks;
        protected global::System.Web.UI.WebControls.TextBox TxtFax;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span1;
        protected global::System.Web.UI.WebControls.TextBox TxtReportsto;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnComp2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spreport;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnSvClear;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.HtmlControls.HtmlTable ContactsSearchTable;
        protected global::System.Web.UI.WebControls.GridView grdMain;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
