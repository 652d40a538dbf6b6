namespace FOAS
{
    public partial class PopupVehicles
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdntxtNEmp;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdTye;
        protected global::System.Web.UI.WebControls.DropDownList cboVechType;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected global::System.Web.UI.WebControls.TextBox txtVechMake;
        protected global::System.Web.UI.WebControls.TextBox txtRegNo;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.GridView gvPopupVehicle;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
    }
}
