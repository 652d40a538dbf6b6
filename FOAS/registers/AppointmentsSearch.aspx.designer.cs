namespace FOAS.registers
{
    public partial class AppointmentsSearch
    {
        protected global::FOAS._controls.MetaHeader FOASMetaHeader;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::FOAS._controls.Header FOASHeader;
        protected global::FOAS._controls.AccessError FOASAccessError;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected global::FOAS._controls.Shortcut FOASShortcut;
        protected global::System.Web.UI.WebControls.Calendar calAppDate;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
        protected global::System.Web.UI.WebControls.DropDownList cboRegister;
        protected global::System.Web.UI.WebControls.DropDownList cboPOV;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.DropDownList cboVisitorType;
        protected global::System.Web.UI.WebControls.TextBox txtCompany;
        protected global::System.Web.UI.WebControls.TextBox txtPerToMet;
        protected global::System.Web.UI.WebControls.TextBox txtAddress;
        protected global::System.Web.UI.WebControls.DropDownList cboDepartment;
        protected global::System.Web.UI.WebControls.TextBox txtVehicle;
        protected global::FOAS._controls.DatePicker dpkDateTimeInFrom;
        protected global::FOAS._controls.DatePicker dpkDateTimeInTo;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow Tr1;
        protected global::System.Web.UI.WebControls.DropDownList cboSection;
        protected global::System.Web.UI.WebControls.DropDownList cboBuilding;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow Tr2;
        protected global::System.Web.UI.WebControls.DropDownList cboFloor;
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
        protected global::System.Web.UI.WebControls.Label lblErrMsg;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table3;
        protected global::System.Web.UI.WebControls.Button ImgSearch;
        protected global::System.Web.UI.WebControls.Button ImgCancel;
        protected global::System.Web.UI.WebControls.Image image3;
        protected global::System.Web.UI.WebControls.Image image4;
        protected global::System.Web.UI.HtmlControls.HtmlTable AppointmentsSearchTable;
        protected global::System.Web.UI.WebControls.GridView gvAppointments;
        protected global::FOAS._controls.Footer FOASFooter;
    }
}
