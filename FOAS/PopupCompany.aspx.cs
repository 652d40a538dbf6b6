/*
 * Search popup over active companies. On the first request it sets up the grid, fills the type,
 * category and group lists and shows every active company. Each later search, page change or sort
 * rebuilds the query from the current filters through BindGrid. BindGrid builds Access-style SQL
 * text, runs it through dataService and binds the rows, applying the sort column and direction
 * that the base page keeps across postbacks. Sorting and paging only change that stored state or
 * the page index, then call BindGrid again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS
{
	public class PopupCompany :basePage
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected FOAS._controls.MetaHeader FOASMetaHeader;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.TextBox txtCompany;
		protected System.Web.UI.WebControls.DropDownList cboGroup;
		protected System.Web.UI.WebControls.TextBox txtCity;
		protected System.Web.UI.WebControls.DropDownList cboCategory;
		protected System.Web.UI.WebControls.DropDownList cboType;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.Button btnClear;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.Label lblMsg;
		protected System.Web.UI.WebControls.GridView grdMain;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            txtCompany.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            txtCity.Attributes.Add("onkeypress", "return isAlphaNumeric_code(event);");
            // Setup runs only on the first request. DataBind on a list replaces its items, so
            // refilling the lists on a postback would drop the user's selections.
            if (!IsPostBack)
{
    SetFocus(txtCompany);
    FOASCommon.SetGridSettings(grdMain);
    FillDropDown();
    BindGrid();
}
		}

        protected void FillDropDown()
        {
            cboType.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_COMPANY_TYPE, true, "");
            cboType.DataTextField = "Name";
            cboType.DataValueField = "ID";
            cboType.DataBind();

            cboCategory.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_COMPANY_CATEGORY, true, "");
            cboCategory.DataTextField = "Name";
            cboCategory.DataValueField = "ID";
            cboCategory.DataBind();

            cboGroup.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_COMPANY_GROUP, true, "");
            cboGroup.DataTextField = "Name";
            cboGroup.DataValueField = "ID";
            cboGroup.DataBind();
        }

        
        /// <summary>
        /// Only the Search command is handled; any other command name falls through and does
        /// nothing.
        /// </summary>
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "Search":
                    BindGrid();
                    break;
            }
        }

        protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdMain.PageIndex = e.NewPageIndex;
            BindGrid();
        }

        protected void BindGrid()
        {
            try
            {
                string strSelCmd = "";
                // A contact name is the first and last name joined by a space, or the last name
                // alone when the first name is null: null and Rao give Rao. The joins are nested
                // in parentheses, as Access SQL needs for more than one join. where 1=1 lets every
                // filter below start with and.
                strSelCmd = " select co.id,co.companyname, co.Addressline1 as AddressLine1,co.Addressline2 as AddressLine2,co.city,co.pin,co.phone1 as phone,co.Email,co.fax,co.website,";
                strSelCmd += " switch(co.isactive = True, 'Active',co.isactive = False, 'InActive') as Status,st.name as type,stp.name as [Group],st1.name as category,";
                strSelCmd += " iif(isnull(ct1.Firstname),ct1.lastname,ct1.firstname & ' ' & ct1.lastname) as contact1,iif(isnull(ct2.Firstname),ct2.lastname,ct2.firstname & ' ' & ct2.lastname) as contact2";
                strSelCmd += " from ((((company co ";
                strSelCmd += " left join subtypes st on st.ID=co.type)";
                strSelCmd += " left join subtypes st1 on co.category=st1.id)";
                strSelCmd += " left join subtypes stp on co.[Group]=stp.id)";
                strSelCmd += " left join contacts ct1 on co.contact1=ct1.id)";
                strSelCmd += " left join contacts ct2 on co.contact2=ct2.id where 1=1 and co.isActive=True";

                // Text filters match anywhere in the value. Single quotes are doubled so that a
                // name containing an apostrophe stays inside the quoted pattern.
                if (txtCompany.Text.Trim() != "")
                {
                    strSelCmd = strSelCmd + " and CompanyName like '%" + txtCompany.Text.Trim().Replace("'", "''") + "%'";
                }

                if (txtCity.Text.Trim() != "")
                {
                    strSelCmd = strSelCmd + " and co.city like '%" + txtCity.Text.Trim().Replace("'", "''") + "%'";
                }

                // The first list entry, index 0, means no filter. Any other value is parsed as a
                // long. A value that fails to parse throws into the catch below, which puts the
                // message in lblMsg and leaves the grid unbound.
                if (cboCategory.SelectedIndex != 0)
                {
                    strSelCmd = strSelCmd + " and category=" + long.Parse(cboCategory.SelectedValue);
                }

                if (cboType.SelectedIndex != 0)
                {
                    strSelCmd = strSelCmd + " and Type=" + long.Parse(cboType.SelectedValue);
                }
                if (cboGroup.SelectedIndex != 0)
                {
                    strSelCmd = strSelCmd + " and [Group]=" + long.Parse(cboGroup.SelectedValue);
                }
                strSelCmd += " order By CompanyName";

                DataTable dtbl = new DataTable();
                dtbl = dataService.GetDataTable(strSelCmd);
                DataView dv = dtbl.DefaultView;
                // The stored sort is applied only when both column and direction are set. The
                // direction carries its own leading space, so companyname and " DESC" give
                // companyname DESC.
                if ((LastSortDirection != string.Empty) && (LastSortColumn != string.Empty))
                {
                    dv.Sort = LastSortColumn + LastSortDirection;
                }
                grdMain.DataSource = dv;
                grdMain.DataBind();
            }
            catch (Exception ex)
            {
                lblMsg.Text = ex.Message;
            }
        }

        /// <summary>
        /// The direction flips on every click, whichever column is clicked: empty or ASC becomes
        /// DESC, and DESC becomes ASC. So clicking a new column right after a descending sort sorts
        /// that column ascending.
        /// </summary>
        protected void grdMain_Sorting(object sender, GridViewSortEventArgs e)
        {
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != " DESC")
                LastSortDirection = " DESC";
            else
                LastSortDirection = " ASC";

            BindGrid();
        }
        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                FOASCommon.MakeGridViewHeaderClickable(grdMain, e.Row, LastSortColumn, LastSortDirection, "Company Name");
            }
        }
        
    }
}
