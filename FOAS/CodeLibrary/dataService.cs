/*
 * Gives the web application its OLE DB access to a Jet database. Each read or write opens its own
 * connection through GetDBConnection. That method loads provider, data source and both passwords
 * from AppSettings into static fields while the provider field is empty, then builds the
 * connection string. Reads go through GetDataTableInternal (first table of a filled DataSet) or
 * GetScalar. Writes go through the ExecCommand overloads, which run one or several statements in a
 * transaction and report failure as returned text rather than as an exception. The SubType and
 * SubRegister helpers build parameterised SELECTs over SubTypes for drop-down lists, optionally
 * led by a placeholder row with ID 0.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Configuration;

namespace FOAS.CodeLibrary
{
    /// <summary>
    /// Description : Common Data Service , for Database connection, retrieving data, etc..,
    /// have all generic methods common througl the web application
    /// </summary>        
    public static class dataService
    {
        #region Exception handle method

        /// <summary>
        /// Returns the exception the caller should throw. A pooling failure first triggers a fresh
        /// GetDBConnection call and becomes an exception carrying the repeat-command text. A
        /// connection failure becomes one carrying the connection-error text. Anything else is
        /// returned unchanged. The pooling check runs first, so an error matching both predicates
        /// gets the repeat message. If the reconnect itself throws, that exception escapes from
        /// here instead of the mapped one.
        /// </summary>
        private static Exception DataServiceExceptionHandler(Exception ex)
        {
            if (FOASCommon.IsConnectionPoolingException(ex))
            {
                GetDBConnection();
                return new Exception(FOASCommon.REPEAT_COMMAND_STRING);
            }

            if (FOASCommon.IsDBConnectionException(ex))
            {
                 return new Exception(FOASCommon.DB_CONNECTION_ERROR_STRING);
            }
            return  ex;
        }

        #endregion

        #region Methods to setup Database Connection

        /// <summary>
        /// Connection settings held for the life of the app domain. sProviderName also acts as the
        /// marker that they have been loaded, since GetDBConnection reloads only while it is blank.
        /// </summary>
        private static string sProviderName = string.Empty;
        private static string sDataSource = string.Empty;
        private static string sDataBasePasswordEncrypted = string.Empty;
        private static string sDataBasePasswordPlainText = string.Empty;
        /// <summary>
        /// Holds whichever password last went into a connection string. That is the decrypted one,
        /// or the plain-text one after a login failure. While it is non-empty it is reused without
        /// decrypting again.
        /// </summary>
        private static string sDataBasePassword = string.Empty;

        /// <summary>
        /// Provider and DataSource must be non-empty or an exception is thrown. The two password
        /// keys may be empty. A failed check leaves sProviderName blank, so the next
        /// GetDBConnection call tries the load again. A key missing from AppSettings yields null,
        /// and ToString() on it throws NullReferenceException instead of the configuration message.
        /// </summary>
        private static void PopulateConnectionVars()
        {
            sProviderName = ConfigurationManager.AppSettings["Provider"].ToString();
            if (sProviderName == string.Empty)
            {
                throw new Exception("DB Connection setting is not properly configured in Web.Config!");
            }

            sDataSource = ConfigurationManager.AppSettings["DataSource"].ToString();
            if (sDataSource == string.Empty)
            {
                throw new Exception("DB Connection setting is not properly configured in Web.Config!");
            }

            sDataBasePasswordEncrypted = ConfigurationManager.AppSettings["PwdEncrypted"].ToString();
            sDataBasePasswordPlainText = ConfigurationManager.AppSettings["PwdPlain"].ToString();
       }

        /// <summary>
        /// Returns an opened connection that the caller owns and must dispose. The string is
        /// Provider and Data Source followed by a Jet database-password clause. The decrypted
        /// password is tried first. Only one of the three login or password messages below leads to
        /// a single retry with the plain-text password. Any other failure, including one from that
        /// retry, propagates to the caller.
        /// </summary>
        private static OleDbConnection GetDBConnection()
        {
            OleDbConnection oConn;
            string sConnectionString = String.Empty;
            try
            {
                // Trim means a whitespace-only provider value also counts as not loaded.
                if (sProviderName.Trim() == string.Empty)
                {
                    PopulateConnectionVars();
                }

                
                // Let us prepare the connection string.
                sConnectionString = sConnectionString + "Provider=" + sProviderName + " ;";

                // With provider P and source D the string now reads "Provider=P ;Data Source=D ;".
                // Each pair ends in a space and semicolon, so the password pair can be appended
                // directly.
                sConnectionString = sConnectionString + "Data Source=" + sDataSource + " ;";
                

                try
                {
                    // First try to connect using database  password encrypted.
                    if (sDataBasePassword == string.Empty)
                    {
                        // Decryption runs only when nothing is cached, so normally once per app
                        // domain.
                        sDataBasePassword = UtilService.DecryptText(sDataBasePasswordEncrypted);
                    }
                    oConn = new OleDbConnection();
                    oConn.ConnectionString = sConnectionString + "Jet OLEDB:Database Password=" + sDataBasePassword + " ;";
                    // Open is where a wrong password surfaces, and the catch below inspects that
                    // message.
                    oConn.Open();
                }
                catch (Exception ex)
                {
                    // Okay, give it up. Check if it is a password issue and try one 
                    // more time with plain text to be on the safe side.
                    // Messages are lower-cased before matching. Only these login or password
                    // errors lead to the plain-text retry; any other error is rethrown.
                    if (ex.Message.ToLower().Contains("an error occurred during the login process") || 
                        ex.Message.ToLower().Contains("not a valid password") || 
                        ex.Message.ToLower().Contains("authentication failure"))
                    {
                        // The plain-text password is cached before Open, so it stays cached even
                        // if this second attempt fails. Later calls then try it first.
                        sDataBasePassword = sDataBasePasswordPlainText;
                        oConn = new OleDbConnection();
                        oConn.ConnectionString = sConnectionString + "Jet OLEDB:Database Password=" + sDataBasePassword + " ;";
                        oConn.Open();
                    }
                    else
                    {
                        throw ex;
                    }
                }

                // If you are here, then the connection is okay.
                return oConn;
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Methods to do transaction e.g. Executing query, returning datatable, executing command

        /// <summary>
        /// Runs CommandText as a query and returns its first result table, or a new empty DataTable
        /// when Fill produced none. OLE DB binds parameters by position, so the array must list
        /// values in the order their ? markers appear. The connection, adapter and DataSet are
        /// disposed in finally. Any error from disposal is swallowed, so it never replaces the
        /// result or the mapped exception.
        /// </summary>
        private static DataTable GetDataTableInternal(string CommandText, params OleDbParameter[] parameters)
        {
            // These are created up front so the finally block always has objects to dispose, even
            // when GetDBConnection throws before they are reassigned.
            OleDbConnection oConn = new OleDbConnection();
            OleDbDataAdapter oAdpt = new OleDbDataAdapter();
            DataSet dsDetails = new DataSet();

            try
            {
                oConn = GetDBConnection();
                oAdpt = new OleDbDataAdapter(CommandText, oConn);
                // A null array is skipped. The one-argument GetDataTable reaches this method with
                // an empty params array, which adds nothing.
                if (parameters != null)
                {
                    oAdpt.SelectCommand.Parameters.AddRange(parameters);
                }
                dsDetails = new DataSet();
                oAdpt.Fill(dsDetails);
                if (dsDetails.Tables.Count > 0)
                {
                    return dsDetails.Tables[0];
                }
                else
                {
                    return new DataTable();
                }
            }
            catch (Exception ex)
            {
                throw DataServiceExceptionHandler(ex);
            }
            finally
            {
                try
                {
                    oConn.Dispose();
                    oAdpt.Dispose();
                    dsDetails.Dispose();

                }
                catch { }
            }
        }

        /// <summary>
        /// For queries with no ? markers.
        /// </summary>
        public static DataTable GetDataTable(string CommandText)
        {
            return GetDataTableInternal(CommandText);
        }

        /// <summary>
        /// Values must follow the order of the ? markers in CommandText.
        /// </summary>
        public static DataTable GetDataTable(string CommandText, params OleDbParameter[] parameters)
        {
            return GetDataTableInternal(CommandText, parameters);
        }

        /// <summary>
        /// Turns ID text into a parameter value. Text that parses as an integer becomes an int, so
        /// "12" becomes 12. Anything else stays as text, and null becomes an empty string.
        /// </summary>
        private static object GetIdParameterValue(string sID)
        {
            int iID;
            if (int.TryParse(sID, out iID))
            {
                return iID;
            }
            return sID ?? string.Empty;
        }

        /// <summary>
        /// Returns the first column of the first row as text. When ExecuteScalar returns null
        /// because there are no rows, the result is an empty string. A DBNull value also gives an
        /// empty string through ToString. Errors are mapped by DataServiceExceptionHandler and
        /// rethrown.
        /// </summary>
        public static string GetScalar(string CommandText)
        {
            OleDbConnection oConn = new OleDbConnection();
            OleDbCommand oCmd = new OleDbCommand();

            try
            {
                object objResult = null;
                oConn = GetDBConnection();
                oCmd.CommandType = CommandType.Text;
                oCmd.Connection = oConn;
                oCmd.CommandText = CommandText;
                objResult = oCmd.ExecuteScalar();
                if (objResult == null)
                {
                    objResult = "";
                }
                return (objResult.ToString());

            }
            catch (Exception ex)
            {
                throw DataServiceExceptionHandler(ex);
            }
            finally
            {
                try
                {
                    oConn.Dispose();
                    oCmd.Dispose();
                }
                catch { }
            }
        }



        /// <summary>
        /// The overloads without LastIdentity pass a throwaway string. All but the last default
        /// bIsSingleStmt to false, which splits CommandText on the separator.
        /// </summary>
        public static string ExecCommand(string CommandText)
        {
            string str=string.Empty;
            return ExecCommand(CommandText,ref str, false);
        }

        public static string ExecCommand(string CommandText, ref string LastIdentity)
        {
            return ExecCommand(CommandText, ref LastIdentity, false);
        }

        public static string ExecCommand(string CommandText, bool bIsSingleStmt)
        {
            string str=string.Empty;
            return ExecCommand(CommandText, ref str, bIsSingleStmt);
        }

        public static string ExecCommand(string CommandText, ref string LastIdentity, bool bIsSingleStmt)
        {
            OleDbConnection oConn = new OleDbConnection();
            OleDbCommand oCmd = new OleDbCommand();

            CommandText = CommandText.Trim();
            if (CommandText != "")
            {
                // The first three characters, upper-cased, must be one of the five allowed
                // prefixes, else "Invalid Command!" is returned. Only the start of the whole text
                // is checked, not each split piece. Text shorter than three characters throws
                // ArgumentOutOfRangeException here. That is outside the try, so it reaches the
                // caller as an exception.
                string sVerb = CommandText.Substring(0,3).ToUpper();
                if (sVerb != "INS" && sVerb != "UPD" && sVerb != "DEL" && sVerb != "DEC" && sVerb != "DBC")
                {
                    return "Invalid Command!";
                }
               

                try
                {
                    oConn = GetDBConnection();
                    // The transaction is set on the command before any execute, because OLE DB
                    // rejects commands on a connection with a pending transaction unless they
                    // carry it.
                    OleDbTransaction oTran = oConn.BeginTransaction();
                    oCmd.CommandType = CommandType.Text;
                    oCmd.Connection = oConn;
                    oCmd.Transaction = oTran;

                    if (!bIsSingleStmt)
                    {
                        string[] seperator = { "!|~|" };
                        // For example, "INSERT ...!|~|UPDATE ..." runs as two statements in order.
                        // Empty pieces, such as from a trailing separator, are skipped.
                        string[] commands = CommandText.Split(seperator, StringSplitOptions.None);
                        for(int i = 0; i < commands.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(commands[i]))
                            {
                                oCmd.CommandText = commands[i];
                                oCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    else
                    {
                        oCmd.CommandText = CommandText;
                        oCmd.ExecuteNonQuery();
                    }

                    // The identity is read on the same connection and transaction as the
                    // statements. The statements reuse the one command, so they share its
                    // transaction and connection.
                    oCmd.CommandText = "Select @@IDENTITY";
                    LastIdentity = oCmd.ExecuteScalar().ToString();
                    // Commit comes only after the identity read. If anything fails earlier, the
                    // transaction is never committed before the connection is disposed.
                    oTran.Commit();
                    return string.Empty;

                }
                catch (Exception ex)
                {
                    // LastIdentity stays unchanged when the failure comes before the identity
                    // read.
                    return ex.Message;
                }
                finally
                {
                    try
                    {
                        oConn.Dispose();
                        oCmd.Dispose();
                    }
                    catch { }
                }
            }
            else
            {
                return string.Empty;
            }
  
        }
        #endregion

        #region Methods for getting sub type lists

        /// <summary>
        /// An empty parent ID adds no ParentID filter.
        /// </summary>
        public static DataTable GetSubTypeList(string smKey)
        {
            return GetSubTypeList(smKey, string.Empty);
            
        }

        /// <summary>
        /// Returns active SubTypes rows (Name, ID, SortNo) whose Code equals smKey, ordered by
        /// SortNo. Each parameter is added right after its ? marker, which keeps the positional
        /// binding aligned.
        /// </summary>
        public static DataTable GetSubTypeList(string smKey, string sParentID)
        {

            
            string sCommandText;
            List<OleDbParameter> parameters = new List<OleDbParameter>();

            sCommandText = @" Select Name, ID, SortNo ";
            sCommandText += @" From SubTypes ";
            sCommandText += @" Where Code = ? ";
            parameters.Add(new OleDbParameter("@Code", smKey ?? string.Empty));
            sCommandText += @" and IsActive = True ";
            // Only String.Empty skips the filter. A null sParentID is not equal to it, so the
            // filter is added with an empty-string value from GetIdParameterValue.
            if (sParentID != string.Empty)
            {
                sCommandText += @" and ParentID = ?";
                parameters.Add(new OleDbParameter("@ParentID", GetIdParameterValue(sParentID)));
            }
            sCommandText += @" Order By SortNo ";

            try
            {
                return GetDataTableInternal(sCommandText, parameters.ToArray());
            }
            catch (Exception ex)
            {
                throw DataServiceExceptionHandler(ex);
            }


        }

        public static DataTable GetSubTypeList(string smKey, bool addSelectText, string selText)
        {
            return GetSubTypeList(smKey, addSelectText, selText, string.Empty);
        }

        /// <summary>
        /// With addSelectText false this delegates to the two-argument overload. With true, a UNION
        /// puts a placeholder row in front: FOASCommon's drop-down text, ID 0 and SortNo 0. The
        /// pages treat a selected value of "0" as no filter. The placeholder SELECT yields one copy
        /// per SubTypes row, and UNION collapses the copies into one row. An empty SubTypes table
        /// therefore gives no placeholder. Ordering by SortNo puts it first only while real rows
        /// have SortNo above 0.
        /// </summary>
        public static DataTable GetSubTypeList(string smKey, bool addSelectText, string selText, string sParentID)
        {

            string sCommandText;
            DataTable dt;

            if (addSelectText)
            {
                 selText = FOASCommon.GetDropDownSelectText();
                List<OleDbParameter> parameters = new List<OleDbParameter>();

                sCommandText = @" Select '" + selText + "' as Name, 0 as ID, 0 as SortNo From SubTypes";
                sCommandText += @" Union ";
                sCommandText += @" Select Name,ID, SortNo";
                sCommandText += @" From SubTypes ";
                sCommandText += @" Where Code = ? ";
                parameters.Add(new OleDbParameter("@Code", smKey ?? string.Empty));
                sCommandText += @" and IsActive = True ";
                if (sParentID != string.Empty)
                {
                    sCommandText += @" and ParentID = ?";
                    parameters.Add(new OleDbParameter("@ParentID", GetIdParameterValue(sParentID)));
                }
                sCommandText += @" Order By SortNo ";
                try
                {
                    dt = GetDataTableInternal(sCommandText, parameters.ToArray());
                }
                catch (Exception ex)
                {
                    throw DataServiceExceptionHandler(ex);
                }
            }
            else
            {
                return GetSubTypeList(smKey, sParentID);
            }

            return dt;

        }


        /// <summary>
        /// Returns active SubReg rows whose ParentID is the ID of the Register row named
        /// RegisterName. When no Register row matches, the result is empty. The = comparison needs
        /// the subquery to return at most one row, so two Register rows with the same name make Jet
        /// raise an error.
        /// </summary>
        public static DataTable GetSubRegisterList(string RegisterName)
        {

            string sCommandText;
            List<OleDbParameter> parameters = new List<OleDbParameter>();

            sCommandText = @" Select Name, ID, SortNo ";
            sCommandText += @" From SubTypes ";
            sCommandText += @" Where Code = 'SubReg' ";
            sCommandText += @" And ParentID=(Select ID From SubTypes Where Code='Register' And Name=?) ";
            parameters.Add(new OleDbParameter("@RegisterName", RegisterName ?? string.Empty));
            sCommandText += @" And IsActive = True ";

            sCommandText += @" Order By SortNo ";

            try
            {
                return GetDataTableInternal(sCommandText, parameters.ToArray());
            }
            catch (Exception ex)
            {
                throw DataServiceExceptionHandler(ex);
            }


        }

        /// <summary>
        /// Same placeholder UNION as the SubTypes overload, but real names are right-trimmed.
        /// Without the placeholder it delegates to the one-argument overload.
        /// </summary>
        public static DataTable GetSubRegisterList(string RegisterName, bool addSelectText, string selText)
        {

            string sCommandText;
            DataTable dt;

            if (addSelectText)
            {
                selText = FOASCommon.GetDropDownSelectText();
                List<OleDbParameter> parameters = new List<OleDbParameter>();

                sCommandText = @" Select '" + selText + "' as Name, 0 as ID, 0 as SortNo From SubTypes";
                sCommandText += @" Union ";
                sCommandText += @" Select rtrim(Name) as Name, ID as ID, SortNo as SortNo ";
                sCommandText += @" From SubTypes ";
                sCommandText += @" Where Code = 'SubReg' ";
                sCommandText += @" And ParentID=(Select ID From SubTypes Where Code='Register' And Name=?) ";
                parameters.Add(new OleDbParameter("@RegisterName", RegisterName ?? string.Empty));
                sCommandText += @" And IsActive = True ";

                sCommandText += @" Order By SortNo ";
                try
                {
                    dt = GetDataTableInternal(sCommandText, parameters.ToArray());
                }
                catch (Exception ex)
                {
                    throw DataServiceExceptionHandler(ex);
                }
            }
            else
            {
                return GetSubRegisterList(RegisterName);
            }

            return dt;

        }

        #endregion



    }
}
