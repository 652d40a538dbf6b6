/*
 * Lets an administrator choose, for each register, which ReportsConfig fields appear in the
 * report, in what order and at what width. The drop-down lists the registers that have
 * ReportsConfig rows. Choosing one fills the excluded list, the included list and two hidden
 * pipe-separated lists of names and widths. On Save, Page_Command reads the posted hidden fields
 * txtRight, txtTDWidth and txtLeft and builds a batch of UPDATE statements, which one ExecCommand
 * call runs. A DisplayName of <%SUB_REG_CAPTION%> is swapped for the configured caption when
 * reading and swapped back when saving.
 */
#region  namespaces...
using System;
using System.Data;
using System.Web.UI.WebControls;
#endregion

using System.Web.UI.HtmlControls;
using System.Web.UI;
using FOAS.CodeLibrary;
namespace FOAS.admin
{

    public class ReportsConfig : System.Web.UI.Page
    {
        const string MODULE_NAME = "Report Config";
        protected string AccessMessage = string.Empty;
        protected _controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected _controls.Header FOASHeader;
        protected _controls.AccessError FOASAccessError;
        protected _controls.AdminMenu FOASAdminMenu;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.WebControls.DropDownList cboRepMod;
        protected System.Web.UI.WebControls.ListBox lstFields;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spanAdd;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spanRemove;
        protected System.Web.UI.WebControls.ListBox lstRepFields;
        protected System.Web.UI.HtmlControls.HtmlInputButton ctlMoveUp;
        protected System.Web.UI.HtmlControls.HtmlInputButton ctlMoveDown;
        protected System.Web.UI.WebControls.Label lblError;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected _controls.Footer FOASFooter;

        protected HtmlInputHidden txtLeft;
        protected HtmlInputHidden txtRight;
        protected HtmlInputHidden txtTDWidth;
        protected HtmlInputHidden hdnFieldName;
        protected HtmlInputHidden hdnFieldWidth;
        protected HtmlInputHidden hdntxtCaption;
        #region  eventhandlers...
        protected void Page_Load(System.Object sender, System.EventArgs e)
        {

            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table1);
            // Loaded on every request because both the read queries and the save loops compare
            // against it.
            hdntxtCaption.Value = CodeLibrary.FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");

            SetFocus(cboRepMod);
            // Put user code to initialize the page here
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            if (!this.IsPostBack)
            {

                AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != "")
                {
                    btnSave.Visible = false;
                    btnCancel.Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
                AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I");
                if (AccessMessage != "")
                {
                    btnSave.Visible = false;
                    btnCancel.Visible = false;
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
                // A non-empty result is error text, and the drop-down is then left unfilled.
                string sSql = CodeLibrary.FOASCommon.UpdateReportsUDF();
                if (sSql != string.Empty)
                {
                    lblError.Text = CodeLibrary.FOASCommon.GetErrorDescription(sSql);
                    return;
                }

                FillDropDowns();
            }
        }
        protected void FillDropDowns()
        {
            // The first SELECT gives one placeholder row for each SubTypes row, but UNION removes
            // the duplicates. That leaves a single ID 0 entry next to the registers found in
            // ReportsConfig.
            DataTable myTable = CodeLibrary.dataService.GetDataTable("Select 0 as ID, '" + CodeLibrary.FOASCommon.GetDropDownSelectText() + "' as Name " +
                                                                    "from Subtypes " +
                                                                    "Union " +
                                                                    "Select ID,Name from SubTypes where ID in (Select distinct RegID from ReportsConfig)");
            cboRepMod.DataSource = myTable;
            cboRepMod.DataTextField = "Name";
            cboRepMod.DataValueField = "ID";
            cboRepMod.DataBind();
        }
        protected void cboRepMod_SelectedIndexChanged(Object sender, System.EventArgs e)
        {

            FillListBoxes();

            string sSQL = string.Empty;
            // The switch call maps the placeholder display name to the caption, with quotes
            // doubled for the SQL literal, and leaves any other name as stored.
            sSQL = "Select FieldExp,switch(DisplayName = '<%SUB_REG_CAPTION%>','" + hdntxtCaption.Value.Trim().Replace("'", "''") + "',DisplayName <> '<%SUB_REG_CAPTION%>',DisplayName) as Name,Width from ReportsConfig " +
                   "where RegID =" + SelectedRegID() + " and IsActive= true order by SortNo_Org";

            DataTable myTable = CodeLibrary.dataService.GetDataTable(sSQL);
            hdnFieldName.Value = hdnFieldWidth.Value = string.Empty;
            // Builds pipe-terminated lists of every active field in original order, e.g.
            // Name|Date| and 120|80|.
            foreach (DataRow row in myTable.Rows)   // Loop over the rows.
            {
                hdnFieldName.Value += row["Name"].ToString() + "|";
                hdnFieldWidth.Value += row["Width"].ToString() + "|";
            }

        }

