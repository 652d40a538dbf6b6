/*
 * Runs a vehicle check-out register page. On first load it checks the user's rights, fills the
 * sub-register list and binds the grid of vehicles still out. When an ID is in the query string,
 * it also loads that entry into the form. Page_Command handles saving the form (an insert with no
 * ID, an update with one), cancelling, checking a grid row back in and deleting a grid row. Each
 * of these redirects to the listing for the selected sub-register on success and shows errors in
 * lblMesg otherwise. GridViewBind is the shared path that requeries open entries for cboSubreg's
 * value, applies the stored sort and hides columns by rights.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FOAS.CodeLibrary;

namespace FOAS.registers
{
	/// <summary>
	/// Summary description for Vehicle.
	/// </summary>
	public class Vehicle : basePage
	{
		/// <summary>
		/// Passed to every access check, tooltip, UDF layout and editability call here, so it must
		/// match the module name those helpers look up.
		/// </summary>
		private const string MODULE_NAME = "Vehicle Register";

		protected _controls.MetaHeader FOASMetaHeader;
		protected System.Web.UI.HtmlControls.HtmlForm form2;

		protected _controls.Header FOASHeader;
		protected _controls.AccessError FOASAccessError;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdntxtEmpType;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdntxtEmpID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtEmpCode; 
		protected _controls.Shortcut FOASShortcut;
		protected System.Web.UI.HtmlControls.HtmlTable Table2;
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.WebControls.DropDownList cboSubreg;
		protected System.Web.UI.WebControls.TextBox txtStKm;
		protected System.Web.UI.WebControls.TextBox txtVechRegNo;
		protected System.Web.UI.WebControls.TextBox txtFuel;
		protected System.Web.UI.WebControls.TextBox txtEmpName;
		protected _controls.DatePicker dtOutTime;
		protected System.Web.UI.WebControls.TextBox txtPurpose;
		protected _controls.DatePicker dtExpInTime;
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
		protected System.Web.UI.HtmlControls.HtmlTable Table3;
		protected System.Web.UI.WebControls.Button btnImgSave;
		protected System.Web.UI.WebControls.Button btnImgClear;
		protected System.Web.UI.WebControls.Image image3;
		protected System.Web.UI.WebControls.Image image4;
		protected System.Web.UI.HtmlControls.HtmlTable VehiclesSearchTable;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdRegListCaption;
		protected System.Web.UI.WebControls.GridView gvVehicleReg;
		protected _controls.Footer FOASFooter;
		/// <summary>
		/// Holds the result of the latest access check; empty means allowed. Each later check
		/// overwrites it, so it only reflects the most recent one.
		/// </summary>
		protected string AccessMessage = string.Empty;		
		/// <summary>
		/// Filled on every load from the application variable for the sub-register label caption.
		/// </summary>
		protected string DEFAULT_REG="";

		//Escapes a text value for use inside a quoted SQL literal
		private static string SqlText(string value)
		{
			// Doubling each single quote keeps the value inside its quoted literal, e.g. O'Neil
			// becomes O''Neil; null passes through unchanged.
			return value == null ? value : value.Replace("'", "''");
		}

		//Returns the value if it is a plain number, otherwise NULL
		private static string SqlNumber(string value)
		{
			decimal number;
			// Only an optional sign, digits and one decimal point parse under the invariant
			// culture. "12.5" and "-3" come back trimmed as typed, while "12,5", "1e3", empty and
			// null all give the literal NULL.
			if (value != null && decimal.TryParse(value.Trim(), System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out number))
				return value.Trim();
			return "NULL";
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// These key filters only limit typing in the browser; on save the server still checks
			// the vehicle number and the employee or token code against the database.
			txtEmpCode.Attributes.Add("onkeypress","return isAlphaNumeric_code(event);");
			txtEmpName.Attributes.Add("onkeypress","return isAlpha(event);");
			txtFuel.Attributes.Add("onkeypress","return isFloat(event,this.value);");
			txtStKm.Attributes.Add("onkeypress","return isNumeric(event);");
			txtPurpose.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event);");			
			txtVechRegNo.Attributes.Add("onkeypress","return isAlphaNumeric_spl(event);");			
			txtEmpCode.Attributes.Add("onblur","javascript:return clearEmpCode()");					
			DEFAULT_REG = FOASCommon.GetApplicationVarValue("System/SubRegister_Label_Caption");
			FOASCommon.ToolTip(Vehicle.MODULE_NAME,Table1);
			FOASCommon.ToolTip(Vehicle.MODULE_NAME,Table3);
			// The "E" right gates the whole page: without it the main div is hidden and nothing
			// else runs, including grid binding.
			AccessMessage = FOASCommon.GetUserAccess(Vehicle.MODULE_NAME, "E");
			if(AccessMessage!="")
			{
				divMain.Visible=false;
				FOASAccessError.ErrorMessage=this.AccessMessage;
				return;
			}
			// Controls keep their state across postbacks, so this setup runs once; on later
			// requests the event handlers rebind the grid themselves.
			if(!IsPostBack)	
			{
				//Set Focus to Control
				SetFocus(cboSubreg);
				//Adjust the Page Size according to the Entries Per Page
				FOASCommon.SetGridSettings(gvVehicleReg);
				string	id = string.Empty;				
				txtEmpName.ReadOnly=false;
				// Defaults the out time to now; edit mode overwrites it with the stored value.
				dtOutTime.DateValue = FOASCommon.GetCurrentDate_DMY_HM();		
				// Must run before GridViewBind, because the grid query filters on
				// cboSubreg.SelectedValue, which is the first list item at this point.
				FillDropDown();				
                GridViewBind();
				FOASCommon.ToolTip(Vehicle.MODULE_NAME,VehiclesSearchTable);
				if(Request["ID"]!=null)
				{
					id =Request.QueryString["ID"].ToString();
				}
				// With no ID the page is in add mode; otherwise it loads the entry for viewing or
				// editing.
				if(id==string.Empty) //Add Mode
				{
					// Without the "I" right the form still shows, but save and clear are hidden.
					AccessMessage = FOASCommon.GetUserAccess(Vehicle.MODULE_NAME, "I");
					if(AccessMessage!="")
					{
						btnImgSave.Visible = false;
						btnImgClear.Visible = false;	
						FOASAccessError.ErrorMessage=this.AccessMessage;
					}
					// Builds the user-defined field controls with no data, so they start empty for
					// a new entry.
					UDFLayout.BuildControl(Vehicle.MODULE_NAME, null ,Table1);
				}
				else    //Edit & View Mode
				{
					// Without the "V" right the entry is not loaded and the form stays at its
					// defaults.
					AccessMessage = FOASCommon.GetUserAccess(Vehicle.MODULE_NAME, "V");
					if(AccessMessage!="")
					{
						FOASAccessError.ErrorMessage=this.AccessMessage;
						btnImgSave.Visible = false;
						btnImgClear.Visible = false;
						UDFLayout.BuildControl(Vehicle.MODULE_NAME, null ,Table1);
					}
					else
					{
						string sql = string.Empty;
						// Switch takes the first true branch. With EmpId set, it gives the
						// employee's full name. With only CWID set, it gives the contract worker's
						// name. With both null, it gives the free-text VR.Name. EmpCode likewise
						// falls back from the employee code to the worker's token number.
						sql =  " Select VR.*, vh.RegNo, Switch(Not IsNull(VR.EmpId), ltrim(trim(E.Name) & ' ' & trim(E.LastName)), Not IsNull(VR.CWID), ";
						sql += " ltrim(trim(C.Name) & ' ' & trim(C.LastName)), (isnull(VR.EmpId) and isnull(VR.CWID)), VR.Name) as EmpName, ";
						sql += " iif(isnull(E.Code), C.TokenNo, E.Code) as EmpCode, S1.Name as SubRegister, "; 
						sql += FOASCommon.GetDateFormat("datetimeout","DateTimeOutEd") + ", " +  FOASCommon.GetDateFormat("DateTimeinExpected","DateTimeinExpectedEd") ;
						sql += " from (((VehicleRegister VR ";
						sql += " Left Outer Join SubTypes as S1 on VR.SRegID = S1.ID) ";
						sql += " Left Outer Join Employees as E on VR.EmpID = E.ID) ";
						sql += " Left Outer Join ContractWorkers as C on VR.CWID = C.ID) ";
						sql += " Inner Join Vehicles as vh on vh.ID = VR.VehicleID ";
						// SqlNumber turns a non-numeric ID into NULL, so the query matches no row
						// and the form keeps its defaults.
						sql += " Where VR.ID=" + SqlNumber(id);         
						//ignore the EmpCode column and put checks to make correct decision inside code 
						DataTable dtblVehicleDetails = dataService.GetDataTable(sql);
						string[] fuel = null;
						if(dtblVehicleDetails.Rows.Count >0)
						{
							// Each returned row writes over the controls, so if several came back,
							// the last one's values would remain.
							foreach(DataRow drVehicleRow in dtblVehicleDetails.Rows)
							{
								// If the stored sub-register is not in the list, FindByValue gives
								// null, IndexOf gives -1 and the selection is cleared.
								cboSubreg.SelectedIndex = cboSubreg.Items.IndexOf(cboSubreg.Items.FindByValue(drVehicleRow["SregID"].ToString()));
								dtOutTime.DateValue = drVehicleRow["DateTimeOutEd"].ToString();
								dtExpInTime.DateValue = drVehicleRow["DateTimeinExpectedEd"].ToString();
								txtEmpCode.Value = drVehicleRow["EmpCode"].ToString();
								txtEmpName.Text = drVehicleRow["EmpName"].ToString();
								txtStKm.Text = drVehicleRow["StartKM"].ToString();
								txtPurpose.Text = drVehicleRow["Purpose"].ToString();
								String fuelValue = drVehicleRow["Fuel"].ToString();
								char [] sep = {'.'};
								fuel = fuelValue.Split(sep);
								// A zero fraction is dropped, e.g. "12.0" splits to "12" and "0"
								// and shows as 12. Other values are cut to six characters, e.g.
								// "12.345678" shows as 12.345, and "15" shows unchanged.
								if((fuel.Length>1)&&(int.Parse(fuel[1])==0))
								{
									txtFuel.Text = fuel[0];
								}
								else
								{					
									txtFuel.Text = (drVehicleRow["Fuel"].ToString().Length > 6? drVehicleRow["Fuel"].ToString().Substring(0,6) : drVehicleRow["Fuel"].ToString());
								}

								txtVechRegNo.Text = drVehicleRow["RegNo"].ToString();
							}			
                            // Rebinds after the stored sub-register was selected, so the grid
                            // lists that sub-register's open entries rather than the first one's.
                            GridViewBind();
							// Builds the user-defined fields from the loaded row so they show the
							// stored values; this only happens when a row was found.
							UDFLayout.BuildControl(Vehicle.MODULE_NAME, dtblVehicleDetails, Table1);
							FOASCommon.ToolTip(Vehicle.MODULE_NAME,VehiclesSearchTable);
						}						
						// Edits need both the "U" right and IsEntryEditable to return empty; if
						// either fails, save and clear are hidden and the entry is view-only.
						AccessMessage = FOASCommon.GetUserAccess(Vehicle.MODULE_NAME, "U");
						if(AccessMessage!="")
						{
							btnImgSave.Visible = false;
							btnImgClear.Visible = false;				
							FOASAccessError.ErrorMessage=this.AccessMessage;
						}
						else
						{
							AccessMessage = FOASCommon.IsEntryEditable(Vehicle.MODULE_NAME,id);							
							if(AccessMessage!="")
							{
								btnImgSave.Visible = false;
								btnImgClear.Visible = false;
								FOASAccessError.ErrorMessage=this.AccessMessage;
							}
						}
					}
				}
				// The SubRegister value that the save, check-in and delete redirects pass back
				// selects that sub-register. Because this runs after edit loading, it overrides
				// the stored selection.
				if(Request["SubRegister"]!=null)
				{
					cboSubreg.SelectedIndex = cboSubreg.Items.IndexOf(cboSubreg.Items.FindByValue(Request["SubRegister"].ToString()));
					GridViewBind();
				}
			}
		}
		//This function binds all the Drop downs in the Page.
		private void FillDropDown()
		{		
			// Each item shows Name and carries ID as its value; that value goes directly into the
			// grid query and into the save statements.
			cboSubreg.DataSource = dataService.GetSubRegisterList(FOASCommon.ST_CODE_REG_NAME_VEHICLES);
			cboSubreg.DataTextField="Name";
			cboSubreg.DataValueField="ID";
			cboSubreg.DataBind();			
		}
      
		//This Function will Bind Data to the Vehicle Register Grid 
		private void GridViewBind()
		{			
			string sql=string.Empty;
            // bool.Parse throws unless the setting reads True or False (case-insensitively). This
            // sits outside the try below, so a bad value ends the request with an exception.
            bool isNotBackDatedEntry = bool.Parse(FOASCommon.GetApplicationVarValue("system/Do_Not_Allow_Back_Dated_Checkouts"));

            sql = " Select VR.*, vh.RegNo, switch(Not IsNull(VR.EmpId), ltrim(trim(E.Name) & ' ' & trim(E.LastName)), Not IsNull(VR.CWID), ";
			sql += " ltrim(trim(C.Name) & ' ' & trim(C.LastName)), (isnull(VR.EmpId) and isnull(VR.CWID)), VR.Name) as EmpName, ";
			sql += " iif(isnull(E.Code), C.TokenNo, E.Code) as EmpCode, S1.Name as SubRegister, " ;
			sql += FOASCommon.GetDateFormat("DateTimeOUT","DateTimeOUTEd") + ", " ;
			// Highlight is 1 once the expected return time has passed; RowDataBound reads it to
			// colour overdue rows. A null expected time makes the condition null, which IIf treats
			// as false, giving 0.
			sql += " iif(now() > DateTimeInExpected, 1, 0) as Highlight ";
			sql += " from (((VehicleRegister VR ";
			sql += " Left Outer Join SubTypes as S1 on VR.SRegID = S1.ID) ";
			sql += " Left Outer Join Employees as E on VR.EmpID = E.ID) ";
			sql += " Left Outer Join ContractWorkers as C on VR.CWID = C.ID) ";
			sql += " Inner Join Vehicles as vh on vh.ID = VR.VehicleID ";
			// Only open check-outs are listed: entries with neither a return time nor an end
			// reading.
			sql += " Where DateTimeIn is  NULL and EndKM is NULL ";
			// This default order applies until a sort is stored; after that, the view's Sort
			// replaces it.
			sql += " and VR.SRegID=" + cboSubreg.SelectedValue.Trim() +" order by datetimeout,VehicleID" ;
			try
			{
				DataTable dtblVRegEntries = dataService.GetDataTable(sql);
				DataView dv = dtblVRegEntries.DefaultView;
				//Bind Sorted Data to the Grid
				if(LastSortDirection!=string.Empty && LastSortColumn!=string.Empty)
					dv.Sort = LastSortColumn+LastSortDirection;
				gvVehicleReg.DataSource = dv;
				// Column 0 is visible only while binding so its cells receive the entry ID, then
				// it is hidden. Page_Command reads Cells[0].Text as the record ID for check-in and
				// delete.
				gvVehicleReg.Columns[0].Visible=true;
				gvVehicleReg.DataBind();			
				gvVehicleReg.Columns[0].Visible=false;
				// Column positions follow the grid markup. Without "U", columns 6 and 7 are
				// hidden; without "D", column 9 is hidden. When back-dated check-outs are
				// disallowed, column 6 is also hidden.
				gvVehicleReg.Columns[8].Visible=false;
				AccessMessage = FOASCommon.GetUserAccess(Vehicle.MODULE_NAME, "U");
				if(AccessMessage!="")
				{
					gvVehicleReg.Columns[6].Visible=false;
					gvVehicleReg.Columns[7].Visible=false;
				}
				AccessMessage = FOASCommon.GetUserAccess(Vehicle.MODULE_NAME, "D");
				if(AccessMessage!="")
				{
					gvVehicleReg.Columns[9].Visible=false;
				}
                if (isNotBackDatedEntry)
                {
                    gvVehicleReg.Columns[6].Visible = false;
                }
			}
			catch(Exception ex)
			{
				// A failed query or bind shows its message, and the caption below is still set.
				lblMesg.Text = FOASCommon.GetErrorDescription(ex.Message);				
			}						
			// The caption names the module and the selected sub-register's text.
			tdRegListCaption.InnerHtml = "&nbsp;"+Vehicle.MODULE_NAME+" : " + cboSubreg.SelectedItem.Text;
		}

		/*======================================================================
							SAVE UPDATE DELETE QUERIES
		=======================================================================*/
		protected void Page_Command(object sender, CommandEventArgs e)
		{
			//This Event is used to Save, Update and Delete
			//Save and Update
			if(e.CommandName =="Save")
			{
				string qry=string.Empty;				
				string errMsg=string.Empty;
				string vregID=string.Empty;
				// The out time is converted by DateFunctions and quote-escaped for the insert or
				// update literal.
				string dateTimeOut = SqlText(DateFunctions.ConvertDtFormat(dtOutTime.DateValue));
				string newEntryID= string.Empty;
				DateTime dtOut = Convert.ToDateTime(DateFunctions.ConvertDtFormat(dtOutTime.DateValue));
                DateTime dtNow = System.DateTime.Now;
				// Truncates now to the minute. For example, at 10:15:40 the cutoff is 10:15:00, so
				// an out time of 10:15 passes and 10:16 is rejected.
				DateTime dueDateTime = new System.DateTime(dtNow.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour,System.DateTime.Now.Minute,0);
				if(dueDateTime.CompareTo(dtOut)<0)
				{
					lblMesg.Text = "DateTime Out cannot be in future!";
					return;
				}
				string dtExpIn = SqlText(DateFunctions.ConvertDtFormat(dtExpInTime.DateValue));
				// The trailing comma is part of the value, because it is spliced straight into the
				// column list. An empty expected time becomes null.
				string expInTime = (dtExpIn!="" ? "'" + dtExpIn + "'," : "null,");				
				// Starts from the ID the page set in the hidden field; the code lookup below
				// replaces it when the typed code matches a record.
				string empID= SqlText(hdntxtEmpID.Value.Trim());
				//Set & Get the Required Values
				string id = Request["ID"];
				// An empty result means no active vehicle has this registration number; this is
				// checked below.
				string vehicleID= dataService.GetScalar("Select ID from Vehicles where RegNo ='" + SqlText(txtVechRegNo.Text.Trim()) +"' and IsActive=True ");									
				// The UDF validation message only decides, further down, whether anything is
				// saved; the lookups still run first.
				errMsg = UDFLayout.ValidateBuildControls(MODULE_NAME, Table1);
				// The code is looked up as both an active employee code and an active worker
				// token. A single match decides the person. A double match is settled by the
				// hidden type ("employee" or "contractor", lower-cased). The type is then
				// rewritten to "Employees" or "Contractworkers", which the later case-sensitive
				// checks expect.
				if(txtEmpCode.Value.Trim()!= string.Empty)
				{
					string employeeID = dataService.GetScalar("Select ID from Employees where Code = '" + SqlText(txtEmpCode.Value.Trim()) +"' and IsActive = True ");
					string contractWorkerID = dataService.GetScalar("Select ID from ContractWorkers where TokenNo = '" + SqlText(txtEmpCode.Value.Trim()) + "' and IsActive = True");
					if((employeeID == string.Empty) && (contractWorkerID == string.Empty))
					{
						//In case the entered Code or Token no is invalid//
						string empType  = hdntxtEmpType.Value;
						if (empType.ToLower() == "employee")
						{
							lblMesg.Text = "Code is invalid!";		
							return;
						}
						else if (empType.ToLower() == "contractor")
						{
							lblMesg.Text = "Token No is invalid!";
							return;
						}
					}
					else if ((employeeID != string.Empty) && (contractWorkerID == string.Empty))
					{
						empID = employeeID;
						hdntxtEmpType.Value = "Employees";
					}
					else if ((employeeID != string.Empty) && (contractWorkerID != string.Empty))
					{
						//Conflict in Codes//
						string empType  = hdntxtEmpType.Value;
						if (empType.ToLower() == "employee")
						{
							empID = employeeID;
							hdntxtEmpType.Value = "Employees";
						}
						else if (empType.ToLower() == "contractor")
						{
							empID = contractWorkerID;
							hdntxtEmpType.Value = "Contractworkers";
						}
					}
					else if((employeeID == string.Empty) && (contractWorkerID != string.Empty))
					{
						empID = contractWorkerID;
						hdntxtEmpType.Value = "Contractworkers";
					}
				}
				// A typed registration number must match an active vehicle. Its ID is copied into
				// vregID for the open check-out test.
				if(txtVechRegNo.Text.Trim()!=string.Empty)
				{
					//Check for user typed textboxes
					if(vehicleID==string.Empty)
					{
						lblMesg.Text = txtVechRegNo.Text + "! Vehicle No is invalid!";
						return;
					}
					vregID=vehicleID;
				}				
				// A blank or non-numeric fuel value is saved as NULL.
				string strFuel = (txtFuel.Text.Trim()!="" ? SqlNumber(txtFuel.Text.Trim()): "NULL" ); 
				if(errMsg=="")
				{	
					if(id==null)
					{
						qry =string.Empty;
						// Finds an open entry for the same vehicle. If one exists, the vehicle is
						// already out and a second check-out is refused.
						string openVehicleID = dataService.GetScalar("Select Vehicleid from VehicleRegister where Vehicleid = " + vregID.Trim() + " And  DateTimeIN is Null");
						if( openVehicleID.Trim()== vehicleID.Trim())
						{
							lblMesg.Text = txtVechRegNo.Text + "! This Vehicle already checked out!";
							return;
						}
						// Person columns depend on the match: EmpID for an employee, CWID for a
						// contract worker, or the typed name in Name when no code matched.
						if(empID!="")
						{							
							if (hdntxtEmpType.Value == "Employees")
							{
								qry =" Insert into VehicleRegister(SregID,Vehicleid,DateTimeOut,DateTimeinExpected,";
								qry += " EmpID,StartKM,Fuel,Purpose,CreatedBy,CreatedOn ) ";            			
								qry += " Values('" + cboSubreg.SelectedValue +"','" + vehicleID.Trim() + "'," ;
								qry += " '" + dateTimeOut+ "', " +  expInTime  +"'" + empID+ "','" + SqlText(txtStKm.Text) + "'," + " " + strFuel + ", '" + SqlText(txtPurpose.Text) +"','" + Session["LoginID"].ToString()+"', now())";									
							}
							else if(hdntxtEmpType.Value == "Contractworkers")
							{
								qry =" Insert into VehicleRegister(SregID,Vehicleid,DateTimeOut,DateTimeinExpected,";
								qry += " CWID,StartKM,Fuel,Purpose,CreatedBy,CreatedOn ) ";            			
								qry += " Values('" + cboSubreg.SelectedValue +"','" + vehicleID.Trim() + "',";
								qry += " '" + dateTimeOut + "'," +  expInTime  +"'" + empID+ "','" + SqlText(txtStKm.Text) + "', ";
								qry += " " + strFuel + ",'" + SqlText(txtPurpose.Text) +"','" + Session["LoginID"].ToString()+"', now())";				
							}
						}
						else if (empID == "")
						{
							qry =" Insert into VehicleRegister(SregID,Vehicleid,DateTimeOut,DateTimeinExpected,";
							qry += " Name,StartKM,Fuel,Purpose,CreatedBy,CreatedOn )Values('" + cboSubreg.SelectedValue +"', ";            			
							qry += " '" + vehicleID.Trim() + "','" + dateTimeOut + "',"+ expInTime  + "" ; 
                            qry += " '" + SqlText(txtEmpName.Text) + "','" + SqlText(txtStKm.Text) + "',"+ strFuel + ", ";
							qry += " '" + SqlText(txtPurpose.Text) +"','" + Session["LoginID"].ToString()+"', now())";
						
						}
						//Execute the Insert Query
						errMsg = dataService.ExecCommand(qry, ref newEntryID); 
						if(errMsg==string.Empty)	
						{
							//Set the Entry ID in the User Controls
							qry = string.Empty;
							qry = UDFLayout.updateBuildControl(MODULE_NAME, Table1, newEntryID);
							//Execute the UserControls Update Query
							errMsg = dataService.ExecCommand(qry);
						}
						if(errMsg!="")
						{
							lblMesg.Text = FOASCommon.GetErrorDescription(errMsg);														
						}	
						else
						{
							// The redirect passes the sub-register, so the listing reopens on the
							// same one.
							Response.Redirect("Vehicles.aspx?SubRegister="+cboSubreg.SelectedValue);			
						}
					}
					else
					{
						// Excludes this entry's own ID, so resaving an entry that is itself still
						// open is not flagged as a double check-out.
						string openVehicleID = dataService.GetScalar("Select Vehicleid from VehicleRegister where Vehicleid = (Select ID from Vehicles where RegNo='" + SqlText(txtVechRegNo.Text.Trim()) + "') And  DateTimeIn is Null And ID <> " + SqlNumber(id));
						if( openVehicleID.Trim()== vehicleID.Trim())
						{
							lblMesg.Text = txtVechRegNo.Text + "! This Vehicle already checked out!";
							return;
						}
						string qry1= string.Empty;						
						// Each branch nulls the other person columns, so after an update only one
						// of EmpID, CWID or Name is set.
						if (hdntxtEmpType.Value == "Employees")
						{
							qry1 = " UPDATE VehicleRegister SET sRegID='" + cboSubreg.SelectedValue  +"',EmpID='" + empID +"',CWID=NULL,Name=null," ;
							qry1 += " VehicleID=" + vehicleID.Trim() +",StartKM ='" + SqlText(txtStKm.Text) + "',";
							qry1 += " Fuel =" +strFuel+",Purpose ='" + SqlText(txtPurpose.Text) + "', ";
							qry1 += " DateTimeOut='"+ dateTimeOut +"',DateTimeInExpected ="+ expInTime + " " ;	
							qry1 += " LastModifiedBy='" + Session["LoginID"].ToString()+ "'," ;	
							// The UDF update string is appended after this marker, and both run
							// together in one ExecCommand call.
							qry1 += " LastModifiedOn = now() where ID=" + SqlNumber(id) + "!|~|";							
						}
						else if(hdntxtEmpType.Value == "Contractworkers")
						{
							qry1 = " UPDATE VehicleRegister SET sRegID='" + cboSubreg.SelectedValue  +"',EmpID=NULL,Name=null,CWID='" + empID + "' ," ;	
							qry1 += " VehicleID=" + vehicleID.Trim() +",StartKM ='" + SqlText(txtStKm.Text) + "', ";
							qry1 += " Fuel =" +strFuel+",Purpose ='" + SqlText(txtPurpose.Text) + "', ";
							qry1 += " DateTimeOut='"+ dateTimeOut +"',DateTimeInExpected ="+ expInTime + " " ;
							qry1 += " LastModifiedBy='" + Session["LoginID"].ToString()+"', " ;	
							qry1 += " LastModifiedOn = now() where ID=" + SqlNumber(id) + "!|~|";							
						}
						else
						{
							qry1 = " UPDATE VehicleRegister SET sRegID=" + cboSubreg.SelectedValue +", StartKM ='" + SqlText(txtStKm.Text) + "'," ;							
							qry1 += " VehicleID=" + vehicleID.Trim() + ",EmpID=null,CWID=null, ";
							qry1 += " Name='" + SqlText(txtEmpName.Text) +"',Fuel ="+ strFuel + ", ";
							qry1 += " Purpose ='" + SqlText(txtPurpose.Text) + "',DateTimeOut='"+ dateTimeOut +"',";
							qry1 += " DateTimeInExpected =" + expInTime + " LastModifiedBy='" + Session["LoginID"].ToString()+"'," ;	
							qry1 += " LastModifiedOn = now() where ID=" + SqlNumber(id) + "!|~|";							
						}
						//Set the Entry ID in the User Controls
						qry1 += UDFLayout.updateBuildControl(MODULE_NAME, Table1, id);
						//Execute the Customized Update Query
						errMsg = dataService.ExecCommand(qry1);		
						if(errMsg!="")
						{
							lblMesg.Text = FOASCommon.GetErrorDescription(errMsg);														
						}	
						else
						{							
							Response.Redirect("Vehicles.aspx?SubRegister="+cboSubreg.SelectedValue);
						}	
					}
				}	
				else
				{
					lblMesg.Text = FOASCommon.GetErrorDescription(errMsg);
					return;
				}
			}
			//Cancel
			if(e.CommandName =="Cancel")
			{
				Response.Redirect("Vehicles.aspx");
			}
			if(e.CommandName =="UpdateOutDateTime")
			{
				string id,qry=string.Empty;
				//Get the Index of the Row 
				GridViewRow gvrQuickEntry = gvVehicleReg.Rows[int.Parse(e.CommandArgument.ToString())-1]; 
				//The Command argument passed is Index+1 of the Row. 
				id = gvrQuickEntry.Cells[0].Text;
				string errMsg=string.Empty;
				string qryUpdate= string.Empty;
				FOAS._controls.DatePicker dpDateTimeIn = (FOAS._controls.DatePicker)gvrQuickEntry.FindControl("txtActInTime");
				TextBox txtEndKM = (TextBox)gvrQuickEntry.FindControl("txtEndKM");				
				string currTime;
				// A blank return time means now. A typed one is checked against the current
				// minute, the same way as the out time on save.
				if(dpDateTimeIn.DateValue.Trim() == string.Empty)
				{
					currTime = "'" + SqlText(DateFunctions.ConvertDtFormat(FOASCommon.GetCurrentDate_DMY_HM())) + "'";
				}
				else
				{
					currTime = "'" + SqlText(DateFunctions.ConvertDtFormat(dpDateTimeIn.DateValue)) + "'";
					DateTime dtIn = Convert.ToDateTime(DateFunctions.ConvertDtFormat(dpDateTimeIn.DateValue));
					DateTime dueDateTime = new System.DateTime(DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour,System.DateTime.Now.Minute,0);
					if(dueDateTime.CompareTo(dtIn)<0)
					{
						lblMesg.Text = "DateTime In cannot be in future!";
						return;
					}					
				}
				// Check-in sets the end reading and return time, which takes the entry out of the
				// open list that GridViewBind shows.
				qryUpdate = " UPDATE VehicleRegister ";
				qryUpdate+= "SET EndKM='" +SqlText(txtEndKM.Text);
				qryUpdate+= "',DateTimeIn=" + currTime +"";
				qryUpdate += " ,LastModifiedBy='" + Session["LoginID"].ToString()+"'";
				qryUpdate += ",LastModifiedOn=now()";
				qryUpdate+= " Where ID=" + id ; 
				errMsg = dataService.ExecCommand(qryUpdate);
				if(errMsg==string.Empty)
				{
					//If no error then redirect to default page
					Response.Redirect("Vehicles.aspx?SubRegister="+cboSubreg.SelectedValue);
				}
				else if(errMsg.ToLower().Contains("ck_vehicleregister_timecheck"))
				{
					lblMesg.Text = "DateTime In should be greater than DateTime Out!";
				}
				else
				{
					//If Error display it in the label given
					lblMesg.Text=FOASCommon.GetErrorDescription(errMsg);
				}
			}
			if(e.CommandName == "Delete")
			{
				// The "D" right is checked again here, on top of hiding the delete column in
				// GridViewBind.
				AccessMessage = FOASCommon.GetUserAccess(Vehicle.MODULE_NAME, "D");
				if(AccessMessage!="")
				{
					lblMesg.Text = AccessMessage;
					return;
				}
				GridViewRow gvrQuickEntry = gvVehicleReg.Rows[int.Parse(e.CommandArgument.ToString())-1]; 
				//The Command argument passed is Index+1 of the Row.
				string id = gvrQuickEntry.Cells[0].Text;
				string	errMsg=string.Empty;
				errMsg = dataService.ExecCommand("Delete From VehicleRegister where ID =" + id);
				if(errMsg == string.Empty)	
				{
					Response.Redirect("Vehicles.aspx?SubRegister="+cboSubreg.SelectedValue);	
				}
				else
				{
					lblMesg.Text = FOASCommon.GetErrorDescription(errMsg);
				}
			}			
		}

		/*======================================================================
									PAGE FUNCTIONS
		=======================================================================*/
		protected void gvVehicleReg_PageIndexChanging1(Object sender, GridViewPageEventArgs e)
		{
			// Paging only moves the index; GridViewBind reruns the query with the current sort.
			gvVehicleReg.PageIndex=e.NewPageIndex;	
			GridViewBind();
		}
		protected void cboSubreg_SelectedIndexChanged(object sender, EventArgs e)
		{
			GridViewBind();
		}
		protected void gvVehicleReg_RowDataBound(Object sender, GridViewRowEventArgs e)
		{
			if(e.Row.RowType == DataControlRowType.DataRow)
			{
				// Row controls come from the grid template. The hidden Highlight text box carries
				// the SQL flag that decides the overdue colour.
				TextBox txtEndKM = (TextBox)e.Row.FindControl("txtEndKM");
				txtEndKM.Attributes.Add("onkeypress","return isNumeric(event);");
				TextBox txtHighlight = (TextBox)e.Row.FindControl("Highlight");
				if(txtHighlight.Text=="1")
				{
					e.Row.BackColor = FOASCommon.HighlightedRowBackColor();
				}
			}
			// The header is painted with the stored sort column and direction so the sortable
			// column stands out.
			if(e.Row.RowType == DataControlRowType.Header)
			{
				//Paint the sortable Column Differently
				FOASCommon.MakeGridViewHeaderClickable(gvVehicleReg,e.Row,LastSortColumn,LastSortDirection, "DateTime Out");
			}
		}	
		protected void gvVehicleReg_Sorting(object sender, GridViewSortEventArgs e)
		{
			// One stored direction serves all columns. Any value other than " DESC" switches to
			// descending; otherwise it switches to ascending. Clicking a new column therefore
			// flips whatever the last direction was.
			LastSortColumn = e.SortExpression;
			if(LastSortDirection != " DESC")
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
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit. On postbacks it rebuilds the user-defined
		/// field controls in Table1, so they exist to receive posted values before Page_Command
		/// validates and saves them.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			if (IsPostBack)
			{
				//populate the UDF Layout.
				UDFLayout.BuildControl(Vehicle.MODULE_NAME, null, Table1);
			}
		}
		#endregion
	}
}
