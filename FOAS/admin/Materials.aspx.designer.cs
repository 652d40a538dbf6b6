namespace FOAS.admin
{
    public partial class Materials
    {
        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divShortcut;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected FOAS._controls.AdminMenu FOASAdminMenu;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl CodeSM;
        protected System.Web.UI.WebControls.TextBox txtCode;
        protected System.Web.UI.WebControls.DropDownList cboStatus;
        protected System.Web.UI.WebControls.DropDownList cboCategory;
        protected System.Web.UI.WebControls.DropDownList cboType;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DescriptionSM;
        protected System.Web.UI.WebControls.TextBox txtDesc;
        protected System.Web.UI.WebControls.DropDownList cboGroup;
        protected System.Web.UI.WebControls.TextBox txtRate;
        protected System.Web.UI.WebControls.DropDownList cboMake;
        protected System.Web.UI.WebControls.TextBox txtAssetID;
        protected System.Web.UI.WebControls.DropDownList cboAssetType;
        protected System.Web.UI.WebControls.TextBox txtAssetOwner;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spAssetOwner;
        protected System.Web.UI.WebControls.DropDownList cboAssetGroup;
        protected System.Web.UI.WebControls.Label lblMsg;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnAssetOwner;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.WebControls.Button btnUpdate;
        protected System.Web.UI.WebControls.Button btnClear;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdntext;
        protected System.Web.UI.HtmlControls.HtmlTable MaterialsSearchTable;
        protected System.Web.UI.WebControls.GridView grdMain;
        protected FOAS._controls.Footer FOASFooter;
    }
}