        protected void FillListBoxes()
        {
            // Excluded fields, in original order.
            string sSQL = "Select FieldExp,switch(DisplayName = '<%SUB_REG_CAPTION%>','" + hdntxtCaption.Value.Trim().Replace("'", "''") + "',DisplayName <> '<%SUB_REG_CAPTION%>',DisplayName) as Name from ReportsConfig where RegID ="
                           + SelectedRegID() + " and IsActive= True and IncludedInReport= False"
                           + " order by SortNo_Org";
            lstFields.DataSource = CodeLibrary.dataService.GetDataTable(sSQL);
            lstFields.DataTextField = "Name";
            lstFields.DataValueField = "FieldExp";
            lstFields.DataBind();


            // Included fields, in the saved report order.
            sSQL = "Select FieldExp,switch(DisplayName = '<%SUB_REG_CAPTION%>','" + hdntxtCaption.Value.Trim().Replace("'", "''") + "',DisplayName <> '<%SUB_REG_CAPTION%>',DisplayName) as Name from ReportsConfig where RegID ="
                           + SelectedRegID() + " and IsActive= True and IncludedInReport= True"
                           + " order by SortNo";
            lstRepFields.DataSource = CodeLibrary.dataService.GetDataTable(sSQL);
            lstRepFields.DataTextField = "Name";
            lstRepFields.DataValueField = "FieldExp";
            lstRepFields.DataBind();
        }
        protected void Page_Command(Object sender, CommandEventArgs e)
        {
            string sSQL = string.Empty;
            string[] CrossCheckArray = new string[0];

            if (e.CommandName == "Save")
            {
                try
                {
                    // Widths are matched to the included fields by position, so the width list
                    // must follow the same order as txtRight.
                    CrossCheckArray = txtTDWidth.Value.Split('|');
                    // Save the Included Fields
                    string[] sRightArray = ValuesTable(txtRight.Value);
                    // The loop stops one short because the posted list ends with a pipe. For
                    // example, A^x|B^y| yields A, B and an empty last item, so two updates are
                    // made, with SortNo 1 and 2.
                    for (int ii = 0; ii < (sRightArray.Length) - 1; ii++)
                    {
                        // The caption is turned back into the placeholder so that the WHERE clause
                        // matches the stored DisplayName.
                        if (hdntxtCaption.Value.Trim() == sRightArray[ii].Trim())
                            sRightArray[ii] = "<%SUB_REG_CAPTION%>";

                        sSQL += " Update ReportsConfig set SortNo =" + (ii + 1) + ", IncludedInReport = 1,";
                        // A missing or non-numeric width throws here. The catch below reports it,
                        // and nothing is executed.
                        sSQL += " Width='" + Convert.ToInt32(CrossCheckArray[ii]) + "'";
                        sSQL += " where DisplayName ='" + sRightArray[ii].Replace("'", "''") + "'" +
                        " and RegID=" + SelectedRegID() + "" + "!|~|";


                    }
                    //Save the Excluded Fields
                    string[] sLeftArray = ValuesTable(txtLeft.Value);
                    for (int jj = 0; jj < (sLeftArray.Length) - 1; jj++)
                    {
                        if (hdntxtCaption.Value.Trim() == sLeftArray[jj].Trim())
                            sLeftArray[jj] = "<%SUB_REG_CAPTION%>";

                        // Excluded fields are also renumbered from 1, and their width is left as
                        // it was.
                        sSQL += " Update ReportsConfig set SortNo =" + (jj + 1) + ", IncludedInReport = 0";

                        sSQL += " where DisplayName ='" + sLeftArray[jj].Replace("'", "''") + "'" +
                        " and RegID=" + SelectedRegID() + "" + "!|~|";


                    }
                    // Every statement ends with !|~| and the whole batch goes in one ExecCommand
                    // call; an empty return is taken as success.
                    string sResult = CodeLibrary.dataService.ExecCommand(sSQL);

                    if (sResult != string.Empty)
                    {
                        lblError.Text = CodeLibrary.FOASCommon.GetErrorDescription(sResult);
                    }
                    else
                    {
                        // On success the redirect reloads the page fresh, which resets the
                        // selection and the lists.
                        Response.Redirect("ReportsConfig.aspx");
                    }
                }
                catch (Exception ex)
                {
                    lblError.Text = CodeLibrary.FOASCommon.GetErrorDescription(ex.Message);
                }
            }
            else if (e.CommandName == "Cancel")
            {
                Response.Redirect("ReportsConfig.aspx");
            }
        }

        /// <summary>
        /// The placeholder entry gives 0, and a non-numeric value throws.
        /// </summary>
        private int SelectedRegID()
        {
            return Convert.ToInt32(cboRepMod.SelectedValue.Trim());
        }

        /// <summary>
        /// Keeps the part of each pipe-separated item before its first caret. An empty input gives
        /// an empty array, so the save loops do nothing.
        /// </summary>
        private string[] ValuesTable(string sFields)
        {
            string[] sTemp1 = new string[0];
            string[] sTemp2 = new string[0];
            if (sFields != string.Empty)
            {
                sTemp1 = sFields.Split('|');
                sTemp2 = new string[sTemp1.Length];
                for (int ii = 0; ii < sTemp1.Length; ii++)
                {
                    sTemp2[ii] = sTemp1[ii].Split('^')[0];
                }
            }
            return sTemp2;
        }
        #endregion

        protected void lstRepFields_DataBinding(object sender, System.EventArgs e)
        {
            e.ToString();
        }
    }

}
