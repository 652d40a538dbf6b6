/*
 * Runs a multi-step web wizard in which an administrator lays out a visitor pass as a grid of
 * cells, previews it against one stored visitor record and saves it as a template; it also lists,
 * selects and deletes saved templates. Each Next click raises nCurrentStepNo and calls ShowWizard,
 * which reads the values posted by the step being left from Request, stores them in the page
 * fields and has GetDynamicTable draw the input grid for the new step. Those fields carry the
 * whole layout between postbacks through SaveViewState and LoadViewState, so the steps must run in
 * order: sizes, column spans, row spans, alignments, fields, CSS names, captions. ShowPreview
 * turns that layout, or one loaded by template ID, into an HTML table filled from a single visitor
 * record. btnSave_Click writes the layout as one header row plus per-cell detail rows that
 * ShowPreview reads back.
 */
#region NameSpace
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient; 
using FOAS.CodeLibrary;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
#endregion

namespace FOAS.admin
{
    /// <summary>
    /// Derives from basePage. LoadViewState refills the fields below on each postback before event
    /// handlers such as btnNext_Click read them.
    /// </summary>
    public class VPDesigner : FOAS.CodeLibrary.basePage
    {
        #region Variables
        /// <summary>
        /// Module name passed to every FOASCommon.GetUserAccess call on this page, together with a
        /// one-letter code; an empty return means the check passed.
        /// </summary>
        private const string MODULE_NAME = "Visitor Pass Designer";
        /// <summary>
        /// Used only to build the step headers as MAX_STEPS - 2, so they read "Step n of 7"; step
        /// values 8 and 9, which ask for a pass number and draw the preview, carry no numbered
        /// header.
        /// </summary>
        private const int MAX_STEPS = 9;
        private const int MAX_ROWS = 30;
        private const int MAX_COLS = 30;
        /// <summary>
        /// Grid size prefilled into the setup form on a "new" request and held in nRowCount and
        /// nColCount until step 1 reads the posted counts; a blank, zero or non-numeric count keeps
        /// these values.
        /// </summary>
        private const int DEFAULT_ROWS = 6;
        private const int DEFAULT_COLS = 4;
        private const int DEFAULT_CELL_SPACING = 1;
        private const int DEFAULT_CELL_PADDING = 1;
        private const int DEFAULT_LABEL_INDENT = 0;
        private const int DEFAULT_FIELD_INDENT = 0;
        /// <summary>
        /// Kept as strings because they go into text boxes and into the height and width
        /// ArrayLists, whose entries are strings parsed with int.Parse whenever a table is drawn.
        /// </summary>
        private const string DEFAULT_ROWHEIGHT = "25";
        private const string DEFAULT_COLWIDTH = "120";
        /// <summary>
        /// Fallbacks for any cell whose stored alignment is null or "Default"; they must match
        /// HorizontalAlign and VerticalAlign member names, because the drawing code turns them into
        /// enum values with Enum.Parse.
        /// </summary>
        private const string DEFAULT_CELL_HORIZONTAL_ALIGN = "Left";
        private const string DEFAULT_CELL_VERTICAL_ALIGN = "Top";
        private const string DEFAULT_TOP_MARGIN = "12";
        private const string DEFAULT_LEFT_MARGIN = "12";
        /// <summary>
        /// Text prefilled in step 6: label cells get the label style name and data-field cells the
        /// field style name, while other cells start blank.
        /// </summary>
        private const string DEFAULT_LABEL_STYLE = "LabelStyle";
        private const string DEFAULT_FIELD_STYLE = "FieldStyle";

        /// <summary>
        /// Controls declared in the page markup. The wizard shows one stage at a time by toggling
        /// divMainControls (setup form), divVP (dynamic grid and preview), divNew (template list)
        /// and the three buttons.
        /// </summary>
        protected FOAS._controls.MetaHeader FOASMetaHeader;
        protected HtmlForm form1;
        protected FOAS._controls.Header FOASHeader;
        protected FOAS._controls.AccessError FOASAccessError;
        protected HtmlInputHidden hdnStep;
        protected HtmlGenericControl divShortcut;
        protected FOAS._controls.Shortcut FOASShortcut;
        protected FOAS._controls.AdminMenu FOASAdminMenu;
        protected HtmlGenericControl divMain;
        protected HtmlGenericControl divNew;
        protected GridView grdMain;
        protected HtmlGenericControl divMainControls;
        protected TextBox txtName;
        protected TextBox txtColCount;
        protected TextBox txtSignImgHeight;
        protected TextBox txtRowCount;
        protected TextBox txtSignImgWidth;
        protected TextBox txtTopMargin;
        protected TextBox txtVisitorImgHeight;
        protected TextBox txtLeftMargin;
        protected TextBox txtVisitorImgWidth;
        protected TextBox txtCellSpacing;
        protected TextBox txtLogoHeight;
        protected TextBox txtCellPadding;
        protected TextBox txtLogoWidth;
        protected DropDownList cboCellBorder;
        protected TextBox txtLabelIndent;
        protected DropDownList cboWrapText;
        protected TextBox txtFieldIndent;
        protected TextBox txtDesc;
        protected TextBox txtMaxChars;
        protected HtmlGenericControl divVP;
        protected HtmlTable tableHeader;
        protected HtmlGenericControl divHeader;
        protected HtmlGenericControl divBody;
        protected HtmlTableRow divNote;
        protected Label lblNote;
        protected HtmlGenericControl divbuttons;
        protected Label lblMessage;
        protected Button btnSave;
        protected Button btnReset;
        protected Button btnNext;
        protected FOAS._controls.Footer FOASFooter;

        /// <summary>
        /// Empty when the last GetUserAccess check passed; any other text is the denial message,
        /// which Page_Load and Bindgrid hand to FOASAccessError.
        /// </summary>
        protected string AccessMessage = string.Empty;
        /// <summary>
        /// Current wizard step: 0 is the setup form, 1 to 7 the grid steps, 8 the pass-number
        /// prompt and 9 the preview. btnNext_Click raises it by one before calling ShowWizard, and
        /// hdnStep mirrors it on the client.
        /// </summary>
        int nCurrentStepNo;
        /// <summary>
        /// Grid size. Every per-cell array is allocated as [nRowCount, nColCount] and the height
        /// and width lists hold nRowCount and nColCount entries, so these counts must not change
        /// after step 2 unless all of those are rebuilt.
        /// </summary>
        int nRowCount;
        int nColCount;
        /// <summary>
        /// Template name and description, captured from the setup form in step 1 and written by
        /// btnSave_Click.
        /// </summary>
        string sVP_Name;
        string sDesc;

        /// <summary>
        /// bIsActive is set true in step 1; bCellBorder and bTextWrap come from the two Yes/No
        /// lists, whose value "1" means Yes, and they control the preview border and cell wrapping.
        /// </summary>
        bool bIsActive;
        bool bCellBorder;
        bool bTextWrap;

        /// <summary>
        /// Layout numbers read in step 1 or from a stored template. Margins and image sizes become
        /// pixel units in ShowPreview, where an image size of 0 leaves that dimension unset; the
        /// indents are counts of non-breaking spaces; nMaxChars of 0 means no truncation.
        /// </summary>
        int nTopMargin;
        int nLeftMargin;
        int nCellSpacing;
        int nCellPadding;
        int nLabelIndent;
        int nFieldIndent;
        int nVisitorImgWidth;
        int nVisitorImgHeight;
        int nSignImgWidth;
        int nSignImgHeight;
        int nLogoWidth;
        int nLogoHeight;
        int nMaxChars;

        /// <summary>
        /// One string per row height and per column width, in pixels. Entries set in step 2 are
        /// either posted values that passed IsValueNonZeroPositive or the defaults, so they parse
        /// as integers above zero.
        /// </summary>
        ArrayList alRowHeights;
        ArrayList alColWidths;
        /// <summary>
        /// Per-cell values indexed [row, column], with one slot for every grid position, including
        /// positions hidden under another cell's span. Spans are positive-integer strings and
        /// alignments are list texts such as "Center"; null or empty slots mean nothing was chosen.
        /// </summary>
        string[,] saColSpan;
        string[,] saRowSpan;
        string[,] saCellHorizontalAlignments;
        string[,] saCellVerticalAlignments;
        /// <summary>
        /// saCellFieldNames holds the value chosen for each cell in step 5 through GetFieldsList
        /// until step 8 replaces label markers with the caption text typed for them; ShowPreview
        /// treats each value as an image marker, a data-field key or literal text. saCellCSSNames
        /// holds the class names typed in step 6.
        /// </summary>
        string[,] saCellFieldNames;
        string[,] saCellCSSNames;

        // The wizard's state stays with each user's page in its view state, not in fields shared by
        // every request.
        protected override object SaveViewState()
        {
            // The array order is the contract with LoadViewState, which reads every entry back by
            // its position; adding or moving a field means changing both methods in the same way.
            return new object[] { base.SaveViewState(), nCurrentStepNo, nRowCount, nColCount, sVP_Name, sDesc,
                bIsActive, bCellBorder, bTextWrap, nTopMargin, nLeftMargin, nCellSpacing, nCellPadding, nLabelIndent,
                nFieldIndent, nVisitorImgWidth, nVisitorImgHeight, nSignImgWidth, nSignImgHeight, nLogoWidth, nLogoHeight,
                nMaxChars, alRowHeights, alColWidths, saColSpan, saRowSpan, saCellHorizontalAlignments,
                saCellVerticalAlignments, saCellFieldNames, saCellCSSNames };
        }

        protected override void LoadViewState(object savedState)
        {
            // Index 0 is the base page state, and indices 1 to 29 mirror the order in
            // SaveViewState; the casts throw if the two orders drift apart.
            object[] state = (object[])savedState;
            base.LoadViewState(state[0]);
            nCurrentStepNo = (int)state[1];
            nRowCount = (int)state[2];
            nColCount = (int)state[3];
            sVP_Name = (string)state[4];
            sDesc = (string)state[5];
            bIsActive = (bool)state[6];
            bCellBorder = (bool)state[7];
            bTextWrap = (bool)state[8];
            nTopMargin = (int)state[9];
            nLeftMargin = (int)state[10];
            nCellSpacing = (int)state[11];
            nCellPadding = (int)state[12];
            nLabelIndent = (int)state[13];
            nFieldIndent = (int)state[14];
            nVisitorImgWidth = (int)state[15];
            nVisitorImgHeight = (int)state[16];
            nSignImgWidth = (int)state[17];
            nSignImgHeight = (int)state[18];
            nLogoWidth = (int)state[19];
            nLogoHeight = (int)state[20];
            nMaxChars = (int)state[21];
            alRowHeights = (ArrayList)state[22];
            alColWidths = (ArrayList)state[23];
            saColSpan = (string[,])state[24];
            saRowSpan = (string[,])state[25];
            saCellHorizontalAlignments = (string[,])state[26];
            saCellVerticalAlignments = (string[,])state[27];
            saCellFieldNames = (string[,])state[28];
            saCellCSSNames = (string[,])state[29];
        }

        /// <summary>
        /// First row of the visitor query run by ShowPreview; the cell-drawing loop reads
        /// data-field values and image file names from it by column alias.
        /// </summary>
        private DataRow dr; 
        
        #endregion
        #region Control Handlers
		/// <summary>
		/// Checks access, attaches client-side key filters and, on the first request, picks the
		/// listing mode or the new-template mode from the query string. Postbacks do nothing more
		/// here: the wizard's state returns through LoadViewState, and the button handlers do the
		/// work.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e) 
        {
            // A failed check with code "E" hides the shortcut and main areas and returns, so none
            // of the later setup runs for that user.
            AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divShortcut.Visible = false;
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }

            // These filters only limit typing in the browser. Pasted or posted text still reaches
            // int.Parse in ShowWizard, where a non-number throws and the catch there shows the
            // exception message.
            txtName.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtDesc.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
            txtColCount.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtRowCount.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtTopMargin.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtLeftMargin.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtVisitorImgHeight.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtVisitorImgWidth.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtSignImgHeight.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtSignImgWidth.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtLogoHeight.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtLogoWidth.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtMaxChars.Attributes.Add("onkeypress", "return isNumeric(event);");

