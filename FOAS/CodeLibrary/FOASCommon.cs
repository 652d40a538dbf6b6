/*
 * Shared helpers for the web application, covering configuration, sessions, access checks, report
 * SQL, licensing and file checks. At application start, rows of the Config table are copied into
 * application state as "Category/Name" keys, and the ACL table is cached. Pages then read settings
 * through GetApplicationVarValue, which falls back to built-in defaults, and check permissions
 * through GetUserAccess against the cached ACL rows. Login stores the login ID in session, and
 * session start fills the user's name, role, admin flag and date format from it. Later helpers
 * read those session values, so they must run after login and session start.
 */
#region Using Directives

using System;
using System.Data;
using System.Web;
using System.Web.Caching;
using System.IO;
using System.Drawing;
using System.Configuration;
using System.Xml;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Text;
using System.Web.UI.HtmlControls;

using FOAS.CodeLibrary;
using FOAS._controls;
using LicenseGenerator;


#endregion

namespace FOAS.CodeLibrary
{
	/// <summary>
	/// Summary description for FOAS common functions.
	/// </summary>
	///
	#region Public Methods

	public static class FOASCommon
	{
		#region Variables

		/// <summary>
		/// Empty until UpdateApplicationVars copies the VersionNo and BuildNo appSettings into
		/// these fields.
		/// </summary>
		public static string APP_VERSION_NO_STRING = string.Empty;
		public static string APP_BUILD_NO_STRING = string.Empty;

		public const string APP_PROJECT_CODE = "FOAS ELRONEX";

		public static string ST_CODE_REG_NAME_VISITORS = "Visitor";
		public static string ST_CODE_REG_NAME_EMPLOYEES = "Employee";
		public static string ST_CODE_REG_NAME_NONEMPLOYEES = "NonEmployee";
		public static string ST_CODE_REG_NAME_CONTRACTWORKERS = "Contractor";
		public static string ST_CODE_REG_NAME_MATERIALS = "Material";
		public static string ST_CODE_REG_NAME_VEHICLES = "Vehicle";
		public static string ST_CODE_REG_NAME_KEYS = "Key";
		public static string ST_CODE_REG_NAME_CALLS = "Call";
		public static string ST_CODE_REG_NAME_MISCELLANEOUS = "Miscellaneous";

		public static string ST_CODE_STATUS = "RowStatus";

		public static string ST_CODE_PRNT_TEMPLATE = "VPTemplate";
		public static string ST_CODE_EMP_CATEGORY = "Empcatg";
		public static string ST_CODE_NONEMP_CATEGORY = "NEmpCatg";
		public static string ST_CODE_CW_CATEGORY = "CwrkCatg";
		public static string ST_CODE_USER_ROLE = "UserRole";
		public static string ST_CODE_ACLMODULE = "ACLModule";

		public static string ST_CODE_MATERIAL_ASSET_TYPE = "AssetType";
		public static string ST_CODE_MATERIAL_ASSET_GROUP = "AssetGroup";
		public static string ST_CODE_MATERIAL_MAKE = "MtrlMake";
		public static string ST_CODE_MATERIAL_TYPE = "MtrlType";
		public static string ST_CODE_MATERIAL_CATEGORY = "MtrlCatg";
		public static string ST_CODE_MATERIAL_GROUP = "MtrlGroup";
		public static string ST_CODE_SUB_REGISTER = "SubTypeDef";
		public static string ST_CODE_VEHICLE_TYPE = "VehType";

		public static string ST_CODE_DEPARTMENT = "Dept";
		public static string ST_CODE_SECTION = "Sect";
		public static string ST_CODE_PURPOSE_OF_VISIT = "PurpVisit";
		public static string ST_CODE_VISITOR_TYPE = "VstrType";
		public static string ST_CODE_BUILDING = "Building";
		public static string ST_CODE_FLOOR = "Floor";

		public static string ST_CODE_BUSINESS_GROUP = "BsnsGroup";
		public static string ST_CODE_COMPANY_TYPE = "CompType";
		public static string ST_CODE_COMPANY_CATEGORY = "CompCatg";
		public static string ST_CODE_COMPANY_GROUP = "CompGroup";
		public static string ST_CODE_CONTACTS_SALUTATION = "ContSltn";
		public static string ST_CODE_CONTACTS_DESIGNATION = "ContDsgn";

		public static string ST_CODE_MEM_IN_DAILY = "MEM_In_Dy";
		public static string ST_CODE_MEM_IN_WEEKLY = "MEM_In_Wy";
		public static string ST_CODE_MEM_IN_MONTHLY = "MEM_In_My";

		public static string ST_CODE_MEM_OUT_DAILY = "MEM_Out_Dy";
		public static string ST_CODE_MEM_OUT_WEEKLY = "MEM_Out_Wy";
		public static string ST_CODE_MEM_OUT_MONTHLY = "MEM_Out_My";

		public static string ST_CODE_ACL_MODULES = "ACLModule";

		public static string ST_CODE_SECURE_AREA = "SAList";

		public static string ST_CODE_DATETIME_FORMAT = "DTFormat";
		/// <summary>
		/// Used as the SubTypes Code by GetRemoteWebCamServerURL when it looks up a host's web-cam
		/// server entry.
		/// </summary>
		public static string ST_CODE_REMOTE_WEBCAM_SERVERS = "RWCS";

		public static string ST_CODE_VISITOR_PASS_FIELD = "VPField";

		/// <summary>
		/// GetRemoteWebCamServerURL is not the only user of shared constants: these two icon paths
		/// are what MakeGridViewHeaderClickable adds to the sorted column's header cell.
		/// </summary>
		public static string GRID_SORT_ICON_UP = "~/themes/foas.new/images/up_arrow.gif";
		public static string GRID_SORT_ICON_DOWN = "~/themes/foas.new/images/down_arrow.gif";


        public static string DATE_INVALID_STRING = "<!error>";

        /// <summary>
        /// Decrypt results are compared with this token to detect failure, in both
        /// IsValidMACAddress and VerifyLicense.
        /// </summary>
        public static string ERROR_STRING = "<!error>";
        public static string REPEAT_COMMAND_STRING = "<!repeat_command>";
        public static string DB_CONNECTION_ERROR_STRING = "<!db_connection_error>";

        public static string MIS_REPORTS_GENERAL = "General";
        public static string MIS_REPORTS_VISITORS_COUNT_DAY_WISE = "Visitors Count Day wise";
        public static string MIS_REPORTS_VISIT_COUNT = "Visit Count";
        public static string MIS_REPORTS_VISITORS_OVERSTAYED = "Visitors Overstayed";
        public static string MIS_REPORTS_VISITORS_OVERSTAYING = "Visitors Overstaying";
        public static string MIS_REPORTS_APPOINTMENTS_LIST = "Appointments List";
        public static string MIS_REPORTS_APPOINTMENTS_MISSED = "Appointments Missed";
        public static string MIS_REPORTS_KEYS_NOT_RETURNED = "Keys Not Returned";
        public static string MIS_REPORTS_MISCELLANEOUS_COUNT = "Miscellaneous Count";
        public static string MIS_REPORTS_MATERIAL_NOT_RETURNED = "Materials Not Returned";
        public static string MIS_REPORTS_VEHICLE_FUEL_CONSUMPTION = "Vehicle Fuel Consumption";

		/// <summary>
		/// GetPathInfo maps each value to a sub folder under the application root; values run from
		/// 0 to 10.
		/// </summary>
		public enum PathVariables : int
		{
			AppRoot = 0,
			WebServices = 1,
			Scripts = 2,
			Images = 3,
			Images_NonEmployee = 4,
			Images_ContractWorker = 5,
			Images_Visitors = 6,
			Theme = 7,
			DatePicker = 8,
			ToolTip = 9,
            Images_Signature = 10
		}

		//Config error string
		public const string CONNECTION_CONFIG_EXCEPTION = "DB Connection setting is not properly configured in Web.Config!";

		#endregion

		#region Application Events

		// Doubles single quotes so that a value can be placed inside a quoted SQL/filter literal
		private static string EscapeSqlText(string Value)
		{
			// A null value returns null, so the caller's quotes surround nothing and the literal
			// becomes ''. Any other value has each quote doubled, for example O'Neil becomes
			// O''Neil.
			if (Value == null)
			{
				return null;
			}
			return Value.Replace("'", "''");
		}

		// Returns the value as a plain number for SQL, or NULL when it is not numeric
		private static string ToSqlNumber(string Value)
		{
			// long.TryParse accepts surrounding white space and a sign, so " 42 " becomes 42. Text
			// such as "4x" or an empty string becomes the SQL word NULL, and a comparison like
			// ID=NULL then matches no row.
			long vNumber;
			if (long.TryParse(Value, out vNumber))
			{
				return vNumber.ToString();
			}
			return "NULL";
		}

		/// <summary>
		/// Builds one row per login and module the login's role has an ACL entry for. Each Access
		/// boolean (-1 or 0) is switched to the digit 1 or 0, and the digits are joined with &amp;
		/// into an eight-character Code in the order Enabled, List, View, Insert, Update, Delete,
		/// Export, Import. For example, a role with only Enabled, List and View set gets
		/// "11100000".
		/// </summary>
		public static DataTable UpdateACLCache()
		{
			// update the ACL Cache. This DataTable is referenced when user tries to view any page
			// using GetUserAccess()

			string vSql = " Select ACL.RoleID, ACL.ModuleID,UL.Name as UserName,UL.LoginID,ST1.Name as ModuleName,";
			vSql+= " switch(Enabled=-1,1,Enabled=0,0) & switch(List=-1,1,List=0,0)";
			vSql+= " & switch(View=-1,1,View=0,0) & switch(Insert=-1,1,Insert=0,0) & ";
			vSql+= " switch(Update=-1,1,Update=0,0) & switch(Delete=-1,1,Delete=0,0)";
			vSql+= " & switch(Export=-1,1,Export=0,0) & switch(Import=-1,1,Import=0,0)  as Code";
			vSql+= " from ACL, SubTypes ST, UserLogins UL,Subtypes ST1";
			vSql+= "  where  ACl.RoleID = ST.ID and";
			vSql+= " ACL.RoleID = UL.RoleID and ACL.ModuleId=ST1.id";
			DataTable dt = dataService.GetDataTable(vSql);

			// The table is cached under "ACL" with an absolute expiry of 12 hours and no sliding
			// expiry. After that, GetUserAccess rebuilds it on first use. ACL edits do not show
			// until this method runs again or the entry expires.
			HttpContext.Current.Cache.Insert("ACL", dt, null, DateTime.Now.AddHours(12), System.Web.Caching.Cache.NoSlidingExpiration);
			return dt;
		}

