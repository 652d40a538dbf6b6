/*
 * Exposes ASMX web methods that look people up by code or token number and write a plain-text
 * answer straight into the HTTP response instead of returning a SOAP value. Each lookup builds an
 * Access-style SQL string and runs it through dataService. It then joins the first row's fields
 * with pipes; no row gives "Invalid" and any exception gives its message text instead. The two
 * token lookups also append an image URL, checking for a file on disk first and falling back to
 * FOASCommon.GetNoImageURL. The existence checks answer "Exists" or "Not Exists", and
 * getServerTime writes the server's local clock.
 */
using System;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Web;
using FOAS.CodeLibrary;
using System.Web.Services;

namespace FOAS.WebServices
{
    [WebService(Namespace = "http://foas.example/foas/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class wsFOAS : System.Web.Services.WebService
    {
        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }

        /// <summary>
        /// Because the method is void, callers read the reply from the response body: six fields in
        /// the order Name|LastName|DeptName|ID|Code|IsActive, so a found row yields six values
        /// joined by five pipes.
        /// </summary>
        [WebMethod]
        public void getEmployeeDetails(string Code)
        {
            string strResult = string.Empty;
            string strSqlEmp = string.Empty;

            strSqlEmp = " SELECT E.Name, E.LastName, E.ID, E.Code, E.IsActive, sub.Name AS DeptName ";
            strSqlEmp += " from Employees E ";
            // The left join keeps employees with no matching department; their DeptName comes back
            // as DBNull, which ToString turns into an empty field.
            strSqlEmp += " Left Join SubTypes sub on sub.ID = E.Deptid " ;
            // A null code becomes empty and each single quote is doubled, so a code such as AB'1
            // is sent as 'AB''1' and stays one string literal.
            strSqlEmp += " Where E.Code='" + (Code ?? string.Empty).Replace("'", "''") + "'";

            try
            {
                DataTable dbTempTableEmp;

                dbTempTableEmp = dataService.GetDataTable(strSqlEmp);
                // Only the first row is read; if several employees share a code, the rest are
                // ignored.
                if (dbTempTableEmp.Rows.Count > 0)
                {
                    strResult = dbTempTableEmp.Rows[0]["NAME"].ToString();
                    strResult = strResult + "|" + dbTempTableEmp.Rows[0]["LastName"].ToString();
                    strResult = strResult + "|" + dbTempTableEmp.Rows[0]["DeptName"].ToString();
                    strResult = strResult + "|" + dbTempTableEmp.Rows[0]["ID"].ToString();
                    strResult = strResult + "|" + dbTempTableEmp.Rows[0]["Code"].ToString();
                    strResult = strResult + "|" + dbTempTableEmp.Rows[0]["IsActive"].ToString();
                }
                else
                {
                    strResult = "Invalid";
                }
            }
            catch (Exception ex)
            {
                // The exception text goes out in place of the data, so clients can tell it from a
                // record only by its shape: an error has no pipe separators unless the message
                // itself contains one.
                strResult = ex.Message;
            }
            HttpContext.Current.Response.Write(strResult);
        }


        [WebMethod]
        public void getTokenDetails(string TokenNo)
        {
            string strResult = string.Empty;
            // Each iif(IsNull(...)) turns a missing lookup name into an empty string, so the
            // sub-register, department and category fields are blank rather than null.
            string strSqlCW = " Select CW.Name, CW.LastName, CW.ImageFileExtn, iif(IsNull(B.Name), '', B.Name) as SubRegister, ";
            strSqlCW += " iif(IsNull(C.Name), '', C.Name) as DeptName, iif(IsNull(D.Name), '', D.Name) as Category, ";
            // Expired is '0' only when today falls within ValidFrom..ValidTo inclusive; a worker
            // whose period ended yesterday gets '1'.
            strSqlCW += " CW.IsActive, CW.ValidFrom, CW.ValidTo, iif((date() >= CW.ValidFrom and date() <= CW.ValidTo), '0', '1') as Expired ";
            // Access SQL needs each additional join nested in parentheses, which is why the FROM
            // clause opens two brackets for three joins.
            strSqlCW += " From ((ContractWorkers CW ";
            strSqlCW += " Left Join SubTypes B on CW.SREGID=B.ID) ";
            strSqlCW += " Left Join SubTypes C on CW.DEPTID = C.ID) ";
            strSqlCW += " Left Join SubTypes D on CW.Category = D.ID ";
            strSqlCW += " Where CW.TokenNo='" + (TokenNo ?? string.Empty).Replace("'", "''") + "'";

            try
            {
                DataTable dbTempTableCW;

                dbTempTableCW = dataService.GetDataTable(strSqlCW);
                if (dbTempTableCW.Rows.Count > 0)
                {
                    // Field order is
                    // Name|LastName|SubRegister|DeptName|Category|IsActive|ValidFrom|ValidTo|ImageFileExtn|Expired|image
                    // URL, eleven fields in all. Clients split by position, so the order must not
                    // change.
                    strResult = dbTempTableCW.Rows[0]["Name"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["LastName"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["SubRegister"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["DeptName"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["Category"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["IsActive"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["ValidFrom"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["ValidTo"].ToString();
                    strResult = strResult + "|" + dbTempTableCW.Rows[0]["ImageFileExtn"].ToString();
                    // A record with a blank ValidFrom or ValidTo is reported as not expired ("0")
                    // whatever the SQL Expired value, since null dates read as empty strings
                    // through ToString.
                    strResult = strResult + "|" + (dbTempTableCW.Rows[0]["ValidFrom"].ToString() == "" || dbTempTableCW.Rows[0]["ValidTo"].ToString() == "" ? "0" : dbTempTableCW.Rows[0]["Expired"].ToString());

                    // The image file is named after the token number plus the stored extension.
                    // This first path is passed to File.Exists, so it must resolve on the server's
                    // file system; the form without the true flag is what goes to the client.
                    string strPath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_ContractWorker, true) +
                                             TokenNo + "." + dbTempTableCW.Rows[0]["ImageFileExtn"].ToString();

                    // The ticks value makes the URL differ on every call, so a browser fetches the
                    // current photo instead of reusing a cached one.
                    if (File.Exists(strPath))
                        strResult = strResult + "|" + FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_ContractWorker) +
                                                 TokenNo + "." + dbTempTableCW.Rows[0]["ImageFileExtn"] + "?time=" + DateTime.Now.Ticks;
                    else
                        strResult = strResult + "|" + FOASCommon.GetNoImageURL();
                }
                else
                {
                    strResult = "Invalid";
                }
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }

            HttpContext.Current.Response.Write(strResult);
        }

        [WebMethod]
        public void getNonEmployeeDetails(string TokenNo)
        {
            string strResult = string.Empty;
            string strSqlNonEmp = " Select NE.Name, NE.LastName, NE.ImageFileExtn, iif(IsNull(B.Name), '', B.Name) as SubRegister, ";
            strSqlNonEmp += " iif(IsNull(C.Name), '', C.Name) as DeptName, iif(IsNull(D.Name), '', D.Name) as Category, ";
            strSqlNonEmp += " NE.IsActive, NE.ValidFrom, NE.ValidTo, ";
            // Unlike the contract-worker query, Expired here is numeric 0 or 1, but ToString
            // yields the same "0"/"1" text, so both token replies share one format.
            strSqlNonEmp += " iif((date() >= NE.ValidFrom and date() <= NE.ValidTo), 0, 1) as Expired ";
            strSqlNonEmp += " From ((NonEmployees NE ";
            strSqlNonEmp += " Left Join SubTypes B on NE.SREGID=B.ID) ";
            strSqlNonEmp += " Left Join SubTypes C on NE.DEPTID = C.ID) ";
            strSqlNonEmp += " Left Join SubTypes D on NE.Category = D.ID ";
            strSqlNonEmp += " Where NE.TokenNo='" + (TokenNo ?? string.Empty).Replace("'", "''") + "' ";

            try
            {
                DataTable dbTempTableNonEmp;

                dbTempTableNonEmp = dataService.GetDataTable(strSqlNonEmp);
                if (dbTempTableNonEmp.Rows.Count > 0)
                {
                    strResult = dbTempTableNonEmp.Rows[0]["Name"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["LastName"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["SubRegister"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["DeptName"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["Category"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["IsActive"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["ValidFrom"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["ValidTo"].ToString();
                    strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["ImageFileExtn"].ToString();

                    // Handle blank validity dates
                    if (dbTempTableNonEmp.Rows[0]["ValidFrom"].ToString() == "" ||
                        dbTempTableNonEmp.Rows[0]["ValidTo"].ToString() == "")
                    {
                        strResult += "|0";
                    }
                    else
                    {
                        strResult = strResult + "|" + dbTempTableNonEmp.Rows[0]["Expired"].ToString();
                    }

                    // Uses the non-employee image folder; otherwise the path check and fallback
                    // match the contract-worker lookup, so this reply also ends with an image URL.
                    string strPath = FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_NonEmployee, true) +
                                             TokenNo + "." + dbTempTableNonEmp.Rows[0]["ImageFileExtn"].ToString();

                    if (File.Exists(strPath))
                        strResult = strResult + "|" + FOASCommon.GetPathInfo(FOASCommon.PathVariables.Images_NonEmployee) +
                                                 TokenNo + "." + dbTempTableNonEmp.Rows[0]["ImageFileExtn"] + "?time=" + DateTime.Now.Ticks;
                    else
                        strResult = strResult + "|" + FOASCommon.GetNoImageURL();
                }
                else
                {
                    strResult = "Invalid";
                }
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }

            HttpContext.Current.Response.Write(strResult);
        }

        [WebMethod]
        public void checkNonEmpTokenExist(string TokenNo)
        {
            string strResult = string.Empty;
            // Only existence matters, so the single selected column is the token itself.
            string strSql = "Select TokenNo from NonEmployees where TokenNo='" + (TokenNo ?? string.Empty).Replace("'", "''") + "'";

            try
            {
                string strTokenExist = dataService.GetScalar(strSql);

                // Not found is assumed only when GetScalar hands back an empty string; any other
                // text counts as a match.
                if (strTokenExist != string.Empty)
                    strResult = "Exists";
                else
                    strResult = "Not Exists";
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            HttpContext.Current.Response.Write(strResult);
        }

        [WebMethod]
        public void checkCWTokenExist(string TokenNo)
        {
            string strResult = string.Empty;
            // Same check run against ContractWorkers, so a token is tested in that table alone.
            string strSql = "Select TokenNo from ContractWorkers where TokenNo='" + (TokenNo ?? string.Empty).Replace("'", "''") + "'";

            try
            {
                string strTokenExist = dataService.GetScalar(strSql);

                if (strTokenExist != string.Empty)
                    strResult = "Exists";
                else
                    strResult = "Not Exists";
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            HttpContext.Current.Response.Write(strResult);
        }

        [WebMethod]
        public void getServerTime()
        {
            // Uses server local time in a month-first, 12-hour pattern with AM/PM and no seconds;
            // clients comparing times must parse this exact pattern.
            HttpContext.Current.Response.Write(DateTime.Now.ToString("MM/dd/yyyy hh:mm tt"));
        }
    }
}
