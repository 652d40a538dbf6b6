namespace FOAS.reports
{
    public partial class ReportPreview
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnPrint;

        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
