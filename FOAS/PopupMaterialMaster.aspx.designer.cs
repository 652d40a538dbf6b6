namespace FOAS
{
  public partial class PopupMaterialMaster
  {
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::FOAS._controls.MetaHeader FOASMetaHeader;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnPath;
    protected global::System.Web.UI.WebControls.TextBox txtCode;
    protected global::System.Web.UI.WebControls.DropDownList cboType;
    protected global::System.Web.UI.WebControls.TextBox txtDescri;
    protected global::System.Web.UI.WebControls.DropDownList cboCategory;
    protected global::System.Web.UI.WebControls.DropDownList cboGroup;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnClear;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.WebControls.GridView grdMain;
  }
}
