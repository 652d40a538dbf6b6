/*
 * Runs a page for recording keys handed out to people and taken back. Each key record is tied to
 * an employee, a contract worker or a free-typed name. Page_Load checks access rights and, on the
 * first request, fills the lists and the grid of open records. It can also pre-fill the form from
 * a person in the query string, or load an existing record when an id is given. Page_Command
 * builds insert, update, check-in and delete SQL by joining strings, using SqlText and SqlNumber
 * for the values. After a successful write it redirects back with the chosen sub-register so the
 * grid shows that register again. GridViewBind is the one place the open-keys grid is queried,
 * sorted, bound and has its columns shown or hidden for the user's rights.
 */
namespace FOAS.registers
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using FOAS.CodeLibrary;



	/// <summary>
	/// Code-behind for the key register form; the protected control fields are wired to the markup
	/// by name, and a field left unmatched would stay null and fail on first use.
	/// </summary>
	public class Keys : basePage
	{
		
		/// <summary>
		/// Module key passed to every access check, tooltip lookup and user-defined-field call, so
		/// those all read the same settings.
		/// </summary>
		const string MODULE_NAME = "Key Register";
		/// <summary>
		/// Holds the result of the latest access or editability check; an empty string means
		/// allowed, and each new check overwrites it.
		/// </summary>
		protected string AccessMessage = string.Empty;
		protected FOAS._controls.MetaHeader FOASMetaHeader;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected FOAS._controls.Header FOASHeader;
		protected FOAS._controls.AccessError FOASAccessError;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
		/// <summary>
		/// Holds the person type: first the raw EmployeeType query value, then the resolved table
		/// name that Page_Command writes back before choosing which SQL to build.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdntxtEmpType;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdntxtEmpID;
		/// <summary>
		/// Despite its name this is a hidden input, not a text box; it carries the employee code or
		/// token number that Page_Command looks up.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtEmpCode;
		protected FOAS._controls.Shortcut FOASShortcut;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl SRegSM;
		protected System.Web.UI.WebControls.DropDownList cboSubreg;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Span6;
		protected System.Web.UI.WebControls.TextBox txtEmpName;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Span5;
		protected System.Web.UI.WebControls.TextBox txtNoofKeys;
		protected System.Web.UI.HtmlControls.HtmlGenericControl EmpNameSM;
		protected System.Web.UI.WebControls.DropDownList cbodept;
		protected System.Web.UI.WebControls.TextBox txtKeyNo;
		protected System.Web.UI.WebControls.DropDownList cboSect;
		protected System.Web.UI.HtmlControls.HtmlGenericControl SpDtOut;
		protected FOAS._controls.DatePicker dtOutDateTime;
		protected System.Web.UI.WebControls.TextBox txtRemarks;
		protected FOAS._controls.DatePicker dtInTime;
		protected System.Web.UI.HtmlControls.HtmlGenericControl ExpDateSM;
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
		protected System.Web.UI.WebControls.Label lblMesg;
		protected System.Web.UI.HtmlControls.HtmlTable Table2;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnClear;
		protected System.Web.UI.WebControls.Image image3;
		protected System.Web.UI.WebControls.Image image4;
		protected System.Web.UI.HtmlControls.HtmlTable KeysSearchTable;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdRegListCaption;
		/// <summary>
		/// Filled in Page_Load from an application setting on every request.
		/// </summary>
		protected string DEFAULT_REG = "";
		protected System.Web.UI.WebControls.GridView gvKeysReg;
		protected FOAS._controls.Footer FOASFooter;
	
		
	
		

		//=========================================================================
		protected void Page_Load(object sender, EventArgs e)
		{
			// The keypress filters only run in the browser; the server still passes whatever text
			// arrives through SqlText.
			txtNoofKeys.Attributes.Add("onkeypress","return isNumeric(event)");
			txtKeyNo.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event);");
			txtEmpName.Attributes.Add("onkeypress","return isAlpha(event)");
			txtRemarks.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event);");
			this.txtEmpName.Attributes.Add("onblur","javascript:return clearEmpCode()");				
			DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
			FOASCommon.ToolTip(MODULE_NAME,Table1);
			FOASCommon.ToolTip(MODULE_NAME,Table2);
			FOASCommon.ToolTip(MODULE_NAME,KeysSearchTable);
			// The edit right is checked before anything else; without it the whole form is hidden
			// and no lists or grid are loaded, even on postback.
			AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME,"E");
			if (AccessMessage != "")
			{
				this.divMain.Visible  = false;
				FOASAccessError.ErrorMessage = AccessMessage;
				return;
			}

			// Everything below runs only on the first request; on postbacks the controls keep
			// their values from view state.
			if (!IsPostBack)
			{
				SetFocus(cboSubreg);
				FOASCommon.SetGridSettings(gvKeysReg);

				string lKeyId=string.Empty;
				// The check-out time starts as the current date and time, so a new entry is valid
				// by default against the no-future check in Page_Command.
				dtOutDateTime.DateValue = FOASCommon.GetCurrentDate_DMY_HM();
				// The lists must be filled before any pre-fill below picks list items by value;
				// otherwise FindByValue finds nothing and IndexOf gives -1.
				FillDropDown();
				GridViewBind();

				string lEmployeeId = Request["EmployeeID"];
				string lEmployeeType = Request["EmployeeType"];
				this.hdntxtEmpType.Value = lEmployeeType;
				string lQry=string.Empty;
				// A person passed in the query string pre-fills the form; any EmployeeType other
				// than "employee" (case-insensitive) is looked up in ContractWorkers.
				if (lEmployeeId != null && lEmployeeId != "")
				{
					if(lEmployeeType.ToLower() == "employee")
					{
						lQry = "Select ID,Code,Name,LastName,DeptID,SectID from Employees where ID=" + SqlNumber(lEmployeeId);
						DataTable dtEmps = dataService.GetDataTable(lQry);
						if (dtEmps.Rows.Count > 0)
						{
							foreach (DataRow dr in dtEmps.Rows)
							{
								this.hdntxtEmpID.Value = dr["ID"].ToString();
								this.txtEmpName.Text = dr["Name"].ToString() + ' ' + dr["LastName"].ToString();
								this.txtEmpCode.Value = dr["Code"].ToString();
								// The department is chosen first, then SetSectionForDepartment
								// rebinds the section list for it, and only then can the section
								// be chosen; reversing the order would lose the section choice.
								this.cbodept.SelectedIndex = this.cbodept.Items.IndexOf(this.cbodept.Items.FindByValue(dr["DeptId"].ToString()));
								this.SetSectionForDepartment();
								this.cboSect.SelectedIndex = this.cboSect.Items.IndexOf(this.cboSect.Items.FindByValue(dr["SectID"].ToString()));
							}
						}
					}
					else
					{
						lQry = "Select ID,TokenNo,Name,LastName,DeptID,SectID from ContractWorkers where ID=" + SqlNumber(lEmployeeId);
						DataTable dtEmps = dataService.GetDataTable(lQry);
						if (dtEmps.Rows.Count > 0)
						{
							foreach (DataRow dr in dtEmps.Rows)
							{
								this.hdntxtEmpID.Value = dr["ID"].ToString();
								this.txtEmpName.Text = dr["Name"].ToString() + ' ' + dr["LastName"].ToString();
								// For contract workers the token number goes into the same hidden
								// code field used for employee codes, so Page_Command can look up
								// either kind.
								this.txtEmpCode.Value = dr["TokenNo"].ToString();
								this.cbodept.SelectedIndex = this.cbodept.Items.IndexOf(this.cbodept.Items.FindByValue(dr["DeptId"].ToString()));
								this.SetSectionForDepartment();
								this.cboSect.SelectedIndex = this.cboSect.Items.IndexOf(this.cboSect.Items.FindByValue(dr["SectID"].ToString()));
							}
						}
					}

				}

				FOASCommon.ToolTip(MODULE_NAME,KeysSearchTable);

				// An id in the query string switches the page from new-entry mode to view/edit
				// mode for that record.
				if (Request["id"] != null)
				{
					lKeyId = Request.QueryString["id"].ToString();
				}


                

				if (lKeyId == string.Empty)
				{
					// New entry needs the insert right; without it the buttons are hidden, but the
					// empty user-defined-field controls are still built so the layout renders.
					AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME,"I");
					if (AccessMessage != "")
					{
						btnSave.Visible = false;
						btnClear.Visible = false;
						this.FOASAccessError.ErrorMessage = AccessMessage;	
					}
					UDFLayout.BuildControl(MODULE_NAME,null,Table1);
				}
				else
				{
					// An existing record first needs the view right; the update right and
					// editability are checked only after the record is loaded.
					AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME,"V");
					if (AccessMessage != "")
					{
						this.FOASAccessError.ErrorMessage = AccessMessage;
						btnSave.Visible = false;
						btnClear.Visible = false;
						UDFLayout.BuildControl(MODULE_NAME,null,Table1);
					}
					else
					{
						this.btnSave.Text = "Update";

						string lCommand_Key = string.Empty;
						// Switch takes the first true branch. If EmpId is set, the name comes from
						// Employees; else if CWId is set, from ContractWorkers; else it uses the
						// name stored in the record. The iif below picks the employee code, or the
						// token number when there is no employee code.
						lCommand_Key += " Select KR.*, Switch(Not IsNull(KR.EmpId), ltrim(trim(E.Name) & ' ' & trim(E.LastName)), ";
						lCommand_Key += " Not IsNull(KR.CWId), ltrim(trim(C.Name) & ' ' & trim(C.LastName)), ";
						lCommand_Key += " (isnull(KR.EmpId) and isnull(KR.CWID)), KR.Name) as EmpName, ";
						lCommand_Key += " iif(isnull(E.code), C.TokenNo, E.Code) as EmpCode, S1.NAME AS SubRegister, ";
						lCommand_Key += " S2.Name as Department, S3.Name as [Section], ";
						lCommand_Key += FOASCommon.GetDateFormat("DateTimeOut","DateTimeOutEd") + ",";
						lCommand_Key += FOASCommon.GetDateFormat("DateTimeInExpected","DateTimeinExpectedEd");
						lCommand_Key += " from ((((KeysRegister KR ";
						lCommand_Key += " Left Join SUBTYPES S1 ON KR.SRegID=S1.ID) ";
						lCommand_Key += " Left Join SUBTYPES S2 ON KR.DeptID=S2.ID) ";
						lCommand_Key += " Left Join SUBTYPES S3 ON KR.SectID=S3.ID) ";
						// The joins also match on the stored Name, so free-typed names that equal
						// a person's Name pick up that person's code.
						lCommand_Key += " Left Join EMPLOYEES E ON KR.EmpID=E.ID or KR.Name= E.Name) ";
						lCommand_Key += " Left Join Contractworkers C on KR.CWID=C.ID or KR.Name= C.Name ";
						lCommand_Key += " where KR.ID=" + SqlNumber(lKeyId);

						DataTable dtKey = dataService.GetDataTable(lCommand_Key);

						if (dtKey.Rows.Count > 0)
						{
							foreach(DataRow dr in dtKey.Rows)
							{
								// Same order as the pre-fill above: department, then rebinding the
								// sections, then the section.
								this.cboSubreg.SelectedIndex = this.cboSubreg.Items.IndexOf(this.cboSubreg.Items.FindByValue(dr["SregID"].ToString()));

								this.cbodept.SelectedIndex = this.cbodept.Items.IndexOf(this.cbodept.Items.FindByValue(dr["DeptId"].ToString()));
								
								this.SetSectionForDepartment();
								this.cboSect.SelectedIndex = this.cboSect.Items.IndexOf(this.cboSect.Items.FindByValue(dr["SectID"].ToString()));

								this.txtEmpCode.Value = dr["EmpCode"].ToString();
								this.txtEmpName.Text = dr["EmpName"].ToString() ;

								this.txtKeyNo.Text = dr["KeyNumbers"].ToString();
								this.txtNoofKeys.Text = dr["KeyCount"].ToString();
								this.txtRemarks.Text = dr["Remarks"].ToString();
								dtOutDateTime.DateValue = dr["DateTimeOutEd"].ToString();
								dtInTime.DateValue = dr["DateTimeInExpectedEd"].ToString();
							}
							GridViewBind();
							// The loaded row is passed so the user-defined-field controls show
							// this record's stored values.
							UDFLayout.BuildControl(MODULE_NAME,dtKey,Table1);
							FOASCommon.ToolTip(MODULE_NAME,KeysSearchTable);
						}

						// Even when the record can be viewed, Save and Clear are hidden if the
						// user lacks the update right or IsEntryEditable returns a message for
						// this id.
						AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME,"U");
						if (AccessMessage != "")
						{
							btnSave.Visible = false;
							btnClear.Visible = false;
							this.FOASAccessError.ErrorMessage = AccessMessage;
						}
						else
						{
							AccessMessage = FOASCommon.IsEntryEditable(MODULE_NAME, lKeyId);
							if(AccessMessage != "")
							{
								btnSave.Visible = false;
								btnClear.Visible = false;
								this.FOASAccessError.ErrorMessage = AccessMessage;
							}
						}
					}
				}


				// Set by the redirect after save, check-in and delete, so the user comes back to
				// the sub-register they were working in; the grid is bound again for that
				// selection.
				if (Request["SubRegister"] !=null)
				{
					cboSubreg.SelectedIndex = cboSubreg.Items.IndexOf(cboSubreg.Items.FindByValue(Request["SubRegister"].ToString()));
					GridViewBind();
				}				

			}
		}