		/// <summary>
		/// Loads every Config row into application state under the key "Category/Name", so a row
		/// with category system and name grid_page_size becomes "system/grid_page_size". Existing
		/// keys are overwritten. Keys whose rows have been deleted keep their old value, because
		/// nothing is removed.
		/// </summary>
		public static void UpdateApplicationVars()
		{
			HttpApplicationState objApp = HttpContext.Current.Application;

			DataTable dtAppVars = new DataTable();

			string vSql = "Select Category + '/' + [Name] as [Name],[Value] From Config Order by 1";
			dtAppVars = dataService.GetDataTable(vSql);

			//Iterate and update application collection
			foreach (DataRow drow in dtAppVars.Rows)
			{
				// A null Value becomes an empty string here, and GetApplicationVarValue treats
				// that as blank and returns the built-in default.
				objApp[drow["name"].ToString()] = drow["value"].ToString();
			}

			dtAppVars = null;

			// Both appSettings keys must exist; a missing key makes ToString throw a
			// NullReferenceException after the Config values have already been copied.
			APP_VERSION_NO_STRING = ConfigurationManager.AppSettings["VersionNo"].ToString();
			APP_BUILD_NO_STRING = ConfigurationManager.AppSettings["BuildNo"].ToString();
		}

		/// <summary>
		/// Runs when the application starts, and from FOAS_SessionStart when application state has
		/// lost its settings. It reloads settings first, then rebuilds the ACL cache.
		/// </summary>
		public static void FOAS_AppStart()
		{
			UpdateApplicationVars();
			UpdateACLCache();
		}

		// This function gets the virtual root, rooted virtual paths for services on the server
		// i.e. this function returns the application's virtual root path (e.g. /FOASMIS) and
		// then appends the requested sub folder to get something like /FOASMIS/include/webservice/
		public static string GetPathInfo(PathVariables AppVarName)
		{
			return GetPathInfo(AppVarName, false);
		}

		/// <summary>
		/// With bReturnFullPath false, the root is the virtual ApplicationPath, for example "/App".
		/// With true, it is the physical folder. A trailing separator is ensured, and then the
		/// forward-slash sub folder is appended. For example, Scripts on "/App" gives
		/// "/App/include/scripts/", and AppRoot on "/" gives "/".
		/// </summary>
		public static string GetPathInfo(PathVariables AppVarName, bool bReturnFullPath)
		{
			string vRootDir = string.Empty;
			if (bReturnFullPath)
			{
				vRootDir = HttpContext.Current.Request.PhysicalApplicationPath;
			}
			else
			{
				vRootDir = HttpContext.Current.Request.ApplicationPath;
			}

			// The physical path normally ends with a backslash and the virtual root "/" ends with
			// a slash. Only other roots, such as "/App", get a slash added, so the sub folder
			// never joins straight onto the last folder name.
			if (!vRootDir.EndsWith("/") && !vRootDir.EndsWith("\\"))
			{
				vRootDir += "/";
			}

			//return virtual/physical root path to this application
			string vPath = string.Empty;
			// An enum value not listed below leaves vPath empty, so the caller gets just the root.
			switch (AppVarName)
			{
				case PathVariables.AppRoot:
					vPath = "";
					break;

				case PathVariables.WebServices:
					vPath = "include/webservice/";
					break;

				case PathVariables.Scripts:
					vPath = "include/scripts/";
					break;

				case PathVariables.Images:
					vPath = "include/images/";
					break;

				case PathVariables.Images_NonEmployee:
					vPath = "include/images/nonemp/";
					break;

				case PathVariables.Images_ContractWorker:
					vPath = "include/images/cw/";
					break;

				case PathVariables.Images_Visitors:
					vPath = "include/images/visitor/";
					break;

				case PathVariables.Theme:
					vPath = "themes/foas.new/";
					break;

				case PathVariables.DatePicker:
					vPath = "_controls/";
					break;

				case PathVariables.ToolTip:
					vPath = "help/tooltips/";
					break;

                case PathVariables.Images_Signature:
                    vPath = "include/images/sign/";
                    break;

			}

			vPath = vRootDir + vPath;

			return vPath;
		}

		public static string GetNoImageURL()
		{
			// Virtual path of the placeholder photo in the images folder, for example
			// "/App/include/images/__photo_unavailable.gif".
			return GetPathInfo(PathVariables.Images,false) + "__photo_unavailable.gif";
		}

		/// <summary>
		/// Applies the grid settings from application state to a GridView. Enum names are parsed
		/// without regard to case, so "none" and "None" both work. A value that is not a valid enum
		/// name, boolean or integer makes Parse throw. Blank settings fall back to GetDefaultValue,
		/// which gives "None", "True", "NextPreviousFirstLast" and similar values.
		/// </summary>
		public static void SetGridSettings(GridView grdThis)
		{
			grdThis.AllowSorting = true;

			grdThis.GridLines = (GridLines) Enum.Parse(typeof(GridLines), GetApplicationVarValue("system/Grid_Lines"), true);

			grdThis.AllowPaging = Boolean.Parse(GetApplicationVarValue("system/grid_enable_paging"));
			// The pager settings are read only when paging is enabled, so a bad pager value causes
			// no error while paging is off.
			if (grdThis.AllowPaging)
			{
				grdThis.PagerSettings.Mode = (PagerButtons)Enum.Parse(typeof(PagerButtons), GetApplicationVarValue("system/Grid_Pager_Buttons"), true);
				grdThis.PageSize = int.Parse(GetApplicationVarValue("system/grid_page_size"));

				grdThis.PagerSettings.Position = (PagerPosition)Enum.Parse(typeof(PagerPosition), GetApplicationVarValue("system/Grid_Pager_Position"), true);
				grdThis.PagerStyle.HorizontalAlign = (HorizontalAlign)Enum.Parse(typeof(HorizontalAlign), GetApplicationVarValue("system/Grid_Pager_Horizontal_Align"), true);

				grdThis.PagerSettings.FirstPageText = GetApplicationVarValue("system/Grid_Pager_First_Page_text");
				grdThis.PagerSettings.PreviousPageText = GetApplicationVarValue("system/Grid_Pager_Previous_Page_text");
				grdThis.PagerSettings.NextPageText = GetApplicationVarValue("system/Grid_Pager_Next_Page_text");
				grdThis.PagerSettings.LastPageText = GetApplicationVarValue("system/Grid_Pager_Last_Page_text");
			}
		}

		/// <summary>
		/// Needs Session["LoginID"], which LoginUser sets; without it the first ToString throws.
		/// The user row is joined to SubTypes twice, once for the role name and once for the date
		/// format name. If no row matches, no session values are set, and later helpers that read
		/// "DTFormat" or "UserIsAdmin" from session will fail.
		/// </summary>
		public static void FOAS_SessionStart()
		{
			// Look up the user in Users table using LoginID
			string vLoginID = HttpContext.Current.Session["LoginID"].ToString();
			string vSql = " Select ltrim(rtrim(L.Name)+ ' ' + L.LastName) as UserName, R.Name as UserRole, ";
			vSql += " IsAdmin as UserIsAdmin, F.Name as DTFormat ";
			vSql += " From (UserLogins L ";
			vSql += " Left Join SubTypes R on R.ID=L.RoleID) ";
			vSql += " Left Join Subtypes F on F.ID=L.DTFormatID ";
			vSql += " Where LoginID='" + EscapeSqlText(vLoginID) + "'";

			DataTable dtUserDetails = dataService.GetDataTable(vSql);

			if (dtUserDetails.Rows.Count > 0)
			{
				// Initialize the Static variable for resuse in the
				// Application
				HttpContext.Current.Session["UserName"] = dtUserDetails.Rows[0]["UserName"].ToString();
				HttpContext.Current.Session["UserRole"] = dtUserDetails.Rows[0]["UserRole"].ToString();
				HttpContext.Current.Session["UserIsAdmin"] = dtUserDetails.Rows[0]["UserIsAdmin"].ToString();
				// Later helpers use this value as a .NET format string, for example "dd/MM/yyyy
				// hh:mm tt", to format and explain dates.
				HttpContext.Current.Session["DTFormat"] = dtUserDetails.Rows[0]["DTFormat"].ToString();

				// This settings key is missing only when application state has not been loaded,
				// for example after it was cleared. In that case all settings and the ACL cache
				// are reloaded before the session goes on.
				if (HttpContext.Current.Application["system/theme_url"] == null)
				{
					FOAS_AppStart();
				}

				// Session.Timeout is in minutes, and this constructor takes days, hours, minutes,
				// seconds and milliseconds. A 20-minute timeout therefore gives a 20-minute span.
				TimeSpan objts = new TimeSpan(0,0, HttpContext.Current.Session.Timeout, 0,0);
				// Caches the login ID under itself with a sliding expiry equal to the session
				// timeout and low priority. The entry stays as long as it is read again within
				// that span.
				HttpContext.Current.Cache.Insert                                                                                 
					(  
					vLoginID                       
					, vLoginID
					, null
					, DateTime.MaxValue
					, objts                 
					, System.Web.Caching.CacheItemPriority.Low
					, null                       
					);                       
			}
		}

