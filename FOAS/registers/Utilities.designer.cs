namespace FOAS.registers
{
    public partial class Utilities
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
