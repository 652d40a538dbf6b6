namespace FOAS
{
    public partial class PopupPrint
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmPrint;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnWindowHeight;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnWindowWidth;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnPrint;
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
    }
}
