namespace FOAS
{
    public partial class SiteMap
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::FOAS._controls.Shortcut FOASShortcut;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::FOAS._controls.ReportMenu FOASReportMenu;
        protected global::FOAS._controls.AdminMenu FOASAdminMenu;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
