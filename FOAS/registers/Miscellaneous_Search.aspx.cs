/*
 * Searches the miscellaneous register and lists the matching entries in a paged, sortable grid
 * with a delete action per row. Each request first checks two access codes for the module. An "E"
 * message hides the whole form, an "L" message hides the search and clear buttons, and either one
 * stops further loading. The user-defined field controls in Table1 are built in Page_Load on the
 * first request and during Init on postbacks, so they exist before GridViewBind asks UDFLayout for
 * their search clause. Search, paging and sorting all go through GridViewBind, while deletion goes
 * through Page_Command and reloads the page on success.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.registers
{
	/// <summary>
	/// Summary description for MiscellaneousSearch.
	/// </summary>
    public class MiscellaneousSearch : basePage
    {
        #region declares
        /// <summary>
        /// Module name passed to every access check, tooltip and UDF layout call on this page.
        /// </summary>
        private const string MODULE_NAME = "Miscellaneous Register";
        protected string AccessMessage = string.Empty;
        /// <summary>
        /// Refilled on every load from the sub-register caption setting.
        /// </summary>
        protected string DEFAULT_REG = "";

        // controls
        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected FOAS._controls.Shortcut Shortcut_Menu;
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.WebControls.DropDownList cbosubreg;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SMDateTimeIN;
        protected System.Web.UI.WebControls.TextBox txtQty;
        protected FOAS._controls.DatePicker dpDateTimeInFrom;
        protected FOAS._controls.DatePicker dpDateTimeInTo;
        protected FOAS._controls.DatePicker dpDateTimeOutFrom;
        protected FOAS._controls.DatePicker dpDateTimeOutTo;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption1;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF1;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption4;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF4;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption2;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF2;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption5;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF5;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption3;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF3;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption6;
        protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF6;
        protected System.Web.UI.WebControls.Label lblMessg;
        protected System.Web.UI.HtmlControls.HtmlTable Table3;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnClear;
        protected System.Web.UI.WebControls.Image image3;
        protected System.Web.UI.WebControls.Image image4;
        protected System.Web.UI.HtmlControls.HtmlTable MiscellaneousSearchTable;
        protected System.Web.UI.WebControls.GridView gvMiscelleous;
        protected FOAS._controls.Footer FOASFooter;

        // variables
		#endregion

		#region page events
		protected void Page_Load(object sender, System.EventArgs e)
		{			
			txtName.Attributes.Add("onkeypress","return isAlpha(event)");
			txtQty.Attributes.Add("onkeypress", "return isFloat(event,this.value);");
			DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption"); 

            FOASCommon.ToolTip(MODULE_NAME, Table1);
            FOASCommon.ToolTip(MODULE_NAME, Table3);

            // A non-empty message from GetUserAccess means the check failed, and that message is
            // what gets displayed.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != string.Empty)
            {
                FOASAccessError.ErrorMessage = AccessMessage;
                divMain.Visible = false;
                return;
            }

            // Returning here also skips the first-request setup, so the drop-down and grid stay
            // unbound.
            AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "L");
            if (AccessMessage != "")
            {
                btnSearch.Visible = false;
                btnClear.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            if (!IsPostBack)
            {
                SetFocus(cbosubreg);
                FOASCommon.SetGridSettings(gvMiscelleous);
                
                // UDF Labels bind
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);

                // The UDF controls were just built in Table1 for this first request; on postbacks
                // InitializeComponent builds them during Init instead.
                FillDropDown();
                // The grid is bound to nothing so it starts empty until the first search.
                gvMiscelleous.DataSource = null;
                gvMiscelleous.DataBind();
            }                
		}
        
		#endregion

        #region Page Command
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            //Calling BindGrid
            if (e.CommandName == "Search")
            {
                GridViewBind();
            }

            // A delete first checks the "D" access code and shows its message instead of deleting.
            if (e.CommandName == "DeleteEntry")
            {
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    lblMessg.Text = AccessMessage;
                    return;
                }
                // CommandArgument is a 1-based row number within the current grid page, so "3"
                // selects Rows[2]. The entry ID is read from the first cell's text, which
                // GridViewBind fills by binding with that column visible.
                int iRow = int.Parse(e.CommandArgument.ToString()) - 1;
                GridViewRow dr = gvMiscelleous.Rows[iRow];
                string id = dr.Cells[0].Text;

                // IsEntryDeletable returns an empty string when the entry may be deleted;
                // otherwise it returns the reason, which is shown in the label.
                AccessMessage = FOASCommon.IsEntryDeletable(MODULE_NAME, id);
                if (AccessMessage == string.Empty)
                {
                    // ExecCommand returns an empty string on success. The page is then reloaded by
                    // redirect, which drops the current filters and grid.
                    string strRetMessage = dataService.ExecCommand("Delete from Miscellaneousregister where ID=" + id);
                    if (strRetMessage == string.Empty)
                    {
                        Response.Redirect("MiscellaneousSearch.aspx?");
                    }
                    else
                    {
                        lblMessg.Text = FOASCommon.GetErrorDescription(strRetMessage);
                    }
                }
                else
                {
                    lblMessg.Text = AccessMessage;
                }
            }
        }
        #endregion 
   
		#region FillDropDown
        private void FillDropDown()
		{
            // The drop-down is loaded with the miscellaneous register code; GridViewBind treats
            // its value "0" as all sub-registers.
            DataTable dt = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_MISCELLANEOUS, true, "");
            cbosubreg.DataSource = dt;
			cbosubreg.DataTextField ="Name";
            cbosubreg.DataValueField = "ID";
			cbosubreg.DataBind();			
		}
		#endregion 
        
		#region Grid View Bind
		private void GridViewBind()
		{
			string strSQL = string.Empty;
			string name=string.Empty;
			string subid=string.Empty;
			string Qty=string.Empty ;
			string strDtIn=string.Empty ;
            string strDtInTo = string.Empty;
            string strDtOutFrom = string.Empty;
            string strDtOutTo = string.Empty;
			
			// Formatted date columns from GetDateFormat are selected alongside the raw DateTimeIn
			// and DateTimeOut values.
			strSQL= "Select ID,SregID,Name,Qty,SubRegister,";
            strSQL += FOASCommon.GetDateFormat("DateTimeOut", "DateTime Out") + "," + FOASCommon.GetDateFormat("DateTimeIn", "DateTime In");
            strSQL += ",DateTimeIn,DateTimeOut";
            // WHERE 1=1 lets every optional filter below be appended the same way, as " AND ...".
            strSQL += " from vwMiscellaneousregister_List WHERE 1=1  ";

			name=txtName.Text;
			if(name !=string.Empty)
			{
				// Name is matched anywhere in the text, with single quotes doubled.
				strSQL=strSQL+ " AND Name Like '%" + name.Replace("'", "''") + "%'";
			}

			subid=cbosubreg.SelectedValue;
			if(subid !="0")
			{
				// The sub-register ID passes through long.Parse, so only a number is written into
				// the query.
				strSQL=strSQL+ " AND SregID = " + long.Parse(subid);
			}  

			Qty=txtQty.Text;
			if( Qty != string.Empty)
			{
				// Quantity is matched as text with Like, so "2" matches 2, 12 and 25.
				strSQL = strSQL + " AND Qty Like '%" + Qty.Replace("'", "''") + "%'";
			}

			// Each picker value is trimmed and converted, and an empty result skips that bound.
			// The bounds are inclusive and independent, so a From date alone gives an open-ended
			// range; dates sit between # delimiters as Access-style date literals.
			strDtIn=DateFunctions.ConvertDtFormat(dpDateTimeInFrom.DateValue.Trim());
			strDtInTo=DateFunctions.ConvertDtFormat(dpDateTimeInTo.DateValue.Trim());
			if ( strDtIn != string.Empty )
			{				                
				strSQL = strSQL + " and DateTimeIn >=#"+strDtIn+"#";
			}
			if ( strDtInTo != string.Empty )
			{
				strSQL = strSQL + " and DateTimeIn <=#"+strDtInTo+"#";
			}

			strDtOutFrom=DateFunctions.ConvertDtFormat(dpDateTimeOutFrom.DateValue.Trim());
			strDtOutTo=DateFunctions.ConvertDtFormat(dpDateTimeOutTo.DateValue.Trim());
			if(strDtOutFrom!=string.Empty)
			{
				strSQL+=" and DateTimeOut >=#"+strDtOutFrom+"#";
			}
			if(strDtOutTo!=string.Empty)
			{
				strSQL=strSQL+" and DateTimeOut <=#"+strDtOutTo+"#";
			}

            // Generates the where clause for UDF Section
            strSQL += UDFLayout.SearchControl(MODULE_NAME, Table1);

			// The UDF clause is appended before ORDER BY because it adds conditions to the WHERE
			// part.
			strSQL+=" Order By DateTimeIn";

            try
            {                
                DataTable tb = dataService.GetDataTable(strSQL);                
                DataView tbView = tb.DefaultView;

                // A saved sort, if any, is applied to the view and replaces the query's DateTimeIn
                // order. The direction strings carry their own leading space.
                if (LastSortDirection != String.Empty && LastSortColumn != String.Empty)
                {
                    tbView.Sort = LastSortColumn + LastSortDirection;
                }

                gvMiscelleous.DataSource = tbView;
                // Columns 0 and 1 are made visible only for the bind, because the cells of a bound
                // column that is invisible at bind time get no text. Hiding them afterwards keeps
                // values such as the ID read by DeleteEntry without showing them.
                gvMiscelleous.Columns[0].Visible = true;
                gvMiscelleous.Columns[1].Visible = true;
                gvMiscelleous.DataBind();
                gvMiscelleous.Columns[0].Visible = false;
                gvMiscelleous.Columns[1].Visible = false;

                // Check for access rights
                AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
                // Column 6 is hidden when the same "D" check that guards deletion returns a
                // message.
                if (AccessMessage != "")
                {
                    gvMiscelleous.Columns[6].Visible = false;
                }
            }
            catch (Exception exc)
            {
                // Any failure in the query or the binding is shown in the label instead of
                // propagating.
                lblMessg.Text = FOASCommon.GetErrorDescription(exc.Message);
            }
		}
		#endregion
		
		#region gvSyscardView_Page
		protected void gvMiscelleous_PageIndexChanging(Object sender, GridViewPageEventArgs e)
		{
			// The new page index is set first, then the query is rerun with the current filters,
			// because the data source is not kept across postbacks.
			gvMiscelleous.PageIndex = e.NewPageIndex;
			GridViewBind();
		}
		#endregion		
		   
		#region gvSyscardView_Sort
		protected void gvMiscelleous_Sorting(Object sender, GridViewSortEventArgs e)
		{			            
            LastSortColumn = e.SortExpression;

            // The direction toggles whichever column is clicked: from empty, the first click gives
            // descending and the second ascending.
            if (LastSortDirection != " DESC")
			{				               
				LastSortDirection = " DESC";
                GridViewBind();
			}
			else
			{
                LastSortDirection = " ASC";
                GridViewBind();
            }             
		}
		#endregion

        protected void gvMiscelleous_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Only the header row is changed; the helper gets the sort state and the "DateTime
                // In" label.
                FOASCommon.MakeGridViewHeaderClickable(gvMiscelleous, e.Row, LastSortColumn, LastSortDirection, "DateTime In");
            }
        }

        #region OnInit
        protected override void OnInit(EventArgs e)
        {
            // InitializeComponent runs before base.OnInit, so on postbacks the UDF controls are
            // recreated during Init, early enough to receive their posted values.
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            if (IsPostBack)
            {
                // UDF Labels bind
                UDFLayout.BuildControl(MODULE_NAME, null, Table1);
            }            
        }
        #endregion
    }
}