		/// <summary>
		/// Returns an empty string on success and stores the login ID in session. A password
		/// mismatch, an inactive login or an exception each return a message instead. The session
		/// must be populated by FOAS_SessionStart afterwards.
		/// </summary>
		public static string LoginUser(string LoginID, string EncryptedPassword)
		{
			//returns error string. empty string on sucessful login!

			try
			{
				string pwdStatus = string.Empty;
				// The query returns the stored Pwd only when both the login ID and the
				// already-encrypted password match a row. The result is trimmed, so trailing
				// spaces in the stored column do not stop the match.
				pwdStatus = dataService.GetScalar("select pwd from UserLogins where LoginID='"
					+ EscapeSqlText(LoginID) + "' and Pwd='" + EscapeSqlText(EncryptedPassword) + "'").Trim();

				// Check Password Validity - the stored password is returned only when the login ID
				// and the password match, so simply compare it with the entered password
				if (pwdStatus == EncryptedPassword)
				{
					// at this point we know that the login is existing
					// Check if the Login ID is allowed to access the application

					string vFlag = string.Empty;
					// A second lookup returns the login ID only when IsActive is true. The check
					// that follows compares it without regard to case, so "ADMIN" stored and
					// "admin" entered still count as active.
					vFlag = dataService.GetScalar("select LoginID from UserLogins where LoginID='" + EscapeSqlText(LoginID) + "' and IsActive=True").Trim();

					if (vFlag.Trim().ToLower() == LoginID.ToLower())
					{
						HttpContext.Current.Session["LoginID"] = LoginID;
						return string.Empty;
					}
					return "This login has been disabled by the Admin!";
				}
				else
				{
					return "Invalid Login ID/ Password!";
				}
			}
			catch (Exception Ex)
			{
				// Database and other errors come back as the exception text, so a caller cannot
				// tell them apart from login messages except by content.
				return Ex.Message;
			}
		}

