/*
 * Records incoming calls in a CallsRegister table, filtered by sub-register. Page_Load checks the
 * user's rights, fills the sub-register list, binds the grid, and loads a record into the form
 * when the query string carries an id. Page_Command saves a record (insert or update, plus its
 * user-defined fields), cancels, or deletes a grid row. After saving or deleting it redirects with
 * a SubRegister parameter so the next load restores the selection. SQL is built as strings with
 * the SqlText and SqlId helpers, and grid sorting is kept in LastSortColumn and LastSortDirection
 * between binds.
 */
using System;

using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using FOAS.CodeLibrary;
using FOAS._controls;

namespace FOAS.registers
{
	public class Calls : basePage
	{
		protected FOAS._controls.MetaHeader FOASMetaHeader;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected FOAS._controls.Header FOASHeader;
		protected FOAS._controls.AccessError FOASAccessError;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdntxtEmpID;
		protected FOAS._controls.Shortcut FOASShortcut;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl SubRegSM;
		protected System.Web.UI.WebControls.DropDownList cboSubReg;
		protected System.Web.UI.HtmlControls.HtmlGenericControl SpanDT;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Span2;
		protected FOAS._controls.DatePicker DPDateTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CallFromSM;
		protected System.Web.UI.WebControls.TextBox txtCallForId;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnPopup;
		protected System.Web.UI.HtmlControls.HtmlGenericControl AttendBYSM;
		protected System.Web.UI.WebControls.TextBox txtAttendBy;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Span3;
		protected System.Web.UI.WebControls.TextBox txtCallFrom;
		protected System.Web.UI.WebControls.TextBox txtCallInfo;
		protected System.Web.UI.HtmlControls.HtmlGenericControl SMSub;
		protected System.Web.UI.WebControls.TextBox txtSubject;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl CallInFoSM;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF1;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption4;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF4;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption2;
		protected System.Web.UI.HtmlControls.HtmlGenericControl DateTimeSM;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF2;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption5;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF5;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption3;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF3;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDCaption6;
		protected System.Web.UI.HtmlControls.HtmlTableCell TDUDF6;
		protected System.Web.UI.HtmlControls.HtmlTable Table2;
		protected System.Web.UI.WebControls.Button ImgSave;
		protected System.Web.UI.WebControls.Button ImgClear;
		protected System.Web.UI.WebControls.Label lblMesg;
		protected System.Web.UI.WebControls.Image image3;
		protected System.Web.UI.WebControls.Image image4;
		protected System.Web.UI.HtmlControls.HtmlTable CallsSearchTable;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdRegListCaption;
		protected System.Web.UI.WebControls.GridView gvCalls;
		protected FOAS._controls.Footer FOASFooter;

		/// <summary>
		/// Holds the result of the latest access or editability check. An empty string means
		/// allowed; any other text is shown through FOASAccessError or lblMesg.
		/// </summary>
		protected string AccessMessage = string.Empty;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Keypress handlers limit which characters each box accepts, and leaving the call-for
			// box runs the clearCallFor script.
			txtCallForId.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
			txtAttendBy.Attributes.Add("onkeypress",  "return isAlpha(event);");
			txtCallFrom.Attributes.Add("onkeypress", "return isAlpha(event);");
			txtCallInfo.Attributes.Add("onkeypress", "return isAlphaNumeric_spl(event);");
			txtSubject.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event);");
			txtCallForId.Attributes.Add("onblur","javascript:return clearCallFor()");


			DEFAULT_REG=FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
			FOASCommon.ToolTip(MODULE_NAME, Table1);
			FOASCommon.ToolTip(MODULE_NAME, Table2);

