namespace FOAS._controls
{
    public partial class AccessError
    {
        protected System.Web.UI.HtmlControls.HtmlTable tblError;
        protected System.Web.UI.HtmlControls.HtmlTable tblErrorMsg;
        protected System.Web.UI.WebControls.Image imgStop;
        protected System.Web.UI.HtmlControls.HtmlTableCell td1;
        protected System.Web.UI.WebControls.Label lblMsg;
        protected System.Web.UI.HtmlControls.HtmlTable tblErrorFiller;
    }
}