//================================================

		protected void Page_Command(Object sender, CommandEventArgs e) 
		{
			// Handles the Save, Cancel, UpdateOutDateTime and Delete commands from the buttons and
			// grid; lKeyId empty means insert, otherwise update of that record.
			string lKeyId =  string.Empty;
			string lCommand = string.Empty;
			string lMessage= string.Empty;
			string lEmpId = string.Empty;
			string lid = string.Empty;


			if (Request["id"] != null)
			{lKeyId = Request.QueryString["id"].ToString();}

			if (e.CommandName == "Save")
			{
				lEmpId = this.hdntxtEmpID.Value;

				// Resolves the code to an active employee or contract worker id, and writes the
				// resolved table name into hdntxtEmpType for the SQL choice below.
				if (txtEmpCode.Value != string.Empty)
				{
					string  lEmployeeId = dataService.GetScalar("Select ID from Employees where Code='" + SqlText(this.txtEmpCode.Value) + "' and IsActive = True");
					string  lContractWorkerId = dataService.GetScalar("Select ID from ContractWorkers where TokenNo='" + SqlText(this.txtEmpCode.Value) + "' and IsActive = True");

					// Neither table knows the code: the error message depends on the type the page
					// was opened with; for any other type value the save goes on with the hidden
					// id field.
					if (lEmployeeId == string.Empty & lContractWorkerId == string.Empty)
					{
						string EmpType = this.hdntxtEmpType.Value;
						if (EmpType.ToLower()== "employee")
						{
							this.lblMesg.Text = "Code is invalid!";
							return;
						}
						else if (EmpType.ToLower()== "contractor")
						{
							this.lblMesg.Text = "Token No is invalid!";
							return;
						}

					}
					else if (lEmployeeId != string.Empty && lContractWorkerId == string.Empty)
					{
						lEmpId = lEmployeeId;
						this.hdntxtEmpType.Value = "employees";
					}
					else if (lEmployeeId != string.Empty && lContractWorkerId != string.Empty)
					{
						string lEmpType = this.hdntxtEmpType.Value;
						if (lEmpType.ToLower() == "employee")
						{
							lEmpId = lEmployeeId;
							this.hdntxtEmpType.Value = "Employees";
						}
						else if (lEmpType.ToLower()== "contractor")
						{
							lEmpId = lContractWorkerId;
							this.hdntxtEmpType.Value = "Contractworkers";
						}
					}
					else if (lEmployeeId == string.Empty && lContractWorkerId != string.Empty)
					{
						lEmpId = lContractWorkerId;
						this.hdntxtEmpType.Value = "contractworkers";
					}
				}

				string L_DateTimeOut = DateFunctions.ConvertDtFormat(this.dtOutDateTime.DateValue);
				DateTime lDateTimeOut = Convert.ToDateTime(DateFunctions.ConvertDtFormat(this.dtOutDateTime.DateValue));
				// The current time is cut to whole minutes to match the picker's precision. For
				// example, at 10:30:45 the limit is 10:30:00, so an out time of 10:31 is rejected
				// and 10:30 passes.
				DateTime ldateNow = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

				if (ldateNow.CompareTo(lDateTimeOut) < 0)
				{   
					lblMesg.Text = "DateTime Out cannot be in future!";
					return;
				}

				string L_DateTimeinExp =  DateFunctions.ConvertDtFormat(this.dtInTime.DateValue);

				// An empty expected return time becomes the SQL keyword null, unquoted; otherwise
				// it is a quoted literal.
				L_DateTimeinExp = L_DateTimeinExp != "" ? "'" + SqlText(L_DateTimeinExp) + "'" :  "null";

				string ldeptid=string.Empty;;
				ldeptid = this.cbodept.SelectedValue.Trim();
				// "0" is the value of the placeholder item, for example the one ClearSectionList
				// adds; it is stored as Null rather than as an id.
				ldeptid =ldeptid == "0" ? "Null" : "'" + SqlText(ldeptid) + "'";

				string lsecid=string.Empty;
				lsecid = this.cboSect.SelectedValue.Trim();
				lsecid =lsecid == "0" ? "Null" : "'" + SqlText(lsecid) + "'";

			// User-defined fields are checked before any SQL runs, so a validation error leaves
			// the database untouched.
			lMessage = UDFLayout.ValidateBuildControls(MODULE_NAME,Table1);

				if (lMessage != string.Empty)
				{
					lblMesg.Text = FOASCommon.GetErrorDescription(lMessage);
					return;
				}
				
				// For a new record exactly one of EmpID, CwID or Name is filled, depending on
				// whether a person was resolved and of which type.
				if (lKeyId == string.Empty)
				{
					if(lEmpId != "")
					{
						if (this.hdntxtEmpType.Value.ToLower() == "employees")
						{
							lCommand =  " Insert into KeysRegister(SRegID,DeptId,SectID,EmpID,";
							lCommand += " KeyNumbers,KeyCount,Remarks,DateTimeOut,DateTimeInExpected,";
							lCommand += " CreatedBy,CreatedOn) ";
							lCommand += " Values('" + SqlText(cboSubreg.SelectedValue.Trim()) + "'," ;
							lCommand += ldeptid + "," ;
							lCommand += lsecid + ",'" ;
							lCommand += SqlText(lEmpId) + "','";
							lCommand += SqlText(txtKeyNo.Text) + "','";
							lCommand += SqlText(txtNoofKeys.Text) + "','";
							lCommand += SqlText(txtRemarks.Text) + "','";
							lCommand += SqlText(L_DateTimeOut) + "',";
							lCommand += L_DateTimeinExp  + ",'";
							lCommand += Session["LoginID"].ToString() ;
							lCommand += "',now())";
						}
						else if (this.hdntxtEmpType.Value.ToLower() == "contractworkers")
						{
							lCommand = " Insert into KeysRegister(SRegID,DeptId,SectID,CwID,";
							lCommand += " KeyNumbers,KeyCount,Remarks,DateTimeOut,DateTimeInExpected,";
							lCommand += " CreatedBy,CreatedOn) ";
							lCommand += " Values('" + SqlText(cboSubreg.SelectedValue.Trim()) + "'," ;
							lCommand += ldeptid + "," ;
							lCommand += lsecid + ",'" ;
							lCommand += SqlText(lEmpId) + "','";
							lCommand += SqlText(txtKeyNo.Text) + "','";
							lCommand += SqlText(txtNoofKeys.Text) + "','";
							lCommand += SqlText(txtRemarks.Text) + "','";
							lCommand += SqlText(L_DateTimeOut) + "',";
							lCommand += L_DateTimeinExp  + ",'";
							lCommand += Session["LoginID"].ToString() ;
							lCommand += "',now())";
						}
					}
					else if (lEmpId == "")
					{
						lCommand =  " Insert into KeysRegister(SRegID,DeptId,SectID,Name,";
						lCommand += " KeyNumbers,KeyCount,Remarks,DateTimeOut,DateTimeInExpected,";
						lCommand += " CreatedBy,CreatedOn) ";
						lCommand += " Values('" + SqlText(cboSubreg.SelectedValue.Trim()) + "',";
						lCommand +=  ldeptid + ",";
						lCommand +=  lsecid + ",'";
						lCommand += SqlText(txtEmpName.Text) + "','";
						lCommand += SqlText(txtKeyNo.Text) + "','";
						lCommand += SqlText(txtNoofKeys.Text) + "','";
						lCommand += SqlText(txtRemarks.Text) + "','";
						lCommand += SqlText(L_DateTimeOut) + "',";
						lCommand += L_DateTimeinExp + ",'";
						lCommand += Session["LoginID"].ToString() ;
						lCommand += "',now())";
					}

					// ExecCommand returns an error text (empty on success) and hands back the new
					// record id in lid; the user-defined fields are then saved against that id.
					lMessage = dataService.ExecCommand(lCommand,ref lid);
					if(lMessage == string.Empty)
					{
						lCommand = "";
						lCommand = UDFLayout.updateBuildControl(MODULE_NAME,Table1,lid);
						lMessage = dataService.ExecCommand(lCommand);
					}
				}
				else
				{
					// Each update variant sets the other two person columns to Null, so a record
					// keeps only one of EmpID, CwID or Name after a change of person type.
					if (this.hdntxtEmpType.Value.ToLower() == "employees")
					{   
						lCommand = " Update KeysRegister Set EmpID='" + SqlText(lEmpId) + "',";
						lCommand += " CwID = Null,";
						lCommand += " Name = Null,";
						lCommand +=	" SRegID=" + SqlNumber(cboSubreg.SelectedValue) + ",";
						lCommand += " DeptID=" + ldeptid + ",";
						lCommand += " SectID=" + lsecid + ",";
						lCommand +=	" DateTimeOut='" + SqlText(L_DateTimeOut) + "',";
						lCommand +=	" DateTimeInExpected=" + L_DateTimeinExp + ",";
						lCommand +=	" Remarks='" + SqlText(txtRemarks.Text) + "',";
						lCommand +=	" KeyNumbers='"+ SqlText(txtKeyNo.Text) + "',";
						lCommand += " KeyCount='" + SqlText(txtNoofKeys.Text) + "',";
						lCommand += " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
						lCommand += " LastModifiedOn = now() ";
						lCommand += " Where ID=" + SqlNumber(lKeyId) + "!|~|";	
					}
					else if (this.hdntxtEmpType.Value.ToLower() == "contractworkers")
					{      
						lCommand =  " Update KeysRegister Set EmpID=Null,Name=null,"; 
						lCommand +=  " CwID='" + SqlText(lEmpId) + "',";
						lCommand +=	" SRegID=" + SqlNumber(cboSubreg.SelectedValue) + ",";
						lCommand += " DeptID=" + ldeptid + ",";
						lCommand += " SectID=" + lsecid + ",";
						lCommand +=	" DateTimeOut='" + SqlText(L_DateTimeOut) + "',";
						lCommand +=	" DateTimeInExpected=" + L_DateTimeinExp + ",";
						lCommand +=	" Remarks='" + SqlText(txtRemarks.Text) + "',";
						lCommand +=	" KeyNumbers='"+ SqlText(txtKeyNo.Text) + "',";
						lCommand +=	" KeyCount='" + SqlText(txtNoofKeys.Text) + "',";
						lCommand += " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
						lCommand += " LastModifiedOn = now() ";
						lCommand += " Where ID=" + SqlNumber(lKeyId) + "!|~|";
					}
					else
					{
						lCommand = " Update KeysRegister ";
						lCommand +=	" Set DateTimeOut='" + SqlText(L_DateTimeOut) + "',";
						lCommand +=  " EmpID=null,CWID=null,";
						lCommand +=	" SRegID=" + SqlNumber(cboSubreg.SelectedValue) + ",";
						lCommand += " DeptID=" + ldeptid + ",";
						lCommand += " SectID=" + lsecid + ",";
						lCommand +=	" DateTimeInExpected=" + L_DateTimeinExp + ",";
						lCommand +=	" Name='" + SqlText(txtEmpName.Text)  + "',";
						lCommand +=	" Remarks='" + SqlText(txtRemarks.Text) + "',";
						lCommand +=	" KeyNumbers='"+ SqlText(txtKeyNo.Text) + "',";
						lCommand +=	" KeyCount='" + SqlText(txtNoofKeys.Text) + "',";
						lCommand += " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
						lCommand += " LastModifiedOn = now() ";
						lCommand += " Where ID=" + SqlNumber(lKeyId) + "!|~|";	
					}


					// The user-defined-field update is appended after the marker text so both are
					// sent in a single ExecCommand call.
					lCommand += UDFLayout.updateBuildControl(MODULE_NAME,Table1,lKeyId);
					lMessage = dataService.ExecCommand(lCommand);
				}

				if (lMessage != "")
				{
					lblMesg.Text = FOASCommon.GetErrorDescription(lMessage);
				}
				else
				{ 
					// Redirecting after success means a browser refresh does not repeat the write,
					// and it carries the sub-register selection forward.
					Response.Redirect("Keys.aspx?SubRegister=" + this.cboSubreg.SelectedValue);
				}
			}

			else if (e.CommandName == "Cancel")
			{
				Response.Redirect("Keys.aspx?");
				return;
			}

			else if (e.CommandName == "UpdateOutDateTime")
			{
				// CommandArgument is taken as a 1-based row number, so 1 is subtracted to index
				// the grid rows. For example, argument "3" selects Rows[2].
				GridViewRow lRow = this.gvKeysReg.Rows[Int32.Parse(e.CommandArgument.ToString())-1];
				FOAS._controls.DatePicker lTextboxINDT =(FOAS._controls.DatePicker)lRow.FindControl("txtTimeIN");

				// Cell 0 holds the record ID; GridViewBind makes that column visible during
				// DataBind so the cell gets its text, then hides it.
				string lRowId = lRow.Cells[0].Text;
				// The check-in time defaults to now and is replaced by the row's date picker value
				// when one was entered; only an entered value is checked against the future.
				string lInDateTime = "'" + SqlText(DateFunctions.ConvertDtFormat(FOASCommon.GetCurrentDate_DMY_HM())) + "'";

				if (lTextboxINDT.DateValue.Trim() != string.Empty)
				{
					lInDateTime = "'" + SqlText(DateFunctions.ConvertDtFormat(lTextboxINDT.DateValue)) + "'";

					DateTime lINDateTime = Convert.ToDateTime(DateFunctions.ConvertDtFormat(lTextboxINDT.DateValue));
					DateTime ldateNow = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

					if (ldateNow.CompareTo(lINDateTime) < 0)
					{   
						lblMesg.Text = "DateTime In cannot be in future!";
						return;
					}
				}

				lCommand += " Update KeysRegister ";
				lCommand +=	" Set DateTimeIn=" + lInDateTime + ",";
				lCommand += " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
				lCommand += " LastModifiedOn = now() ";
				lCommand += " Where ID=" + SqlNumber(lRowId);
				lMessage = dataService.ExecCommand(lCommand);

				if(lMessage == string.Empty)
				{Response.Redirect("Keys.aspx?SubRegister=" + this.cboSubreg.SelectedValue);}
					
				else
				{
					string lmsg = lMessage.ToLower();

					// An error naming this check constraint is shown as a readable message about
					// the in time being after the out time; other errors go through
					// GetErrorDescription.
					if (lmsg.Contains("ck_keysregister_timecheck"))
					{
						this.lblMesg.Text = "DateTime In should be greater than DateTime Out!";
					}
					else
					{
						lblMesg.Text = FOASCommon.GetErrorDescription(lMessage);
					}

				}

			}


			if (e.CommandName == "Delete")
			{   
				// Delete checks its own right at the moment of the command, separately from hiding
				// the delete column in GridViewBind.
				AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME,"D");
				if (AccessMessage != "")
				{
					lblMesg.Text = AccessMessage;
					return;
				}
				
				GridViewRow lRow = this.gvKeysReg.Rows[Int32.Parse(e.CommandArgument.ToString())-1];

				string lRowId = lRow.Cells[0].Text;
				string lMsg = dataService.ExecCommand("Delete from KeysRegister where ID=" + SqlNumber(lRowId));

				if(lMsg == string.Empty)
				{
					Response.Redirect("Keys.aspx?SubRegister=" + this.cboSubreg.SelectedValue);
					return;
				}
				else
				{
					lblMesg.Text = FOASCommon.GetErrorDescription(lMsg);
				}
			}

		}

		//=========================================================================

		private static string SqlText(string value)
		{
			// Doubles each single quote so the value can sit inside a quoted SQL literal. For
			// example, O'Neil becomes O''Neil; null becomes an empty string.
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the canonical digits of a whole number, or the keyword NULL when the text does
		/// not parse. For example, " 42 " gives "42" and "abc" gives "NULL", so a WHERE ID=NULL
		/// test matches no rows.
		/// </summary>
		private static string SqlNumber(string value)
		{
			long lNumber;
			if (value != null && long.TryParse(value.Trim(), out lNumber))
			{
				return lNumber.ToString();
			}
			return "NULL";
		}

		//=========================================================================

		private void FillDropDown()
		{
			// Binds the sub-registers of the keys register and the departments, then resets the
			// sections to the placeholder, since no department is chosen yet.
			cboSubreg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_KEYS);
			cboSubreg.DataTextField = "Name";
			cboSubreg.DataValueField = "ID";
			cboSubreg.DataBind();
			
			cbodept.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT,true,"");
			cbodept.DataTextField = "Name";
			cbodept.DataValueField = "ID";
			cbodept.DataBind();
			ClearSectionList();
		}

		/// <summary>
		/// Rebinds the section list for the selected department; for no department, the "0"
		/// placeholder, or an empty result it falls back to the single placeholder item.
		/// </summary>
		private void SetSectionForDepartment()
		{
			string lid=string.Empty;
			lid = this.cbodept.SelectedValue.Trim();
			if(lid != string.Empty && lid != "0")
			{
				cboSect.DataSource = dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION,true,string.Empty,lid);
				cboSect.DataTextField = "Name";
				cboSect.DataValueField = "ID";
				cboSect.DataBind();
				if (cboSect.Items.Count == 0)
				{
					ClearSectionList();
				}
			}
			else
			{
				ClearSectionList();
			}
		}

		/// <summary>
		/// Leaves exactly one item, the placeholder with value "0", selected, which Page_Command
		/// stores as Null.
		/// </summary>
		private void ClearSectionList()
		{
			cboSect.Items.Clear();
			cboSect.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(),"0"));
			cboSect.SelectedIndex = 0;
		}

		/// <summary>
		/// Repopulates sections whenever the department changes and keeps focus on the department
		/// list.
		/// </summary>
		protected void cbodept_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetSectionForDepartment();
			SetFocus(cbodept);
		}
        //========================================================================

		private void GridViewBind()
		{
			// Lists only keys not yet returned (DateTimeIn is Null) in the selected sub-register,
			// oldest check-out first, unless a sort column is set.
			try
			{
                string lscommand = string.Empty;
				lscommand +=" Select KR.*, Switch(Not IsNull(KR.EmpId), ltrim(trim(E.Name) & ' ' & trim(E.LastName)), ";
				lscommand +=" Not IsNull(KR.CWId), ltrim(trim(C.Name) & ' ' & trim(C.LastName)), ";
				lscommand +=" (isnull(KR.EmpId) and isnull(KR.CWID)), KR.Name) as EmpName, ";
				lscommand +=" iif(isnull(E.code), C.TokenNo, E.Code) as EmpCode, ";
				lscommand +=" S1.NAME AS SubRegister , S2.Name as Department, S3.Name as [Section], ";
				lscommand += FOASCommon.GetDateFormat("DateTimeOut","DateTimeOutEd") + ", ";
				// Highlight is 1 when the expected return time has passed; gvKeysReg_RowDataBound
				// reads it to colour the row.
				lscommand +=" iif(now() > DateTimeInExpected, 1, 0) as Highlight ";
				lscommand +=" FROM ((((KeysRegister KR ";
				lscommand +=" LEFT JOIN SUBTYPES S1 ON KR.SRegID=S1.ID) ";
				lscommand +=" LEFT JOIN SUBTYPES S2 ON KR.DeptID=S2.ID) ";
				lscommand +=" LEFT JOIN SUBTYPES S3 ON KR.SectID=S3.ID) ";
				lscommand +=" LEFT JOIN EMPLOYEES E ON KR.EmpID=E.ID or KR.Name= E.Name) ";
				lscommand +=" LEFT JOIN Contractworkers C on KR.CWID=C.ID or KR.Name= C.Name ";
				lscommand +=" where DateTimeIn is Null ";
                lscommand += " and KR.SRegID=" + SqlNumber(this.cboSubreg.SelectedValue) + " Order By datetimeout";

				// Boolean.Parse accepts only true or false text (any case); any other setting
				// value throws and lands in the catch, leaving the grid unbound.
				bool DoNotAllowCheckOutTimeGreater = Boolean.Parse(FOASCommon.GetApplicationVarValue("system/Do_Not_Allow_Back_Dated_Checkouts"));

				DataTable dtOpenKeys = dataService.GetDataTable(lscommand);			
				DataView dvOpenKeys = dtOpenKeys.DefaultView;

				if(LastSortDirection != string.Empty && LastSortColumn != string.Empty)
				{
					// LastSortDirection carries its own leading space, for example "DateTimeOut"
					// plus " DESC", which gives a valid DataView sort string.
					dvOpenKeys.Sort = LastSortColumn + LastSortDirection;
				}

				this.gvKeysReg.DataSource = dvOpenKeys;
		
				// Column 0 is shown only while binding so its cells receive the ID text that
				// Page_Command reads, then hidden again.
				this.gvKeysReg.Columns[0].Visible = true;
				this.gvKeysReg.DataBind();
				this.gvKeysReg.Columns[0].Visible = false;
				this.gvKeysReg.Columns[7].Visible = false;
				
				// Without the update right, columns 5 and 6 are hidden; without the delete right,
				// column 8; column 5 is also hidden when the setting read above is true.
				AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME,"U");
				if (AccessMessage != "")
				{
					this.gvKeysReg.Columns[5].Visible = false;
					this.gvKeysReg.Columns[6].Visible = false;
				}
				AccessMessage = FOASCommon.GetUserAccess(MODULE_NAME,"D");
				if (AccessMessage != "")
				{
					this.gvKeysReg.Columns[8].Visible = false;
				}
				
				if(DoNotAllowCheckOutTimeGreater)
				{
					this.gvKeysReg.Columns[5].Visible = false;
				}
			
			}

			catch (Exception ex) 
			{
				lblMesg.Text = FOASCommon.GetErrorDescription(ex.Message);
			}
			// Runs after the try block, so the caption names the selected sub-register even when
			// the query failed.
			this.tdRegListCaption.InnerHtml =  "&nbsp;Key Register : " + cboSubreg.SelectedItem.Text  ;
		}

		
		/// <summary>
		/// Changing the sub-register rebinds the grid for the new selection.
		/// </summary>
		protected void cboSubreg_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GridViewBind();
		}

		protected void gvKeysReg_RowDataBound(Object sender, GridViewRowEventArgs e)
		{

			if (e.Row.RowType == DataControlRowType.DataRow)
			{
                // The template holds the Highlight value in a TextBox named Highlight; "1" marks
                // an overdue row.
                TextBox retTextBox = (TextBox)e.Row.FindControl("Highlight");
				if(retTextBox.Text == "1")
				{
					e.Row.BackColor = FOASCommon.HighlightedRowBackColor();
				}
			}


			if (e.Row.RowType == DataControlRowType.Header)
			{   
				// Header cells become sort links, with "DateTime Out" passed as the default sort
				// column label.
				FOASCommon.MakeGridViewHeaderClickable(gvKeysReg,e.Row,LastSortColumn,LastSortDirection,"DateTime Out");
			}
		}

		protected void gvKeysReg_PageIndexChanging(object sender, GridViewPageEventArgs e)
		{
			// The page index must be set before rebinding, since GridViewBind runs the query again
			// each time.
			gvKeysReg.PageIndex = e.NewPageIndex;
			GridViewBind();
		}

		protected void gvKeysReg_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
		{
			// The direction toggles on every click, whatever the column: anything other than "
			// DESC" becomes " DESC", and " DESC" becomes " ASC".
			LastSortColumn = e.SortExpression;
			if(LastSortDirection != " DESC")
			{	LastSortDirection = " DESC";	GridViewBind();	}
			else
			{	LastSortDirection = " ASC";		GridViewBind();	}
		}



#region Web Form Designer generated code
		/// <summary>
		/// On postback the user-defined-field controls are rebuilt in Table1 during init, before
		/// ASP.NET loads posted values, so the values typed into them can be read in Page_Command.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			if(IsPostBack)
			{
				UDFLayout.BuildControl(MODULE_NAME,null,Table1);
			}
		}
#endregion
	}
}