		/// <summary>
		/// Signs out of forms authentication, clears every session value and then abandons the
		/// session. On success it returns an empty string.
		/// </summary>
		public static string SignOutUser()
		{
			//returns error string
			try
			{
				FormsAuthentication.SignOut();
				HttpContext.Current.Session.RemoveAll();
				HttpContext.Current.Session.Abandon();
				return string.Empty;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

		public static string GetApplicationVarValue(string Key)
		{
			return GetApplicationVarValue(Key,false);
		}

		/// <summary>
		/// Returns the application-state value for Key. When the key is missing, or its value is
		/// empty or only white space, the built-in default is returned instead. Passing true skips
		/// application state and returns the default directly.
		/// </summary>
		public static string GetApplicationVarValue(string Key, bool bGetDefaultValue)
		{
			//********  Saving DB call. With page based callbacks this value does not change!
			if (bGetDefaultValue)
			{
				return GetDefaultValue(Key);
			}

			HttpApplicationState objApp = HttpContext.Current.Application;

			if (objApp[Key] == null)
			{
                return GetDefaultValue(Key);
			}
			else if (objApp[Key].ToString().Trim() != string.Empty)
			{
                return objApp[Key].ToString();
			}
			else
			{
                return GetDefaultValue(Key);
			}
		}

        /// <summary>
        /// Built-in fallback values, matched on the key in lower case, so
        /// "System/Enable_User_Defined_Fields" finds "system/enable_user_defined_fields". A key not
        /// listed here returns an empty string. Callers that parse the result, such as
        /// SetGridSettings, would then throw.
        /// </summary>
        private static string GetDefaultValue(string Key)
        {
            //work around for controls complaining about blank value
            //after the database upgrade added some new config parameters this
            //code was necessary

            string sDefaultValue = string.Empty;

            switch (Key.ToLower())
            {
                case "system/upload_file_max_size":
                    sDefaultValue = "4096";
                    break;

                case "system/show_auto_print_dialog_in_reports":
                    sDefaultValue = "True";
                    break;

                case "system/reports_preview_rows_per_page":
                    sDefaultValue = "10";
                    break;

                case "system/enable_user_defined_fields":
                    sDefaultValue = "True";
                    break;

                case "system/theme_url":
                    sDefaultValue = "themes/foas.new";
                    break;

                case "system/companylogo":
                    sDefaultValue = "";
                    break;

                case "system/badgelogo":
                    sDefaultValue = "";
                    break;

                case "system/user_homepage":
                    sDefaultValue = "~/registers/Visitors.aspx";
                    break;

                case "system/admin_homepage":
                    sDefaultValue = "~/admin/Users.aspx?new=1";
                    break;

                case "system/smtpclientname":
                    sDefaultValue = "localhost";
                    break;

                case "system/drop_down_lists_select_text":
                    sDefaultValue = "<-Select->";
                    break;

                case "system/date_picker_button_text":
                    sDefaultValue = "?";
                    break;

                case "system/highlighted_row_backcolor":
                    sDefaultValue = "Pink";
                    break;

                case "system/web_cam_server_url":
                    sDefaultValue = "http://localhost:8080/frame.jpg";
                    break;

                case "system/visitor_image_file_extension":
                    sDefaultValue = "jpg";
                    break;

                case "system/subregister_label_caption":
                    sDefaultValue = "Register";
                    break;

                case "system/enable_tooltip":
                    sDefaultValue = "True";
                    break;

                case "system/tooltip_language_code":
                    sDefaultValue = "en-US";
                    break;

                case "system/grid_page_size":
                    sDefaultValue = "10";
                    break;

                case "system/grid_enable_paging":
                    sDefaultValue = "True";
                    break;

                case "system/grid_pager_buttons":
                    sDefaultValue = "NextPreviousFirstLast";
                    break;

                case "system/grid_pager_position":
                    sDefaultValue = "TopAndBottom";
                    break;

                case "system/grid_pager_horizontal_align":
                    sDefaultValue = "Center";
                    break;

                case "system/grid_pager_first_page_text":
                    sDefaultValue = "<< First";
                    break;

                case "system/grid_pager_previous_page_text":
                    sDefaultValue = "< Prev";
                    break;

                case "system/grid_pager_next_page_text":
                    sDefaultValue = "Next >";
                    break;

                case "system/grid_pager_last_page_text":
                    sDefaultValue = "Last >>";
                    break;

                case "system/grid_lines":
                    sDefaultValue = "None";
                    break;

                case "system/do_not_allow_back_dated_checkouts":
                    sDefaultValue = "True";
                    break;

                // Added to enable/disable webcam features in visitor registers
                case "reg_visitors/enable_image_capture":
                    sDefaultValue = "True";
                    break;

                case "reg_visitors/show_print_dialog_after_save":
                    sDefaultValue = "True";
                    break;

                case "reg_visitors/visitor_pass_print_template":
                    sDefaultValue = "Normal Size";
                    break;

                case "reg_visitors/visitor_pass_company_name":
                    sDefaultValue = "";
                    break;

                case "reg_visitors/enable_quick_add":
                    sDefaultValue = "False";
                    break;

                case "reg_visitors/visitor_pass_show_border":
                    sDefaultValue = "False";
                    break;

                case "reg_visitors/auto_generate_pass_no":
                    sDefaultValue = "True";
                    break;

                case "reg_visitors/enable_sign_capture":
                    sDefaultValue = "True";
                    break;

                // Added to enable/disable card scanning features in visitor registers
                case "reg_visitors/enable_card_scan":
                    sDefaultValue = "True";
                    break;

                case "reg_keys/allow_ad_hoc_entries":
                    sDefaultValue = "True";
                    break;

                case "reg_vehicles/allow_ad_hoc_entries":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/allow_ad_hoc_entries":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/allow_back_dated_entry_in_out_register":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/allow_back_dated_entry_in_in_register":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/enable_mail_escalations":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/enable_daily_escalations_in":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/enable_weekly_escalations_in":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/enable_monthly_escalations_in":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/enable_daily_escalations_out":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/enable_weekly_escalations_out":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/enable_monthly_escalations_out":
                    sDefaultValue = "True";
                    break;

                case "reg_materials/mail_fromaddress":
                    sDefaultValue = "automail@mailhost.example";
                    break;

                case "reg_materials/mail_cc_list":
                    sDefaultValue = "";
                    break;

                case "reg_materials/mail_bcc_list":
                    sDefaultValue = "";
                    break;

                case "reg_materials/auto_generate_gp_no":
                    sDefaultValue = "False";
                    break;

                case "reg_materials/enable_asset_movement_mail":
                    sDefaultValue = "False";
                    break;

                case "reg_calls/enable_call_escalations":
                    sDefaultValue = "True";
                    break;

                case "reg_calls/mail_fromaddress":
                    sDefaultValue = "automail@mailhost.example";
                    break;

                case "reg_calls/mail_cc_list":
                    sDefaultValue = "";
                    break;

                case "reg_calls/mail_bcc_list":
                    sDefaultValue = "";
                    break;

            }

            return sDefaultValue;
        }

		/// <summary>
		/// SettingKey is the bare Name, without the "system/" prefix, because the category is fixed
		/// to system. After the update, all settings are reloaded into application state, so the
		/// new value is used at once. A key with no matching row changes nothing in the database.
		/// </summary>
		public static void UpdateSystemSetting(string SettingKey, string SettingValue)
		{
            string vSql = "UPDATE config Set [Value]='" + EscapeSqlText(SettingValue) + "' " +
                "Where [Name]='" + EscapeSqlText(SettingKey) + "' and category='system'";

			dataService.ExecCommand(vSql);

			UpdateApplicationVars();
		}

		public static string GetCurrentDate_DMY_HM()
		{
			// Uses the user's session date format; the result is lower-cased, so an "AM" or "PM"
			// designator comes out as "am" or "pm".
			string DateFormat = HttpContext.Current.Session["DTFormat"].ToString();
			return DateTime.Now.ToString(DateFormat).ToLower();
		}

		/// <summary>
		/// An empty or white-space argument gives an empty string. Other text is parsed with the
		/// current culture's rules, which throws on text it cannot read, and is then reformatted
		/// with the session's DTFormat. A null argument throws on Trim.
		/// </summary>
		public static string GetDate_DMY_HM(string sDateString)
		{
			if (sDateString.Trim() != "")
			{
				DateTime dDate = Convert.ToDateTime(sDateString);
				string DateFormat = HttpContext.Current.Session["DTFormat"].ToString();
				return dDate.ToString(DateFormat);
			}
			return "";
		}

		/// <summary>
		/// Converts two known date-conversion error texts into friendly messages and returns any
		/// other message unchanged. Matching is done on the lower-cased, trimmed message. The
		/// request URL decides between date-only wording, when it contains "material", and
		/// date-time wording.
		/// </summary>
		public static string GetErrorDescription(String ExceptionMessage)
		{
			// Function returns the error message after parsing the Application Exception Message
			//	1. If it is a known error code, return a user friendly (to understand) message
			//	2. Else return the same message

            string DateFormat = HttpContext.Current.Session["DTFormat"].ToString();
            string mException = ExceptionMessage.ToLower().Trim();
            bool isMaterialRegister = HttpContext.Current.Request.RawUrl.ToLower().Contains("material");
                    
			if ((mException.Contains("conversion failed when converting datetime from character string")) ||
                (mException.Contains("string was not recognized as a valid datetime")))
			{
                if (isMaterialRegister)
                {
                    // Only the first ten characters of the format are shown, for example
                    // "dd/MM/yyyy" from "dd/MM/yyyy hh:mm tt". A session format shorter than ten
                    // characters would make Substring throw.
                    return "Invalid Date format! Please enter Date in the following format: " +
                        DateFormat.Substring(0, 10) + "!";
                }
                else
                {
                    return "Invalid DateTime format! Please enter DateTime in the following format: " +
                        DateFormat + "!";
                }
			}
            else if (mException.Contains("the conversion of a char data type to a datetime data type resulted in an out-of-range datetime value"))
			{
                if (isMaterialRegister)
                {
                    return "Invalid Date value!";
                }
                else
                {
                    return "Invalid Date/ DateTime value!";
                }
			}
			else
			{
				// The original message is returned with its original casing, not the lower-cased
				// copy used for matching.
				return ExceptionMessage;
			}
		}

		#endregion

		// Function that validates any operation and sends a message if the user is not authorized to perform
		// the concerned operation. The cached ACL table holds one Code per login and module:
		//			CODE position				ACCESS TYPE
		//				0							Enabled
		//				1							List
		//				2							View
		//				3							Insert
		//				4							Update
		//				5							Delete
		//				6							Export
		//				7							Import

		// Session Variables Used:
		//	UserIsAdmin, LoginID
		public static string GetUserAccess(string Module, string AccessType)
		{
			// default is return string.empty
			// if operation not allowed, return the operation name + not authorized message

			HttpSessionState objSes = HttpContext.Current.Session;

			// Without a session, the response is redirected to the login page. The placeholder
			// text is returned only if the redirect call comes back.
			if (objSes == null)
			{
				HttpContext.Current.Response.Redirect("~/Login.aspx");
				return "SESSION IS NULL";
			}

			string returnMessage = string.Empty;
			string vOutput = "false";
			int vIndex = 0;   // position of the access type in the Code column

			// Admins bypass the ACL entirely. Any UserIsAdmin value other than "false" (case
			// ignored), including "True" or an empty string, returns success at once. A missing
			// value counts as "false".
			if (objSes["UserIsAdmin"] != null)
            {
                vOutput = objSes["UserIsAdmin"].ToString();
            }
			

			if (vOutput.ToLower() != "false")
            {
                return returnMessage;
            }
			

			switch (AccessType)
			{
				case "E":
					vIndex = 0;
					returnMessage = "";
					break;
				case "L":
					vIndex = 1;
					returnMessage = "Search";
					break; 
				case "V":
					vIndex = 2;
					returnMessage = "View";
					break;
				case "I":
					vIndex = 3;
					returnMessage = "Add Data";
					break;
				case "U":
					vIndex = 4;
					returnMessage = "Update Data";
					break;
				case "D":
					vIndex = 5;
					returnMessage = "Delete";
					break;
                case "X":
                    vIndex = 6;
                    returnMessage = "Export Data";
                    break;

                case "M":
                    vIndex = 7;
                    returnMessage = "Import Data";
                    break;

			}

			// A missing or expired cache entry rebuilds the ACL table on demand, so the check
			// still works after the 12-hour expiry.
			DataTable dtTable = (DataTable) HttpContext.Current.Cache.Get("ACL");
			if (dtTable == null)
			{
				dtTable = UpdateACLCache();
			}
			DataView dv = dtTable.DefaultView;
			// Quotes in the login ID and module name are doubled so that they fit inside the
			// filter's quoted literals. Only the first matching row is used.
			dv.RowFilter = "LoginID='" + EscapeSqlText(HttpContext.Current.Session["LoginID"].ToString()) + "' and ModuleName='" + EscapeSqlText(Module) + "'";

			if (dv.Count > 0)
			{
				string vCode = dv[0]["Code"].ToString();

				// Takes the digit at the access type's position. For example, with Code "11100000"
				// and AccessType "I", index 3 gives "0", and the result is "Add Data: You are not
				// authorized to perform this operation in this Module!".
				vCode = vCode.Substring(vIndex, 1);

				if (int.Parse(vCode) == 1)
                {
                    returnMessage = string.Empty;
                }
				else if (AccessType == "E")
				{
					returnMessage = "You do not have access to this Module!";
				}
				else
				{
					returnMessage += ": You are not authorized to perform this operation in this Module!";
				}
			}
			else if (AccessType == "E")
			{
				returnMessage = "You do not have access to this Module!";
			}
			else
			{
				returnMessage += ": You are not authorized to perform this operation in this Module!";
			}

			return returnMessage;

		}

        /// <summary>
        /// Open entries can be edited. An entry is open when its closing time column is null. For
        /// key and vehicle tables that column is DateTimeIn, and for the other tables it is
        /// DateTimeOut. Tables whose name starts with "cal" always return success. The table name
        /// from UDFLayout must be at least three characters, or Substring throws.
        /// </summary>
        public static string IsEntryEditable(string ModuleName, string EntryID)
        {
            string vTable = UDFLayout.GetTableName(ModuleName);

            //do not update the calls register for Calls, return success
            string vModTable = vTable.Substring(0, 3).ToLower();
            if (vModTable == "cal")
            {
                return string.Empty;
            }

            string vFld = "DateTimeOut";

            if ((vModTable == "key") || (vModTable == "veh"))
            {
                vFld = "DateTimeIn";
            }

            // A non-numeric EntryID becomes NULL here, so no row matches and the entry is reported
            // as closed.
            string vSql = "Select ID From " + vTable + " Where ID=" + ToSqlNumber(EntryID) + " And " + vFld + " Is Null";

            // The ID returned is compared with EntryID as text. An open entry passes only when
            // EntryID is written exactly as the database returns it; "5" matches, but "05" or " 5"
            // do not.
            if (dataService.GetScalar(vSql) == EntryID)
            {
                return string.Empty;
            }
            else
            {
                return "This entry is closed and cannot be edited!";
            }

        }

        /// <summary>
        /// Uses the same open-entry test as IsEntryEditable. Closed entries can still be deleted
        /// when the session's UserIsAdmin is "true" (case ignored). That session value must exist,
        /// or ToString throws.
        /// </summary>
        public static string IsEntryDeletable(string ModuleName, string EntryID)
        {
            // Do no allow a entry to be deleted once the entry is closed! 
            // Only exception would be an admin closing and deleting an entry! This exception also
            // is controlled only in the the presentation layer

            string vTable = UDFLayout.GetTableName(ModuleName);

            //allow the calls register to be deleted, return success
            string vModTable = vTable.Substring(0, 3).ToLower();
            if (vModTable == "cal")
            {
                return string.Empty;
            }

            string vFld = "DateTimeOut";

            if ((vModTable == "key") || (vModTable == "veh"))
            {
                vFld = "DateTimeIn";
            }

            string vSql = "Select ID From " + vTable + " Where ID=" + ToSqlNumber(EntryID) + " And " + vFld + " Is Null";

            if (dataService.GetScalar(vSql) == EntryID)
            {
                return string.Empty;
            }
            else
            {
                if (HttpContext.Current.Session["UserIsAdmin"].ToString().ToLower() == "true")
                {
                    return string.Empty;
                }
                else
                {
                    return "This entry is closed and cannot be deleted by a non-admin!";
                }
            }
        }

        public static string GetDropDownSelectText()
        {
            return GetApplicationVarValue("system/drop_down_lists_select_text");
        }

        /// <summary>
        /// Clears the list and rebuilds it with the values "1" for Active and "0" for InActive.
        /// When requested, the configured select text is placed first with an empty value, so an
        /// unchosen list posts back an empty string.
        /// </summary>
        public static void GetStatusList(DropDownList ddList, bool bShowSelectText)
        {
            //Dropdownlist
            ddList.Items.Clear();
            if (bShowSelectText)
            {
                ddList.Items.Add(new ListItem(FOASCommon.GetDropDownSelectText(), ""));
            }
            ddList.Items.Add(new ListItem("Active", "1"));
            ddList.Items.Add(new ListItem("InActive", "0"));
        }

        /// <summary>
        /// Reads the highlight colour by name, for example "Pink", the default.
        /// </summary>
        public static System.Drawing.Color HighlightedRowBackColor()
        {
            return System.Drawing.Color.FromName(FOASCommon.GetApplicationVarValue("system/highlighted_row_backcolor"));
        }

        public static string GetRandomFileName()
        {
            return GetRandomFileName(string.Empty);
        }

        /// <summary>
        /// Joins Path.GetRandomFileName, which already contains a dot and a random three-letter
        /// part, with a timestamp and an optional extension. The timestamp parts are not
        /// zero-padded. Month 3, day 5, hour 14, minute 7, second 9 and millisecond 45 give the
        /// digits "3514794 5" without the space. Month 1 day 12 and month 11 day 2 produce the same
        /// digits, so uniqueness rests on the random part.
        /// </summary>
        public static string GetRandomFileName(string sFileExtensionWithoutDot)
        {
            string vTimeStamp;
            vTimeStamp = System.DateTime.Now.Year.ToString();

            vTimeStamp += System.DateTime.Now.Month.ToString();

            vTimeStamp += System.DateTime.Now.Day.ToString();

            vTimeStamp += System.DateTime.Now.Hour.ToString();

            vTimeStamp += System.DateTime.Now.Minute.ToString();

            vTimeStamp += System.DateTime.Now.Second.ToString();

            vTimeStamp += System.DateTime.Now.Millisecond.ToString();

            // Only an exact empty string counts as having no extension; a null argument reaches
            // the other branch and produces a name ending in a dot.
            if (sFileExtensionWithoutDot == string.Empty)
            {
                return Path.GetRandomFileName() + vTimeStamp;
            }
            else
            {
                return Path.GetRandomFileName() + vTimeStamp + "." + sFileExtensionWithoutDot;
            }

        }

        /// <summary>
        /// Adds a sort arrow image to one header cell. The cell matched is the one whose column
        /// SortExpression equals LastSortColumn. When no sort has been done yet, it is the column
        /// whose HeaderText equals DefaultSortColumn. gridViewRow must have at least as many cells
        /// as the grid has columns.
        /// </summary>
        public static void MakeGridViewHeaderClickable(GridView gridView, GridViewRow gridViewRow, string LastSortColumn, string LastSortDirection, string DefaultSortColumn)
        {

            string vImageUrl = string.Empty;

            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                string vSortExp = gridView.Columns[i].SortExpression;
                TableCell tableCell = gridViewRow.Cells[i];

                if (vSortExp == LastSortColumn)
                {
                    System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                    // The direction is compared with " ASC" including the leading space. An
                    // ascending sort shows the down icon, and any other value shows the up icon.
                    vImageUrl = LastSortDirection == " ASC" ? GRID_SORT_ICON_DOWN : GRID_SORT_ICON_UP;
                    img.ImageUrl = vImageUrl;
                    tableCell.Wrap = false;
                    tableCell.Controls.Add(img);
                }
                else if (string.IsNullOrEmpty(LastSortColumn) && gridView.Columns[i].HeaderText == DefaultSortColumn)
                {
                    System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                    vImageUrl = GRID_SORT_ICON_UP;
                    img.ImageUrl = vImageUrl;
                    gridViewRow.Cells[i].Wrap = false;
                    gridViewRow.Cells[i].Controls.Add(img);
                }
            }
        }

        /// <summary>
        /// Web-cam server entries are SubTypes rows whose Name holds "host^url". The part before
        /// '^' is compared with the given host name, and up to 100 characters after it are
        /// returned. For example, "gate1^cam-url" gives "cam-url" for host "gate1". With no match,
        /// the configured web-cam server URL, or its default, is used.
        /// </summary>
        public static string GetRemoteWebCamServerURL(string RemoteHostName)
        {
            // database always stores the RemoteHostName in "shortname" format i.e. localhost in place of server.domain.com
            // the name comparision should be done before getting the WCS url
            string vSql = "Select Mid(Name, Instr(Name,'^') + 1, 100) as WCSUrl ";
            vSql += " From SubTypes ";
            vSql += " Where Code='" + ST_CODE_REMOTE_WEBCAM_SERVERS + "' ";
            vSql += " And Left(Name, InStr(Name,'^') - 1) = '" + EscapeSqlText(RemoteHostName) + "'";

            string vWCSUrl = dataService.GetScalar(vSql).Trim();

            if (vWCSUrl.Length == 0)
            {
                vWCSUrl = GetApplicationVarValue("system/web_cam_server_url");

            }

            return vWCSUrl;

        }

        public static string GetDateFormat(string ColumnName, string AliasName)
        {
            return GetDateFormat(ColumnName, AliasName, true);
        }

        public static string GetDateFormat(string ColumnName, string AliasName, bool bShowTime)
        {
            return GetDateFormat(ColumnName, AliasName, bShowTime, false);
        }

        /// <summary>
        /// Returns a SQL expression that shows ColumnName as text in the session's date format,
        /// optionally aliased. The expression uses iif, Switch, Format and &amp; concatenation. UDF
        /// columns are tested against an empty string and formatted with Format. Other columns are
        /// tested with isnull and built piece by piece from Day, Month, Year, Hour and Minute. An
        /// empty result becomes ''.
        /// </summary>
        public static string GetDateFormat(string ColumnName, string AliasName, bool bShowTime, bool bIsUDFField)
        {
            string DateFormat = HttpContext.Current.Session["DTFormat"].ToString();

            string vDateFormatString = string.Empty;

            //to handle UDF dates - other formats
            if (bIsUDFField)
            {
                if (bShowTime)
                {
                    // DTFormat is trimmed and compared exactly, so case and spacing must match one
                    // of the four forms.
                    switch (DateFormat.Trim())
                    {
                        case "dd/MM/yyyy hh:mm tt":
                            vDateFormatString = " iif(" +
                                ColumnName +
                                "='', '', Format(" +
                                ColumnName +
                                ", 'dd/mm/yyyy hh:mm AM/PM'))";
                            break;

                        case "dd/MM/yyyy HH:mm":
                              vDateFormatString = " iif(" +
                                ColumnName +
                                "='', '', Format(" +
                                ColumnName +
                                ", 'dd/mm/yyyy HH:mm'))";
                            break;

                        case "MM/dd/yyyy hh:mm tt":
                            vDateFormatString = " iif(" +
                                ColumnName +
                                "='', '', Format(" +
                                ColumnName +
                                ", 'mm/dd/yyyy hh:mm AM/PM'))";
                            break;

                        case "MM/dd/yyyy HH:mm":
                            vDateFormatString = " iif(" +
                                ColumnName +
                                "='', '', Format(" +
                                ColumnName +
                                ", 'mm/dd/yyyy HH:mm'))";
                            break;

                        default:
                            vDateFormatString = " iif(" +
                                ColumnName +
                                "='', '', Format(" +
                                ColumnName +
                                ", 'dd/mm/yyyy HH:mm'))";
                            break;
                    }

                }
                else if (DateFormat.Contains("dd/MM/yyyy"))
                {
                    vDateFormatString = " iif(" +
                        ColumnName +
                        "='', '', Format(" +
                        ColumnName +
                        ", 'dd/mm/yyyy'))";
                }
                else if (DateFormat.Contains("MM/dd/yyyy"))
                {
                    vDateFormatString = " iif(" +
                        ColumnName +
                        "='', '', Format(" +
                        ColumnName +
                        ", 'mm/dd/yyyy'))";
                }
                else
                {
                    vDateFormatString = " iif(" +
                        ColumnName +
                        "='', '', Format(" +
                        ColumnName +
                        ", 'dd/mm/yyyy'))";
                }
            }
            else if (bShowTime)
            {
                switch (DateFormat.Trim())
                {
                    case "dd/MM/yyyy hh:mm tt":
                        // Day and month get a leading zero when they are one digit long, so 5
                        // March gives "05/03/" followed by the year.
                        vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                        " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))";
                        vDateFormatString += " & '/' & ";
                        vDateFormatString += " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))";
                        vDateFormatString += " & '/' & Year(" + ColumnName + ") & ' ' & ";
                        // Switch takes the first true condition. Hours 10 to 12 are used as they
                        // are. Hour 0 shows as 12. Hours 1 to 9 get a leading zero, so 9 gives
                        // "09". Hours above 12 have 12 subtracted, so 15 gives "3". AM or PM is
                        // then chosen by whether the hour is at least 12.
                        vDateFormatString += " Switch((Hour(" + ColumnName + ")>9 and Hour(" + ColumnName + ")<=12), Hour(" + ColumnName + "),";
                        vDateFormatString += " Hour(" + ColumnName + ")=0, 12, Hour(" + ColumnName + ")<10, '0' & Hour(" + ColumnName + "),";
                        vDateFormatString += " Hour(" + ColumnName + ") > 12, Hour(" + ColumnName + ")-12)";
                        vDateFormatString += " & ':' & ";
                        vDateFormatString += " iif(Minute(" + ColumnName + ")<=9, '0' & Minute(" + ColumnName + "), Minute(" + ColumnName + "))";
                        vDateFormatString += " & ' ' & ";
                        vDateFormatString += " iif(Hour(" + ColumnName + ")>=12, 'PM','AM')";
                        vDateFormatString += "))";
                        break;
                        
                    case "dd/MM/yyyy HH:mm":
                        vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                        " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))";
                        vDateFormatString += " & '/' & ";
                        vDateFormatString += " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))";
                        vDateFormatString += " & '/' & Year(" + ColumnName + ") & ' ' & ";
                        // On the 24-hour path, hours and minutes up to 9 get a leading zero, so
                        // 7:05 gives "07:05" and 18:30 gives "18:30".
                        vDateFormatString += " iif(Hour(" + ColumnName + ")<=9, '0' & Hour(" + ColumnName + "), Hour(" + ColumnName + ")) ";
                        vDateFormatString += " & ':' & ";
                        vDateFormatString += " iif(Minute(" + ColumnName + ")<=9, '0' & Minute(" + ColumnName + "), Minute(" + ColumnName + "))";
                        vDateFormatString += "))";
                        break;

                    case "MM/dd/yyyy hh:mm tt":
                        vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                        " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))";
                        vDateFormatString += " & '/' & ";
                        vDateFormatString += " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))";
                        vDateFormatString += " & '/' & Year(" + ColumnName + ") & ' ' & ";
                        vDateFormatString += " Switch((Hour(" + ColumnName + ")>9 and Hour(" + ColumnName + ")<=12), Hour(" + ColumnName + "),";
                        vDateFormatString += " Hour(" + ColumnName + ")=0, 12, Hour(" + ColumnName + ")<10, '0' & Hour(" + ColumnName + "),";
                        vDateFormatString += " Hour(" + ColumnName + ") > 12, Hour(" + ColumnName + ")-12)";
                        vDateFormatString += " & ':' & ";
                        vDateFormatString += " iif(Minute(" + ColumnName + ")<=9, '0' & Minute(" + ColumnName + "), Minute(" + ColumnName + "))";
                        vDateFormatString += " & ' ' & ";
                        vDateFormatString += " iif(Hour(" + ColumnName + ")>=12, 'PM','AM')";
                        vDateFormatString += "))";
                        break;

                    case "MM/dd/yyyy HH:mm":
                        vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                        " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))";
                        vDateFormatString += " & '/' & ";
                        vDateFormatString += " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))";
                        vDateFormatString += " & '/' & Year(" + ColumnName + ") & ' ' & ";
                        vDateFormatString += " iif(Hour(" + ColumnName + ")<=9, '0' & Hour(" + ColumnName + "), Hour(" + ColumnName + ")) ";
                        vDateFormatString += " & ':' & ";
                        vDateFormatString += " iif(Minute(" + ColumnName + ")<=9, '0' & Minute(" + ColumnName + "), Minute(" + ColumnName + "))";
                        vDateFormatString += "))";
                        break;

                    default:
                        vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                        " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))";
                        vDateFormatString += " & '/' & ";
                        vDateFormatString += " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))";
                        vDateFormatString += " & '/' & Year(" + ColumnName + ") & ' ' & ";
                        vDateFormatString += " iif(Hour(" + ColumnName + ")<=9, '0' & Hour(" + ColumnName + "), Hour(" + ColumnName + ")) ";
                        vDateFormatString += " & ':' & ";
                        vDateFormatString += " iif(Minute(" + ColumnName + ")<=9, '0' & Minute(" + ColumnName + "), Minute(" + ColumnName + "))";
                        vDateFormatString += "))";
                        break;
                }

            }
            else if (DateFormat.Contains("dd/MM/yyyy"))
            {
                vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))" +
                " & '/' & " +
                " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))" +
                " & '/' & Year(" + ColumnName + ")" +
                "))";
            }
            else if (DateFormat.Contains("MM/dd/yyyy"))
            {
                vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))" +
                " & '/' & " +
                " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))" +
                " & '/' & Year(" + ColumnName + ")" +
                "))";
            }
            else
            {
                vDateFormatString = " iif(isnull(" + ColumnName + "), '', (" +
                " iif(len(Day(" + ColumnName + "))=1, '0' & Day(" + ColumnName + "), Day(" + ColumnName + "))" +
                " & '/' & " +
                " iif(len(Month(" + ColumnName + "))=1, '0' & Month(" + ColumnName + "), Month(" + ColumnName + "))" +
                " & '/' & Year(" + ColumnName + ")" +
                "))";
            }


            // Without an alias, the expression is returned bare, so the caller can embed it in a
            // larger expression.
            if (AliasName != string.Empty)
            {
                vDateFormatString += " as [" + AliasName + "]";
            }

            return vDateFormatString;
        }

        /// <summary>
        /// Keeps the report-field setup in ReportsConfig in step with the UDF definitions and
        /// returns ExecCommand's result. When UDFs are disabled, every UDF row is deactivated. When
        /// they are enabled, active state, caption and type are copied from UdfDefs first, because
        /// the FieldExp updates that follow filter on the copied IsActive and FieldType.
        /// </summary>
        public static string UpdateReportsUDF()
        {
            StringBuilder sb = new StringBuilder();
            //!|~| used to split batch statement and execute as individual records

            string vEnableUDF = GetApplicationVarValue("System/Enable_User_Defined_Fields");

            if (vEnableUDF.ToLower() == "false")
            {
                //IncludedInReport update not required because only activated fields are added to 
                //the repoting config view which gets rendered
                sb.Append(" Update ReportsConfig");
                sb.Append(" Set IsActive = 0");
                sb.Append(" Where UDF_FieldName is not null");
            }
            else
            {
                sb.Append(" Update ReportsConfig");
                sb.Append(" INNER JOIN UdfDefs U on  ReportsConfig.RegID = U.RegID And");
                sb.Append(" ReportsConfig.UDF_FieldName = U.Code");
                sb.Append(" Set ReportsConfig.IsActive = U.IsActive, ");
                sb.Append(" ReportsConfig.DisplayName = U.Caption, ReportsConfig.FieldType = U.Type !|~| ");

                sb.Append(" Update ReportsConfig ");
                sb.Append(" Set FieldExp = UDF_FieldName ");
                sb.Append(" Where IsActive = True And IncludedInReport = True And");
                sb.Append(" (FieldType = 'Date' Or FieldType = 'DateTime') And UDF_FieldName Like 'UDF%' !|~| ");

                sb.Append(" Update ReportsConfig Set FieldExp = UDF_FieldName");
                sb.Append(" Where IsActive = True And IncludedInReport = True");
                sb.Append(" And (FieldType Not In ('Date','DateTime','List'))");
                sb.Append(" And UDF_FieldName like 'UDF%' !|~| ");

                sb.Append(" Update ReportsConfig");
                // The doubled quotes inside the SQL literal produce an empty-string literal in the
                // stored expression. For example, UDF_FieldName "UDF3" gives FieldExp
                // iif(isnull(UDF3.Name),'',UDF3.Name), which reads the Name of a list item looked
                // up under that field name.
                sb.Append(@" Set FieldExp = 'iif(isnull('+ UDF_FieldName + '.Name),'''','+ UDF_FieldName + '.Name)'");
                sb.Append(" Where IsActive = True And ");
                sb.Append(" IncludedInReport = True And FieldType = 'List' ");
                sb.Append(" And UDF_FieldName like 'UDF%' !|~| ");
            }

            return dataService.ExecCommand(sb.ToString());
        }
      
		/// <summary>
		/// Gets this machine's '|'-separated MAC list and decrypts the licensed list passed in. It
		/// returns true on the first exact, case-sensitive match of a non-empty detected entry. For
		/// example, detected "A|B" and licensed "X|B" match at the second entry of each. An empty
		/// lookup result or a decrypt failure is logged and returns false.
		/// </summary>
		public static bool IsValidMACAddress(string LicensedMACAddressEncrypted)
		{
            string sSoftwareMACstring;
			string[] sSoftwareMACList=null;
			bool isValid=false;

            sSoftwareMACstring=CogentLicenseService.GetMacAddressDLL().Trim();
            if (sSoftwareMACstring.Length == 0)
            {
                ExceptionHandler.LogError(new Exception("License verification failed! Check WMI Services are running"));
                return false;
            }
			// Both the detected addresses and the licensed ones are '|'-separated lists. One exact
			// match between any pair of non-empty entries is enough to accept the licence.
			string[] arrLicense=sSoftwareMACstring.Split('|');
			string detectedMACs;

			detectedMACs=UtilService.DecryptText(LicensedMACAddressEncrypted);
			if (detectedMACs==ERROR_STRING)
			{
                ExceptionHandler.LogError(new Exception("License verification failed! Server ID is Invalid/Corrupt!"));
                return false;
			}
            else
            {
                //Resume operation
                sSoftwareMACList = detectedMACs.Split('|');

                // The break inside the inner loop ends only that loop; the isValid test below is
                // what stops the outer loop after a match.
                for (int i = 0; i <= arrLicense.Length - 1; i++)
                {
                    for (int j = 0; j <= sSoftwareMACList.Length - 1; j++)
                    {
                        if (arrLicense[i] != string.Empty && arrLicense[i] == sSoftwareMACList[j])
                        {
                            isValid = true;
                            break;
                        }
                    }

                    if (isValid)
                    {
                        break;
                    }
                }
            }

			return isValid;
		}

		/// <summary>
		/// Checks the four LIC_KEY rows in SubTypes and returns an empty string when the licence
		/// holds. It returns a message when data is missing or corrupt, a demo period has ended, or
		/// the server ID no longer matches. Unexpected exceptions, such as a non-numeric day count,
		/// are returned as their message.
		/// </summary>
		public static string VerifyLicense()
		{
			string vLicenseKey1 = string.Empty;
			string vLicenseKey2 = string.Empty;
			string vLicenseKey3 = string.Empty;
			string vLicenseKey4 = string.Empty;
            string vLicenseKey4Decrypted = string.Empty;

            string vToday;
            vToday = System.DateTime.Now.Date.ToString("dd/MM/yyyy");

			string vHardDriveSNo = string.Empty;
			string vNoOfDays = string.Empty;
			string vStartDate = string.Empty;
			string vLicenseMode = string.Empty;
			string vSql;

			try
			{
                //Check and modify date related getting reset to 1/1/2000
                vLicenseKey4Decrypted = dataService.GetScalar("Select Name from Subtypes where Code = 'Lic_KEY4'");
                vLicenseKey4Decrypted = CogentCrypt.CogentCrypt.DecryptText(vLicenseKey4Decrypted);
                if (vLicenseKey4Decrypted == "01/01/2000")
                {
                    vSql = "Update Subtypes set Name = '" + CogentCrypt.CogentCrypt.EncryptText(vToday) + "' where Code = 'LIC_KEY4'";
                    dataService.ExecCommand(vSql);
                }


				vSql = "Select Code, Name From SubTypes Where Code Like 'LIC_KEY%' Order By Code";
				DataTable vDt = dataService.GetDataTable(vSql);

				if (vDt.Rows.Count <= 0)
				{
					return "Unable to retrieve any license data!";                    
				}

				// Codes are lower-cased before the switch, so rows stored in any case are found.
				// Rows with other LIC_KEY codes are ignored. A repeated code keeps the value of
				// its last row in Code order.
				foreach (DataRow vDr in vDt.Rows)
				{
					string vLicenseKey = vDr[0].ToString().ToLower();
					switch (vLicenseKey)
					{
						case "lic_key1":
							vLicenseKey1 = vDr[1].ToString();
							break;
						case "lic_key2":
							vLicenseKey2 = vDr[1].ToString();
							break;
						case "lic_key3":
							vLicenseKey3 = vDr[1].ToString();
							break;
						case "lic_key4":
							vLicenseKey4 = vDr[1].ToString();
							break;
					}
				}

				if ((vLicenseKey1 == string.Empty) || (vLicenseKey2 == string.Empty) || (vLicenseKey3 == string.Empty) || (vLicenseKey4 == string.Empty))
				{
					return "Unable to retrieve all license data!";
		
				}

				//START: Decrypt stuffs
				try
				{
					vLicenseMode = CogentCrypt.CogentCrypt.DecryptText(vLicenseKey1);
					vHardDriveSNo = CogentCrypt.CogentCrypt.DecryptText(vLicenseKey2);
					vNoOfDays = CogentCrypt.CogentCrypt.DecryptText(vLicenseKey3);
					vStartDate = CogentCrypt.CogentCrypt.DecryptText(vLicenseKey4);

                    // Only the mode and start date are checked for the failure token here; an
                    // unreadable day count fails later when it is converted to a number.
                    if (vLicenseMode == ERROR_STRING || vStartDate == ERROR_STRING)
                    {
                        return "License data is invalid/corrupt!";
                    }
				}
				catch
				{
					return "License data is invalid/corrupt!";
				}


                DateTime licDate;
                try
                {
                    // The start date must be day/month/year separated by '/'. Part 2 is the year,
                    // part 1 the month and part 0 the day. Fewer parts or an impossible date
                    // return the invalid-date message.
                    string[] arrLicDate = vStartDate.Split('/');
                    licDate = new System.DateTime(Convert.ToInt32(arrLicDate[2]), Convert.ToInt32(arrLicDate[1]), Convert.ToInt32(arrLicDate[0]));
                }
                catch
                {
                    return "License date is invalid/corrupt!";
                }

				//CALCULATE FOR DEMO LICENSE

                TimeSpan timeSpan = System.DateTime.Today - licDate;

				// The start day counts as day 1, so a licence starting today gives 1 and one
				// starting yesterday gives 2.
				int vTotalCount = timeSpan.Days + 1;

				if (vLicenseMode.ToLower() == "demo")
				{
					int vDemoPeriodDaysCount = Convert.ToInt32(vNoOfDays);

					// With a 30-day demo, days 1 to 30 pass and day 31 fails. A start date in the
					// future gives 0 or less and also fails.
					if (vTotalCount >= 1 && vTotalCount <= vDemoPeriodDaysCount)
					{
						return string.Empty;
					}
					else
					{
						return "Demo/trial period expired!";
					}
				}

                // Licences that are not in demo mode pass only when IsValidMACAddress finds a
                // match.
                if (!IsValidMACAddress(vLicenseKey1))
				{
					return "Change in Server ID found!";
				}
				return string.Empty;
			}
			catch (Exception Ex)
			{
				return Ex.Message;
			}

		}

        /// <summary>
        /// When tooltips are enabled, reads the language's XML file from the tooltip folder and
        /// takes the table named after the register's table. If there is no table name, the
        /// register name with spaces removed is used. Controls found under the HTML table whose ID
        /// equals a column caption get that row's non-empty text as a tooltip. Any error, such as a
        /// missing file or table, is logged and the page goes on without tooltips.
        /// </summary>
        public static void ToolTip(string RegisterName, HtmlTable tblMain)
		{
            //function that sets the tooltiptext of a control if the corresponding resource
            //entry found in the xml file
            try
            {

				string vEnableTooltip = GetApplicationVarValue("system/enable_tooltip");
				if (vEnableTooltip.ToLower() == "true")
				{
                    string vLangCode = GetApplicationVarValue("system/tooltip_language_code");
					string vFilePath = GetPathInfo(FOASCommon.PathVariables.ToolTip, true) + vLangCode + ".xml";

					// ReadXml turns each repeated element in the file into a DataTable named after
					// the element. A DataColumn's Caption defaults to its ColumnName, so the
					// element names are what get compared with control IDs.
					DataSet vXmlDs = new DataSet();
					XmlTextReader vDsReader = new XmlTextReader(vFilePath);
					vXmlDs.ReadXml(vDsReader);
					vDsReader.Close();

					DataTable vDt = new DataTable();
					string RegName = UDFLayout.GetTableName(RegisterName);
					if (RegName == string.Empty)
					{
						RegName = RegisterName;
					}
					if (RegName.Contains(" "))
					{
						//just in case it could cause errors
						RegName = RegName.Replace(" ", "");
					}
					vDt = vXmlDs.Tables[RegName];

					int vColumnCount = vDt.Columns.Count;

					// The loops walk the table's rows, their cells, the controls in each cell and
					// those controls' own children. The checks below apply at the last two depths.
					foreach (Control objControl in tblMain.Controls)
					{
						foreach (Control objChildControl in objControl.Controls)
						{
							foreach (Control objGrandChildControl in objChildControl.Controls)
							{
								#region Controls in the 1st level
								// Children of a cell's controls: only editable TextBoxes and
								// DropDownLists are matched here. Each DataRow is tried in turn,
								// and in each row the first column whose caption equals the ID
								// supplies the text.
								foreach (Control objCtrl in objGrandChildControl.Controls)
								{
                                    //Very important to look at the IDs since the o/p of UDF generator
                                    //renders control ID as fieldN and the caption as the maintainable label
                                    foreach (DataRow objDr in vDt.Rows)
                                    {

                                        if (objCtrl is TextBox)
                                        {
                                            TextBox vTextbox = (TextBox)objCtrl;
                                            if (!vTextbox.ReadOnly)
                                            {
                                                for (int i = 0; i < vColumnCount; i++)
                                                {
                                                    if (vTextbox.ID == vDt.Columns[i].Caption &&
                                                        objDr[i].ToString() != string.Empty)
                                                    {
                                                        vTextbox.Attributes.Add("tooltiptext", objDr[i].ToString());
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (objCtrl is DropDownList)
                                        {
                                            DropDownList vDropDownList = (DropDownList)objCtrl;
                                            for (int i = 0; i < vColumnCount; i++)
                                            {
                                                if (vDropDownList.ID == vDt.Columns[i].Caption &&
                                                    objDr[i].ToString() != string.Empty)
                                                {
                                                    vDropDownList.Attributes.Add("tooltiptext", objDr[i].ToString());
                                                    break;
                                                }
                                            }
                                        }
                                    }
								}
								#endregion

								#region Controls in the 2nd level
								// Controls placed directly in a cell: more control types are
								// handled here than at the deeper level. DatePickers get the
								// ToolTip property, while the rest get a "tooltiptext" attribute.
								foreach (DataRow objDr in vDt.Rows)
								{
									if (objGrandChildControl is TextBox)
									{
										TextBox vTextbox = (TextBox)objGrandChildControl;
										if (!vTextbox.ReadOnly)
										{
											for (int i = 0; i < vColumnCount; i++)
											{
												if (vTextbox.ID == vDt.Columns[i].Caption &&
													objDr[i].ToString() != string.Empty)
												{
													vTextbox.Attributes.Add("tooltiptext", objDr[i].ToString());
													break;
												}
											}
										}
									}
                                    else if (objGrandChildControl is DropDownList)
                                    {
                                        DropDownList vDropDownList = (DropDownList)objGrandChildControl;
                                        for (int i = 0; i < vColumnCount; i++)
                                        {
                                            if (vDropDownList.ID == vDt.Columns[i].Caption &&
                                                objDr[i].ToString() != string.Empty)
                                            {
                                                vDropDownList.Attributes.Add("tooltiptext", objDr[i].ToString());
                                                break;
                                            }
                                        }
                                    }
                                    else if (objGrandChildControl is DatePicker)
                                    {
                                        DatePicker vDatePicker = (DatePicker)objGrandChildControl;
                                        for (int i = 0; i < vColumnCount; i++)
                                        {
                                            if (vDatePicker.ID == vDt.Columns[i].Caption &&
                                                objDr[i].ToString() != string.Empty)
                                            {
                                                vDatePicker.ToolTip = objDr[i].ToString();
                                                break;
                                            }
                                        }
                                    }
                                    else if (objGrandChildControl is FileUpload)
                                    {
                                        FileUpload vFileUpload = (FileUpload)objGrandChildControl;
                                        for (int i = 0; i < vColumnCount; i++)
                                        {
                                            if (vFileUpload.ID == vDt.Columns[i].Caption &&
                                                objDr[i].ToString() != string.Empty)
                                            {
                                                vFileUpload.Attributes.Add("tooltiptext", objDr[i].ToString());
                                                break;
                                            }
                                        }
                                    }
									else if (objGrandChildControl is Button)
									{
										Button vButton = (Button)objGrandChildControl;
										for (int i = 0; i < vColumnCount; i++)
										{
											if (vButton.ID == vDt.Columns[i].Caption &&
												objDr[i].ToString() != string.Empty)
											{
												vButton.Attributes.Add("tooltiptext", objDr[i].ToString());
												break;
											}
										}
									}
									else if (objGrandChildControl is HtmlInputButton)
									{
										HtmlInputButton vHtmlButton = (HtmlInputButton)objGrandChildControl;
										for (int i = 0; i < vColumnCount; i++)
										{
											if (vHtmlButton.ID == vDt.Columns[i].Caption &&
												objDr[i].ToString() != string.Empty)
											{
												vHtmlButton.Attributes.Add("tooltiptext", objDr[i].ToString());
												break;
											}
										}
									}
									else if (objGrandChildControl is HtmlGenericControl)
									{
										// Of the generic HTML elements, only those with the IDs
										// spanAdd and spanRemove are given tooltips.
										if (objGrandChildControl.ID == "spanAdd" || objGrandChildControl.ID == "spanRemove")
										{
											for (int i = 0; i < vColumnCount; i++)
											{
												HtmlGenericControl vHtmlGenericControl = (HtmlGenericControl)objGrandChildControl;
												if (vHtmlGenericControl.ID == vDt.Columns[i].Caption &&
													objDr[i].ToString() != string.Empty)
												{
													vHtmlGenericControl.Attributes.Add("tooltiptext", objDr[i].ToString());
													break;
												}
											}
										}
									}
									else if (objGrandChildControl is GridView)
									{
										// Controls inside a GridView are matched cell by cell
										// across every data row of the grid.
										GridView vGridView = (GridView)objGrandChildControl;
										GridViewRowCollection vGridViewRows = vGridView.Rows;
										foreach (GridViewRow vGridViewRow in vGridViewRows)
										{
											TableCellCollection vGridViewCells = vGridViewRow.Cells;
											foreach (TableCell vGridViewTableCell in vGridViewCells)
											{
												foreach (Control vGridViewControl in vGridViewTableCell.Controls)
												{
													if (vGridViewControl is TextBox)
													{
														TextBox vTextbox = (TextBox)vGridViewControl;
														if (!vTextbox.ReadOnly)
														{
															for (int i = 0; i < vColumnCount; i++)
															{
																if (vTextbox.ID == vDt.Columns[i].Caption &&
																	objDr[i].ToString() != string.Empty)
																{
																	vTextbox.Attributes.Add("tooltiptext", objDr[i].ToString());
																	break;
																}
															}
														}
													}
													else if (vGridViewControl is HtmlInputText)
													{
														HtmlInputText vTextbox = (HtmlInputText)vGridViewControl;
														for (int i = 0; i < vColumnCount; i++)
														{
															if (vTextbox.ID == vDt.Columns[i].Caption &&
																objDr[i].ToString() != string.Empty)
															{
																vTextbox.Attributes.Add("tooltiptext", objDr[i].ToString());
																break;
															}
														}
													}
													else if (vGridViewControl is DatePicker)
													{
														DatePicker vDatepicker = (DatePicker)vGridViewControl;
														for (int i = 0; i < vColumnCount; i++)
														{
															if (vDatepicker.ID == vDt.Columns[i].Caption &&
																objDr[i].ToString() != string.Empty)
															{
																vDatepicker.ToolTip = objDr[i].ToString();
																break;
															}
														}
													}
													else if (vGridViewControl is DropDownList)
													{
														DropDownList vDropDownList = (DropDownList)vGridViewControl;
														for (int i = 0; i < vColumnCount; i++)
														{
															if (vDropDownList.ID == vDt.Columns[i].Caption &&
																objDr[i].ToString() != string.Empty)
															{
																vDropDownList.Attributes.Add("tooltiptext", objDr[i].ToString());
																break;
															}
														}
													}
												}
											}
										}
									}
								}
								#endregion
							}
						}
					}
				}
            }
			catch (Exception Ex)
			{
				ExceptionHandler.LogError(Ex);
			}
		}

		/// <summary>
		/// Returns false when no file was posted or the posted file is empty. It does not look at
		/// the content type.
		/// </summary>
		public static bool IsImageFileUploaded(HttpPostedFile ThisFile)
		{
            if (ThisFile == null)
            {
                return false;
            }
            if (ThisFile.ContentLength == 0)
            {
                return false;
            }
            return true;
		}

		/// <summary>
		/// Takes the text after the last dot, in lower case, and accepts five image extensions.
		/// "photo.JPG" gives "jpg" and passes. A name with no dot is compared whole, so a file
		/// named just "png" passes as well.
		/// </summary>
		public static bool IsImageFileName(string fileName)
		{
			string ext = fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower();
			return ext == "jpg" || ext == "jpeg" || ext == "gif" || ext == "png" || ext == "bmp";
		}

		/// <summary>
		/// Runs the checks in order: an image content type with an image file name, an extension
		/// being present, the extension's length, and then the size. The first failing check
		/// returns its message, and an empty string means the file is accepted. ContentType must be
		/// at least five characters long, or Substring throws.
		/// </summary>
		public static string ValidateImageFile(HttpPostedFile ThisFile)
		{
			//vSelectedEx is of the form  .FILEEXTENSION e.g. .JPG
			if (ThisFile.ContentType.ToString().ToLower().Substring(0, 5) != "image" || !IsImageFileName(ThisFile.FileName))
			{
				return "Please select a valid image file to upload (jpeg/gif, etc.)!";
			}
			string vSelectedEx = Path.GetExtension(ThisFile.FileName);

			// A name with no dot, such as "png", passes the check above but has no extension here,
			// so it ends at this message.
			if (vSelectedEx == string.Empty)
			{
				//ex Path.GetExtension("Source.TXT") ------> .TXT
				return "Please select a valid image file to upload (jpeg/gif, etc.)!<br/>(Unable to determine the file type!)";
			}

			vSelectedEx = Path.GetExtension(ThisFile.FileName);
			int vMaxExtLength = 7;

			// Path.GetExtension includes the dot, so ".jpeg" counts as 5 and the limit allows six
			// characters after the dot.
			if (vSelectedEx.Length > vMaxExtLength )
			{
				return "File extension is invalid!";
			}

			int vMaxAllowedFileSize = int.Parse(GetApplicationVarValue("system/upload_file_max_size"));

			// The byte count is divided by 1024 using integer division and compared in kilobytes.
			// With the default limit of 4096, a file of 4096 × 1024 + 1000 bytes rounds down to
			// 4096 and passes, while one of 4097 × 1024 bytes fails.
			if ((ThisFile.ContentLength / 1024) > vMaxAllowedFileSize)
			{
				return "You are trying to upload a large file!<br/>The server has a uploaded file size restriction!<BR>This file cannot be uploaded!";
			}

			return string.Empty;
		}

        public static bool IsDBConnectionException(string ExceptionMessage)
        {
            // Wraps the message in an Exception so that the same substring checks apply to plain
            // text.
            return IsDBConnectionException(new Exception(ExceptionMessage));
        }

        /// <summary>
        /// Reports a connection problem when the message contains any of these fragments. The match
        /// is case-sensitive, so a message differing only in case is not recognised.
        /// </summary>
        public static bool IsDBConnectionException(Exception ex)
        {
            string sErrorBit = @"Could not open a connection to SQL Server";

            string sErrorBit1 = @"No process is on the other end of the pipe";

            string sErrorBit2 = @"The type initializer for 'FOAS.CodeLibrary.dataService' threw an exception";

            string sErrorBit3 = @"SQL Server service has been paused";

            string sErrorBit4 = @"No new connections will be allowed";

            string sErrorBit5 = @"SHUTDOWN is in progress";

            string sErrorBit6 = @"An existing connection was forcibly closed by the remote host";

            string sErrorBit7 = @"an error occurred during the login process";

            string exMsg = ex.Message;

            if (exMsg.Contains(sErrorBit) || 
                exMsg.Contains(sErrorBit1) ||
                exMsg.Contains(sErrorBit2) ||
                exMsg.Contains(sErrorBit3) ||
                exMsg.Contains(sErrorBit4) ||
                exMsg.Contains(sErrorBit5) ||
                exMsg.Contains(sErrorBit6) ||
                exMsg.Contains(sErrorBit7)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Also matches on case-sensitive fragments. The dataService type-initializer text appears
        /// in this list and in IsDBConnectionException, so that error returns true from both.
        /// </summary>
        public static bool IsConnectionPoolingException(Exception ex)
        {
            string sErrorBit = @"ExecuteScalar requires an open and available Connection. The connection's current state is closed";

            string sErrorBit1 = @"The type initializer for 'FOAS.CodeLibrary.dataService' threw an exception";

            string sErrorBit2 = @"A transport-level error has occurred when sending the request to the server";

            

            string exMsg = ex.Message;

            if (exMsg.Contains(sErrorBit) ||
                exMsg.Contains(sErrorBit1) ||
                exMsg.Contains(sErrorBit2)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only checks that the Provider and DataSource appSettings keys are present. Empty values
        /// still count as valid.
        /// </summary>
        public static bool IsWebConfigFileValid()
        {
            if (ConfigurationManager.AppSettings["Provider"] == null ||
                ConfigurationManager.AppSettings["DataSource"] == null)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Derives the next pass number from the highest VisitorRegister ID. An empty result,
        /// "null" or "0" is treated as 1. A maximum of 1001 wraps to 1. For a maximum of 1, the
        /// result is 2 if any row exists and 1 otherwise. Any other maximum is increased by one, so
        /// 57 gives "58". Non-numeric text makes Convert throw.
        /// </summary>
        public static string GetNextPassNo()
        {
            string sql = "";
            string strCount = "";
            long vCount = 0;
            long vNextModPassNo = 0;

            sql += " Select Max(ID) from VisitorRegister";
            strCount = dataService.GetScalar(sql);
            if (strCount == "" || strCount.ToLower() == "null" || strCount == "0")
            {
                strCount = "1";
            }
            vNextModPassNo = Convert.ToInt64(strCount);

            if (vNextModPassNo == 1001)
            {
                vNextModPassNo = 1;
            }
            else if (vNextModPassNo == 1)
            {
                sql = " Select Count(*) From VisitorRegister";
                vCount = Convert.ToInt64(dataService.GetScalar(sql));
                if (vCount > 0)
                {
                    vNextModPassNo = vNextModPassNo + 1;
                }

            }

            else
            {
                vNextModPassNo = vNextModPassNo + 1;
            }


            return Convert.ToString(vNextModPassNo);
        }

        /// <summary>
        /// Runs only when VisitorRegister has no rows. RESEED 0 on a table that has held rows makes
        /// the next identity value 1, so the IDs that GetNextPassNo reads start again from 1.
        /// </summary>
        public static void ResetPassNo()
        {
            long vCount = 0;
            string sql = "";

            sql = " Select Count(*) From VisitorRegister";
            vCount = Convert.ToInt64(dataService.GetScalar(sql));
            if (vCount == 0)
            {
                sql = " DBCC CHECKIDENT ('VisitorRegister',RESEED,0)";
                dataService.ExecCommand(sql);
            }

        }


    }
		#endregion

}