            txtCellPadding.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtCellSpacing.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtFieldIndent.Attributes.Add("onkeypress", "return isNumeric(event);");
            txtLabelIndent.Attributes.Add("onkeypress", "return isNumeric(event);");

            // Mode selection happens only on the first request; on postback the visible areas keep
            // the state set by earlier handlers.
            if (!this.Page.IsPostBack)
            {
                // "search" mode lists saved templates. The grid is bound only after a further
                // check with code "L", and the wizard controls are hidden either way.
                if (Request["search"] != null)
                {
                    AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "L");
                    if (AccessMessage != "")
                    {
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    else
                    {
                        Bindgrid();
                    }
                    divMainControls.Visible = false;
                    btnNext.Visible = false;
                    btnReset.Visible = false;
                    divNew.Visible = true;
                }
                else if (Request["new"] != null)
                {
                    // "new" mode starts the wizard at step 0, with the setup form shown and the
                    // grid area hidden.
                    SetFocus(txtName);
                    InitStaticVars();
                    divMainControls.Visible = true;

                    // Without the "I" right the form is still shown, but Next and Reset are
                    // hidden, so the wizard cannot advance.
                    AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I");
                    if (AccessMessage != "")
                    {
                        btnNext.Visible = false;
                        btnReset.Visible = false;
                        FOASAccessError.ErrorMessage = AccessMessage;
                    }
                    else
                    {
                        btnNext.Visible = true;
                        btnReset.Visible = true;
                    }

                    divBody.InnerHtml = string.Empty;
                    divVP.Visible = false;
                    divNew.Visible = false;
                    // Prefills the setup form. Boxes left blank are read as 0 in step 1, except
                    // cell padding and spacing, which fall back to 1.
                    txtRowCount.Text = DEFAULT_ROWS.ToString();
                    txtColCount.Text = DEFAULT_COLS.ToString();
                    txtTopMargin.Text = DEFAULT_TOP_MARGIN;
                    txtLeftMargin.Text = DEFAULT_LEFT_MARGIN;
                    txtCellPadding.Text = DEFAULT_CELL_PADDING.ToString();
                    txtCellSpacing.Text = DEFAULT_CELL_SPACING.ToString();
                    // List items are kept in view state across postbacks, so they are added only
                    // on this first request; value "1" means Yes for both lists, which is what
                    // step 1 tests.
                    cboCellBorder.Items.Add(new ListItem("Yes","1"));
                    cboCellBorder.Items.Add(new ListItem("No","0"));
                    cboWrapText.Items.Add(new ListItem("Yes","1"));
                    cboWrapText.Items.Add(new ListItem("No","0"));

                }
            }
        }

        #endregion
        #region New Template Designer
        /// <summary>
        /// Resets the step to 0 and the grid size to the defaults; called only when a new template
        /// is started.
        /// </summary>
        private void InitStaticVars()
        {
            nCurrentStepNo = 0;
            hdnStep.Value = nCurrentStepNo.ToString();
            nRowCount = DEFAULT_ROWS;
            nColCount = DEFAULT_COLS;
        }

        /// <summary>
        /// Builds the input grid for the current step from the fields filled so far, so ShowWizard
        /// must store the previous step's values before calling it. Each input is named "txt" or
        /// "ddl" plus its row and column, so that the next step can read it back from Request by
        /// that name. Steps outside 1 to 7 yield an empty table.
        /// </summary>
        private Table GetDynamicTable()
        {
            Table tblDynamic = new Table();
            tblDynamic.ID = "tblVP";
            // Fixed look for the editing grid; the preview in ShowPreview sets its own border,
            // spacing and padding from the template.
            tblDynamic.Attributes.Add("border", "1");
            tblDynamic.Attributes.Add("cellpadding", "2");
            tblDynamic.Attributes.Add("cellspacing", "1");
            tblDynamic.Attributes.Add("border-color", "black");


            // Step 1 draws nRowCount + 1 rows by nColCount + 1 columns: the extra last column
            // holds a row-height box for each row, and the extra last row holds a column-width box
            // for each column. With 6 rows and 4 columns, heights post as txt0_4 to txt5_4 and
            // widths as txt6_0 to txt6_3.
            if (nCurrentStepNo == 1)
            {
                for (int ri = 0; ri <= nRowCount; ri++)
                {
                    TableRow dynamicRow = new TableRow();
                    dynamicRow.Height = 25;
                    for (int ci = 0; ci <= nColCount; ci++)
                    {
                        TableCell dynamicCell = new TableCell();
                        dynamicCell.Width = 100;
                        dynamicCell.HorizontalAlign = HorizontalAlign.Left;
                        dynamicCell.VerticalAlign = VerticalAlign.Top;

                        TextBox txtRow = new TextBox();
                        txtRow.ID = "txt" + ri.ToString() + "_" + ci.ToString();
                        txtRow.BorderStyle = BorderStyle.Solid;
                        txtRow.BorderWidth = 1;
                        txtRow.Width = 30;
                        txtRow.MaxLength = 3;
                        txtRow.Attributes.Add("onkeypress", "return isNumeric(event);");
                        // The bottom-right corner belongs to neither a row nor a column, so it
                        // stays blank.
                        if ((ri == nRowCount) && (ci == nColCount))
                        {
                            dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                        }
                        else if (ri == nRowCount)
                        {
                            // Bottom row: a column-width box prefilled with 100.
                            txtRow.Text = "100";
                            dynamicCell.Controls.Add(txtRow);
                        }
                        else if (ci == nColCount)
                        {
                            // Right-hand column: a row-height box prefilled with the default
                            // height.
                            txtRow.Text = DEFAULT_ROWHEIGHT;
                            dynamicCell.Controls.Add(txtRow);
                        }
                        else
                        {
                            // Ordinary grid cells carry no input in this step; they only show the
                            // shape of the grid.
                            dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                        }

                        dynamicRow.Cells.Add(dynamicCell);
                    }
                    tblDynamic.Rows.Add(dynamicRow);
                }
            }
            else if (nCurrentStepNo == 2)
            {
                // Step 2 draws the plain grid at the chosen sizes, with a column-span box in every
                // cell prefilled with 1. It reads alRowHeights and alColWidths, which ShowWizard
                // fills before calling here.
                for (int ri = 0; ri < nRowCount; ri++)
                {
                    TableRow dynamicRow = new TableRow();
                    dynamicRow.Height = System.Convert.ToInt32(alRowHeights[ri]);
                    for (int ci = 0; ci < nColCount; ci++)
                    {
                        TextBox txt = new TextBox();
                        txt.ID = "txt" + ri.ToString() + "_" + ci.ToString();
                        txt.Width = 30;
                        txt.MaxLength = 3;
                        txt.Text = "1";
                        txt.BorderStyle = BorderStyle.Solid;
                        txt.BorderWidth = 1;
                        txt.Attributes.Add("onkeypress", "return isNumeric(event);");

                        TableCell dynamicCell = new TableCell();
                        dynamicCell.Width = System.Convert.ToInt32(alColWidths[ci]);
                        dynamicCell.HorizontalAlign = HorizontalAlign.Left;
                        dynamicCell.VerticalAlign = VerticalAlign.Top;
                        dynamicCell.Controls.Add(txt);

                        dynamicRow.Cells.Add(dynamicCell);
                    }
                    tblDynamic.Rows.Add(dynamicRow);
                }
            }
            else if (nCurrentStepNo == 3)
            {
                // Step 3 draws each cell at its column span, with a row-span box inside. nCountCol
                // counts the columns still covered by the last wide cell so that they are skipped.
                int nColSpan = 1;
                int nCountCol = 0;
                int nWidth = 10;

                for (int ri = 0; ri < nRowCount; ri++)
                {
                    TableRow dynamicRow = new TableRow();
                    dynamicRow.Height = System.Convert.ToInt32(alRowHeights[ri]);
                    for (int ci = 0; ci < nColCount; ci++)
                    {
                        // A covered column uses up one count and draws nothing; no box is posted
                        // for this position, so step 4 gives it row span 1.
                        if (nCountCol > 0)
                        {
                            nCountCol--;
                            continue;
                        }

                        nColSpan = int.Parse(saColSpan[ri, ci]);
                        nWidth = 0;
                        // A wide cell takes the sum of the widths it covers. Example: column span
                        // 2 at column 0 with widths 120 and 100 gives 220 pixels and nCountCol =
                        // 1, so column 1 is skipped. A span past the last column makes alColWidths
                        // throw, which ShowWizard reports as a column-span error.
                        if (nColSpan > 1)
                        {
                            nCountCol = nColSpan - 1;
                            for (int i = ci; i < (ci + nColSpan); i++)
                            {
                                nWidth = nWidth + int.Parse(alColWidths[i].ToString());
                            }
                        }
                        else
                        {
                            nWidth = int.Parse(alColWidths[ci].ToString());
                        }
                        TableCell dynamicCell = new TableCell();
                        dynamicCell.Width = Unit.Pixel(nWidth);
                        dynamicCell.HorizontalAlign = HorizontalAlign.Left;
                        dynamicCell.VerticalAlign = VerticalAlign.Top;
                        dynamicCell.ColumnSpan = nColSpan;

                        TextBox txt = new TextBox();
                        // Box IDs keep the cell's own row and column, so step 4 reads each row
                        // span at the top-left position of the drawn cell.
                        txt.ID = "txt" + ri.ToString() + "_" + ci.ToString();
                        txt.Width = Unit.Pixel(30);
                        txt.MaxLength = 3;
                        txt.Text = "1";
                        txt.BorderStyle = BorderStyle.Solid;
                        txt.BorderWidth = 1;
                        txt.Attributes.Add("onkeypress", "return isNumeric(event);");

                        dynamicCell.Controls.Add(txt);

                        dynamicRow.Cells.Add(dynamicCell);

                    }
                    tblDynamic.Rows.Add(dynamicRow);
                }
            }
            else if (nCurrentStepNo == 4 || nCurrentStepNo == 5 || nCurrentStepNo == 6 || nCurrentStepNo == 7)
            {
                // Steps 4 to 7 share one layout, column spans as in step 3 plus row spans, and
                // differ only in what goes inside each drawn cell.
                int nColSpan = 1;
                int nRowSpan = 1;
                int nCountCol = 0;
                int nWidth = 10;
                bool bDraw = true;
                // Keys "row-col" of positions covered from above by a row span. The array has one
                // slot per grid position, and any unused slots stay null.
                string[] arrIds = new string[nRowCount * nColCount];
                int nIdx = 0;

                for (int ri = 0; ri < nRowCount; ri++)
                {
                    for (int ci = 0; ci < nColCount; ci++)
                    {
                        nRowSpan = int.Parse(saRowSpan[ri, ci]);

                        // Example: row span 3 at row 0, column 1 adds the keys "1-1" and "2-1".
                        if (nRowSpan > 1)
                        {
                            for (int ir = ri + 1; ir < (ri + nRowSpan); ir++)
                            {
                                arrIds[nIdx] = ir.ToString() + "-" + ci.ToString();
                                nIdx++;
                            }
                        }
                    }
                }
                if (arrIds.Length > 0)
                {
                    // Sorted so that the drawing loop can look keys up with Array.BinarySearch,
                    // which needs sorted input.
                    Array.Sort(arrIds);
                }
                for (int ri = 0; ri < nRowCount; ri++)
                {
                    TableRow dynamicRow = new TableRow();
                    dynamicRow.Height = System.Convert.ToInt32(alRowHeights[ri]);
                    for (int ci = 0; ci < nColCount; ci++)
                    {
                        if (nCountCol > 0)
                        {
                            nCountCol--;
                            continue;
                        }

                        nRowSpan = int.Parse(saRowSpan[ri, ci]);
                        nColSpan = int.Parse(saColSpan[ri, ci]);
                        nWidth = 0;

                        if (nColSpan > 1)
                        {
                            nCountCol = nColSpan - 1;
                            for (int i = ci; i < (ci + nColSpan); i++)
                            {
                                nWidth = nWidth + int.Parse(alColWidths[i].ToString());
                            }
                        }
                        else
                        {
                            nWidth = int.Parse(alColWidths[ci].ToString());
                        }


                        // Array.BinarySearch returns the key's index when it is found and a
                        // negative number otherwise. The cell is drawn when the result is zero or
                        // negative; a key found at a positive index marks a position under a row
                        // span, which gets no cell so that the spanning cell above can fill it.
                        bDraw = true;
                        if (arrIds.Length > 0)
                        {
                            bDraw = Array.BinarySearch(arrIds, (ri.ToString() + "-" + ci.ToString())) <= 0;
                        }
                        if (bDraw)
                        {
                            TableCell dynamicCell = new TableCell();
                            // IDs are "tc" plus row and column; ShowPreview uses the same pattern
                            // for its cells.
                            dynamicCell.ID = "tc" + ri.ToString() + "_" + ci.ToString();
                            dynamicCell.Width = Unit.Pixel(nWidth);
                            dynamicCell.HorizontalAlign = HorizontalAlign.Left;
                            dynamicCell.VerticalAlign = VerticalAlign.Top;
                            dynamicCell.ColumnSpan = nColSpan;
                            dynamicCell.RowSpan = nRowSpan;

                            // Step 4: one horizontal and one vertical alignment list per drawn
                            // cell, both starting on "Default"; step 5 reads them back by these
                            // IDs.
                            if (nCurrentStepNo == 4)
                            {
                                dynamicCell.Controls.Add(GetCellAlignValueList("ddl_horizontal" + ri.ToString() + "_" + ci.ToString()));
                                dynamicCell.Controls.Add(GetCellAlignValueList("ddl_vertical" + ri.ToString() + "_" + ci.ToString()));
                            }
                            else
                            {
                                // Steps 5 to 7 show each cell with the alignment chosen in step 4,
                                // so the user sees the result while picking fields; null and
                                // "Default" both fall back to the defaults.
                                string sHorizontalAlign = saCellHorizontalAlignments[ri, ci];
                                if (sHorizontalAlign == null)
                                {
                                    sHorizontalAlign = DEFAULT_CELL_HORIZONTAL_ALIGN;
                                }
                                else if (sHorizontalAlign.ToLower() == "default")
                                {
                                    sHorizontalAlign = DEFAULT_CELL_HORIZONTAL_ALIGN;
                                }
                                string sVerticalAlign = saCellVerticalAlignments[ri, ci];
                                if (sVerticalAlign == null)
                                {
                                    sVerticalAlign = DEFAULT_CELL_VERTICAL_ALIGN;
                                }
                                else if (sVerticalAlign.ToLower() == "default")
                                {
                                    sVerticalAlign = DEFAULT_CELL_VERTICAL_ALIGN;
                                }


                                // The parse ignores case. A value that is not an enum member name
                                // throws, and ShowWizard's catch shows the message.
                                dynamicCell.HorizontalAlign = (HorizontalAlign)Enum.Parse(typeof(HorizontalAlign), sHorizontalAlign, true);
                                dynamicCell.VerticalAlign = (VerticalAlign)Enum.Parse(typeof(VerticalAlign), sVerticalAlign, true);

                                if (nCurrentStepNo == 5)
                                {
                                    // Step 5: a field list per cell, which step 6 reads back by
                                    // its "ddl" ID.
                                    dynamicCell.Controls.Add(GetFieldsList("ddl" + ri.ToString() + "_" + ci.ToString()));
                                }
                                else if (nCurrentStepNo == 6)
                                {
                                    // Step 6: a null slot shows a space; any other slot gets a
                                    // class-name box as wide as the cell.
                                    string sTxt = saCellFieldNames[ri, ci];
                                    if (sTxt == null)
                                    {
                                        dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                                    }
                                    else
                                    {
                                        TextBox txtStyle = new TextBox();
                                        txtStyle.ID = "txt" + ri.ToString() + "_" + ci.ToString();
                                        txtStyle.Width = Unit.Pixel(nWidth);
                                        txtStyle.MaxLength = 50;
                                        txtStyle.BorderStyle = BorderStyle.Solid;
                                        txtStyle.BorderWidth = 1;
                                        txtStyle.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
                                        // The label marker needs an exact match, but data fields
                                        // are found by a case-insensitive substring test, so any
                                        // value containing "__cvp_field_$" gets the field style;
                                        // other values leave the box blank.
                                        if (sTxt == "__CVP_FIELD_LABEL")
                                        {
                                            txtStyle.Text = DEFAULT_LABEL_STYLE;
                                        }
                                        else if (sTxt.ToLower().Contains("__cvp_field_$"))
                                        {
                                            txtStyle.Text = DEFAULT_FIELD_STYLE;
                                        }
                                        dynamicCell.Controls.Add(txtStyle);
                                    }
                                }
                                else if (nCurrentStepNo == 7)
                                {
                                    // Step 7: caption boxes appear only in label cells. Other
                                    // chosen fields are shown as disabled lists, so the layout
                                    // stays readable while captions are typed, and empty slots get
                                    // nothing.
                                    string sTxt = saCellFieldNames[ri, ci];
                                    if (sTxt == null)
                                    {
                                        dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                                    }
                                    else if (sTxt == "__CVP_FIELD_LABEL")
                                    {
                                        TextBox txtCap = new TextBox();
                                        txtCap.ID = "txt" + ri.ToString() + "_" + ci.ToString();
                                        txtCap.Width = Unit.Pixel(nWidth);
                                        // The caption box takes the cell's horizontal alignment as
                                        // its text-align, showing where the caption will sit.
                                        txtCap.Style["TEXT-ALIGN"] = sHorizontalAlign;
                                        txtCap.BackColor = System.Drawing.Color.Transparent;
                                        txtCap.MaxLength = 100;
                                        txtCap.BorderStyle = BorderStyle.Solid;
                                        txtCap.BorderWidth = 1;
                                        txtCap.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
                                        dynamicCell.Controls.Add(txtCap);
                                    }
                                    else if (sTxt !=
                                        string.Empty)
                                    {
                                        // A disabled list with the cell's field preselected. Its
                                        // "ddl" ID is not among the "txt" names that step 8 reads,
                                        // so step 8 leaves these fields unchanged.
                                        dynamicCell.Controls.Add(GetFieldsList("ddl" + ri.ToString() + "_" + ci.ToString(),
                                         sTxt, true));
                                    }
                                }
                            }


                            dynamicRow.Cells.Add(dynamicCell);
                        }
                    }
                    // A row whose positions are all covered by row spans from above has no cells,
                    // so it is left out rather than added empty.
                    if (dynamicRow.Cells.Count > 0)
                    {
                        tblDynamic.Rows.Add(dynamicRow);
                    }
                }
            }

            return tblDynamic;
        }

