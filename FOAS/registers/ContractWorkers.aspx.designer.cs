namespace FOAS.registers
{
    public partial class ContractWorkers
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnDtFormat;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::FOAS._controls.Shortcut FOASShortcut;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblTokeNoSM;
        protected global::System.Web.UI.WebControls.TextBox txtTokenNo;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnPopup;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txtNamebx;
        protected global::System.Web.UI.WebControls.Image imgConWorker;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSubregisterSM;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divtxtSubRegister;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtSubRegister;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblInDateSM;
        protected global::FOAS._controls.DatePicker DPTimeIn;
        protected global::System.Web.UI.WebControls.TextBox txtRemarks;
        protected global::System.Web.UI.WebControls.TextBox txtDept;
        protected global::System.Web.UI.WebControls.TextBox txtCategory;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spLName;
        protected global::System.Web.UI.WebControls.TextBox txtLName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spWFloor;
        protected global::System.Web.UI.WebControls.TextBox txtWorkFloor;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption4;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF4;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption5;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF5;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDCaption6;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TDUDF6;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table2;
        protected global::System.Web.UI.WebControls.Button btnimgSubmit;
        protected global::System.Web.UI.WebControls.Button imgbtnCancel;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
        protected global::System.Web.UI.HtmlControls.HtmlTable ContractWorkerSearchTable;
        protected global::System.Web.UI.WebControls.GridView gvContractWorkerReg;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
