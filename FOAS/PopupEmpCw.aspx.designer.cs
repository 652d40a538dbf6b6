namespace FOAS
{
    public partial class PopupEmpCw
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdntxtNEmp;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trType;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdTye;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdDrop;
        protected global::System.Web.UI.WebControls.DropDownList cboEmployeesType;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdCode;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl sptoken;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spCode;
        protected global::System.Web.UI.WebControls.TextBox txtEmpCode;
        protected global::System.Web.UI.WebControls.TextBox txtEmpName;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td2;
        protected global::System.Web.UI.WebControls.DropDownList cboDepartment;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.GridView gvPopupEmp;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
    }
}
