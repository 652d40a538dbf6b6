namespace FOAS.admin
{
    public partial class about
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanVersionNumber;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
