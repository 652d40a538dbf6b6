/*
 * Backs a pop-up listing active vehicles that have no open VehicleRegister entry, meaning no row
 * for that vehicle with a null DateTimeIn. GridViewBind builds a parameterised query from the type
 * drop-down and the registration and make boxes, applies the inherited sort state, and binds
 * gvPopupVehicle. First load, the Search command, paging and sorting all rebind through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using FOAS.CodeLibrary;

namespace FOAS
{
    public partial class PopupVehicles : basePage
    {
        /// <summary>
        /// Code of the SubTypes rows that fill the vehicle type drop-down.
        /// </summary>
        private const string ST_CODE_VEHICLE_TYPE = @"VehType";
               

       
        protected void Page_Load(object sender, EventArgs e)
        {
            txtRegNo.Attributes.Add("onkeypress", "javascript:return isAlphaNumeric_code(event);");
            txtVechMake.Attributes.Add("onkeypress", "javascript:return isAlphaNumeric_code(event);");
            if (!IsPostBack)
            {
                SetFocus(cboVechType);
                FOASCommon.SetGridSettings(gvPopupVehicle);
                FillDropDown();
                GridViewBind();
                
            }
        }

        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            if (e.CommandName == "Search")
            {
                GridViewBind();
            }
        }

        private void FillDropDown()
        {
            // The placeholder row has ID 0, which GridViewBind reads as all types.
            cboVechType.DataSource = dataService.GetSubTypeList(ST_CODE_VEHICLE_TYPE, true, "");
               
            cboVechType.DataTextField = "Name";
            cboVechType.DataValueField = "ID";
            cboVechType.DataBind();
        }

        private void GridViewBind()
        {
            string sCommandText = string.Empty;
            string sRegNo = string.Empty; string sMake=string.Empty;
            List<OleDbParameter> parameters = new List<OleDbParameter>();

            sCommandText = @" Select V.Regno, V.ID, V.Type, V.Make, S.Name as TypeName ";
            sCommandText += @" From Vehicles V ";
            sCommandText += @" left join SubTypes S on V.Type = S.ID  ";
            sCommandText += @" Where V.IsActive = True And V.ID Not In ";
            // Excludes every vehicle with any VehicleRegister row whose DateTimeIn is null.
            sCommandText += @" (Select Distinct VR.VehicleID From VehicleRegister VR Where VR.DateTimeIn Is Null) ";

            //Filter by Register

            string sTypeID = cboVechType.SelectedValue.Trim();
            if (sTypeID != @"0")
            {
                sCommandText += @" And  V.Type Like ? ";
                // Without wildcards this Like matches the ID exactly, e.g. "3" matches only 3.
                parameters.Add(new OleDbParameter("@Type", sTypeID));
            }
            //Filter by RegisterNo
            sRegNo = txtRegNo.Text.Trim();
            if (sRegNo != string.Empty)
            {
                sCommandText += @" And V.Regno Like ? ";
                // Registration numbers match as substrings. "AB" sends "%AB%" and matches any
                // Regno containing it.
                parameters.Add(new OleDbParameter("@Regno", "%" + sRegNo + "%"));
            }
           
            //Filter by Description
            sMake = txtVechMake.Text.Trim();
            if (sMake != string.Empty)
            {
                sCommandText += @" And V.Make Like ? ";
                parameters.Add(new OleDbParameter("@Make", "%" + sMake + "%"));
            }

            // This fragment has no leading space, but every earlier fragment ends with one, so the
            // SQL stays well formed.
            sCommandText += @"Order By RegNo";

            DataTable dt = dataService.GetDataTable(sCommandText, parameters.ToArray());
            DataView dvPublic =  dt.DefaultView;
            
            if (LastSortDirection !=string.Empty && LastSortColumn != string.Empty)
            {
                // The direction has a leading space, so "Make" and " ASC" give "Make ASC", which
                // overrides the SQL order.
                dvPublic.Sort = LastSortColumn + LastSortDirection;
            }
           

            gvPopupVehicle.DataSource =  dvPublic;
            gvPopupVehicle.Columns[0].Visible = false;
            gvPopupVehicle.DataBind();
        }

        protected void gvPopupEmp_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            // Despite the name, this pages gvPopupVehicle. The index is set before rebinding so
            // DataBind renders that page.
            gvPopupVehicle.PageIndex = e.NewPageIndex;
            GridViewBind();
        }

        protected void gvPopupVehicle_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The first click on any column sorts descending, and later clicks alternate
            // regardless of column.
            LastSortColumn = e.SortExpression;
            if (LastSortDirection != @" DESC")
            {
                LastSortDirection = @" DESC";
                GridViewBind();
            }
            else
            {
                LastSortDirection = @" ASC";
                GridViewBind();
            }
        }

        protected void gvPopupVehicle_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // The header row receives the current sort state and the text "RegNo".
                FOASCommon.MakeGridViewHeaderClickable(gvPopupVehicle, e.Row, LastSortColumn, LastSortDirection, "RegNo");
            }
        }


    }
}
