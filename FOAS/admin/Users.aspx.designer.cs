namespace FOAS.admin
{
    public partial class Users
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divShortcut;
        protected global::FOAS._controls.Shortcut FOASShortcut;
        protected global::FOAS._controls.AdminMenu FOASAdminMenu;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblLoginSM;
        protected global::System.Web.UI.WebControls.TextBox txtLoginID;
        protected global::System.Web.UI.WebControls.DropDownList cboStatus;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblNameNM;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblNameSM;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.DropDownList cboAdmin;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spLName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spLNameAs;
        protected global::System.Web.UI.WebControls.TextBox txtLName;
        protected global::System.Web.UI.WebControls.DropDownList cboRole;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblPwd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblPStarMark;
        protected global::System.Web.UI.WebControls.TextBox txtPwd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spDateFormat;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spcboDateFormat;
        protected global::System.Web.UI.WebControls.DropDownList cboDateFormat;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblCpwd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblCPStarMark;
        protected global::System.Web.UI.WebControls.TextBox txtCpwd;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.HtmlControls.HtmlTable UsersSearchTable;
        protected global::System.Web.UI.WebControls.GridView gvwUsers;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
