namespace FOAS.admin
{
    public partial class Register
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnSave;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnReferredUrl;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnExistingKey_Demo;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtEMailID;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPhone;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtCompany;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnReset1;
        protected global::System.Web.UI.WebControls.Button btnBack1;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtRegisterKey;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnExistingKey;
        protected global::System.Web.UI.WebControls.Button btnRegister;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnReset2;
        protected global::System.Web.UI.WebControls.Button btnBack2;
        protected global::System.Web.UI.WebControls.Label lblMsg1;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