        /// <summary>
        /// Handles cancel button
        /// </summary>
        protected void btnReset_Click(object sender, System.EventArgs e)
        {
            // Reloads the page in "new" mode. That starts a fresh page with default field values
            // and step 0, dropping all wizard state.
            Response.Redirect("VPDesigner.aspx?new=1");
        }

        /// <summary>
        /// Handles Next button
        /// </summary>
        protected void btnNext_Click(object sender, System.EventArgs e)
        {
            // Before leaving the setup form, looks the typed name up in VisitorPassDesigner, with
            // single quotes doubled by GetSafeSqlText.
            if (nCurrentStepNo == 0)
            {
                string sTemp = FOAS.CodeLibrary.dataService.GetScalar(" Select Name from VisitorPassDesigner where Name='" +
                    GetSafeSqlText(txtName.Text.Trim()) + "'");
                // GetScalar's result is compared with the typed name ignoring case, so two names
                // that differ only in case count as the same template.
                if (sTemp.ToLower() == txtName.Text.Trim().ToLower())
                {
                    lblMessage.Text = "Visitor Pass Name already exists!";
                }
            }
            // Any text already in lblMessage, including the duplicate-name message above, keeps
            // the wizard on the current step.
            if (lblMessage.Text == string.Empty)
            {
                divMainControls.Visible = false;
                divVP.Visible = true;
                // The step is raised before ShowWizard runs, so ShowWizard handles the step being
                // entered, and that step reads the inputs posted from the step being left.
                nCurrentStepNo++;
                hdnStep.Value = nCurrentStepNo.ToString();
                ShowWizard();
            }
        }

