namespace FOAS._controls
{
    public partial class VisitorQuickAdd
    {
        protected global::System.Web.UI.WebControls.TextBox txtCardNo;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtCompany;
        protected global::System.Web.UI.WebControls.TextBox txtToMeet;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdImageCaption;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdImageHolder;
        protected global::System.Web.UI.WebControls.Image imgVisitor;
        protected global::System.Web.UI.WebControls.Button btnGetImage;
        protected global::System.Web.UI.WebControls.Button btnClearImage;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Label lblMsg;
    }
}
