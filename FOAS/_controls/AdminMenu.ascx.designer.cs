namespace FOAS._controls
{
    public partial class AdminMenu
    {
        protected System.Web.UI.HtmlControls.HtmlTable tblAdmin;
    }
}