			// The "E" right gates the whole page; when it is refused, the main panel is hidden and
			// only the error shows.
			this.AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "E");
			if(this.AccessMessage != "")
			{
				this.divMain.Visible = false;
				this.FOASAccessError.ErrorMessage = this.AccessMessage;
			}
			else
			{
				if (!IsPostBack)
				{
					SetFocus(cboSubReg);
					FOASCommon.SetGridSettings(gvCalls);
			
					string id = string.Empty;
					// The dropdown must be filled before GridViewBind, because the grid query
					// filters on cboSubReg.SelectedValue and the caption reads SelectedItem.Text.
					FillDropDown();
					GridViewBind();

					// Defaults the date to the current date and time; a loaded record overwrites
					// it below.
					DPDateTime.DateValue=FOASCommon.GetCurrentDate_DMY_HM();

					// The Request indexer also searches form, cookie and server values, but the id
					// is then read from the query string only.
					if(Request["id"] != null)
					{
						id = Request.QueryString["id"].ToString();
					}
					// With no id this is a new entry: attended-by defaults to the session user
					// name, the "I" right decides whether Save and Clear show, and empty UDF
					// controls are built.
					if (id == string.Empty)
					{
						this.txtAttendBy.Text = Session["userName"].ToString();
						this.AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "I");
						if(this.AccessMessage != "")
						{
							this.ImgSave.Visible = false;
							this.ImgClear.Visible = false;
							this.FOASAccessError.ErrorMessage = this.AccessMessage;
						}
						//Build Udf Control
						UDFLayout.BuildControl(MODULE_NAME, null, Table1);
					}
					else
					{
						// For an existing record the "V" right is checked first; if it is refused,
						// empty UDF controls are built and both buttons are hidden.
						this.AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "V");
						if(this.AccessMessage != "")
						{
							this.FOASAccessError.ErrorMessage = this.AccessMessage;
					
							//build Udf Control
							UDFLayout.BuildControl(MODULE_NAME, null, Table1);
							ImgSave.Visible=false;
							ImgClear.Visible=false;
						}
						else
						{
							// The join gives CallForName2 as the employee's full name when
							// CallForID is set, and otherwise as the free text in CallFor; EmpCode
							// is empty when there is no employee.
							string sql = "Select CR.*, ";
							sql += FOASCommon.GetDateFormat("CR.[DateTime]", "CallDateTime2") + ", ";
							sql += " iif(isnull(CallForID), CR.CallFor, ltrim(trim(E.[Name]) & ' ' & trim(E.LastName))) as CallForName2, ";
							sql += " iif(IsNull(E.Code),'',E.Code) as EmpCode ";
							sql += " From CallsRegister CR ";
							sql += " Left Join Employees E On CR.CallForID = E.ID ";
							sql += " Where CR.ID = " + SqlId(id);
							DataTable dt=dataService.GetDataTable(sql);

							if(dt.Rows.Count>0)
							{
								foreach(DataRow dr in dt.Rows)
								{
									// FindByValue returns null for an unlisted SregID, so IndexOf
									// yields -1 and the selection is cleared.
									cboSubReg.SelectedIndex=cboSubReg.Items.IndexOf(cboSubReg.Items.FindByValue(dr["SregID"].ToString()));
									// The hidden field keeps the linked employee id; Save compares
									// the typed name against it.
									hdntxtEmpID.Value=dr["CallForID"].ToString();
									txtCallForId.Text=dr["CallForName2"].ToString();
									txtCallFrom.Text=dr["CallFrom"].ToString();
									txtAttendBy.Text=dr["AttendedBy"].ToString();
									DPDateTime.DateValue=dr["CallDateTime2"].ToString();
									txtCallInfo.Text=dr["CallInfo"].ToString();
									txtSubject.Text=dr["CallSubject"].ToString();
								}
								
								// Rebinds because the loaded record has just changed the selected
								// sub-register; the UDF controls are filled from the same row.
								GridViewBind();
								UDFLayout.BuildControl(MODULE_NAME, dt, Table1);
							}

							// Runs even when no row was found. The "U" right is checked first,
							// then per-record editability; either refusal hides the buttons.
							this.AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "U");
							if(this.AccessMessage != "")
							{
								this.ImgSave.Visible = false;
								this.ImgClear.Visible = false;
								this.FOASAccessError.ErrorMessage = this.AccessMessage;
							}
							else
							{
								this.AccessMessage = FOASCommon.IsEntryEditable(MODULE_NAME, id);
								if(this.AccessMessage != "")
								{
									this.ImgSave.Visible = false;
									this.ImgClear.Visible = false;
									this.FOASAccessError.ErrorMessage = this.AccessMessage;
								}
							}
						}
					}
					// Set by the Save and Delete redirects. It overrides any sub-register taken
					// from a loaded record; for example, SubRegister=3 selects item 3 and lists
					// its calls.
					if (Request["SubRegister"] != null)
					{
						cboSubReg.SelectedIndex=cboSubReg.Items.IndexOf(cboSubReg.Items.FindByValue(Request["SubRegister"].ToString()));
						GridViewBind();
					}
				}
			}
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);


		}
		
		/// <summary>
		/// On postback the UDF controls are rebuilt empty during init so that their posted values
		/// can be restored; Page_Load builds them only on the first request.
		/// </summary>
		private void InitializeComponent()
		{
			if (IsPostBack)
				UDFLayout.BuildControl(MODULE_NAME, null, Table1);
		}
		/// <summary>
		/// Dispatches the Save, Cancel and Delete commands raised by the page buttons and the grid.
		/// </summary>
		protected void Page_Command(object sender, CommandEventArgs e) 
		{
			if (e.CommandName=="Save") 
			{
				string id = string.Empty;
				string newId = string.Empty;
				string sqlInsert, sqlUpdate;
				string errorMesg=string.Empty;
				string udfMesg=string.Empty;
				string DATESTAMP=string.Empty;
				System.DateTime SelDate;
				System.DateTime CurrentDate;
				
				// Validating Date
				SelDate=Convert.ToDateTime(DateFunctions.ConvertDtFormat(DPDateTime.DateValue));
				DateTime Today=DateTime.Now;
				// Seconds are zeroed so that a time picked in the current minute is not rejected.
				// At 10:15:40 the limit is 10:15:00, so 10:15 passes and 10:16 is refused as
				// future.
				DateTime CurrentDateTime = new DateTime(Today.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute,0);
				
				CurrentDate=CurrentDateTime;
				
				if (CurrentDate.CompareTo(SelDate) < 0)
				{
					lblMesg.Text="DateTime cannot be in future!";
					return;
				}

				// An empty result means the user-defined fields are valid; any other text is shown
				// and nothing is saved.
				udfMesg=UDFLayout.ValidateBuildControls(MODULE_NAME, Table1);
				
				if(udfMesg == "")
				{

					if (Request["id"] != null)
					{
						id = Request.QueryString["id"].ToString();
					}

					if (id == string.Empty)
					{
						sqlInsert = "";
						sqlInsert += " Insert into CallsRegister (SregID,[DateTime],CallFor,CallForID,CallFrom,";
						sqlInsert +=" CallSubject,CallInfo,AttendedBy,CreatedBy,CreatedOn) ";
							
                        sqlInsert += " Values (" + SqlId(cboSubReg.SelectedValue) + ",'";
						sqlInsert += SqlText(DateFunctions.ConvertDtFormat(DPDateTime.DateValue)) + "','";
						// CallFor gets the typed text only when no employee is linked, and
						// CallForID is then null. For example, an empty hidden id with "Front
						// desk" typed gives CallFor 'Front desk' and CallForID null.
						sqlInsert += SqlText(hdntxtEmpID.Value.Trim() == string.Empty ? txtCallForId.Text.Trim() : "") +"',";
						sqlInsert += (hdntxtEmpID.Value.Trim() == string.Empty ? "null" : SqlId(hdntxtEmpID.Value.Trim())) +",'";
						sqlInsert +=  SqlText(txtCallFrom.Text) +"','";
						
						sqlInsert +=SqlText(txtSubject.Text)+"','";
						sqlInsert +=SqlText(txtCallInfo.Text)+"','";
						sqlInsert +=SqlText(txtAttendBy.Text) +"','";
						sqlInsert += SqlText(Session["LoginID"].ToString());
						sqlInsert += "',now())";

						// On success newId receives the new record's id. It keys the UDF update
						// and, later, the mail alert.
						errorMesg = dataService.ExecCommand(sqlInsert, ref newId);

						if (errorMesg == string.Empty)
						{
							sqlUpdate = "";
							sqlUpdate=UDFLayout.updateBuildControl(MODULE_NAME, Table1, newId);
							// A failure here replaces errorMesg, so the check below reports it and
							// the page does not redirect.
							errorMesg = dataService.ExecCommand(sqlUpdate);
						}
						else
							lblMesg.Text=FOASCommon.GetErrorDescription(errorMesg);
					}
					else
					{
						//Update
						DATESTAMP=DateFunctions.ConvertDtFormat(DPDateTime.DateValue);
						
						sqlUpdate = "  Update CallsRegister Set ";
						sqlUpdate += "  [DateTime] = '"+ SqlText(DATESTAMP);
						sqlUpdate += "',SRegID = " + SqlId(cboSubReg.SelectedValue);

						if(hdntxtEmpID.Value.Trim() != string.Empty)
						{
							// The stored id is kept only when the typed text still equals the
							// employee's full name. Editing the text drops the link and saves it as
							// free text in CallFor.
							string empName=dataService.GetScalar("Select trim(trim(Name) & ' ' & trim(LastName)) from Employees where ID="+SqlId(hdntxtEmpID.Value.Trim()));
							if(txtCallForId.Text.Trim()!= empName)
								hdntxtEmpID.Value="";
						}
						// After the name check above, the same rule as insert applies: free text
						// with a null id, or an empty CallFor with the id.
						sqlUpdate += " ,CallFor = '"+ SqlText(hdntxtEmpID.Value.Trim() == string.Empty ? txtCallForId.Text.Trim() : "") ;
						sqlUpdate += "',CallForID = "+ (hdntxtEmpID.Value.Trim() == string.Empty ? "null" : SqlId(hdntxtEmpID.Value.Trim()));
						sqlUpdate += " ,CallFrom = '"+SqlText(txtCallFrom.Text);
						sqlUpdate +="',CallSubject = '"+SqlText(txtSubject.Text);
						sqlUpdate +="',CallInfo = '"+SqlText(txtCallInfo.Text);
						sqlUpdate +="',AttendedBy = '"+SqlText(txtAttendBy.Text);;
						sqlUpdate += "',LastModifiedBy = '"+ SqlText(Session["LoginID"].ToString());
						sqlUpdate += "',LastModifiedOn = now() ";

						// The record update and the UDF statements are joined with the !|~| marker
						// into one string for a single ExecCommand call.
						sqlUpdate +="  Where ID ="+SqlId(id)+"!|~|";
						sqlUpdate += UDFLayout.updateBuildControl(MODULE_NAME, Table1, id);

						errorMesg = dataService.ExecCommand(sqlUpdate);
					}
					
					if (errorMesg == "")
					{
						// newId is only set by an insert, so a mail alert is generated for new
						// calls but not for updates.
						if(newId != string.Empty)
						{
							MailEscalations alert= new MailEscalations();
							alert.GenerateCallMail(newId);
						}
						
						Response.Redirect("calls.aspx?SubRegister="+cboSubReg.SelectedValue);
					}
					else
						lblMesg.Text=FOASCommon.GetErrorDescription(errorMesg);
				}
				else
					lblMesg.Text=udfMesg;
			}
			else if (e.CommandName=="Cancel")
			{
				Response.Redirect("calls.aspx");
			}
			else if (e.CommandName=="Delete") 
			{
				// The "D" right is checked again here, even though GridViewBind already hides the
				// grid column for users without it.
				this.AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
				if(this.AccessMessage != "")
				{
					lblMesg.Text = this.AccessMessage;
					return;
				}
				string sqlDelete;
				string Mesg;

				// CommandArgument is taken as a 1-based row number, so "2" reads Rows[1]. Cells[0]
				// holds the hidden ID column.
				GridViewRow GridRow = gvCalls.Rows[int.Parse(e.CommandArgument.ToString())-1];
				string id=GridRow.Cells[0].Text;
				
				sqlDelete="Delete from CallsRegister where ID=" + SqlId(id);

				Mesg=dataService.ExecCommand(sqlDelete);
	
				if (Mesg == string.Empty)
					Response.Redirect("Calls.aspx?SubRegister=" + cboSubReg.SelectedValue);
				else
					lblMesg.Text=FOASCommon.GetErrorDescription(Mesg);

			}
		}

		/// <summary>
		/// Doubles single quotes for use inside quoted SQL literals, so O'Neil becomes O''Neil;
		/// null becomes an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the integer as text, or the literal null when the value does not parse. For
		/// example, "12" gives 12, while "" or "x" gives null, so a Where ID = null clause matches
		/// no rows.
		/// </summary>
		private static string SqlId(string value)
		{
			int number;
			return int.TryParse(value, out number) ? number.ToString() : "null";
		}
		
		/// <summary>
		/// Blanks the five text boxes only; the sub-register, date and hidden employee id are left
		/// as they are.
		/// </summary>
		private void ClearFields()
		{
			txtAttendBy.Text = "";
			txtCallForId.Text ="";
			txtCallInfo.Text ="";
			txtCallFrom.Text = "";
			txtSubject.Text ="";

		}

		/// <summary>
		/// Lists the sub-registers for the calls code, showing Name and posting ID as the value.
		/// </summary>
		private void FillDropDown()
		{
			cboSubReg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_CALLS);
			cboSubReg.DataTextField = "Name";
			cboSubReg.DataValueField = "ID";
			cboSubReg.DataBind();

		}

		/// <summary>
		/// Lists only calls not yet mailed in the selected sub-register, ordered by DateTime, then
		/// applies any remembered sort. Failures are shown in lblMesg rather than thrown.
		/// </summary>
		private void GridViewBind()
		{
			try
			{
				string sql = " Select CR.ID, SubReg.[Name] as SubRegName, ";
				sql += FOASCommon.GetDateFormat("CR.[DateTime]", "CallDateTime") + ", ";
				sql += " iif(IsNull(CallForID), CR.CallFor, ltrim(trim(E.[Name]) & ' ' & trim(E.LastName))) as CallFor, ";
				sql += " CallFrom, CallSubject, AttendedBy, iif(IsItemMailed=True, 'Yes', 'No') as ItemMailed, ";
				sql += " DateTime From (CallsRegister CR ";
				sql += " Inner Join SubTypes SubReg on CR.SRegID =  SubReg.ID) ";
				sql += " Left Join Employees E on CR.CallForID = E.ID ";
				sql+= " Where (IsItemMailed=False) ";
				sql+= " and SRegID=" + SqlId(cboSubReg.SelectedValue);
				sql += " Order by DateTime ";
				

				tdRegListCaption.InnerHtml= "&nbsp;Call Register: " + cboSubReg.SelectedItem.Text;

				DataTable dt=dataService.GetDataTable(sql);
				DataView dv=dt.DefaultView;
			
				if (LastSortDirection!=string.Empty && LastSortColumn!=string.Empty)
				{
					// The direction holds a leading space, so the sort reads, for example,
					// "CallFor DESC".
					dv.Sort=LastSortColumn+LastSortDirection;
				}
						
				gvCalls.DataSource=dv; 
				//Make the hidden column visible for DataBind
				gvCalls.Columns[0].Visible = true;
				gvCalls.DataBind();
				// Hiding the column after binding keeps the ID text in the cells, which Delete
				// reads from Cells[0], while the column is not rendered.
				gvCalls.Columns[0].Visible = false;

				this.AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME, "D");
				if(this.AccessMessage != "")
				{
					// Column 7 is hidden for users without the "D" right.
					this.gvCalls.Columns[7].Visible = false;
				}		
			}
			catch(Exception e)
			{
				lblMesg.Text=FOASCommon.GetErrorDescription(e.Message);
			}			
		}

		protected void gvCalls_PageIndexChanging(object sender, GridViewPageEventArgs e)
		{
			// Stores the new page and rebinds, since the data is not kept between requests.
			this.gvCalls.PageIndex = e.NewPageIndex;
			GridViewBind();
		}

		protected void cboSubReg_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GridViewBind();
		}

		protected string DEFAULT_REG="";
		private const string MODULE_NAME = "Call Register";
		/// <summary>
		/// One direction is shared by all columns, and anything other than " DESC" becomes " DESC".
		/// The first click on CallFor sorts it descending, a second click sorts it ascending, and a
		/// click on CallFrom then sorts descending again.
		/// </summary>
		protected void gvCalls_Sorting(object sender, GridViewSortEventArgs e)
		{
			LastSortColumn=e.SortExpression;

			if (LastSortDirection!=" DESC")
			{
				LastSortDirection=" DESC";
				GridViewBind();
			}
			else
			{
				LastSortDirection=" ASC";
				GridViewBind();
			}
		}

		protected void gvCalls_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			// Makes the header sortable, passing the current sort and DateTime as the default
			// column.
			if ( ((DataControlRowType)e.Row.RowType)==DataControlRowType.Header)				
				FOASCommon.MakeGridViewHeaderClickable(gvCalls, e.Row, LastSortColumn, LastSortDirection,"DateTime");		
		}

		#endregion
	}
}
