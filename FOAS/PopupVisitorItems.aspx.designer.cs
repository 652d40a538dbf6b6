namespace FOAS
{
    public partial class PopupVisitorItems
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnBtnStatus;
        protected global::System.Web.UI.WebControls.TextBox txtItemID;
        protected global::System.Web.UI.WebControls.TextBox txtItemDesc;
        protected global::System.Web.UI.WebControls.TextBox txtQty;
        protected global::System.Web.UI.WebControls.DropDownList cboTakenBy;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
    }
}
