/*
 * Serves a web form that creates and edits visitor appointments, each stored as a VisitorRegister
 * row linked to Contacts, Company and optionally an employee to meet. Page_Load checks access
 * codes and fills the lookup lists, then either loads an existing row by the "id" request value
 * through FillAppointment or prepares a new pass number. Page_Command sends Save to
 * SaveVisitorData and then redirects to a blank form. SaveVisitorData builds SQL text from the
 * controls, passing text through SqlText and numbers through SqlNumber, and ends each statement
 * with the "!|~|" marker before handing the text to dataService. Hidden inputs carry the IDs of an
 * existing company, contact and employee between requests, and an empty hidden ID makes the save
 * insert a row or store free text instead of linking.
 */
namespace FOAS.registers
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using FOAS._controls;
	using FOAS.CodeLibrary;

	/// <summary>
	/// Each request runs OnInit, then Page_Load, then on postback either the Save/Clear/Cancel
	/// command handler or cboDepartment's change handler.
	/// </summary>
	public class Appointments : FOAS.CodeLibrary.basePage 
	{
		/// <summary>
		/// Key passed to every access check, tooltip, editability check and UDF layout call, so all
		/// of them resolve against the same module entry.
		/// </summary>
		private const string MODULE_NAME = "Appointment";		
		#region Declarations

		// Controls Declarations
		protected FOAS._controls.MetaHeader FOASMetaHeader;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected FOAS._controls.Header FOASHeader;
		protected FOAS._controls.AccessError FOASAccessError;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
		protected FOAS._controls.Shortcut Shortcut_Menu;
		protected System.Web.UI.HtmlControls.HtmlTable tblMain;
		protected System.Web.UI.WebControls.DropDownList cboSubRegister;
		protected System.Web.UI.WebControls.DropDownList cboPOV;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.DropDownList cboVisitorType;
		protected System.Web.UI.WebControls.TextBox txtLName;
		protected System.Web.UI.HtmlControls.HtmlInputButton Button3;
		protected System.Web.UI.WebControls.TextBox txtPerToMet;
		protected System.Web.UI.WebControls.TextBox txtPhone;
		protected System.Web.UI.WebControls.DropDownList cboDepartment;
		protected System.Web.UI.WebControls.TextBox txtEmailID;
		protected System.Web.UI.WebControls.TextBox txtVisitorCount;
		protected System.Web.UI.WebControls.TextBox txtVehicle;
		protected FOAS._controls.DatePicker dpkDateTimeIn;
		protected System.Web.UI.WebControls.TextBox txtCompany;
		protected System.Web.UI.HtmlControls.HtmlInputButton Button2;
		protected System.Web.UI.WebControls.TextBox txtRemarks;
		protected System.Web.UI.WebControls.TextBox txtAddress;
		protected System.Web.UI.WebControls.TextBox txtAddress2;
		protected System.Web.UI.WebControls.TextBox txtCity;
		protected System.Web.UI.WebControls.TextBox txtPinCode;
		protected System.Web.UI.WebControls.DropDownList cboSection;
		protected System.Web.UI.WebControls.DropDownList cboBuilding;
		protected System.Web.UI.WebControls.DropDownList cboFloor;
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
		protected System.Web.UI.WebControls.Label lblErrMsg;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.Image image3;
		protected System.Web.UI.WebControls.Image image4;
		protected FOAS._controls.Footer FOASFooter;
		/// <summary>
		/// ID of an existing Company row for the typed company, set by FillAppointment from the
		/// stored link; when empty, SaveVisitorData finds the company by name or inserts it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCompanyID;
		/// <summary>
		/// ID of the visitor's Contacts row; when empty on a new appointment SaveVisitorData
		/// inserts a contact, and on edit it names the row the Contacts update targets.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnContactID;
		/// <summary>
		/// Employee ID of the person to meet; when empty, the text in txtPerToMet is stored as
		/// ToMeetPersonName instead.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnToMeetPersonID;
		/// <summary>
		/// Copy of the ToMeetPersonID loaded by FillAppointment, cleared along with the rest of the
		/// form.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnToMeetPersonID_BeforeUpdate;
	
		#endregion Declarations

		/// <summary>
		/// Holds the next pass number on a blank form and the VisitorRegister ID while editing; the
		/// update branch of SaveVisitorData overwrites it with the "id" request value before
		/// building any WHERE clause.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtID;

		#region Load and Command Functions

		/// <summary>
		/// Result of the latest access or editability check: an empty string means allowed,
		/// anything else is shown through FOASAccessError.
		/// </summary>
		protected string AccessMessage=string.Empty;
		/// <summary>
		/// Caption read on every load from the application variable
		/// System/SubRegister_Label_Caption.
		/// </summary>
		protected string DEFAULT_REG = "";

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Attaches browser-side onblur and onkeypress handlers per field; they act only in the
			// browser and do not replace the SqlText and SqlNumber handling in SaveVisitorData.
			this.txtName.Attributes.Add("onblur","javascript:return clearName()");
			this.txtCompany.Attributes.Add("onblur","javascript:return clearCompany()");
			this.txtPerToMet.Attributes.Add("onblur","javascript:return clearToMeet()");
			this.txtName.Attributes.Add("onkeypress","return isAlpha(event)");
			this.txtLName.Attributes.Add("onkeypress","return isAlpha(event)");
			this.txtPhone.Attributes.Add("onkeypress","return isPhone(event)");
			this.txtEmailID.Attributes.Add("onkeypress","return isEmailID(event)");
			this.txtCompany.Attributes.Add("onkeypress","return isAlphaNumeric_code(event)");
			this.txtAddress.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event)");
			this.txtAddress2.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event)");
			this.txtCity.Attributes.Add("onkeypress","return isAlphaNumeric_code(event)");
			this.txtPinCode.Attributes.Add("onkeypress","return isAlphaNumeric_code(event)");
			this.txtPerToMet.Attributes.Add("onkeypress","return isAlpha(event)");						
			this.txtVehicle.Attributes.Add("onkeypress","return isAlphaNumeric_code(event)");
			this.txtVisitorCount.Attributes.Add("onkeypress","return isNumeric(event)");
			this.txtRemarks.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event)");									

			DEFAULT_REG=FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");	
			
			FOASCommon.ToolTip(MODULE_NAME,tblMain);
			FOASCommon.ToolTip(MODULE_NAME,Table1);

			// The "E" check runs on every request, postbacks included; a non-empty message hides
			// divMain and stops the load, so no list is filled and no record is loaded.
			AccessMessage=FOASCommon.GetUserAccess(MODULE_NAME, "E");
			if(AccessMessage!=string.Empty)
			{
				FOASAccessError.ErrorMessage=AccessMessage;
				divMain.Visible=false;
				return;
			}

			// Lists and record values are set only on the first request; on postback they come
			// back from view state, and binding again here would reset the user's selections.
			if(!Page.IsPostBack)
			{
				SetFocus(cboSubRegister);		
				FillDropDowns();

				// An "id" in the request means edit mode. The "V" check runs before loading, and
				// the "U" and IsEntryEditable checks run after, so a user who may view but not
				// update still sees the filled form with Save and Cancel hidden.
				if (Request["id"] != null)
				{
					AccessMessage=FOASCommon.GetUserAccess(MODULE_NAME, "V");
					if(AccessMessage!=string.Empty)
					{
						FOASAccessError.ErrorMessage=AccessMessage;
						
						// With viewing denied, FillAppointment is skipped, so tblMain gets its UDF
						// controls here, empty.
						UDFLayout.BuildControl(MODULE_NAME, null, tblMain);

						btnSave.Visible=false;
						btnCancel.Visible=false;					
						return;
					}

					FillAppointment(Request.QueryString["id"].ToString());

					AccessMessage=FOASCommon.GetUserAccess(MODULE_NAME, "U");
					if(AccessMessage!=string.Empty)
					{
						FOASAccessError.ErrorMessage=AccessMessage;
						btnSave.Visible=false;
						btnCancel.Visible=false;
						return;
					}

					// A non-empty message marks an entry that can't be changed; SaveVisitorData
					// repeats this check at save time.
					AccessMessage=FOASCommon.IsEntryEditable(MODULE_NAME, Request.QueryString["id"].ToString());
					if(AccessMessage!="")
					{
						btnSave.Visible=false;
						btnCancel.Visible=false;
						FOASAccessError.ErrorMessage=AccessMessage;
						return;
					}
				}
				else
				{
					// New entry: when the "I" check fails, Save and Cancel are hidden but the form
					// stays visible.
					AccessMessage=FOASCommon.GetUserAccess(MODULE_NAME, "I");
					if(AccessMessage!=string.Empty)
					{
						FOASAccessError.ErrorMessage=AccessMessage;												

						btnSave.Visible=false;
						btnCancel.Visible=false;	
						return;
					}					  
				
					// A new entry gets empty UDF controls; an existing one gets them from
					// FillAppointment together with its data row.
					UDFLayout.BuildControl(MODULE_NAME, null, tblMain); 
					
					// The insert in SaveVisitorData does not write this number; the code uses the
					// value ExecCommand returns through strLastVisitorID as the new row's ID.
					this.txtID.Value=FOASCommon.GetNextPassNo();		
					
					// Expected time-in defaults to now and the count to 1, the same count
					// SaveVisitorData falls back to.
					dpkDateTimeIn.DateValue=FOASCommon.GetCurrentDate_DMY_HM();
					txtVisitorCount.Text="1";
				}								
			}														
		}

		protected void Page_Command(Object sender, CommandEventArgs e) 
		{
			

			if ((e.CommandName == "Save"))
			{				
				// On success the form is cleared and the browser is sent to the bare page without
				// any "id", which opens a blank new entry; on failure lblErrMsg holds the reason
				// and the posted values stay in the form.
				if (SaveVisitorData())
				{
					ClearForm();
					this.txtID.Value=FOASCommon.GetNextPassNo();
					Response.Redirect("Appointments.aspx?");
					dpkDateTimeIn.DateValue=FOASCommon.GetCurrentDate_DMY_HM();
					txtVisitorCount.Text="1";
				}				
			}
			else if((e.CommandName == "Clear") || (e.CommandName == "Cancel"))
			{
				// Clear and Cancel both reload the bare page, discarding unsaved input and leaving
				// edit mode.
				Response.Redirect("Appointments.aspx?");
			}
			else
			{
				// Any other command name is reported in lblErrMsg rather than ignored.
				lblErrMsg.Text = "Unknown Page Command : " + e.CommandName;
			}
		}

		#endregion

		#region Other

		/// <summary>
		/// Resets text boxes, hidden IDs and list selections to index 0; cboSubRegister, txtLName
		/// and the UDF controls are left as they are.
		/// </summary>
		private void ClearForm()
		{
			//Clear All Controls in the form
			txtName.Text=string.Empty;			
			txtPhone.Text=string.Empty;
			txtEmailID.Text=string.Empty;
			txtCompany.Text=string.Empty;
			txtAddress.Text=string.Empty;
			txtAddress2.Text=string.Empty;
			txtCity.Text=string.Empty;
			txtPinCode.Text=string.Empty;			
			dpkDateTimeIn.DateValue =string.Empty;
			txtVisitorCount.Text=string.Empty;			
			txtVehicle.Text=string.Empty;
			txtPerToMet.Text=string.Empty;
			txtRemarks.Text=string.Empty;
			cboDepartment.SelectedIndex=0;
			cboSection.SelectedIndex=0;
			cboBuilding.SelectedIndex=0;			
			cboFloor.SelectedIndex=0;
			cboPOV.SelectedIndex=0;
			cboVisitorType.SelectedIndex=0;
			hdnCompanyID.Value=string.Empty;
			hdnContactID.Value=string.Empty;
			hdnToMeetPersonID.Value=string.Empty;
			hdnToMeetPersonID_BeforeUpdate.Value=string.Empty;
			this.txtID.Value=string.Empty;
		}	
		
		/// <summary>
		/// Binds each list to the Name and ID columns. cboDepartment, cboFloor, cboVisitorType and
		/// cboBuilding use the GetSubTypeList overload with the extra arguments true and "", and
		/// SaveVisitorData treats index 0 of these as no selection; cboPOV uses the short overload
		/// and its value is written in every save.
		/// </summary>
		public void FillDropDowns()
		{			
			cboSubRegister.DataSource=dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_VISITORS);
			cboSubRegister.DataTextField="Name";
			cboSubRegister.DataValueField="ID";
			cboSubRegister.DataBind();		 			  				  	
			
			cboDepartment.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_DEPARTMENT, true , "");
			cboDepartment.DataTextField="Name";
			cboDepartment.DataValueField="ID";
			cboDepartment.DataBind();		
			// Sections depend on the department, so at first bind the section list holds only its
			// placeholder until a department is chosen or FillAppointment selects one.
			ClearSectionList();
	
			cboPOV.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_PURPOSE_OF_VISIT);
			cboPOV.DataTextField="Name";
			cboPOV.DataValueField="ID";
			cboPOV.DataBind();		
			
			cboFloor.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_FLOOR, true , "");
			cboFloor.DataTextField="Name";
			cboFloor.DataValueField="ID";
			cboFloor.DataBind();		

			cboVisitorType.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_VISITOR_TYPE, true , "");
			cboVisitorType.DataTextField="Name";
			cboVisitorType.DataValueField="ID";
			cboVisitorType.DataBind();		

			cboBuilding.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_BUILDING, true , "");
			cboBuilding.DataTextField="Name";
			cboBuilding.DataValueField="ID";
			cboBuilding.DataBind();		
		}

		/// <summary>
		/// Prepares text for a single-quoted SQL literal by removing every "!|~|" marker (the same
		/// marker that ends each statement SaveVisitorData builds) and then doubling each single
		/// quote. Null comes back as null.
		/// </summary>
		private static string SqlText(string aValue)
		{
			if (aValue == null)
			{
				return aValue;
			}
			// The loop repeats because one Replace pass can form a new marker from the pieces
			// around a removed one: "!|!|~|~|" becomes "!|~|" after the first pass and "" after
			// the second.
			while (aValue.IndexOf("!|~|") >= 0)
			{
				aValue=aValue.Replace("!|~|", string.Empty);
			}
			// Doubling quotes turns O'Neil into O''Neil, which reads back as O'Neil inside the
			// quoted literal.
			return aValue.Replace("'", "''");
		}

		/// <summary>
		/// Returns the input unchanged when it is null, blank, or parses as a long after trimming,
		/// and "0" otherwise: "42" stays "42", " 7 " stays " 7 ", "" stays "", and "12a" becomes
		/// "0". Callers place the result unquoted in the SQL.
		/// </summary>
		private static string SqlNumber(string aValue)
		{
			long aNumber;
			if (aValue == null || aValue.Trim().Length == 0 || long.TryParse(aValue.Trim(), out aNumber))
			{
				return aValue;
			}
			return "0";
		}
		
		/// <summary>
		/// Returns true on success; on failure it sets lblErrMsg and returns false. With no "id" in
		/// the request it inserts a new appointment, otherwise it updates the one named by "id".
		/// Each branch runs a statement immediately when it needs the new row's ID, and collects
		/// the rest into one string that a single ExecCommand runs at the end.
		/// </summary>
		private bool SaveVisitorData()
		{
			string strSQL="";
			string strSQLDepartment="";
			string strErrMsg="";
			string strName="";
			string strLName="";
			string strLastVisitorID="";

			string strCompanyID="";
			string strContactID="";

			strName=txtName.Text.Trim();
			strLName=txtLName.Text.Trim();

			//Check UDF Code			
			string strValidate= UDFLayout.ValidateBuildControls(MODULE_NAME, tblMain);
			// UDF validation runs first, so a message from it stops the save before any row is
			// written.
			if (strValidate.Length > 0)
			{
				lblErrMsg.Text = strValidate;
				return false;
			}

			// Builds the values for Purpose, DeptID, SectID, [Floor], Building and VisitorType in
			// that column order, each followed by a comma. Purpose is always quoted; the other
			// five become null at index 0. Example: purpose "3", no department, section "7" starts
			// the list as '3',null,'7',. The trailing comma lets PersonCount follow directly.
			strSQLDepartment=strSQLDepartment + "'" + cboPOV.SelectedValue + "',";

			if (cboDepartment.SelectedIndex!=0)
			{
				strSQLDepartment=strSQLDepartment + "'" + cboDepartment.SelectedValue + "',";
			}
			else
			{
				strSQLDepartment=strSQLDepartment + "null,";				
			}

			if (cboSection.SelectedIndex!=0)
			{
				strSQLDepartment=strSQLDepartment + "'" + cboSection.SelectedValue + "',";
			}
			else
			{
				strSQLDepartment=strSQLDepartment + "null,";				
			}

			if (cboFloor.SelectedIndex!=0)
			{
				strSQLDepartment=strSQLDepartment + "'" + cboFloor.SelectedValue + "',";
			}
			else
			{
				strSQLDepartment=strSQLDepartment + "null,";				
			}

			if (cboBuilding.SelectedIndex!=0)
			{
				strSQLDepartment=strSQLDepartment + "'" + cboBuilding.SelectedValue + "',";
			}
			else
			{
				strSQLDepartment=strSQLDepartment + "null,";				
			}

			if (cboVisitorType.SelectedIndex!=0)
			{
				strSQLDepartment=strSQLDepartment + "'" + cboVisitorType.SelectedValue + "',";
			}
			else
			{
				strSQLDepartment=strSQLDepartment + "null,";				
			}


			// A count of "0" or a blank count is saved as 1.
			if (txtVisitorCount.Text=="0" || txtVisitorCount.Text.Trim()==string.Empty)
			{
				txtVisitorCount.Text="1";
			}

			// Insert path for a new appointment; it ends with its own return, so the code after
			// this block runs only when there is an "id".
			if (Request["id"]== null)
			{
				//Checking for proper DateTime
				System.DateTime validationDateTimeNew = Convert.ToDateTime(DateFunctions.ConvertDtFormat(this.dpkDateTimeIn.DateValue));
				// The minimum is the current time truncated to the minute: at 10:15:42 it is
				// 10:15:00, so an expected time of 10:15 passes and 10:14 fails.
				// Convert.ToDateTime throws if ConvertDtFormat's output can't be parsed.
				System.DateTime minimumDateTimeNew = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month  , System.DateTime.Now.Day  , System.DateTime.Now.Hour , System.DateTime.Now.Minute  , 0  );
				if (validationDateTimeNew.CompareTo(minimumDateTimeNew) < 0)
				{
					lblErrMsg.Text="Expected DateTime In cannot be in Past!";
					return false;
				}

				//Saving in Company Table
				if (txtCompany.Text != string.Empty)
				{
					//Check for duplicate company
					string strCompanyIDByName;
					// An exact name match reuses that company's ID; when hdnCompanyID is empty,
					// its stored address fields are left as they are. An unknown name inserts a
					// new company with the form's address.
					strCompanyIDByName=dataService.GetScalar("Select ID from Company where CompanyName='" + SqlText(txtCompany.Text) + "'");
					if (strCompanyIDByName !="")
					{
						strCompanyID=strCompanyIDByName;
					}
					else
					{
						/////////////////////////////////////////////////////////////////////
						strSQL=" Insert into Company (CompanyName,AddressLine1,AddressLine2,City,PIN,IsActive,CreatedBy,CreatedOn) ";
						strSQL=strSQL + " Values('" + SqlText(txtCompany.Text.Trim())+ "','"+ SqlText(txtAddress.Text.Trim()) + "','";
						strSQL=strSQL + SqlText(txtAddress2.Text.Trim())+ "','"+ SqlText(txtCity.Text.Trim()) + "','" + SqlText(txtPinCode.Text.Trim()) + "','1','"+ Session["LoginID"].ToString() +"',now()) !|~|  ";
						// strCompanyID is passed by reference, and the code after this uses it as
						// the new company's ID.
						strErrMsg=dataService.ExecCommand(strSQL,ref strCompanyID);
						if (strErrMsg != string.Empty)
						{
							lblErrMsg.Text=FOASCommon.GetErrorDescription(strErrMsg);												
							return false;
						}
						strSQL="";
					}
				}								

				//Saving in Contacts Table	
				if (hdnContactID.Value.Trim() == string.Empty)
				{
					strSQL=" Insert into Contacts(FirstName,LastName,PhoneWork,Mail1,IsActive,CreatedBy,CreatedOn) ";
					strSQL=strSQL + " Values('" + SqlText(strName.Trim()) + "','" + SqlText(strLName.Trim()) + "','";
					strSQL=strSQL + SqlText(txtPhone.Text.Trim()) + "','" + SqlText(txtEmailID.Text.Trim())+ "','1','"+ Session["LoginID"].ToString() +"',now()) !|~|  ";					
					strErrMsg=dataService.ExecCommand(strSQL,ref strContactID); 
					if (strErrMsg != string.Empty)
					{
						lblErrMsg.Text=FOASCommon.GetErrorDescription(strErrMsg);						
						return false;
					}
					strSQL="";
				}

				//Saving in Visitor Register Table
				strSQL=" Insert into VisitorRegister (SRegID,VehicleNo,";
				strSQL=strSQL + " Purpose,DeptID,SectID,[Floor],Building,VisitorType,";
				strSQL=strSQL + " PersonCount,Remarks,DateTimeInExpected,";
				strSQL=strSQL + " IsAppointment,AppointmentCreatedBy,AppointmentCreatedOn,";
				strSQL=strSQL + " CreatedBy,CreatedOn) ";				
				strSQL=strSQL + " Values (" + cboSubRegister.SelectedValue + ",'" + SqlText(txtVehicle.Text) + "',";
				strSQL=strSQL + strSQLDepartment + SqlNumber(txtVisitorCount.Text) + ",'";
				strSQL=strSQL + SqlText(txtRemarks.Text)+ "','";
				strSQL=strSQL + DateFunctions.ConvertDtFormat(dpkDateTimeIn.DateValue) + "',1,'";
				strSQL=strSQL + Session["LoginID"].ToString() + "',Now(),'" + Session["LoginID"].ToString() +"',Now()) !|~|";

				strErrMsg=dataService.ExecCommand(strSQL,ref strLastVisitorID); 
				if (strErrMsg != string.Empty)
				{
					lblErrMsg.Text=FOASCommon.GetErrorDescription(strErrMsg);					
					return false;
				}
				// From here strSQL collects the linking statements; none of them runs until the
				// ExecCommand after the UDF text is appended.
				strSQL="";

				//Linking Contact, Company With Visitor Register Table
				
				if (hdnCompanyID.Value.Trim() == string.Empty)
				{
					strSQL=strSQL + " Update VisitorRegister ";
					if (strCompanyID !=string.Empty)
					{
						strSQL=strSQL + " Set CompanyID=" + strCompanyID ;
					}
					else
					{
						strSQL=strSQL + " Set CompanyID = null";
					}
					strSQL=strSQL + " Where ID = " + strLastVisitorID + "!|~|";	 
				}
				else
				{
					strSQL=strSQL + " Update Company ";
					strSQL=strSQL + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
					strSQL=strSQL + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
					strSQL=strSQL + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
					strSQL=strSQL + " City='" + SqlText(txtCity.Text.Trim()) + "',";
					strSQL=strSQL + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
					strSQL=strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
					strSQL=strSQL + " LastModifiedOn=Now() ";
					strSQL=strSQL + " Where ID=" + SqlNumber(hdnCompanyID.Value.Trim()) +  "!|~|";
					
					strSQL=strSQL + " Update VisitorRegister ";
					strSQL=strSQL + " Set CompanyID=" + SqlNumber(hdnCompanyID.Value) ;
					strSQL=strSQL + " Where ID = " + strLastVisitorID + "!|~|";
				}

				// A new contact links by strContactID from the insert; an existing one is updated
				// from the form and linked by its hidden ID.
				if (hdnContactID.Value.Trim()== string.Empty)
				{
					strSQL=strSQL + " Update VisitorRegister ";
					strSQL=strSQL + " Set ContactID=" + strContactID ;
					strSQL=strSQL + " Where ID =" + strLastVisitorID + "!|~|";
				}
				else
				{
					strSQL=strSQL + " Update Contacts ";
					strSQL=strSQL + " Set FirstName ='" + SqlText(strName.Trim()) + "', LastName='"+ SqlText(strLName.Trim()) +"',";															
					strSQL=strSQL + " PhoneWork='" + SqlText(txtPhone.Text.Trim()) + "',";
					strSQL=strSQL + " Mail1='" + SqlText(txtEmailID.Text.Trim()) + "',";
					strSQL=strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
					strSQL=strSQL + " LastModifiedOn=Now() ";
					strSQL=strSQL + " Where ID=" + SqlNumber(hdnContactID.Value.Trim()) +  "!|~|";

					strSQL=strSQL + " Update VisitorRegister ";
					strSQL=strSQL + " Set ContactID=" + SqlNumber(hdnContactID.Value) ;
					strSQL=strSQL + " Where ID =" + strLastVisitorID + "!|~|";
				}

				//Linking ToMeetPerson With Visitor Register Table
				if (hdnToMeetPersonID.Value.Trim()== string.Empty)
				{
					strSQL=strSQL + " Update VisitorRegister ";
					strSQL=strSQL + " Set ToMeetPersonName='" + SqlText(txtPerToMet.Text.Trim()) + "'" ;
					strSQL=strSQL + " Where ID =" + strLastVisitorID + "!|~|";
				}
				else
				{
					strSQL=strSQL + " Update VisitorRegister ";
					strSQL=strSQL + " Set ToMeetPersonID=" + SqlNumber(hdnToMeetPersonID.Value) ;
					strSQL=strSQL + " Where ID =" + strLastVisitorID + "!|~|";


				}					

				// Cross-links contact and company depending on which IDs are new. A new contact
				// with a company from the lookup or insert: each gets the other's ID
				// (Contacts.CompanyID and Company.Contact1). A new contact with a hidden company:
				// only CompanyID is set. An existing contact with a company from the lookup or
				// insert: the contact becomes that company's Contact1. When both hidden IDs are
				// set, no cross-link is written.
				if (hdnContactID.Value.Trim() == string.Empty && hdnCompanyID.Value.Trim()== string.Empty && strCompanyID !=string.Empty)
				{
					strSQL=strSQL + " Update Contacts ";
					strSQL=strSQL + " Set CompanyID =" + strCompanyID;
					strSQL=strSQL + " Where ID = " + strContactID + "!|~|";

					strSQL=strSQL + " Update Company ";
					strSQL=strSQL + " Set Contact1 = " + strContactID;
					strSQL=strSQL + " Where ID = " + strCompanyID  + "!|~|";
				}
				else if (hdnContactID.Value.Trim() == string.Empty && hdnCompanyID.Value.Trim()!=string.Empty  )
				{
					strSQL=strSQL + " Update Contacts ";
					strSQL=strSQL + " Set CompanyID = " + SqlNumber(hdnCompanyID.Value) ;
					strSQL=strSQL + " Where ID =" + strContactID + "!|~|";
				}
				else if (hdnContactID.Value.Trim() != string.Empty && hdnCompanyID.Value.Trim()==string.Empty && strCompanyID !=string.Empty)
				{
					strSQL=strSQL + " Update Company ";
					strSQL=strSQL + " Set Contact1 = " + SqlNumber(hdnContactID.Value);
					strSQL=strSQL + " Where ID = " + strCompanyID + "!|~|";
				}

				// UDF values for the new row are appended last, keyed by strLastVisitorID, so they
				// run in the same batch.
				strSQL=strSQL + " " + FOAS.CodeLibrary.UDFLayout.updateBuildControl(MODULE_NAME, tblMain, strLastVisitorID);

				// One call runs the whole linking batch; on failure the error text is translated
				// for lblErrMsg and false is returned.
				strErrMsg=dataService.ExecCommand(strSQL); 
				if (strErrMsg != string.Empty)
				{
					lblErrMsg.Text=FOASCommon.GetErrorDescription(strErrMsg);					
					return false;
				}		
				return true;
			}

			//Only the appointment whose editability is checked here, the one in the address, is saved
			strErrMsg=FOASCommon.IsEntryEditable(MODULE_NAME, Request["id"].ToString());
			if (strErrMsg != string.Empty)
			{
				lblErrMsg.Text=strErrMsg;
				return false;
			}
			// txtID is set from the request before any statement below uses it as the target row.
			txtID.Value=Request["id"].ToString();

			//Checking for proper DateTime
			System.DateTime validationDateTime = Convert.ToDateTime(DateFunctions.ConvertDtFormat(this.dpkDateTimeIn.DateValue));
			// Same minute-truncated check as the insert path; it applies to an unchanged stored
			// time too, so an appointment whose expected time has passed can't be saved until the
			// time is moved forward.
			System.DateTime minimumDateTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month  , System.DateTime.Now.Day  , System.DateTime.Now.Hour , System.DateTime.Now.Minute  , 0  );
			if (validationDateTime.CompareTo(minimumDateTime) < 0)
			{
				lblErrMsg.Text="Expected DateTime In cannot be in Past!";
				return false;
			}

			/////////////////////////////////////////////////////////////////////
			//Updating in Company Table
			string strLastCompanyName="";
			string strCompanyIDByNewName="";
			string strCurrentCompanyID="";
			// The company the stored row links to now; comparing it with hdnCompanyID shows
			// whether the hidden ID still matches that link.
			strCurrentCompanyID=dataService.GetScalar("Select CompanyID from VisitorRegister where id=" + SqlNumber(txtID.Value.Trim()));
			// An empty company box skips this block and leaves strCompanyID empty, so the link
			// update below sets CompanyID to null.
			if (txtCompany.Text != string.Empty)
			{
				// The hidden ID matches the stored link, so the stored and typed names are
				// compared, ignoring case. With no stored company, strLastCompanyName stays "" and
				// any typed name counts as changed.
				if (strCurrentCompanyID.Trim()==hdnCompanyID.Value.Trim())
				{					
					if (strCurrentCompanyID!=string.Empty)	
					{
						strLastCompanyName=dataService.GetScalar("select CompanyName from Company where id=" + strCurrentCompanyID.Trim());
					}
					// Renamed: if another company already has the new name, it gets the form's
					// address and the appointment moves to it; otherwise a new company is
					// inserted. In both cases the previously linked company keeps its old name.
					if (strLastCompanyName.ToLower()!=txtCompany.Text.Trim().ToLower())
					{
						strCompanyIDByNewName=dataService.GetScalar("Select ID from Company where CompanyName='" + SqlText(txtCompany.Text.Trim().ToLower()) + "'");
						if (strCompanyIDByNewName!=string.Empty)
						{
							strSQL=strSQL + " Update Company ";
							strSQL=strSQL + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
							strSQL=strSQL + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
							strSQL=strSQL + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
							strSQL=strSQL + " City='" + SqlText(txtCity.Text.Trim()) + "',";
							strSQL=strSQL + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
							strSQL=strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
							strSQL=strSQL + " LastModifiedOn=Now() ";
							strSQL=strSQL + " Where ID=" + strCompanyIDByNewName +  "!|~|";
							strCompanyID=strCompanyIDByNewName;
						}
						else
						{
							strSQL=" Insert into Company (CompanyName,AddressLine1,AddressLine2,City,PIN,IsActive,CreatedBy,CreatedOn) ";
							strSQL=strSQL + " Values('" + SqlText(txtCompany.Text.Trim())+ "','"+ SqlText(txtAddress.Text.Trim()) + "','";
							strSQL=strSQL + SqlText(txtAddress2.Text.Trim())+ "','"+ SqlText(txtCity.Text.Trim()) + "','" + SqlText(txtPinCode.Text.Trim()) + "','1','"+ Session["LoginID"].ToString() +"',Now()) !|~|  ";
							// This insert runs at once, and its ID is then read back as the
							// largest Company ID.
							strErrMsg=dataService.ExecCommand(strSQL);
							if (strErrMsg==string.Empty)
							{
								strCompanyID=dataService.GetScalar("Select max(ID) from Company");								
							}
							else
							{
								lblErrMsg.Text=FOASCommon.GetErrorDescription(strErrMsg);								
								return false;
							}
							strSQL="";		
						}
					}	
					else
					{
						// Name unchanged apart from case: the linked company's name and address
						// are overwritten from the form, and it stays linked.
						strSQL=strSQL + " Update Company ";
						strSQL=strSQL + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
						strSQL=strSQL + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
						strSQL=strSQL + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
						strSQL=strSQL + " City='" + SqlText(txtCity.Text.Trim()) + "',";
						strSQL=strSQL + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
						strSQL=strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
						strSQL=strSQL + " LastModifiedOn=Now() ";
						strSQL=strSQL + " Where ID=" + strCurrentCompanyID.Trim() +  "!|~|";
						strCompanyID=strCurrentCompanyID;
					}
				}
				else
				{
					//Check for duplicate company
					string strCompanyIDByName;
					// The hidden ID differs from the stored link: a company with the typed name
					// gets the form's address and is linked; if there is none, a new company is
					// inserted.
					strCompanyIDByName=dataService.GetScalar("Select ID from Company where CompanyName = '" + SqlText(txtCompany.Text.Trim()) + "'");

					if (strCompanyIDByName!=string.Empty)
					{						
						strSQL=strSQL + " Update Company ";
						strSQL=strSQL + " Set CompanyName='" + SqlText(txtCompany.Text.Trim()) + "',";
						strSQL=strSQL + " AddressLine1='" + SqlText(txtAddress.Text.Trim()) + "',";
						strSQL=strSQL + " AddressLine2='" + SqlText(txtAddress2.Text.Trim()) + "',";
						strSQL=strSQL + " City='" + SqlText(txtCity.Text.Trim()) + "',";
						strSQL=strSQL + " PIN='" + SqlText(txtPinCode.Text.Trim()) + "',";
						strSQL=strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
						strSQL=strSQL + " LastModifiedOn=Now() ";
						strSQL=strSQL + " Where ID=" + SqlNumber(strCompanyIDByName) +  "!|~|";
						strCompanyID=SqlNumber(strCompanyIDByName);

					}
					else
					{
						/////////////////////////////////////////////////////////////////////
						strSQL=" Insert into Company (CompanyName,AddressLine1,AddressLine2,City,PIN,IsActive,CreatedBy,CreatedOn) ";
						strSQL=strSQL + " Values('" + SqlText(txtCompany.Text.Trim())+ "','"+ SqlText(txtAddress.Text.Trim()) + "','";
						strSQL=strSQL + SqlText(txtAddress2.Text.Trim())+ "','"+ SqlText(txtCity.Text.Trim()) + "','" + SqlText(txtPinCode.Text.Trim()) + "','1','"+ Session["LoginID"].ToString() +"',Now())!|~|  ";
						// As in the insert path, strCompanyID is passed by reference and used
						// afterwards as the new company's ID.
						strErrMsg=dataService.ExecCommand(strSQL,ref strCompanyID);
						if (strErrMsg != string.Empty)
						{
							lblErrMsg.Text=FOASCommon.GetErrorDescription(strErrMsg);							
							return false;
						}
						strSQL="";

					}					
				}				
			}


			//Updating in Contacts Table	
			strSQL=strSQL + " Update Contacts ";
			strSQL=strSQL + " Set FirstName ='" + SqlText(strName.Trim()) + "', LastName='"+ SqlText(strLName.Trim()) +"',";											
			strSQL=strSQL + " PhoneWork='" + SqlText(txtPhone.Text.Trim()) + "',";
			strSQL=strSQL + " Mail1='" + SqlText(txtEmailID.Text.Trim()) + "',";
			strSQL=strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
			strSQL=strSQL + " LastModifiedOn=Now() ";
			strSQL=strSQL + " Where ID=" + SqlNumber(hdnContactID.Value.Trim()) +  "!|~|";


			//Updating in Visitor Register Table
			strSQL=strSQL + " Update VisitorRegister ";
			// Values mirror the insert: SRegID and Purpose are unquoted, the five optional lists
			// become null at index 0, and PersonCount goes through SqlNumber.
			strSQL=strSQL + " Set SRegID=" + cboSubRegister.SelectedValue + ",";
			strSQL=strSQL + " VehicleNo='" + SqlText(txtVehicle.Text) + "',";			
			strSQL=strSQL + " Purpose=" + cboPOV.SelectedValue + ",";
			strSQL=strSQL + " DeptID=" + (cboDepartment.SelectedIndex!=0?"'" + cboDepartment.SelectedValue + "'":"null") + ",";
			strSQL=strSQL + " SectID=" + (cboSection.SelectedIndex!=0?"'" + cboSection.SelectedValue + "'":"null") + ",";
			strSQL=strSQL + " [Floor]=" + (cboFloor.SelectedIndex!=0?"'" + cboFloor.SelectedValue + "'":"null") + ",";
			strSQL=strSQL + " Building=" + (cboBuilding.SelectedIndex!=0?"'" + cboBuilding.SelectedValue + "'":"null") + ",";
			strSQL=strSQL + " VisitorType=" + (cboVisitorType.SelectedIndex!=0?"'" + cboVisitorType.SelectedValue + "'":"null") + ",";
			strSQL=strSQL + " PersonCount=" + SqlNumber(txtVisitorCount.Text) + ",";
			strSQL=strSQL + " Remarks='" + SqlText(txtRemarks.Text) + "',";
			strSQL=strSQL + " DateTimeInExpected ='" + DateFunctions.ConvertDtFormat(dpkDateTimeIn.DateValue)+"',";
			strSQL=strSQL + " LastModifiedBy='" + Session["LoginID"].ToString() + "',";
			strSQL=strSQL + " LastModifiedOn=Now() ";
			strSQL=strSQL + " Where ID=" + SqlNumber(txtID.Value) + "!|~|";			
		
			//Linking with Company Table
			strSQL=strSQL + " Update VisitorRegister ";			
			// CompanyID takes strCompanyID from the block above, or null when no company was
			// typed.
			if (strCompanyID != string.Empty)
			{
				strSQL=strSQL + " Set CompanyID=" + strCompanyID ;
			}
			else
			{
				strSQL=strSQL + " Set CompanyID=null";
			}
			strSQL=strSQL + " Where ID=" + SqlNumber(txtID.Value) + "!|~|";			

			//Linking with Contact Table
			strSQL=strSQL + " Update VisitorRegister ";
			strSQL=strSQL + " Set ContactID=" + SqlNumber(hdnContactID.Value) ;
			strSQL=strSQL + " Where ID=" + SqlNumber(txtID.Value) + "!|~|";
			
			//Linking ToMeetPerson With Visitor Register		
			if (hdnToMeetPersonID.Value.Trim()!= string.Empty)
			{
				string strMeetPersonID="";
				strMeetPersonID=dataService.GetScalar("Select ToMeetPersonID from VisitorRegister where id=" + SqlNumber(txtID.Value.Trim()));
				if (strMeetPersonID.Trim()==hdnToMeetPersonID.Value.Trim())
				{
					string strMeetPersonFirstName="";
					// Joins Name and LastName with a space, or takes LastName alone when Name is
					// null; the comparison below is exact, so any difference in spacing or case
					// counts as a new name.
					strMeetPersonFirstName=dataService.GetScalar("select iif(isnull(Name),LastName,Name & ' ' & LastName) from employees where id=" + SqlNumber(hdnToMeetPersonID.Value.Trim()));
					if (strMeetPersonFirstName != txtPerToMet.Text.Trim())
					{
						strSQL=strSQL + " Update VisitorRegister ";
						strSQL=strSQL + " Set ToMeetPersonID=null,ToMeetPersonName='" + SqlText(txtPerToMet.Text.Trim()) + "'" ;
						strSQL=strSQL + " Where ID=" + SqlNumber(txtID.Value) + "!|~|";

					}
				}
				else
				{
					strSQL=strSQL + " Update VisitorRegister ";
					strSQL=strSQL + " Set ToMeetPersonID=" + SqlNumber(hdnToMeetPersonID.Value) + ", ToMeetPersonName='' ";
					strSQL=strSQL + " Where ID=" + SqlNumber(txtID.Value) + "!|~|";

				}				
			}
			else
			{
				strSQL=strSQL + " Update VisitorRegister ";
				strSQL=strSQL + " Set ToMeetPersonID=null,ToMeetPersonName='" + SqlText(txtPerToMet.Text.Trim()) + "'" ;
				strSQL=strSQL + " Where ID=" + SqlNumber(txtID.Value) + "!|~|";
			}			
					
			//Updating User Defined Fields
			strSQL=strSQL + UDFLayout.updateBuildControl(MODULE_NAME, tblMain, Request["id"].ToString());

			// All the collected updates run in this one call.
			strErrMsg=dataService.ExecCommand(strSQL); 
			if (strErrMsg != string.Empty)
			{
				lblErrMsg.Text=FOASCommon.GetErrorDescription(strErrMsg);				
				return false;
			}
			return true;
		}		
				
		/// <summary>
		/// Loads one VisitorRegister row, with its contact, company and to-meet name, into the form
		/// and returns true; returns false and leaves the form as it is when no row matches.
		/// Because Contacts is inner-joined, a row without a matching contact is not found.
		/// </summary>
		private bool FillAppointment(string aID)
		{
			#region SQL
			string strSQL=string.Empty ;			

			strSQL=" Select V.*,";
			// Adds formatted copies of the expected in and out times as DTInExpressionDate and
			// DTOutExpExpressionDate; the first one fills dpkDateTimeIn.
			strSQL=strSQL + FOASCommon.GetDateFormat("DateTimeInExpected","DTInExpressionDate") + ",";
			strSQL=strSQL + FOASCommon.GetDateFormat("DateTimeOutExpected","DTOutExpExpressionDate") + ",";
			strSQL=strSQL + " C.FirstName & ' ' & C.LastName as [Name],C.[FirstName],C.[LastName],  C.[PhoneWork] as [Phone], ";
			// Email falls back to Mail2 when Mail1 is null. ToMeet is the stored free-text name
			// when there is no employee link, otherwise the employee's trimmed full name.
			strSQL=strSQL + " iif(isnull(C.Mail1),Mail2,Mail1) as [Email], Com.[CompanyName],";
			strSQL=strSQL + " Com.[AddressLine1],Com.[AddressLine2],Com.[City],Com.[PIN],  ";
			strSQL=strSQL + " iif(isnull(ToMeetPersonID),[ToMeetPersonName],";
			strSQL=strSQL + " ltrim(rtrim(E.Name) & ' ' & E.LastName)) as [ToMeet],";
			strSQL=strSQL + " iif(isnull(V.SignatureImageFileName),'',V.SignatureImageFileName) as [SignImage]";
			strSQL=strSQL + " From ((VisitorRegister V  ";
			strSQL=strSQL + " Inner join Contacts C on C.ID = V.ContactID)";
			strSQL=strSQL + " Left join Company Com on Com.ID = v.CompanyID) ";
			strSQL=strSQL + " Left Join Employees E on V.ToMeetPersonID = E.ID ";
			// aID goes through SqlNumber, so an id of "12a" queries ID 0.
			strSQL=strSQL + " Where V.ID = " + SqlNumber(aID);

			#endregion SQL

			DataTable aDataTable;

			aDataTable=dataService.GetDataTable(strSQL);
			if (aDataTable.Rows.Count>0)
			{
				// Each row overwrites the controls, so if more than one row came back, the last
				// one's values would remain.
				foreach(DataRow myRow in aDataTable.Rows)
				{										
					this.txtID.Value=myRow["ID"].ToString();
					// A value missing from the list makes FindByValue return null and IndexOf
					// return -1, which clears the selection.
					cboSubRegister.SelectedIndex=cboSubRegister.Items.IndexOf(cboSubRegister.Items.FindByValue(myRow["SRegID"].ToString()));
					hdnContactID.Value=myRow["ContactID"].ToString();									
					txtName.Text =myRow["FirstName"].ToString();
 					txtLName.Text =myRow["LastName"].ToString();										
					txtPhone.Text=myRow["Phone"].ToString();
					txtEmailID.Text=myRow["EMail"].ToString();
					hdnCompanyID.Value=myRow["CompanyID"].ToString();
					txtCompany.Text=myRow["CompanyName"].ToString();
					txtAddress.Text=myRow["AddressLine1"].ToString();
					txtAddress2.Text=myRow["AddressLine2"].ToString();
					txtCity.Text=myRow["City"].ToString();
					txtPinCode.Text=myRow["PIN"].ToString();									
					txtVehicle.Text=myRow["VehicleNo"].ToString();
					hdnToMeetPersonID.Value=myRow["ToMeetPersonID"].ToString();
					hdnToMeetPersonID_BeforeUpdate.Value=myRow["ToMeetPersonID"].ToString();
					txtPerToMet.Text=myRow["ToMeet"].ToString();
					txtRemarks.Text=myRow["Remarks"].ToString();
					txtVisitorCount.Text=myRow["PersonCount"].ToString();
					cboBuilding.SelectedIndex=cboBuilding.Items.IndexOf(cboBuilding.Items.FindByValue(myRow["Building"].ToString()));
					cboFloor.SelectedIndex=cboFloor.Items.IndexOf(cboFloor.Items.FindByValue(myRow["Floor"].ToString()));	
					cboVisitorType.SelectedIndex=cboVisitorType.Items.IndexOf(cboVisitorType.Items.FindByValue(myRow["VisitorType"].ToString()));										
					// The department is selected before SetSectionListForDepartment rebinds
					// sections for it, and the section is chosen only afterwards, because its
					// value exists only in that department's list.
					cboDepartment.SelectedIndex=cboDepartment.Items.IndexOf(cboDepartment.Items.FindByValue(myRow["DeptID"].ToString()));										
					SetSectionListForDepartment();
					cboSection.SelectedIndex=cboSection.Items.IndexOf(cboSection.Items.FindByValue(myRow["SectID"].ToString()));
					cboPOV.SelectedIndex=cboPOV.Items.IndexOf(cboPOV.Items.FindByValue(myRow["Purpose"].ToString()));										
					dpkDateTimeIn.DateValue=myRow["DTInExpressionDate"].ToString();					
				}
				
				// Built after the loop with the whole table, so the UDF controls show the row's
				// stored values.
				UDFLayout.BuildControl(MODULE_NAME, aDataTable, tblMain);
				return true;
			}
			else
			{
				return false;
			}
		}		

		/// <summary>
		/// Leaves one placeholder item with value "0", selected, so SaveVisitorData sees index 0
		/// and writes null for SectID.
		/// </summary>
		private void ClearSectionList()
		{
			cboSection.Items.Clear();
			cboSection.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), "0"));
			cboSection.SelectedIndex=0;
		}

		#endregion

		/// <summary>
		/// Runs on the postback after the department changes; the section list is rebound, and any
		/// earlier section choice is lost.
		/// </summary>
		protected void cboDepartment_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			SetSectionListForDepartment();
		}

		/// <summary>
		/// Binds the sections of the selected department. An empty or "0" department value, or a
		/// department with no sections, falls back to the placeholder list.
		/// </summary>
		private void SetSectionListForDepartment()
		{
			string aDepartmentID=cboDepartment.SelectedValue.Trim();			
			if (aDepartmentID != string.Empty  &&  aDepartmentID != "0")
			{
				cboSection.DataSource=dataService.GetSubTypeList(FOASCommon.ST_CODE_SECTION, true , "",aDepartmentID);  
				cboSection.DataTextField="Name";
				cboSection.DataValueField="ID";
				
				cboSection.DataBind();
				if (cboSection.Items.Count==0)
				{
					ClearSectionList();
				}
			}
			else
			{
				ClearSectionList();				
			}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so on postbacks the UDF controls exist
		/// before view state and posted values are loaded into them.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Dynamically added controls are not kept between requests, so the UDF controls are
		/// rebuilt with no data on each postback; without this, values typed into them would be
		/// gone before SaveVisitorData reads them through updateBuildControl.
		/// </summary>
		private void InitializeComponent()
		{ 								
			if (IsPostBack)
			{
			   //For deleted UDF controls
			   FOAS.CodeLibrary.UDFLayout.BuildControl(MODULE_NAME, null, tblMain);
			}
		}
		#endregion
	}
}
