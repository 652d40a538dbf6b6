namespace FOAS.admin
{
    public partial class UDF
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gridCount;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gridConID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnTxtModID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnType;
        protected global::FOAS._controls.AdminMenu FOASAdminMenu;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.WebControls.DropDownList cboModuleList;
        protected global::System.Web.UI.WebControls.GridView grdMain;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnClear;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdntxtCaption;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
