namespace FOAS.admin
{
    public partial class MailEscalations
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::FOAS._controls.AdminMenu FOASAdminMenu;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdMEStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdDEOutStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdDEOutLS;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdWEOutStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdWEOutLS;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdMEOutStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdMEOutLS;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdDEInStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdDEInLS;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdWEInStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdWEInLS;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdMEInStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdMEInLS;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdCEStatus;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