        /// <summary>
        /// For the step just entered, stores the values posted by the previous step in the page
        /// fields, then draws the next input grid or the preview. Dynamic controls are not rebuilt
        /// on postback, so every value is read from Request under the name GetDynamicTable gave it.
        /// Any exception clears the body, shows a message and hides Next.
        /// </summary>
        private void ShowWizard()
        {
            try
            {
                object sRequestValue = null;

                switch (nCurrentStepNo)
                {
                    case 1:
                        // Step 1 is entered from the setup form. The counts are taken only when
                        // they parse as integers above zero; otherwise the defaults set by
                        // InitStaticVars stay.
                        sRequestValue = Request["txtRowCount"];
                        if (IsValueNonZeroPositive(sRequestValue))
                        {
                            nRowCount = int.Parse(sRequestValue.ToString());
                        }

                        sRequestValue = Request["txtColCount"];
                        if (IsValueNonZeroPositive(sRequestValue))
                        {
                            nColCount = int.Parse(sRequestValue.ToString());
                        }

                        // The grid is drawn before the other settings are read, because step 1's
                        // grid depends only on the row and column counts.
                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        divHeader.Controls.Add(new LiteralControl("Step 1 of " + (MAX_STEPS - 2).ToString() +
                            ":  Enter the row height and the column widths"));
                        divBody.Controls.Add(GetDynamicTable());
                        // A blank box gives 0 (1 for padding and spacing). A non-numeric value
                        // makes int.Parse throw, and the catch below shows the exception text and
                        // hides Next.
                        nVisitorImgHeight = txtVisitorImgHeight.Text != string.Empty ? int.Parse(txtVisitorImgHeight.Text) : 0;
                        nVisitorImgWidth = txtVisitorImgWidth.Text != string.Empty ? int.Parse(txtVisitorImgWidth.Text) : 0;
                        nLogoHeight = txtLogoHeight.Text != string.Empty ? int.Parse(txtLogoHeight.Text) : 0;
                        nLogoWidth = txtLogoWidth.Text != string.Empty ? int.Parse(txtLogoWidth.Text) : 0;
                        nSignImgHeight = txtSignImgHeight.Text != string.Empty ? int.Parse(txtSignImgHeight.Text) : 0;
                        nSignImgWidth = txtSignImgWidth.Text != string.Empty ? int.Parse(txtSignImgWidth.Text) : 0;
                        nTopMargin = txtTopMargin.Text != string.Empty ? int.Parse(txtTopMargin.Text) : 0;
                        nLeftMargin = txtLeftMargin.Text != string.Empty ? int.Parse(txtLeftMargin.Text) : 0;
                        nCellPadding = txtCellPadding.Text != string.Empty ? int.Parse(txtCellPadding.Text):1;
                        nCellSpacing = txtCellSpacing.Text != string.Empty ? int.Parse(txtCellSpacing.Text):1;
                        nLabelIndent = txtLabelIndent.Text != string.Empty ? int.Parse(txtLabelIndent.Text):0;
                        nFieldIndent = txtFieldIndent.Text != string.Empty ? int.Parse(txtFieldIndent.Text):0;
                        nMaxChars = txtMaxChars.Text != string.Empty ? int.Parse(txtMaxChars.Text) : 0;
                        sVP_Name = txtName.Text.Trim();
                        sDesc = txtDesc.Text;
                        bIsActive = true;
                        // The lists are read from Request, where the posted value "1" means Yes;
                        // any other or missing value gives false.
                        bCellBorder = (Request["cboCellBorder"] == "1" ? true : false);
                        bTextWrap = (Request["cboWrapText"] == "1" ? true : false);
                        break;
                    case 2:
                        // Step 2 reads the heights from the extra last column
                        // (txt{row}_{nColCount}) and the widths from the extra last row
                        // (txt{nRowCount}_{col}) of the step 1 grid. An invalid or non-positive
                        // entry takes the default of 25 or 120.
                        alRowHeights = new ArrayList(nRowCount);
                        for (int i = 0; i < nRowCount; i++)
                        {
                            // Example with 6 rows and 4 columns: the height of row 2 is posted as
                            // txt2_4.
                            sRequestValue = Request["txt" + i.ToString() + "_" + nColCount.ToString()];
                            if (IsValueNonZeroPositive(sRequestValue))
                            {
                                alRowHeights.Add(sRequestValue);
                            }
                            else
                            {
                                alRowHeights.Add(DEFAULT_ROWHEIGHT);
                            }
                        }
                        alColWidths = new ArrayList(nColCount);
                        for (int j = 0; j < nColCount; j++)
                        {
                            // Example with 6 rows: the width of column 3 is posted as txt6_3.
                            sRequestValue = Request["txt" + nRowCount.ToString() + "_" + j.ToString()];
                            if (IsValueNonZeroPositive(sRequestValue))
                            {
                                alColWidths.Add(sRequestValue);
                            }
                            else
                            {
                                alColWidths.Add(DEFAULT_COLWIDTH);
                            }
                        }

                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        divHeader.Controls.Add(new LiteralControl("Step 2 of " + (MAX_STEPS - 2).ToString() + ":  Enter the colspan for each cell if other than 1"));
                        divBody.Controls.Add(GetDynamicTable());

                        break;
                    case 3:
                        // Step 3 stores each cell's column span. Positions with no posted box or
                        // an invalid value get "1".
                        saColSpan = new string[nRowCount, nColCount];
                        for (int i = 0; i < nRowCount; i++)
                        {
                            for (int j = 0; j < nColCount; j++)
                            {
                                sRequestValue = Request["txt" + i.ToString() + "_" + j.ToString()];
                                if (IsValueNonZeroPositive(sRequestValue))
                                {
                                    saColSpan[i, j] = sRequestValue.ToString();
                                }
                                else
                                {
                                    saColSpan[i, j] = "1";
                                }
                            }
                        }

                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        divHeader.Controls.Add(new LiteralControl("Step 3 of " + (MAX_STEPS - 2).ToString() + ":  Enter the rowspan for each cell if other than 1"));
                        divBody.Controls.Add(GetDynamicTable());
                        break;
                    case 4:
                        // Step 4 stores row spans the same way. Positions skipped under a column
                        // span in step 3 posted nothing, so they get "1".
                        saRowSpan = new string[nRowCount, nColCount];
                        for (int i = 0; i < nRowCount; i++)
                        {
                            for (int j = 0; j < nColCount; j++)
                            {
                                sRequestValue = Request["txt" + i.ToString() + "_" + j.ToString()];
                                if (IsValueNonZeroPositive(sRequestValue))
                                {
                                    saRowSpan[i, j] = sRequestValue.ToString();
                                }
                                else
                                {
                                    saRowSpan[i, j] = "1";
                                }
                            }
                        }

                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        divHeader.Controls.Add(new LiteralControl("Step 4 of " + (MAX_STEPS - 2).ToString() + ":  Set alignment of each cell"));
                        divBody.Controls.Add(GetDynamicTable());
                        break;
                    case 5:
                        // Step 5 stores the alignment chosen in each list. A position with no
                        // list, because a span hides it, gets the default alignment.
                        saCellHorizontalAlignments = new string[nRowCount, nColCount];
                        saCellVerticalAlignments = new string[nRowCount, nColCount];
                        for (int i = 0; i < nRowCount; i++)
                        {
                            for (int j = 0; j < nColCount; j++)
                            {
                                sRequestValue = Request["ddl_horizontal" + i.ToString() + "_" + j.ToString()];
                                if (sRequestValue == null)
                                {
                                    saCellHorizontalAlignments[i, j] = DEFAULT_CELL_HORIZONTAL_ALIGN;
                                }
                                else if (sRequestValue.ToString().Contains(","))
                                {
                                    // Request joins repeated form values with commas, so when the
                                    // same name is posted more than once only the first value is
                                    // kept; for example "Center,Right" stores "Center".
                                    saCellHorizontalAlignments[i, j] = sRequestValue.ToString().Split(',')[0];
                                }
                                else
                                {
                                    saCellHorizontalAlignments[i, j] = sRequestValue.ToString();
                                }

                                sRequestValue = Request["ddl_vertical" + i.ToString() + "_" + j.ToString()];
                                if (sRequestValue == null)
                                {
                                    saCellVerticalAlignments[i, j] = DEFAULT_CELL_VERTICAL_ALIGN;
                                }
                                else if (sRequestValue.ToString().Contains(","))
                                {
                                    saCellVerticalAlignments[i, j] = sRequestValue.ToString().Split(',')[0];
                                }
                                else
                                {
                                    saCellVerticalAlignments[i, j] = sRequestValue.ToString();
                                }
                            }
                        }

                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        divHeader.Controls.Add(new LiteralControl("Step 5 of " + (MAX_STEPS - 2).ToString() + ":  Select the values to be displayed"));
                        divBody.Controls.Add(GetDynamicTable());

                        break;
                    case 6:
                        // Step 6 stores each chosen field value. Positions without a list get an
                        // empty string, which the preview and btnSave_Click treat as no field.
                        saCellFieldNames = new string[nRowCount, nColCount];
                        for (int i = 0; i < nRowCount; i++)
                        {
                            for (int j = 0; j < nColCount; j++)
                            {
                                sRequestValue = Request["ddl" + i.ToString() + "_" + j.ToString()];
                                if (sRequestValue == null)
                                {
                                    saCellFieldNames[i, j] = string.Empty;
                                }
                                else if (sRequestValue.ToString().Contains(","))
                                {
                                    saCellFieldNames[i, j] = sRequestValue.ToString().Split(',')[0];
                                }
                                else
                                {
                                    saCellFieldNames[i, j] = sRequestValue.ToString();
                                }
                            }
                        }

                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        divHeader.Controls.Add(new LiteralControl("Step 6 of " + (MAX_STEPS - 2).ToString() + ":  Enter the CSS style names for the fields!"));
                        divBody.Controls.Add(GetDynamicTable());
                        break;
                    case 7:
                        // Step 7 stores the class names. Positions with no posted box stay null,
                        // and the preview assigns a class only where the slot is not null.
                        saCellCSSNames = new string[nRowCount, nColCount];
                        for (int i = 0; i < nRowCount; i++)
                        {
                            for (int j = 0; j < nColCount; j++)
                            {
                                sRequestValue = Request["txt" + i.ToString() + "_" + j.ToString()];
                                if (sRequestValue != null)
                                {
                                    if (sRequestValue.ToString().Contains(","))
                                    {
                                        saCellCSSNames[i, j] = sRequestValue.ToString().Split(',')[0];
                                    }
                                    else
                                    {
                                        saCellCSSNames[i, j] = sRequestValue.ToString();
                                    }
                                }
                            }
                        }

                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        // Looks for any cell holding the label marker; only then is the caption
                        // step needed.
                        bool bIsCaptionRequired = false;
                        for (int i = 0; i < nRowCount; i++)
                        {
                            for (int j = 0; j < nColCount; j++)
                            {
                                if ((saCellFieldNames[i, j] != null) &&
                                    (saCellFieldNames[i, j].ToLower() == "__cvp_field_label"))
                                {
                                    bIsCaptionRequired = true;
                                }
                            }
                        }
                        // With labels, step 7 draws the caption boxes, and the following Next
                        // enters step 8.
                        if (bIsCaptionRequired)
                        {
                            divHeader.Controls.Add(new LiteralControl("Step 7 of " + (MAX_STEPS - 2).ToString() + ":  Enter the caption for the labels you selected!"));
                            divBody.Controls.Add(GetDynamicTable());
                        }
                        else
                        {
                            // With no labels, the caption step is skipped: the pass-number box is
                            // shown now and the step is raised to 8 here, so the next Next enters
                            // step 9 and draws the preview.
                            divHeader.Controls.Add(new LiteralControl("Enter an existing Pass No for a preview!"));

                            TextBox txtPassNo = new TextBox();
                            txtPassNo.ID = "txtPassNo";
                            divBody.Controls.Add(txtPassNo);
                            btnSave.Visible = true;
                            ++nCurrentStepNo;
                        }
                        break;
                    case 8:

                        // Step 8 reads the caption boxes. Each posted caption replaces the label
                        // marker in saCellFieldNames, so from here on that slot holds literal
                        // text, which ShowPreview draws through its literal-text branch.
                        for (int i = 0; i < nRowCount; i++)
                        {
                            for (int j = 0; j < nColCount; j++)
                            {
                                sRequestValue = Request["txt" + i.ToString() + "_" + j.ToString()];
                                if (sRequestValue != null)
                                {
                                    saCellFieldNames[i, j] = sRequestValue.ToString();
                                }
                            }
                        }
                        divBody.Controls.Clear();
                        tableHeader.Visible = true;
                        // Save becomes visible together with the pass-number prompt, so saving
                        // does not require a preview first.
                        divHeader.Controls.Add(new LiteralControl("Enter an existing Pass No for a preview!"));
                        TextBox txt = new TextBox();
                        txt.ID = "txtPassNo";
                        divBody.Controls.Add(txt);
                        btnSave.Visible = true;
                        break;
                    case 9:
                        divBody.Controls.Clear();
                        tableHeader.Visible = false;
                        // Step 9 reads the pass number typed in the box created by step 7 or step
                        // 8, and hides the step header during the preview.
                        string sPassNo = Request["txtPassNo"];

                        if (sPassNo == null || sPassNo.Trim().Length == 0)
                        {
                            divVP.Visible = false;
                            lblMessage.Text = "You did not give a Pass No.!";
                        }
                        else
                        {
                            // An empty template ID makes ShowPreview use the layout held in the
                            // page fields and add the table to divBody instead of returning it.
                            ShowPreview(sPassNo, string.Empty);
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                // Maps .NET exception messages to hints. An ArrayList index past its end ("Index
                // was out of range") arises when a column span runs past the last column's width;
                // an array index past its end ("Index was outside the bounds of the array") is
                // reported as a row-span problem.
                divBody.Controls.Clear();
                if (ex.Message.ToLower().Contains("index was out of range"))
                {
                    lblMessage.Text = "Invalid value for Column Span!";
                }
                else if (ex.Message.ToLower().Contains("index was outside the bounds of the array"))
                {
                    lblMessage.Text = "Invalid value for Row Span!";
                }
                else
                {
                    lblMessage.Text = ex.Message;
                }
                // Hiding Next stops the wizard; Reset, if it is visible, still restarts it.
                btnNext.Visible = false;
            }
        }

        /// <summary>
        /// True only when the value's text parses as an int greater than zero. Null makes ToString
        /// throw, and the catch turns that into false, as it does for blanks, non-numbers and
        /// overflow. Example: "3" gives true, while "0", "-2" and "abc" give false.
        /// </summary>
        private bool IsValueNonZeroPositive(object sCheckValue)
        {
            try
            {
                int nValue = int.Parse(sCheckValue.ToString());
                return (nValue > 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds an alignment list whose first item is "Default"; an ID containing
        /// "ddl_horizontal" gets horizontal choices and any other ID gets vertical ones. The item
        /// texts double as values and must name HorizontalAlign or VerticalAlign members, except
        /// "Default", which readers replace with the default.
        /// </summary>
        private DropDownList GetCellAlignValueList(string ControlID)
        {
            DropDownList ddlAlignValues = new DropDownList();
            ddlAlignValues.ID = ControlID;
            ddlAlignValues.CssClass = "inputstyle";
            if (ControlID.ToLower().Contains("ddl_horizontal"))
            {
                ddlAlignValues.Items.Add("Default");//0
                ddlAlignValues.Items.Add(DEFAULT_CELL_HORIZONTAL_ALIGN);//1
                ddlAlignValues.Items.Add("Center");//2
                ddlAlignValues.Items.Add("Right");//3
            }
            else
            {
                ddlAlignValues.Items.Add("Default");
                ddlAlignValues.Items.Add(DEFAULT_CELL_VERTICAL_ALIGN);
                ddlAlignValues.Items.Add("Middle");
                ddlAlignValues.Items.Add("Bottom");
            }
            ddlAlignValues.SelectedIndex = 0;//Always show the default option

            return ddlAlignValues;
        }

        /// <summary>
        /// Gets the list of reg fields from visitor pass field and udf into a dropdownlist
        /// </summary>
        private DropDownList GetFieldsList(string ControlID)
        {
            // Shorthand for an enabled list with its first item selected, used in step 5.
            return GetFieldsList(ControlID, string.Empty, false);
        }

        /// <summary>
        /// Creates the dropdown list of fields in the visitor pass
        /// </summary>
        /// <param name="ControlID">Name of the dropdown</param>
        /// <param name="DefaultField">Name of the element to be defaultly shown in the dropdown</param>
        /// <param name="DisableSelection">Indicates if the user can select from the dropdown</param>
        private DropDownList GetFieldsList(string ControlID, string DefaultField, bool DisableSelection)
        {
            // Binds the list to two sources in one query: visitor pass field subtypes and active
            // user-defined fields of the Visitor Register. The displayed text is VPName, and the
            // posted value is VPValue, which later steps store per cell.
            DropDownList ddlFields = new DropDownList();
            ddlFields.ID = ControlID;
            ddlFields.CssClass = "inputstyle";
            
            // The subtype Name holds "caption|value". InStr finds the "|", Left takes the text
            // before it as VPName and Mid the text after it as VPValue; a caption equal to
            // "<%SUB_REG_CAPTION%>" is replaced by the configured label value from Config.
            string sSql = " Select iif((Left(ST.Name, InStr(ST.Name,'|') - 1) = '<%SUB_REG_CAPTION%>'), " ;
            sSql += " C.Value, Left(ST.Name, InStr(ST.Name,'|') - 1)) as VPName, ";
            sSql += " Mid(ST.Name, InStr(ST.Name,'|')+1, len(ST.Name)) as VPValue, " ;
            sSql += " ST.SortNo, '1' as SortOrder " ;
            sSql += " from SubTypes ST, Config C " ;
            // The cross join with Config is narrowed to the system row named
            // SubRegister_Label_Caption, so each subtype appears once as long as that Config row
            // is unique.
            sSql = sSql + " where ST.Code = '" + FOAS.CodeLibrary.FOASCommon.ST_CODE_VISITOR_PASS_FIELD + "'";
            sSql += " and ST.IsActive = True and C.Category = 'system' and C.Name = 'SubRegister_Label_Caption' " ;
            // User-defined fields get the value "__CVP_FIELD_$" plus their code, which is the same
            // alias ShowPreview gives those columns, so dr can be indexed by the chosen value.
            sSql += " Union " ;
            sSql += " Select def.Caption as VPName, '__CVP_FIELD_$' + def.Code as VPValue, " ;
            sSql += " def.SortNo, '2' as SortOrder " ;
            sSql += " from udfdefs def " ;
            sSql += " inner join subtypes sub on sub.id = def.regid " ;
            sSql += " where def.IsActive = True and sub.Name = 'Visitor Register'"; ;
            // SortOrder puts every subtype row ('1') before the user-defined fields ('2'), and
            // each group is ordered by its SortNo.
            sSql += " Order by SortOrder, ST.SortNo " ;
            ddlFields.DataSource = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
            ddlFields.DataTextField = "VPName";
            ddlFields.DataValueField = "VPValue";
            ddlFields.DataBind();

            // With no default the first item is selected; otherwise the item whose value equals
            // DefaultField is selected.
            if (DefaultField == string.Empty)
            {
                ddlFields.SelectedIndex = 0;
            }
            else
            {
                ddlFields.SelectedIndex = ddlFields.Items.IndexOf(ddlFields.Items.FindByValue(DefaultField));
            }
            // Step 7 passes true here, so the field is shown but cannot be changed.
            ddlFields.Enabled = !DisableSelection;

            return ddlFields;
        }

        /// <summary>
        /// Draws a pass for one visitor record. With an empty sTemplateID it uses the layout held
        /// in the page fields, adds the table and a size note to divBody, and returns null. With a
        /// template ID it first loads that template's layout into the same page fields and then
        /// returns the table. It returns null when no record matches, or on any exception in
        /// template mode.
        /// </summary>
        public Table ShowPreview(string sPassNo, string sTemplateID)
        {
            Table tblPreview = null;
            string sSql = string.Empty;
            string sJoin = string.Empty;
            string sFields = string.Empty;
            // Counts list-type user fields; each one adds one joined SubTypes table and one extra
            // pair of parentheses.
            int nDropDownCount = 0;


            try
            {
                // User-defined fields are added only when this application setting parses as true;
                // bool.Parse throws on any other text, which lands in the catch.
                if (bool.Parse(FOAS.CodeLibrary.FOASCommon.GetApplicationVarValue("system/enable_user_defined_fields")))
                {
                    // Same field set and aliases as the second half of GetFieldsList, so every
                    // field a user could pick in step 5 has a column here.
                    sSql = " Select def.Caption, '__CVP_FIELD_$' + def.Code as VPField, def.Type, def.DropDownKey, def.Code ";
                    sSql += " from udfdefs def ";
                    sSql += " inner join subtypes sub on sub.id = def.regid ";
                    sSql += " where def.IsActive = True and sub.Name = 'Visitor Register' ";
                    sSql += " order by def.SortNo ";

                    DataTable dtUDF = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                    for (int nCount = 0; nCount < dtUDF.Rows.Count; nCount++)
                    {
                        string sCode = dtUDF.Rows[nCount]["Code"].ToString();
                        // Date and datetime fields go through FOASCommon.GetDateFormat, with the
                        // third argument true only for datetime.
                        if (dtUDF.Rows[nCount]["Type"].ToString().ToLower() == "date")
                        {
                            sFields = sFields + "," + FOAS.CodeLibrary.FOASCommon.GetDateFormat(sCode, dtUDF.Rows[nCount]["VPField"].ToString(), false, true);
                        }
                        else if (dtUDF.Rows[nCount]["Type"].ToString().ToLower() == "datetime")
                        {
                            sFields = sFields + "," + FOAS.CodeLibrary.FOASCommon.GetDateFormat(sCode, dtUDF.Rows[nCount]["VPField"].ToString(), true, true);
                        }
                        else
                        {
                            if (dtUDF.Rows[nCount]["Type"].ToString().ToLower() == "list")
                            {
                                // A list field shows the Name of the SubTypes row that the
                                // visitor's stored value points to, or '' when there is none,
                                // aliased under the field's "__CVP_FIELD_$" key.
                                sFields = sFields + ", iif(isnull(" + sCode + ".Name),'',";
                                sFields = sFields + sCode + ".Name)";
                                sFields = sFields + " as [" + dtUDF.Rows[nCount]["VPField"].ToString() + "]";
                                nDropDownCount++;
                                // The first list join starts with ")" to close the SecureArea
                                // join, which the base FROM clause leaves open; every list join
                                // also ends with its own ")".
                                if (nDropDownCount == 1)
                                {
                                    sJoin = sJoin + ")";
                                }
                                sJoin = sJoin + "left join SubTypes " + sCode + " on Cstr(" + sCode + ".ID) = " + "VR." + sCode + ")";
                            }
                            else
                            {
                                // Other field types come straight from the visitor register column
                                // named by the code, with null turned into ''.
                                sFields = sFields + ", iif(isnull(" + dtUDF.Rows[nCount]["Code"].ToString() + "),'',";
                                sFields = sFields + dtUDF.Rows[nCount]["Code"].ToString() + ")";
                                sFields = sFields + " as [" + dtUDF.Rows[nCount]["VPField"].ToString() + "]";
                            }
                        }
                    }
                }

                // Each data field is aliased "__CVP_FIELD_$" plus a name that matches a value
                // offered by GetFieldsList, so dr[value] finds the column. The pass number falls
                // back to the record ID when CardNo is null.
                sSql = " Select iif(isnull(vr.CardNo),vr.ID,vr.CardNo) as [__CVP_FIELD_$PASS_NO], " ;
                sSql += " iif(isnull(sr.Name),'', sr.Name) as [__CVP_FIELD_$REGISTER], " ;
                sSql += " iif(isnull(ToMeetPersonID),ToMeetPersonName,ltrim(rtrim(E.Name) & ' ' & E.LastName)) as [__CVP_FIELD_$TO_MEET], ";
                sSql += " iif(isnull(ct.FirstName),ct.LastName,ct.FirstName & ' ' & ct.LastName) as [__CVP_FIELD_$CONTACT], ";
                sSql += " iif(isnull(co.CompanyName),'',co.CompanyName) as [__CVP_FIELD_$COMPANY], ";
                sSql += " iif(isnull(VR.VehicleNo),'',VR.VehicleNo) as [__CVP_FIELD_$VEHICLE], ";
                sSql += " iif(isnull(ss.Name),'',ss.Name) as [__CVP_FIELD_$SECTION], ";
                sSql += " iif(isnull(SAList.Name),'',SAlist.Name) as [__CVP_FIELD_$SECURE_AREA], ";
                sSql += " iif(isnull(sd.Name),'',sd.Name) as [__CVP_FIELD_$DEPARTMENT], ";
                sSql += " iif(isnull(sb.Name),'',sb.Name) as [__CVP_FIELD_$BUILDING], ";
                sSql += " iif(isnull(sf.Name),' ',sf.Name) as [__CVP_FIELD_$FLOOR], ";
                sSql += " iif(isnull(sp.Name),'',sp.Name) as [__CVP_FIELD_$PURPOSE], ";
                sSql += " iif (isnull(vt.Name),'',vt.Name) as [__CVP_FIELD_$TYPE], ";
                sSql += " iif(isnull(VR.PersonCount),'0',VR.PersonCount) as [__CVP_FIELD_$PERSON_COUNT], ";
                sSql += " iif(isnull(VR.Remarks),'',VR.Remarks) as [__CVP_FIELD_$REMARKS], ";
                // The four date columns are formatted by FOASCommon.GetDateFormat under their
                // aliases; each call is followed by a comma because further columns come next.
                sSql = sSql + FOAS.CodeLibrary.FOASCommon.GetDateFormat("vr.DateTimeIn", "__CVP_FIELD_$TIME_IN") + ",";
                sSql = sSql + FOAS.CodeLibrary.FOASCommon.GetDateFormat("vr.DateTimeOut", "__CVP_FIELD_$TIME_OUT") + ",";
                sSql = sSql + FOAS.CodeLibrary.FOASCommon.GetDateFormat("vr.DateTimeOutExpected", "__CVP_FIELD_$EXP_TIME_OUT") + ",";
                sSql = sSql + FOAS.CodeLibrary.FOASCommon.GetDateFormat("vr.CreatedOn", "__CVP_FIELD_$CREATED_DATETTIME") + ",";
                // Image file names use fixed aliases that the image branches of the cell loop
                // read.
                sSql += " iif(isnull(VR.ImageFileName),'',VR.ImageFileName) as [ImageName], " ;
                sSql += " iif(isnull(VR.SignatureImageFileName),'',VR.SignatureImageFileName) as [SignName] ";
                if (sFields != string.Empty)
                {
                    sSql += sFields;
                }
                sSql += " from ";
                // Jet needs each extra join nested in parentheses, so one "(" is added per list
                // join. Example with 2 list joins: 12 opening parentheses, closed by the 10 base
                // joins' ")" and the 3 in sJoin, less the last one removed below.
                if (nDropDownCount != 0)
                {
                    for (int nCount = 0; nCount <= nDropDownCount - 1; nCount++)
                    {
                        sSql += "(";
                    }
                }
                // Ten opening parentheses match the ten ")" that end the joins from Contacts to
                // Floor; the SecureArea join is left open, which balances when there is no list
                // join.
                sSql += "((((((((((VisitorRegister VR ";
                sSql += " Left Join Contacts ct on ct.id = VR.ContactID) ";
                sSql += " Left Join Company co on co.id = VR.CompanyID) ";
                sSql += " Left Join Employees E on vr.ToMeetPersonID = E.ID) ";
                sSql += " Left Join Subtypes sr on sr.id = VR.SRegID) " ;
                sSql += " Left Join Subtypes sd on sd.id = VR.DeptID) " ;
                sSql += " Left Join Subtypes ss on ss.id = VR.SectID) " ;
                sSql += " Left Join SubTypes sp on sp.id = VR.Purpose) ";
                sSql += " Left Join SubTypes vt on vt.id = VR.VisitorType) ";
                sSql += " Left Join SubTypes sb on sb.id = VR.Building) ";
                sSql += " Left Join SubTypes sf on sf.id = VR.[Floor]) ";
                sSql += " Left Join SubTypes SAList on SAList.ID = VR.SecureArea ";
                if (sJoin != string.Empty)
                {
                    sSql += sJoin;
                    // Drops the final ")" of the last list join so that the parentheses balance.
                    sSql = sSql.Substring(0, sSql.Length - 1);
                }
                // An empty pass number adds no WHERE clause, so the query returns every visitor
                // and the first row is used. A number is matched against VR.ID only; anything else
                // becomes "1=0", which returns no rows and leads to the invalid pass-number path
                // below.
                if (sPassNo != string.Empty)
                {
                    long nPassNo;
                    if (long.TryParse(sPassNo, out nPassNo))
                    {
                        sSql = sSql + " Where VR.ID=" + nPassNo.ToString();
                    }
                    else
                    {
                        sSql = sSql + " Where 1=0";
                    }
                }
                // One query returns the whole record, and the cell loop only reads from the first
                // row of it.
                DataTable dt = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                if (dt.Rows.Count > 0)
                {
                    // Shared with the cell loop below through the dr field.
                    dr = dt.Rows[0];

                    // Template mode overwrites the page's layout fields with the stored ones, so
                    // any wizard code running later on the same page would see the template's
                    // values.
                    if (sTemplateID != string.Empty)
                    {
                        sSql = " Select * from VisitorPassDesigner where ID = " + sTemplateID;
                        DataTable dtTemplate = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                        if (dtTemplate.Rows.Count > 0)
                        {
                            DataRow drTemplate = dtTemplate.Rows[0];

                            // Each column's text goes through Convert.ToInt32 or ToBoolean; a null
                            // column gives an empty string that throws, which ends in the catch
                            // and a null return.
                            nColCount = System.Convert.ToInt32(drTemplate["ColCount"].ToString());
                            nRowCount = System.Convert.ToInt32(drTemplate["RowCount"].ToString());
                            nTopMargin = System.Convert.ToInt32(drTemplate["TopMargin"].ToString());
                            nLeftMargin = System.Convert.ToInt32(drTemplate["LeftMargin"].ToString());
                            nSignImgHeight = System.Convert.ToInt32(drTemplate["SignImgHeight"].ToString());
                            nSignImgWidth = System.Convert.ToInt32(drTemplate["SignImgWidth"].ToString());
                            nVisitorImgHeight = System.Convert.ToInt32(drTemplate["VisitorImgHeight"].ToString());
                            nVisitorImgWidth = System.Convert.ToInt32(drTemplate["VisitorImgWidth"].ToString());
                            nLogoHeight = System.Convert.ToInt32(drTemplate["LogoHeight"].ToString());
                            nLogoWidth = System.Convert.ToInt32(drTemplate["LogoWidth"].ToString());
                            nCellPadding = System.Convert.ToInt32(drTemplate["CellPadding"].ToString());
                            nCellSpacing = System.Convert.ToInt32(drTemplate["CellSpacing"].ToString());
                            nLabelIndent = System.Convert.ToInt32(drTemplate["LabelIndent"].ToString());
                            nFieldIndent = System.Convert.ToInt32(drTemplate["FieldIndent"].ToString());
                            nMaxChars = System.Convert.ToInt32(drTemplate["MaxChars"].ToString());
                            bCellBorder = System.Convert.ToBoolean(drTemplate["CellBorder"].ToString());
                            bTextWrap = System.Convert.ToBoolean(drTemplate["WrapText"].ToString());

                            // Fresh arrays: only cells that have detail rows get values, and the
                            // rest stay null until they are defaulted below or when drawn.
                            saRowSpan = new string[nRowCount, nColCount];
                            saColSpan = new string[nRowCount, nColCount];
                            saCellVerticalAlignments = new string[nRowCount, nColCount];
                            saCellHorizontalAlignments = new string[nRowCount, nColCount];
                            saCellFieldNames = new string[nRowCount, nColCount];
                            saCellCSSNames = new string[nRowCount, nColCount];
                            alRowHeights= new ArrayList(nRowCount);
                            alColWidths = new ArrayList(nColCount);

                            int nRow = 0, nCol = 0;
                            DataTable dtDetails = null;
                            
                            // Each VisitorPassDetails row holds one value, keyed by template ID,
                            // 1-based RowNo and ColNo, and DataKind: HA and VA alignments, C
                            // column span, F field or caption, R row span, S CSS class, and HW
                            // sizes. These are the kinds btnSave_Click writes.
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            sSql += " and DataKind='HA' Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                // Stored positions are 1-based, so one is subtracted to get array
                                // indexes.
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                saCellHorizontalAlignments[nRow, nCol] = drDetail["DataValue"].ToString();
                            }

                            dtDetails = null;
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            sSql += " and DataKind='VA' Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                saCellVerticalAlignments[nRow, nCol] = drDetail["DataValue"].ToString();
                            }

                            dtDetails = null;
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            sSql += " and DataKind='C' Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                saColSpan[nRow, nCol] = drDetail["DataValue"].ToString();
                            }

                            dtDetails = null;
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            sSql += " and DataKind='F' Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                saCellFieldNames[nRow, nCol] = drDetail["DataValue"].ToString();
                            }

                            dtDetails = null;
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            sSql += " and DataKind='R' Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                saRowSpan[nRow, nCol] = drDetail["DataValue"].ToString();
                            }

                            dtDetails = null;
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            sSql += " and DataKind='S' Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                saCellCSSNames[nRow, nCol] = drDetail["DataValue"].ToString();
                            }

                            dtDetails = null;
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            // Row heights are the HW rows with ColNo -1, added in RowNo order so
                            // that list position equals row index; a missing row leaves
                            // alRowHeights shorter than nRowCount, and drawing then throws.
                            sSql += " and DataKind='HW' and ColNo=-1 Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                alRowHeights.Add(drDetail["DataValue"].ToString());
                            }

                            dtDetails = null;
                            sSql = " Select * from VisitorPassDetails where ID = " + sTemplateID;
                            // Column widths are the HW rows with RowNo -1, added in ColNo order.
                            sSql += " and DataKind='HW' and RowNo=-1 Order By RowNo, ColNo ";
                            dtDetails = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                            foreach (DataRow drDetail in dtDetails.Rows)
                            {
                                nRow = System.Convert.ToInt32(drDetail["RowNo"].ToString()) - 1;
                                nCol = System.Convert.ToInt32(drDetail["ColNo"].ToString()) - 1;
                                alColWidths.Add(drDetail["DataValue"].ToString());
                            }

                            string sTemp = string.Empty;
                            // Spans are saved only when above 1, so missing slots are set to "1"
                            // here before the drawing loop parses them.
                            for (int nRowIndex = 0; nRowIndex < nRowCount; nRowIndex++)
                            {
                                for (int nColIndex = 0; nColIndex < nColCount; nColIndex++)
                                {
                                    sTemp = saColSpan[nRowIndex, nColIndex];
                                    if (!IsValueNonZeroPositive(sTemp))
                                        saColSpan[nRowIndex, nColIndex] = "1";

                                    sTemp = saRowSpan[nRowIndex, nColIndex];
                                    if (!IsValueNonZeroPositive(sTemp))
                                        saRowSpan[nRowIndex, nColIndex] = "1";
                                }
                            }
                        }
                    }

                    // The layout loop below follows GetDynamicTable's steps 4 to 7, but fills
                    // cells with record data instead of inputs.
                    tblPreview = new Table();
                    tblPreview.ID = "tblVP";
                    // The wizard preview always has a border; a stored template has one only when
                    // CellBorder was set.
                    if ((bCellBorder) || sTemplateID == string.Empty)
                    {
                        tblPreview.BorderWidth = Unit.Pixel(1);
                        tblPreview.BorderColor = System.Drawing.Color.Black;
                    }
                    tblPreview.CellSpacing = nCellSpacing;
                    tblPreview.CellPadding = nCellPadding;
                    // The left margin is applied on both sides and the top margin at top and
                    // bottom; GetTableDimension adds each one twice for the same reason.
                    tblPreview.Style.Add("margin-left", System.Convert.ToString(Unit.Pixel(nLeftMargin)));
                    tblPreview.Style.Add("margin-right", System.Convert.ToString(Unit.Pixel(nLeftMargin)));
                    tblPreview.Style.Add("margin-top", System.Convert.ToString(Unit.Pixel(nTopMargin)));
                    tblPreview.Style.Add("margin-bottom", System.Convert.ToString(Unit.Pixel(nTopMargin)));

                    int nColSpan = 1;
                    int nRowSpan = 1;
                    int nCountCol = 0;
                    int nWidth = 10;
                    int nTablewidth = 0;
                    int nTableHeight = 0;//Calculate the height of the table
                    bool bDraw = true;
                    // Same covered-position keys as in GetDynamicTable: "row-col" for every
                    // position below the first row of a row span, sorted for binary search.
                    string[] arrIds = new string[nRowCount * nColCount];
                    int nIdx = 0;

                    for (int ri = 0; ri < nRowCount; ri++)
                    {
                        for (int ci = 0; ci < nColCount; ci++)
                        {
                            nRowSpan = int.Parse(saRowSpan[ri, ci]);
                            if (nRowSpan > 1)
                            {
                                for (int ir = ri + 1; ir < (ri + nRowSpan); ir++)
                                {
                                    arrIds[nIdx] = ir.ToString() + "-" + ci.ToString();
                                    nIdx++;
                                }
                            }
                        }
                    }
                    if (arrIds.Length > 0)
                    {
                        Array.Sort(arrIds);
                    }

                    for (int ri = 0; ri < nRowCount; ri++)
                    {
                        TableRow dynamicRow = new TableRow();
                        // Unit reads a bare number as pixels; the same text is added into the
                        // table height.
                        dynamicRow.Height = new Unit(alRowHeights[ri].ToString());
                        nTableHeight = nTableHeight + (int.Parse(alRowHeights[ri].ToString()));
                        for (int ci = 0; ci < nColCount; ci++)
                        {
                            // Column widths are summed only on the first row, so each column
                            // counts once, and before the column-span skip, so covered columns
                            // still count. Example: widths 120, 100, 120 and 140 give 480.
                            if (ri == 0)
                            {
                                nTablewidth = nTablewidth + (int.Parse(alColWidths[ci].ToString()));
                            }

                            if (nCountCol > 0)
                            {
                                nCountCol--;
                                continue;
                            }

                            nRowSpan = int.Parse(saRowSpan[ri, ci]);
                            nColSpan = int.Parse(saColSpan[ri, ci]);
                            nWidth = 0;

                            if (nColSpan > 1)
                            {
                                nCountCol = nColSpan - 1;
                                for (int i = ci; i < (ci + nColSpan); i++)
                                {
                                    nWidth = nWidth + int.Parse(alColWidths[i].ToString());
                                }
                            }
                            else
                            {
                                nWidth = int.Parse(alColWidths[ci].ToString());
                            }
                        
                            // Same draw rule as GetDynamicTable: a key found at a positive index
                            // means the position is under a row span and gets no cell.
                            bDraw = true;
                            if (arrIds.Length > 0)
                            {
                                bDraw = Array.BinarySearch(arrIds, (ri.ToString() + "-" + ci.ToString())) <= 0;
                            }
                            if (bDraw)
                            {
                                TableCell dynamicCell = new TableCell();
                                dynamicCell.ID = "tc" + ri.ToString() + "_" + ci.ToString();
                                dynamicCell.Width = Unit.Pixel(nWidth);
                                dynamicCell.VerticalAlign = VerticalAlign.Top;
                                dynamicCell.ColumnSpan = nColSpan;
                                dynamicCell.RowSpan = nRowSpan;

                                // Wrap follows the template's text-wrap flag for every cell.
                                if (bTextWrap)
                                {
                                    dynamicCell.Wrap = true;
                                }
                                else
                                {
                                    dynamicCell.Wrap = false;
                                }
                                // Missing and "Default" alignments fall back to the defaults, as
                                // in the wizard steps.
                                string sHorizontalAlign = saCellHorizontalAlignments[ri, ci];
                                if (sHorizontalAlign == null)
                                {
                                    sHorizontalAlign = DEFAULT_CELL_HORIZONTAL_ALIGN;
                                }
                                else if (sHorizontalAlign.ToLower() == "default")
                                {
                                    sHorizontalAlign = DEFAULT_CELL_HORIZONTAL_ALIGN;
                                }
                                string sVerticalAlign = saCellVerticalAlignments[ri, ci];
                                if (sVerticalAlign == null)
                                {
                                    sVerticalAlign = DEFAULT_CELL_VERTICAL_ALIGN;
                                }
                                else if (sVerticalAlign.ToLower() == "default")
                                {
                                    sVerticalAlign = DEFAULT_CELL_VERTICAL_ALIGN;
                                }

                                dynamicCell.HorizontalAlign = (HorizontalAlign)Enum.Parse(typeof(HorizontalAlign), sHorizontalAlign, true);
                                dynamicCell.VerticalAlign = (VerticalAlign)Enum.Parse(typeof(VerticalAlign), sVerticalAlign, true);

                                // A non-null slot, even an empty string, becomes the cell's
                                // CssClass.
                                string sCSS = saCellCSSNames[ri, ci];
                                if (sCSS != null)
                                {
                                    dynamicCell.CssClass = sCSS;
                                }
                                // Branches in order: empty gives a space; then three image markers
                                // compared ignoring case; then any value containing
                                // "__cvp_field_$" is a data field; anything else is literal text,
                                // such as a caption from step 8.
                                string sFieldOrLiteral = saCellFieldNames[ri, ci];
                                if (string.IsNullOrEmpty(sFieldOrLiteral))
                                {
                                    dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                                }
                                else if (sFieldOrLiteral.ToLower() == "__cvp_image_visitor")
                                {
                                    // The visitor photo is shown only when the record has an image
                                    // file name; otherwise the cell gets a space.
                                    if (dr["ImageName"].ToString() != string.Empty)
                                    {
                                        System.Web.UI.WebControls.Image imgVisitor =
                                            new System.Web.UI.WebControls.Image();
                                        imgVisitor.ID = "imgVisitor" + ri.ToString() + "_" + ci.ToString();
                                        // A size of 0 leaves that dimension to the image itself.
                                        if (nVisitorImgWidth > 0)
                                        {
                                            imgVisitor.Width = System.Web.UI.WebControls.Unit.Pixel(nVisitorImgWidth);
                                        }
                                        if (nVisitorImgHeight > 0)
                                        {
                                            imgVisitor.Height = System.Web.UI.WebControls.Unit.Pixel(nVisitorImgHeight);
                                        }
                                        // The URL is the configured visitor-images path plus the
                                        // stored file name.
                                        imgVisitor.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images_Visitors) + dr["ImageName"].ToString();
                                        dynamicCell.Controls.Add(imgVisitor);
                                    }
                                    else
                                    {
                                        dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                                    }
                                }
                                else if (sFieldOrLiteral.ToLower() == "__cvp_image_logo")
                                {
                                    // The logo is not tied to the record. Its file name comes from
                                    // the "system/badgelogo" application setting, and it is always
                                    // added.
                                    System.Web.UI.WebControls.Image imgBadge =
                                        new System.Web.UI.WebControls.Image();
                                    imgBadge.ID = "imgBadge" + ri.ToString() + "_" + ci.ToString();
                                    if (nLogoWidth > 0)
                                    {
                                        imgBadge.Width = System.Web.UI.WebControls.Unit.Pixel(nLogoWidth);
                                    }
                                    if (nLogoHeight > 0)
                                    {
                                        imgBadge.Height = System.Web.UI.WebControls.Unit.Pixel(nLogoHeight);
                                    }
                                    imgBadge.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images) + FOAS.CodeLibrary.FOASCommon.GetApplicationVarValue("system/badgelogo");
                                    dynamicCell.Controls.Add(imgBadge);
                                }
                                else if (sFieldOrLiteral.ToLower() == "__cvp_image_sign")
                                {
                                    // The signature is shown only when the record has a signature
                                    // file name, sized like the photo from its own width and
                                    // height settings.
                                    if (dr["SignName"].ToString() != string.Empty)
                                    {
                                        System.Web.UI.WebControls.Image imgSign =
                                            new System.Web.UI.WebControls.Image();
                                        imgSign.ID = "imgSign" + ri.ToString() + "_" + ci.ToString();
                                        if (nSignImgWidth > 0)
                                        {
                                            imgSign.Width = System.Web.UI.WebControls.Unit.Pixel(nSignImgWidth);
                                        }
                                        if (nSignImgHeight > 0)
                                        {
                                            imgSign.Height = System.Web.UI.WebControls.Unit.Pixel(nSignImgHeight);
                                        }
                                        imgSign.ImageUrl = FOAS.CodeLibrary.FOASCommon.GetPathInfo(FOAS.CodeLibrary.FOASCommon.PathVariables.Images_Signature) + dr["SignName"].ToString();
                                        dynamicCell.Controls.Add(imgSign);
                                    }
                                    else
                                    {
                                        dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                                    }
                                }
                                else if (sFieldOrLiteral.ToLower().Contains("__cvp_field_$"))
                                {
                                    // Data values get nFieldIndent leading spaces.
                                    for (int i = 0; i < nFieldIndent; i++)
                                    {
                                        dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                                    }
                                    // The cell's field value is used as the column name in dr; a
                                    // value with no matching column throws, and ShowPreview's
                                    // catch handles it.
                                    string sTemp = dr[sFieldOrLiteral].ToString();//get the data value
                                    // Example: nMaxChars 5 turns "Reception" into "Recep", while 0
                                    // keeps the full text. The value is HTML-encoded after it is
                                    // shortened.
                                    sTemp = (nMaxChars > 0 && sTemp.Length > nMaxChars)?sTemp.Substring(0,nMaxChars):sTemp;//check for the max chars
                                    dynamicCell.Controls.Add(new LiteralControl(HttpUtility.HtmlEncode(sTemp)));
                                }
                                else
                                {
                                    // Literal text, such as a caption, gets nLabelIndent leading
                                    // spaces and the same truncation to nMaxChars.
                                    for (int i = 0; i < nLabelIndent; i++)
                                    {
                                        dynamicCell.Controls.Add(new LiteralControl("&nbsp;"));
                                    }
                                    //check and truncate
                                    sFieldOrLiteral = (nMaxChars > 0 && sFieldOrLiteral.Length > nMaxChars) ? sFieldOrLiteral.Substring(0, nMaxChars) : sFieldOrLiteral;
                                    dynamicCell.Controls.Add(new LiteralControl(sFieldOrLiteral));
                                    
                                }


                                dynamicRow.Cells.Add(dynamicCell);
                            }
                        }
                        if (dynamicRow.Cells.Count > 0)
                        {
                            tblPreview.Rows.Add(dynamicRow);
                        }
                    }

                    // The table size is the sum of row heights by the sum of column widths,
                    // without margins. Example: 6 rows of 25 and 4 columns of 120 give 480 by 150
                    // pixels.
                    tblPreview.Height = Unit.Pixel(nTableHeight);
                    tblPreview.Width = Unit.Pixel(nTablewidth);

                    // Wizard mode shows the table in the page below a line break, instead of
                    // returning it.
                    if (sTemplateID == string.Empty)
                    {
                        divBody.Controls.Add(new LiteralControl("</br>"));
                        divBody.Controls.Add(tblPreview);

                        //Calculate the dimensions for HTML
                        divNote.Visible = true;
                        // Example: "Pixel:480 x 150   MM: " followed by GetDimension's text, which
                        // gives height before width.
                        lblNote.Text = "Pixel:" + nTablewidth.ToString() + " x " + nTableHeight.ToString();
                        lblNote.Text = lblNote.Text + "   MM: " + GetDimension();
                    }
                    else
                    {
                        // Template mode hands the table to the caller and skips the button changes
                        // at the end.
                        return tblPreview;
                    }


                }
                else if (sTemplateID == string.Empty)
                {
                    // Wizard mode with no matching record: the grid area is hidden and the user is
                    // asked for a valid number.
                    divVP.Visible = false;
                    lblMessage.Text = "Enter a valid Pass No.!";
                }
                else
                {
                    // Template mode with no matching record returns null, so callers must check
                    // for it.
                    return null;
                }
            }
            catch (Exception ex)
            {
               
                // Wizard mode reports the error on the page; template mode returns null without a
                // message.
                if (sTemplateID == string.Empty)
                {
                    divVP.Visible = false;
                    // Jet raises "No value given for one or more required parameters" when a query
                    // names a column that does not exist; this is reported as an invalid pass
                    // number.
                    if (ex.Message.ToLower().Contains("no value given for one or more required parameters"))
                    {
                        lblMessage.Text = "Enter a valid Pass No.!";
                    }
                    else
                    {
                        lblMessage.Text = ex.Message;
                    }
                    // Moves the step back to 8, so that a later Next would enter step 9 and try
                    // the preview again.
                    nCurrentStepNo = 8;
                    btnNext.Visible = true;
                    btnReset.Visible = true;
                }
                else
                {
                    return null;
                }
            }

            // After any wizard preview attempt, including one that failed in the catch above, Next
            // and Reset are hidden.
            if (sTemplateID == string.Empty)
            {
                btnNext.Visible = false;
                btnReset.Visible = false;
            }
            return null;
        }

        /// <summary>
        /// Saves the template with two ExecCommand calls: an insert into VisitorPassDesigner built
        /// from the page fields, then all per-cell detail inserts in one batch using the new ID. On
        /// success it reloads the template list; otherwise it shows the error description and the
        /// wizard stays.
        /// </summary>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            string sCommand = string.Empty;
            string sErrMsg = string.Empty;
            string sID = string.Empty;

            sCommand = " Insert into VisitorPassDesigner (Name, Description, IsActive, ColCount, RowCount, TopMargin,";
            sCommand += " LeftMargin, SignImgHeight, SignImgWidth, VisitorImgHeight, VisitorImgWidth, LogoHeight, LogoWidth,";
            sCommand += " MaxChars, CellBorder, WrapText, Dimension, CellSpacing, CellPadding, LabelIndent, FieldIndent, ";
            sCommand = sCommand + " IsDefault, IsSelected, CreatedBy, CreatedOn) values ('" + GetSafeSqlText(sVP_Name) + "','";
            // Booleans are added through C# ToString as True or False, which Jet reads as boolean
            // literals; numbers go in unquoted, and text goes through GetSafeSqlText inside
            // quotes.
            sCommand = sCommand + GetSafeSqlText(sDesc) + "'," + bIsActive + "," + nColCount + "," + nRowCount;
            sCommand = sCommand + "," + nTopMargin + "," + nLeftMargin + "," + nSignImgHeight + "," + nSignImgWidth;
            sCommand = sCommand + "," + nVisitorImgHeight + "," + nVisitorImgWidth + "," + nLogoHeight + "," + nLogoWidth;
            // GetDimension's millimetre size, "height x width", is stored in the Dimension column
            // that the template list shows.
            sCommand = sCommand + "," + nMaxChars + "," + bCellBorder + "," + bTextWrap + ",'" + GetDimension() + "'," + nCellSpacing;
            sCommand = sCommand + "," + nCellPadding + "," + nLabelIndent + "," + nFieldIndent + ",False,False,'";
            // Needs Session["LoginID"]; a missing value throws NullReferenceException here, before
            // any insert runs.
            sCommand = sCommand + Session["LoginID"].ToString() + "', Now())";


            // An empty return means success. sID, passed by reference, is then used as the ID of
            // every detail row.
            sErrMsg = FOAS.CodeLibrary.dataService.ExecCommand(sCommand, ref sID);
            sCommand = string.Empty;
            if (sErrMsg == string.Empty)
            {
                // Each detail insert lists five values by position, ID, RowNo, ColNo, DataKind,
                // DataValue, 1-based as ShowPreview reads them. The statements are concatenated,
                // each followed by "!|~|", and sent in one ExecCommand call.
                for (int i = 0; i < nRowCount; i++)
                {
                    sCommand = sCommand + " Insert into VisitorPassDetails values(";
                    // One HW row per row height, with ColNo -1.
                    sCommand = sCommand + sID + "," + (i + 1) + ",-1,";
                    sCommand = sCommand + "'HW','" + alRowHeights[i].ToString() + "')!|~|";
                    for (int j = 0; j < nColCount; j++)
                    {
                        // Column widths are written once, on the first row pass, with RowNo -1.
                        if (i == 0)
                        {
                            sCommand = sCommand + " Insert into VisitorPassDetails values(";
                            sCommand = sCommand + sID + ",-1," + (j + 1) + ",";
                            sCommand = sCommand + "'HW','" + alColWidths[j].ToString() + "')!|~|";
                        }
                        // Spans of 1 are not stored; ShowPreview restores missing spans as "1".
                        if (saColSpan[i, j] != null && int.Parse(saColSpan[i, j]) >1)
                        {
                            sCommand = sCommand + " Insert into VisitorPassDetails values(";
                            sCommand = sCommand + sID + "," + (i + 1) + "," + (j + 1) + ",";
                            sCommand = sCommand + "'C','" + saColSpan[i, j] + "')!|~|";
                        }
                        if (saRowSpan[i, j] != null && int.Parse(saRowSpan[i, j]) > 1)
                        {
                            sCommand = sCommand + " Insert into VisitorPassDetails values(";
                            sCommand = sCommand + sID + "," + (i + 1) + "," + (j + 1) + ",";
                            sCommand = sCommand + "'R','" + saRowSpan[i, j] + "')!|~|";
                        }
                        // Empty field slots are not stored. Field keys and step 8 captions are
                        // written with their quotes doubled.
                        if (!string.IsNullOrEmpty(saCellFieldNames[i, j]))
                        {
                            sCommand = sCommand + " Insert into VisitorPassDetails values(";
                            sCommand = sCommand + sID + "," + (i + 1) + "," + (j + 1) + ",";
                            sCommand = sCommand + "'F','" + GetSafeSqlText(saCellFieldNames[i, j]) + "')!|~|";
                        }
                        // Null and "Default" alignments are not stored; ShowPreview treats missing
                        // ones as the defaults.
                        if (saCellHorizontalAlignments[i, j] != null && saCellHorizontalAlignments[i, j].ToLower() != "default")
                        {
                            sCommand = sCommand + " Insert into VisitorPassDetails values(";
                            sCommand = sCommand + sID + "," + (i + 1) + "," + (j + 1) + ",";
                            sCommand = sCommand + "'HA','" + GetSafeSqlText(saCellHorizontalAlignments[i, j]) + "')!|~|";
                        }
                        if (saCellVerticalAlignments[i, j] != null && saCellVerticalAlignments[i, j].ToLower() != "default")
                        {
                            sCommand = sCommand + " Insert into VisitorPassDetails values(";
                            sCommand = sCommand + sID + "," + (i + 1) + "," + (j + 1) + ",";
                            sCommand = sCommand + "'VA','" + GetSafeSqlText(saCellVerticalAlignments[i, j]) + "')!|~|";
                        }
                        // Class names from step 7 are stored only when non-empty.
                        if (!string.IsNullOrEmpty(saCellCSSNames[i,j]))
                        {
                            sCommand = sCommand + " Insert into VisitorPassDetails values(";
                            sCommand = sCommand + sID + "," + (i + 1) + "," + (j + 1) + ",";
                            sCommand = sCommand + "'S','" + GetSafeSqlText(saCellCSSNames[i, j]) + "')!|~|";
                        }
                    }
                }
                // Runs the whole detail batch; an empty return sends the user back to the template
                // list.
                sErrMsg = FOAS.CodeLibrary.dataService.ExecCommand(sCommand);
                if (sErrMsg == string.Empty)
                {
                    Response.Redirect("VPDesigner.aspx?search=1");
                }
                else
                {
                    lblMessage.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(sErrMsg);
                }
            }
            else
            {
                lblMessage.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(sErrMsg);
            }
         }
        #endregion


        /// <summary>
        /// Converts the total pixels to millimetres with the PixelToMMConversionFactor app setting,
        /// rounding each total, and returns "height x width". Example: heights summing to 150 and
        /// widths to 480 with factor 0.26 give "39 x 125". A missing setting throws at ToString.
        /// </summary>
        private string GetDimension()
        {
            string sDimension = string.Empty;
            int nLength = 0;
            int nBreadth = 0;
            string sValue = System.Configuration.ConfigurationManager.AppSettings["PixelToMMConversionFactor"].ToString();
            double nFactor = System.Convert.ToDouble(sValue);

            for (int i = 0; i < nRowCount; i++)
            {
                nLength = nLength + int.Parse(alRowHeights[i].ToString());
            }
            for (int i = 0; i < nColCount; i++)
            {
                nBreadth = nBreadth + int.Parse(alColWidths[i].ToString());
            }
            sDimension = System.Convert.ToString(Math.Round(nLength * nFactor)) + " x ";
            sDimension = sDimension + System.Convert.ToString(Math.Round(nBreadth * nFactor));
                    
            return sDimension;
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal; for example
        /// it's becomes it''s, and null stays null.
        /// </summary>
        private string GetSafeSqlText(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// function to return the dimensions of the table based on the sum of the row heights, 
        /// column widths and the margins to be used for URL preview 
        /// </summary>
        public string GetTableDimension(string sTemplateID)
        {
            // Reads a stored template's size from the database: the sum of column widths (HW,
            // RowNo -1) and of row heights (HW, ColNo -1), each plus twice its margin, returned as
            // "height|width". Example: heights 150 with top margin 12 and widths 480 with left
            // margin 12 give "174|504". A failing query or conversion returns the empty string.
            string sDimension = string.Empty;
            string sSql = string.Empty;
            int nRowHt = 0;
            int nColWt = 0;
            int nLeftMargin = 0;
            int nTopMargin = 0;

            try
            {
                //Calculate the width of table based on columns & margin
                sSql = " Select Sum(CInt(DataValue)) from VisitorPassDetails ";
                // Row -1 marks the column-width entries written by btnSave_Click; CInt in the
                // query turns their stored text into numbers before summing.
                sSql = sSql + " where RowNo=-1 and DataKind='HW' and ID =" + sTemplateID;
                nColWt = System.Convert.ToInt32(FOAS.CodeLibrary.dataService.GetScalar(sSql));

                //Calculate the height of table based on rows & margin
                sSql = " Select Sum(CInt(DataValue)) from VisitorPassDetails ";
                // Column -1 marks the row-height entries.
                sSql = sSql + " where ColNo=-1 and DataKind='HW' and ID =" + sTemplateID;
                nRowHt = System.Convert.ToInt32(FOAS.CodeLibrary.dataService.GetScalar(sSql));

                sSql = " Select TopMargin from VisitorPassDesigner ";
                sSql = sSql + " where ID =" + sTemplateID;
                nTopMargin = System.Convert.ToInt32(FOAS.CodeLibrary.dataService.GetScalar(sSql));

                sSql = " Select LeftMargin from VisitorPassDesigner ";
                sSql = sSql + " where ID =" + sTemplateID;
                nLeftMargin = System.Convert.ToInt32(FOAS.CodeLibrary.dataService.GetScalar(sSql));

                sDimension = System.Convert.ToString(nRowHt + (2 * nTopMargin)) + "|";
                sDimension = sDimension + System.Convert.ToString(nColWt + (2 * nLeftMargin));
            }
            catch (Exception)
            {
                return sDimension;
            }
            return sDimension;
        }

        #region Retrieval
        /// <summary>
        /// Shows the list area and hides the wizard, then binds every template and hides grid
        /// columns the user has no right to use.
        /// </summary>
        private void Bindgrid()
        {
            divNew.Visible = true;
            divMainControls.Visible = false;
            btnReset.Visible = false;
            btnNext.Visible = false;

            string sSql = " Select ID, Name, Dimension, RowCount, ColCount, IsDefault, ";
            // Switch turns the boolean columns into display text, while IsDefault stays a raw
            // boolean so that RowDataBound can parse it.
            sSql += " Switch(IsActive = True, 'Active' , IsActive = False, 'InActive') as IsActive, ";
            sSql += " Switch(IsSelected = True, 'Yes' , IsSelected = False, 'No') as IsSelected ";
            sSql += " from VisitorPassDesigner ";
            sSql += " Order By IsDefault ";

            try
            {
                DataTable dt = FOAS.CodeLibrary.dataService.GetDataTable(sSql);
                grdMain.DataSource = dt.DefaultView;
                grdMain.DataBind();

                grdMain.Columns[0].Visible = false;//Hide the record ID
                grdMain.Columns[1].Visible = false;

                // Each missing right hides one grid column: "U" column 7, "V" column 8 and "D"
                // column 9. The last failing check's message is the one shown.
                AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
                if (AccessMessage != "")
                {
                    FOASAccessError.ErrorMessage = AccessMessage;
                    grdMain.Columns[7].Visible = false;
                }
                AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "V");
                if (AccessMessage != "")
                {
                    FOASAccessError.ErrorMessage = AccessMessage;
                    grdMain.Columns[8].Visible = false;
                }
                AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
                if (AccessMessage != "")
                {
                    grdMain.Columns[9].Visible = false;//Hide the delete link
                    FOASAccessError.ErrorMessage = AccessMessage;
                }
            }
            catch (Exception excErr)
            {
                lblMessage.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(excErr.Message);
            }
        }

        /// <summary>
        /// Deletes a template after a fresh access check with code "D", refusing the currently
        /// selected one.
        /// </summary>
        protected void grdMain_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            AccessMessage = FOAS.CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "D");
            if (AccessMessage != "")
            {
                lblMessage.Text = AccessMessage;
                return;
            }
            string sErrMsg = string.Empty;
            string sSql = string.Empty;
            bool blDefault = false;

            // The template ID is read from the text of the row's first cell.
            sSql = " Select IsSelected from VisitorPassDesigner where ID = " + grdMain.Rows[e.RowIndex].Cells[0].Text;
            blDefault = System.Convert.ToBoolean(FOAS.CodeLibrary.dataService.GetScalar(sSql));
            // A template whose IsSelected is true is refused. Any other loses its detail rows and
            // then its header row, in one batch.
            if (!blDefault)
            {
                sSql = " Delete from VisitorPassDetails where ID = " + grdMain.Rows[e.RowIndex].Cells[0].Text + "!|~|";
                sSql = sSql + " Delete from VisitorPassDesigner where ID = " + grdMain.Rows[e.RowIndex].Cells[0].Text;

                sErrMsg = FOAS.CodeLibrary.dataService.ExecCommand(sSql);
                if (sErrMsg == string.Empty)
                {
                    Response.Redirect("VPDesigner.aspx?search=1");
                }
                else
                {
                    lblMessage.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(sErrMsg);
                }
            }
            else
            {
                lblMessage.Text = "Default Visitor Pass Template cannot be deleted!";
            }
        }

        /// <summary>
        /// Rebinds from the database, because the grid's data is not kept between requests.
        /// </summary>
        protected void grdMain_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdMain.PageIndex = e.NewPageIndex;
            Bindgrid();
        }

        /// <summary>
        /// Uses the edit command to mark a template as the selected one: one batch first clears
        /// IsSelected on every row, then sets it on the clicked row, so only one row stays
        /// selected.
        /// </summary>
        protected void grdMain_RowEditing(object sender, GridViewEditEventArgs e)
        {
            string sErrMsg = string.Empty;
            string sSql = " Update VisitorPassDesigner set IsSelected = False !|~|";
            sSql = sSql + " Update VisitorPassDesigner set IsSelected = True where ID = " + grdMain.Rows[e.NewEditIndex].Cells[0].Text;

            sErrMsg = FOAS.CodeLibrary.dataService.ExecCommand(sSql);
            if (sErrMsg == string.Empty)
            {
                Response.Redirect("VPDesigner.aspx?search=1");
            }
            else
            {
                lblMessage.Text = FOAS.CodeLibrary.FOASCommon.GetErrorDescription(sErrMsg);
            }

        }

        protected void grdMain_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            bool bDefault = false;
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Cell 1 holds the IsDefault text, which must read True or False for
                // Convert.ToBoolean; the delete image is hidden on default rows.
                bDefault = System.Convert.ToBoolean(e.Row.Cells[1].Text);
                ImageButton imgDelete = (ImageButton)e.Row.Cells[9].FindControl("imgDelete");
                imgDelete.Visible = !bDefault;
            }
        }
        #endregion

    }
}
