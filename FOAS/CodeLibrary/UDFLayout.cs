/*
 * Builds, checks and reads back extra input fields that are defined per register, driven by the
 * active rows of the udfdefs table in SortNo order. BuildControl puts a caption and a TextBox,
 * DropDownList or loaded DatePicker into numbered placeholder cells of a page's HtmlTable. Each
 * control gets the field Code as its ID and a tab index after the page's own controls. On
 * postback, ValidateBuildControls, updateBuildControl and SearchControl find those controls again
 * by Code and turn their values into an error message, an UPDATE statement or extra WHERE
 * conditions. BuildControl, updateBuildControl and SearchControl return early unless the
 * enable_user_defined_fields application setting is true, and all SQL is built as text with values
 * passed through EscapeSql.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web;

namespace FOAS.CodeLibrary
{
    /// <summary>
    /// Summary description for UDFLayout
    /// </summary>
    public class UDFLayout
    {
        /// <summary>
        /// Used as the TextBox MaxLength when a definition's MaxSize is blank after trimming.
        /// </summary>
        private const int UDF_DEFAULT_MAX_LENGTH = 255;
        private const int UDF_DEFAULT_TAB_INDEX = 999;
        /// <summary>
        /// Width for generated TextBox and DropDownList controls; the int converts implicitly to a
        /// pixel Unit.
        /// </summary>
        private const int UDF_DEFAULT_WIDTH = 200;

        /// <summary>
        /// To Build Controls UDF 
        /// </summary>
        /// <param name="RegisterName">Name Of the Register Visitor,Material,Contractor,Employee,NonEmployee</param>
        /// <param name="dtRowData">Existing Data to show in the Controls</param>
        /// <param name="tblMain">Main Control</param>
        public static void BuildControl(string RegisterName, DataTable dtRowData, HtmlTable tblMain)
        {
            // Check whether User Define Fields is ENABLED
            if (!IsUDFEnabled())
            {
                // With the feature off, the placeholder cells are left exactly as the page defined
                // them.
                return;
            }

            // Set the Default Tab Index Value to 1
            int TabValue = 1;
            // Holds the tab index of the last recognised control; other control types leave it
            // unchanged, which cannot raise the maximum wrongly.
            int MyTabIndex = 0;

            // Get the Maximum Tab Index Value Available 
            foreach (System.Web.UI.Control ctrlTR in tblMain.Controls)
            {
                // Only three levels are scanned (row, cell, direct child), so controls nested
                // deeper, such as inside a panel, do not move the starting tab index.
                foreach (System.Web.UI.Control ctrlTD in ctrlTR.Controls)
                {
                    foreach (System.Web.UI.Control ctrlMy in ctrlTD.Controls)
                    {
                        if (ctrlMy is System.Web.UI.WebControls.TextBox)
                        {
                            TextBox txt = (TextBox)ctrlMy;
                            MyTabIndex = txt.TabIndex;
                        }
                        else if (ctrlMy is System.Web.UI.WebControls.Button)
                        {
                            Button btn = (Button)ctrlMy;
                            MyTabIndex = btn.TabIndex;
                        }
                        else if (ctrlMy is System.Web.UI.WebControls.DropDownList)
                        {
                            DropDownList ddl = (DropDownList)ctrlMy;
                            MyTabIndex = ddl.TabIndex;
                        }
                        else if (ctrlMy is System.Web.UI.WebControls.ImageButton)
                        {
                            // ImageButton derives from Image rather than Button, so it needs its
                            // own branch.
                            ImageButton ib = (ImageButton)ctrlMy;
                            MyTabIndex = ib.TabIndex;
                        }
                        else if (ctrlMy is FOAS._controls.DatePicker)
                        {
                            FOAS._controls.DatePicker dp = (FOAS._controls.DatePicker)ctrlMy;
                            MyTabIndex = (dp.TabIndex);
                        }

                        // Example: if the highest tab index found is 12, TabValue ends at 12 and
                        // is incremented below, so the first generated field gets 13 and the next
                        // 14; with no recognised controls the first field gets 2, because TabValue
                        // starts at 1.
                        if (MyTabIndex > TabValue)
                        {
                            TabValue = MyTabIndex;
                        }
                    }
                }
            }

            // Set the First TabIndex to the Next Numeric Value
            TabValue++;
            // Get the Number of UDF Defined
            int iCounter = 0;

            // Rows come back ordered by SortNo, so the n-th definition fills the n-th placeholder
            // pair.
            DataTable dtUDF = GetUDFList(RegisterName);

            if (dtUDF.Rows.Count > 0)
            {
                foreach (DataRow dr in dtUDF.Rows)
                {
                    // Increment the Counter
                    iCounter++;
                    // SortNo must parse as an integer or int.Parse throws FormatException and the
                    // remaining fields are not built.
                    int iIndex = int.Parse(dr["SortNo"].ToString());

                    string UDFType = dr["Type"].ToString();
                    string UDFCaption = dr["Caption"].ToString();
                    string UDFCode = dr["Code"].ToString();
                    string UDFDropDownKey = dr["DropDownKey"].ToString();

                    string UDFMaxSize = dr["MaxSize"].ToString().Trim();
                    // The table must contain cells with IDs TDCaption1, TDUDF1, TDCaption2 and so
                    // on for every active definition; a missing cell makes FindControl return null
                    // and the Controls access below throws NullReferenceException.
                    HtmlTableCell tdCaption = (HtmlTableCell)tblMain.FindControl("TDCaption" + iCounter);
                    HtmlTableCell tdUDFControl = (HtmlTableCell)tblMain.FindControl("TDUDF" + iCounter);
                    System.Web.UI.WebControls.Literal lit = new Literal();
                    lit.Text = UDFCaption;
                    // Add Display Caption
                    tdCaption.Controls.Clear();         // Clear the Existing Controls
                    // Only the caption cell is cleared; the control cell receives its new input
                    // through Add.
                    tdCaption.Controls.Add(lit);        // Add the New Control
                    // Set the Class
                    tdCaption.Attributes.Add("style", "color: #000000");
                    // Make the Table Visible
                    tdCaption.Visible = true;
                    // Both cells are shown even when the Type is not Text, List, Date or DateTime
                    // or the Code is empty, in which case the caption appears without an input.
                    tdUDFControl.Visible = true;
                    // Check for Text Box
                    if (String.Compare(UDFType, "Text", true) == 0)
                    {
                        // Create a TextBox Control
                        if (UDFCode != "")
                        {
                            // The ID is the definition's Code; ValidateBuildControls,
                            // updateBuildControl and SearchControl find the control again by it,
                            // and dtRowData must have a column of the same name.
                            TextBox txtBox = new TextBox();
                            // Add the Control to Table
                            tdUDFControl.Controls.Add(txtBox);
                            // Set the ID
                            txtBox.ID = UDFCode;
                            // Set other Properties
                            txtBox.Attributes.Add("class", "inputstyle");
                            // isAlphaNumeric_spl is a client-side script function that the page
                            // has to supply.
                            txtBox.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event)");
                            // Each generated control takes the next tab index, so the fields tab
                            // in SortNo order after the existing controls.
                            txtBox.TabIndex = (short)TabValue;
                            TabValue += 1;
                            txtBox.Width = UDF_DEFAULT_WIDTH;
                            if (UDFMaxSize == string.Empty)
                            {
                                txtBox.MaxLength = UDF_DEFAULT_MAX_LENGTH;
                            }
                            else
                            {
                                // A MaxSize that is not a valid integer throws FormatException
                                // here.
                                txtBox.MaxLength = int.Parse(UDFMaxSize);
                            }
                            // Check the Existance of the DataRow
                            if (dtRowData != null)
                            {
                                // Every row is assigned in turn, so with several rows the last
                                // row's value remains.
                                foreach (DataRow drRowData in dtRowData.Rows)
                                {
                                    txtBox.Text = drRowData[UDFCode].ToString();
                                }
                            }
                        }
                    }
                    else if (String.Compare(UDFType, "List", true) == 0)
                    {
                        // Create a List Control
                        if (UDFCode != "")
                        {
                            DropDownList ddlList = new DropDownList();
                            // Add the Control to Table
                            tdUDFControl.Controls.Add(ddlList);
                            // Set the ID
                            ddlList.ID = UDFCode;
                            // Set other Properties
                            ddlList.Attributes.Add("class", "inputstyle");
                            ddlList.TabIndex = (short)TabValue;
                            TabValue += 1;
                            ddlList.Width = UDF_DEFAULT_WIDTH;
                            // Set Default Datasource
                            // load the data from database by calling method GetSubTypeList
                            ddlList.DataTextField = "Name";
                            ddlList.DataValueField = "ID";
                            // Items come from GetSubTypeList for the definition's DropDownKey and
                            // are bound with Name as text and ID as value.
                            ddlList.DataSource = dataService.GetSubTypeList(UDFDropDownKey, true, "");
                            ddlList.DataBind();
                            // Check the Existance of the DataRow
                            if (dtRowData != null)
                            {
                                foreach (DataRow drRowData in dtRowData.Rows)
                                {
                                    // When no item has the stored value, FindByValue returns null,
                                    // IndexOf gives -1 and the selection is cleared.
                                    ddlList.SelectedIndex = ddlList.Items.IndexOf(ddlList.Items.FindByValue(drRowData[UDFCode].ToString()));
                                }
                            }
                        }
                    }
                    else if (String.Compare(UDFType, "Date", true) == 0 || String.Compare(UDFType, "DateTime", true) == 0)
                    {
                        // Create a Date Control
                        if (UDFCode != "")
                        {
                            // Get the Date Picker Control
                            FOAS._controls.DatePicker dtDate = (tblMain.Page.LoadControl("~/_controls/DatePicker.ascx") as FOAS._controls.DatePicker);
                            // Add the Control to Table
                            tdUDFControl.Controls.Add(dtDate);
                            // Set the ID
                            dtDate.ID = UDFCode;
                            // Set other Properties
                            dtDate.TabIndex = (short)TabValue;
                            TabValue += 1;
                            // Check the Existance of the DataRow
                            if (dtRowData != null)
                            {
                                foreach (DataRow drRowData in dtRowData.Rows)
                                {
                                    if (String.Compare(UDFType.Trim(), "Date", true) == 0)
                                    {
                                        // Date fields show only the date, in the session's format,
                                        // via GetDateOnly; DateTime fields use
                                        // FOASCommon.GetDate_DMY_HM instead.
                                        dtDate.DateValue = UDFLayout.GetDateOnly(drRowData[UDFCode].ToString());
                                    }
                                    else if (String.Compare(UDFType.Trim(), "DateTime", true) == 0)
                                    {
                                        dtDate.DateValue = FOASCommon.GetDate_DMY_HM(drRowData[UDFCode].ToString());
                                    }
                                }
                            }
                            // Alter the Date Control if Type is a DATE TIME
                            if (String.Compare(UDFType, "DateTime", true) == 0)
                            {
                                // DisplayTime is also read by ValidateBuildControls to drop the
                                // time pattern from its error message.
                                dtDate.DisplayTime = true;
                            }
                            else
                            {
                                dtDate.DisplayTime = false;
                            }
                        }
                    }
                }
            }
        }
        // Get Date Only
        public static string GetDateOnly(string sDateString)
        {
            // to get the current session already Selected Date Format
            string sessionDtFormat = HttpContext.Current.Session["DTFormat"].ToString();

            //to get the Only Date part from  sDateString Value Holing the Date Along with Time
            if (sDateString.Trim() != "")
            {
                // Session["DTFormat"] must be set or the ToString above throws; Convert.ToDateTime
                // parses with the current culture and throws FormatException on text it cannot
                // read.
                DateTime dt = Convert.ToDateTime(sDateString);
                // Contains also matches formats that carry a time part. Example: day 7 of month 3
                // becomes "03/07/" plus the year when the session format contains MM/dd/yyyy, and
                // "07/03/" plus the year otherwise; any time part is dropped.
                if (sessionDtFormat.Trim().Contains("MM/dd/yyyy"))
                {
                    return dt.ToString("MM/dd/yyyy");
                }
                else if (sessionDtFormat.Trim().Contains("dd/MM/yyyy"))
                {
                    return dt.ToString("dd/MM/yyyy");
                }
                else
                {
                    //dd/MM/yyyy 
                    return dt.ToString("dd/MM/yyyy");
                }
            }
            // Return the Value
            return "";
        }

        /// <summary>
        /// Validated UDF Control
        /// </summary>
        /// <param name="RegisterName">Name Of the Register Visitor,Material,Contractor,Employee,NonEmployee</param>
        /// <param name="tblMain">Main Control</param>
        public static string ValidateBuildControls(string RegisterName, HtmlTable tblMain)
        {
            string ConvertedDate = "";
            string Msg = "";

            // Unlike the other entry points, this method does not check IsUDFEnabled, so the
            // udfdefs query always runs.
            DataTable dtUDF = GetUDFList(RegisterName);

            if (dtUDF.Rows.Count > 0)
            {
                foreach (DataRow dr in dtUDF.Rows)
                {
                    string UDFCode = dr["Code"].ToString();
                    string UDFCaption = dr["Caption"].ToString();

                    // Lookup uses a cell named "TD" plus the Code, not the numbered TDUDF cells
                    // that BuildControl fills; that cell must exist, because td is dereferenced
                    // outside the try block.
                    HtmlTableCell td = (HtmlTableCell)tblMain.FindControl("TD" + UDFCode);
                    System.Web.UI.Control ctrl = td.FindControl(UDFCode);

                    if (ctrl != null)
                    {
                        try
                        {
                            // Check for Date Type
                            if (ctrl.GetType().BaseType == typeof(FOAS._controls.DatePicker))
                            {
                                // A picker loaded from its .ascx is an instance of a generated
                                // class deriving from DatePicker, hence the BaseType comparison;
                                // text and list fields are not validated.
                                FOAS._controls.DatePicker dt = ctrl as FOAS._controls.DatePicker;
                                ConvertedDate = DateFunctions.ConvertDtFormat(dt.DateValue);

                                // Check the Date Value is VALID or NOT
                                if (ConvertedDate == FOASCommon.DATE_INVALID_STRING)
                                {
                                    Msg = "Invalid date format in " + UDFCaption + "! Please enter the date in ";
                                    Msg += System.Web.HttpContext.Current.Session["DTFormat"] + " only!";
                                    // Example: with DTFormat "dd/MM/yyyy HH:mm" and a date-only
                                    // picker, the message ends "in dd/MM/yyyy  only!" once both
                                    // time patterns are removed.
                                    if (!dt.DisplayTime)
                                    {
                                        Msg = Msg.Replace("hh:mm tt", "");
                                        Msg = Msg.Replace("HH:mm", "");
                                    }
                                    // The first invalid date ends the loop with its message.
                                    return Msg;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception's message is kept and the loop continues; later fields
                            // do not clear it, so the last such message is returned unless an
                            // invalid date returns first.
                            Msg = ex.Message;
                        }
                    }
                }
            }

            // Empty text means every date field passed.
            return Msg;
        }

        /// <summary>
        /// Update UDF Control
        /// </summary>
        public static string updateBuildControl(string RegisterName, HtmlTable tblMain)
        {
            // Passes string.Empty as the record ID appended after "Where ID =".
            return updateBuildControl(RegisterName, tblMain, string.Empty);
        }

        /// <summary>
        /// Update UDF Control with record Id
        /// </summary>
        public static string updateBuildControl(string RegisterName, HtmlTable tblMain, string sID)
        {
            // if UDF is not available then
            // simply skip
            if (!IsUDFEnabled())
            {
                // Returns empty text, the same result as when there is nothing to update.
                return string.Empty;
            }

            string sFieldValue = "";
            string sMyField = "";

            DataTable dtUDF = GetUDFList(RegisterName);

            if (dtUDF.Rows.Count > 0)
            {
                foreach (DataRow dr in dtUDF.Rows)
                {
                    // Reset for each definition, so a control matching none of the types below
                    // adds nothing.
                    sFieldValue = "";
                    string UDFCode = dr["Code"].ToString();

                    HtmlTableCell td = (HtmlTableCell)tblMain.FindControl("TD" + UDFCode);
                    Control ctrl = td.FindControl(UDFCode);

                    if (ctrl != null)
                    {
                        // Check for Basic Data Type
                        if (ctrl.GetType() == typeof(TextBox))
                        {
                            // Type checks are exact for TextBox and DropDownList, so subclasses
                            // are skipped; an empty text box still yields '' and sets the column
                            // to an empty string.
                            TextBox txt = ctrl as TextBox;
                            sFieldValue = txt.Text;
                            sFieldValue = "'" + EscapeSql(sFieldValue) + "'";
                        }

                        // Check for DropDown
                        else if (ctrl.GetType() == typeof(DropDownList))
                        {
                            DropDownList ddl = ctrl as DropDownList;

                            // Choosing the placeholder item writes NULL; for a list without items
                            // SelectedItem is null and this comparison throws.
                            if (ddl.SelectedItem.Text != FOASCommon.GetDropDownSelectText())
                            {
                                sFieldValue = "'" + EscapeSql(ddl.SelectedValue) + "'";
                            }
                            else
                            {
                                sFieldValue = "NULL";
                            }
                        }

                        // Check for Date Type
                        else if (ctrl.GetType().BaseType == typeof(FOAS._controls.DatePicker))
                        {
                            FOAS._controls.DatePicker dt = ctrl as FOAS._controls.DatePicker;
                            // The picker text is converted by DateFunctions.ConvertDtFormat and
                            // written, quoted, as returned.
                            sFieldValue = dt.DateValue;
                            sFieldValue = DateFunctions.ConvertDtFormat(sFieldValue);
                            sFieldValue = "'" + EscapeSql(sFieldValue) + "'";
                        }

                        // Update the Control if Data is Available
                        if (sFieldValue != "")
                        {
                            // Each field adds "Code = value, "; the trailing comma and space are
                            // removed below.
                            sMyField = sMyField + UDFCode + " = " + sFieldValue + ", ";
                        }
                    }
                }

                // Prepare the SQL Statement to Execute
                if (sMyField.Trim() != string.Empty)
                {
                    sMyField = sMyField.Trim();
                    // Trim drops the final space and Substring the final comma. Example: field A
                    // with text x and field B left at the placeholder give "A = 'x', B = NULL, ",
                    // which becomes " Update VisitorRegister Set A = 'x', B = NULL Where ID
                    // =42!|~|" for Visitor Register and sID 42.
                    sMyField = sMyField.Substring(0, sMyField.Length - 1);
                    sMyField = " Update " + GetTableName(RegisterName)
                                + " Set "
                                + sMyField
                                + " Where ID ="
                                + sID
                                + "!|~|";
                }
            }

            // Empty when no definition had a matching control with a value.
            return sMyField;
        }

        /// <summary>
        /// Search Control
        /// </summary>
        /// <param name="RegisterName">Name Of the Register Visitor,Material,Contractor,Employee,NonEmployee</param>
        /// <param name="tblMain">Main Control</param>
        public static string SearchControl(string RegisterName, HtmlTable tblMain)
        {
            // if UDF is not available then
            // simply skip
            if (!IsUDFEnabled())
            {
                return string.Empty;
            }

            string SearchValue = "";
            // Each condition is prefixed with " and ", so the caller must append the result after
            // an existing WHERE condition; empty text means no extra filter.
            string UDF_Where_Clause = "";

            DataTable dtUDF = GetUDFList(RegisterName);

            if (dtUDF.Rows.Count > 0)
            {
                foreach (DataRow dr in dtUDF.Rows)
                {
                    SearchValue = "";
                    string UDFCode = dr["Code"].ToString();

                    HtmlTableCell td = (HtmlTableCell)tblMain.FindControl("TD" + UDFCode);
                    Control ctrl = td.FindControl(UDFCode);

                    if (ctrl != null)
                    {
                        // Check for Basic Data Type
                        if (ctrl.GetType() == typeof(TextBox))
                        {
                            TextBox txt = ctrl as TextBox;
                            SearchValue = txt.Text;

                            if (SearchValue != "")
                            {
                                UDF_Where_Clause += " and ";
                                // Text fields match anywhere in the column. Example: Code Dept
                                // with text ab adds " and Dept like '%ab%'", and any apostrophe in
                                // the text is doubled by EscapeSql.
                                UDF_Where_Clause += UDFCode + " like '%" + EscapeSql(SearchValue) + "%'";
                            }
                        }

                        // Check for DropDown
                        else if (ctrl.GetType() == typeof(DropDownList))
                        {
                            DropDownList ddl = ctrl as DropDownList;

                            // Index 0 is treated as the placeholder item, so the first list entry
                            // never filters.
                            if (ddl.SelectedIndex != 0)
                            {
                                SearchValue = ddl.SelectedValue;
                            }

                            if (SearchValue != "")
                            {
                                UDF_Where_Clause += " and ";
                                UDF_Where_Clause += UDFCode + "='" + EscapeSql(SearchValue) + "'";
                            }
                        }

                        // Check for Date Type
                        else if (ctrl.GetType().BaseType == typeof(FOAS._controls.DatePicker))
                        {
                            FOAS._controls.DatePicker dt = ctrl as FOAS._controls.DatePicker;
                            SearchValue = dt.DateValue;
                            // Dates are converted and then matched with like, so a partial match
                            // on the stored text is enough.
                            SearchValue = DateFunctions.ConvertDtFormat(SearchValue);

                            if (SearchValue != "")
                            {
                                UDF_Where_Clause += " and ";
                                UDF_Where_Clause += UDFCode + " like '%" + EscapeSql(SearchValue) + "%'";
                            }
                        }
                    }
                }
            }
            return UDF_Where_Clause;
        }

        /// <summary>
        /// Get the Input Fields for this register
        /// </summary>
        protected static DataTable GetUDFList(string RegisterName)
        {
            // Report and appointment names map to their register's name; any other name is used as
            // passed, with its original casing, and a null name throws NullReferenceException.
            switch (RegisterName.ToLower())
            {
                case "appointment":
                    RegisterName = "Visitor Register";
                    break;
                case "visitor report":
                    RegisterName = "Visitor Register";
                    break;
                case "employee report":
                    RegisterName = "Employee Register";
                    break;
                case "nonemployee report":
                    RegisterName = "NonEmployee Register";
                    break;
                case "contractor report":
                    RegisterName = "Contractor Register";
                    break;
                case "material report":
                    RegisterName = "Material Register";
                    break;
                case "vehicle report":
                    RegisterName = "Vehicle Register";
                    break;
                case "key report":
                    RegisterName = "Key Register";
                    break;
                case "call report":
                    RegisterName = "Call Register";
                    break;
                case "miscellaneous report":
                    RegisterName = "Miscellaneous Register";
                    break;
            }

            string sqlStmt = string.Empty;

            sqlStmt += "select def.* ";
            sqlStmt += "from udfdefs def ";
            sqlStmt += "inner join subtypes sub on sub.id=def.regid ";
            // Only active definitions of the named register are returned, in SortNo order, with
            // every udfdefs column.
            sqlStmt += "where sub.Name='" + EscapeSql(RegisterName) + "' and def.IsActive=True ";
            sqlStmt += "order by def.SortNo ";

            return dataService.GetDataTable(sqlStmt);
        }

        /// <summary>
        /// Returns Table Name from
        /// </summary>
        public static string GetTableName(string ModuleName)
        {
            string TableName = "";
            // Matching is case-insensitive through ToLower; unknown names, including the report
            // aliases that GetUDFList accepts, give an empty string.
            switch (ModuleName.ToLower())
            {
                case "visitor register":
                    TableName = "VisitorRegister";
                    break;
                case "employee register":
                    TableName = "EmployeeRegister";
                    break;
                case "nonemployee register":
                    TableName = "NonEmployeeRegister";
                    break;
                case "contractor register":
                    TableName = "ContractWorkerRegister";
                    break;
                case "material register":
                    TableName = "materialregister";
                    break;
                case "key register":
                    TableName = "KeysRegister";
                    break;
                case "vehicle register":
                    TableName = "VehicleRegister";
                    break;
                case "call register":
                    TableName = "CallsRegister";
                    break;
                case "miscellaneous register":
                    TableName = "MiscellaneousRegister";
                    break;
                case "appointment":
                    TableName = "VisitorRegister";
                    break;
            }
            return TableName;
        }
        /// <summary>
        /// Check the UDF Is Enabled or Not
        /// if TRUE then UDF is ENABLED
        /// </summary>
        private static bool IsUDFEnabled()
        {
            string varUDFEnabled = FOAS.CodeLibrary.FOASCommon.GetApplicationVarValue("system/enable_user_defined_fields");

            // bool.Parse accepts only True or False, in any case and with surrounding whitespace;
            // other text throws FormatException and null throws ArgumentNullException.
            bool blnEnableUDF = bool.Parse(varUDFEnabled);
            if (blnEnableUDF == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Doubles the single quotes of a value placed inside a SQL string literal
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Null passes through unchanged.
            if (value == null)
            {
                return value;
            }
            // Example: it's becomes it''s, which SQL reads back as the original text inside a
            // quoted literal.
            return value.Replace("'", "''");
        }
    }
}
