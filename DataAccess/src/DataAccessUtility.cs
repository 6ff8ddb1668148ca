/*
 * Runs stored procedures and text queries for the web pages and turns their results into bound
 * list and grid controls, DataSets, DataTables, single values, or SqlDataTable rows of trimmed
 * text cells. Most database helpers follow one path: read the connection string, build a command,
 * attach the caller's parameters in list order, open, execute, then close the connection in
 * finally. The helpers that report a status append their own output or return parameter after the
 * caller's parameters. The binding, select and OLE DB write helpers rewrap failures with a fixed
 * message suffix, while the SqlClient non-query helpers, the free-form query and the CSV reader
 * rethrow the caught exception object. Role lookup combines lists from configuration with domain
 * groups, and the remaining members parse cell text, read a CSV file, and return settings.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Web;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI.WebControls;
using System.IO;



namespace DataAccess
{
    /// <summary>
    /// Static helpers shared by the web pages. Every database helper reads the
    /// "OracleConnectionString" connection string, runs one command on a fresh connection, and
    /// closes that connection in a finally block, so a failure never leaves it open.
    /// </summary>
    public static class DataAccessUtility
    {
        /// <summary>
        /// The setting is read on every access. If the "Roles" key is absent, AppSettings returns
        /// null and Split throws a NullReferenceException. An empty "Roles" value gives a single
        /// empty role name.
        /// </summary>
        private static string[] GetRoles
        {
            get
            {
                // "Roles" is a pipe-separated list of role names, and each name is also an
                // appSettings key. For example, "Admin|Editor" needs keys "Admin" and "Editor",
                // each holding comma-separated user names.
                return ConfigurationManager.AppSettings["Roles"].Split('|');
            }
        }

        /// <summary>
        /// Returns one role name from configuration for the given user by scanning each role listed
        /// in "Roles" and then that role's comma-separated user list. For example, with Roles
        /// "Admin|Editor", Admin "ann,bob" and Editor "bob", the user "ann" gives "Admin" and "bob"
        /// gives "Editor". Unlike getUserRoles, this method does not consult the directory.
        /// </summary>
        public static string GetCurrentUserRoles(string userName)
        {
            string[] roles = GetRoles;
            string strCurrentUserRoles = "";
            foreach (string role in roles)
            {
                // Each role name must also exist as an appSettings key, otherwise the lookup
                // returns null and Split throws. Two adjacent commas produce an empty entry, which
                // matches an empty userName.
                string[] users = ConfigurationManager.AppSettings[role].Split(',');
                foreach (string user in users)
                {
                    // This is an exact, case-sensitive match with no trimming, so "bob" and "BOB",
                    // or " BOB" after a comma, do not match.
                    if (user == userName)
                    {
                        // Matching does not stop at the first hit, so if a user appears under
                        // several roles, the role listed last in "Roles" wins. If the user is in
                        // no list, the result is an empty string.
                        strCurrentUserRoles = role;
                    }
                }
            }
            return strCurrentUserRoles;
        }

        /// <summary>
        /// Looks up the current request's identity in the domain and returns the names of its
        /// authorization groups joined by commas, which GetRole passes to the database. Any
        /// exception, for example from an unreachable domain or from no current request, is caught
        /// here. The text built so far is then returned, and it is empty when the failure comes
        /// before the groups loop.
        /// </summary>
        public static string getUserRoles()
        {
            string strCurrentUserRoles = "";
            try
            {
                // With no domain name given, the context uses the default domain of the running
                // process. The using block disposes the context even when an exception leaves the
                // block.
                using(PrincipalContext domainContext = new PrincipalContext(ContextType.Domain))
                {
                    // The identity name is upper-cased before lookup, matching how CurrentUser
                    // reports the user.
                    UserPrincipal objUser = UserPrincipal.FindByIdentity(domainContext, HttpContext.Current.User.Identity.Name.ToUpper());
                    // FindByIdentity returns null when no account matches the name, and in that
                    // case the result stays an empty string.
                    if (objUser != null)
                    {
                        // GetAuthorizationGroups returns security groups, including groups reached
                        // through nesting, so the list can be longer than the user's direct
                        // memberships.
                        var groups = objUser.GetAuthorizationGroups();
                        foreach (var item in groups)
                        {
                            // The groups are joined with commas. For example, groups A and B give
                            // "A,B," before the trim below and "A,B" after it.
                            strCurrentUserRoles = strCurrentUserRoles + item + ",";
                        }
                        strCurrentUserRoles = strCurrentUserRoles.TrimEnd(new Char[] { ',' });
                    }
                }
            }
            catch (Exception ex) { }
            finally { }
            return strCurrentUserRoles;
        }

        /// <summary>
        /// Asks a stored procedure for the user's access level on a page. The domain group text
        /// from getUserRoles and the page title go in, and the procedure's integer output comes
        /// back as text. Any exception from the database call is caught, so a failed call and a
        /// procedure result of 0 both return "0".
        /// </summary>
        public static string GetRole(string argStoredProcedureName, string pageTitle)
        {
            int iRole = 0;
            // This call is outside the try. getUserRoles catches its own errors and then gives an
            // empty string, which is still sent to the procedure.
            string UserRoles = getUserRoles();

            try
            {
                List<OleDbParameter> sqlParameter = new List<OleDbParameter>();
                // OLE DB binds stored procedure parameters by position, so these two must stay in
                // this order, ahead of the output parameter that the called helper appends.
                sqlParameter.Add(new OleDbParameter("V_USER_SAR_ROLES", UserRoles));
                sqlParameter.Add(new OleDbParameter("V_PAGE_TITLE", pageTitle));
                // The helper opens and closes its own connection and converts the output
                // parameter. For example, an output of "2" becomes 2 here and becomes "2" again
                // after ToString.
                iRole = SelectSingleValueViaStoreProcedureParamWithOutPutParam(argStoredProcedureName, sqlParameter);
            }
            catch (Exception ex) { }
            // The procedure's integer result is returned as text, for example 3 becomes "3".
            return iRole.ToString();
        }

        /// <summary>
        /// Runs a procedure that takes no parameters and binds all of its result sets, held in one
        /// DataSet, to the grid. A GridView given a DataSet with no DataMember shows the first
        /// table, so only the first result set appears.
        /// </summary>
        public static void BindGridViewViaProcedure(string argStoredProcedureName, GridView myGrid)
        {
            OleDbConnection conn;
            // If there is no "OracleConnectionString" entry, this line throws a
            // NullReferenceException before the try, so that error reaches the caller without the
            // message suffix. The same holds for every helper that reads this entry.
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);
            try
            {
                OleDbCommand cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Because the connection is already open, Fill leaves it open, and the finally
                // block closes it. If the connection were closed, Fill would open and close it
                // itself.
                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                myGrid.DataSource = ds;
                myGrid.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception whose message is the
                // provider's message plus this fixed suffix.
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                // The connection is closed whether the read succeeded or failed.
                conn.Close();
            }
        }

        /// <summary>
        /// Does the same as BindGridViewViaProcedure, but the caller's parameters are attached in
        /// list order before the connection opens. A null list gives a call with no arguments.
        /// </summary>
        public static void BindGridViewViaProcedureWithParameter(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter, GridView myGrid)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);
            try
            {
                OleDbCommand cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // A null list means the procedure is called with no parameters.
                if (argOleDbParameter == null) { }
                else
                {
                    // Each parameter object joins this command's collection. ADO.NET rejects a
                    // parameter that already belongs to another command's collection, so callers
                    // build a fresh list with fresh parameter objects for each call.
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }

                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                myGrid.DataSource = ds;
                myGrid.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Fills a DropDownList from a parameterless procedure. The result must have a "NAME"
        /// column for the shown text and an "ID" column for each item's value. If either column is
        /// absent, DataBind throws and the catch rewraps the error with the suffix.
        /// </summary>
        public static void BindDropdownListWithoutConditionViaProcedure(string argStoredProcedureName, DropDownList ddl)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            OleDbCommand cmd;
            conn = new OleDbConnection(connString);
            try
            {
                cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                ddl.DataSource = dt;
                ddl.DataTextField = "NAME";
                ddl.DataValueField = "ID";
                ddl.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// This is the conditional version of the dropdown binder. The caller's parameters are
        /// attached in list order before the call, and the result needs the same "NAME" and "ID"
        /// columns.
        /// </summary>
        public static void BindDropdownListWithConditionViaProcedure(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter, DropDownList ddl)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            OleDbCommand cmd;
            conn = new OleDbConnection(connString);
            try
            {
                cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argOleDbParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }

                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);

                // An empty result empties the list and clears the selection, so items from an
                // earlier binding do not remain on the page.
                if (dt.Rows.Count > 0)
                {
                    ddl.DataSource = dt;
                    ddl.DataTextField = "NAME";
                    ddl.DataValueField = "ID";
                    ddl.DataBind();
                }
                else
                {
                    ddl.SelectedIndex = -1;
                    ddl.Items.Clear();
                }

                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Fills a ListBox from a procedure with parameters, using the "NAME" and "ID" columns.
        /// There is no empty-result branch like the one in the dropdown binder, so an empty table
        /// is bound as it is and the selection is not reset here.
        /// </summary>
        public static void BindListboxWithConditionViaProcedure(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter, ListBox lst)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            OleDbCommand cmd;
            conn = new OleDbConnection(connString);
            try
            {
                cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argOleDbParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }

                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);

                lst.DataSource = dt;
                lst.DataTextField = "NAME";
                lst.DataValueField = "ID";
                lst.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Binds a ListBox from a parameterless procedure. Apart from taking no parameters, it
        /// matches the conditional ListBox binder, including the required "NAME" and "ID" columns.
        /// </summary>
        public static void BindListboxWithoutConditionViaProcedure(string argStoredProcedureName, ListBox lst)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            OleDbCommand cmd;
            conn = new OleDbConnection(connString);
            try
            {
                cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                lst.DataSource = dt;
                lst.DataTextField = "NAME";
                lst.DataValueField = "ID";
                lst.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Follows the same steps as BindGridViewViaProcedureWithParameter: parameters are attached
        /// in list order, all result sets go into one DataSet, and the grid is bound to that
        /// DataSet.
        /// </summary>
        public static void BindGridViewWithConditionViaProcedure(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter, GridView myGrid)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);
            try
            {
                OleDbCommand cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argOleDbParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                myGrid.DataSource = ds;
                myGrid.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Binds a DataList through SqlClient instead of OLE DB. It takes SqlParameter objects,
        /// which SqlClient matches to the procedure's parameters by name, so here the list order
        /// does not matter, unlike in the OLE DB binders.
        /// </summary>
        public static void BindDataListWithConditionViaProcedure(string argStoredProcedureName, List<SqlParameter> argSqlParameter, DataList myDataList)
        {
            SqlConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new SqlConnection(connString);
            try
            {
                SqlCommand cmd = new SqlCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argSqlParameter == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argSqlParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                myDataList.DataSource = ds;
                myDataList.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Fills a CheckBoxList from the fixed procedure "sp_setup_selectsystemparameter",
        /// optionally filtered by one parameter name. Each item shows the "pname" column and takes
        /// the "pvalue" column as its value.
        /// </summary>
        public static void BindCheckBoxListWithConditionViaProcedureSETUP(string argParameterName, CheckBoxList chklist)
        {
            SqlConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            SqlCommand cmd;
            conn = new SqlConnection(connString);
            try
            {
                cmd = new SqlCommand("sp_setup_selectsystemparameter", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // When argParameterName is null, the procedure is called with no arguments, so it
                // must then accept a call without @ParameterName.
                if (argParameterName == null) { }
                else
                {
                    // The parameter is only added when a name is given. Its value is cut to the
                    // declared size of 50 characters.
                    cmd.Parameters.Add("@ParameterName", SqlDbType.VarChar, 50).Value = argParameterName;
                }

                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                chklist.DataSource = dt;
                chklist.DataTextField = "pname";
                chklist.DataValueField = "pvalue";
                chklist.DataBind();
                // The first bound row is removed after binding, so the procedure's first row never
                // shows. If the table is empty, RemoveAt(0) throws, and the catch below rewraps
                // that exception.
                chklist.Items.RemoveAt(0);
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        public static void BindCheckBoxListWithConditionViaProcedure(string argStoredProcedureName, List<SqlParameter> argSqlParameter, CheckBoxList chkBoxList)
        {
            SqlConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            SqlCommand cmd;
            conn = new SqlConnection(connString);
            try
            {
                cmd = new SqlCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argSqlParameter == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argSqlParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }

                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                // The data source and both field names must all be set before DataBind, which
                // reads them when it builds the items.
                chkBoxList.DataSource = dt;
                // The column names used for binding come from output parameters, which the caller
                // must supply as "@paramTextField" and "@paramValueField". Their values are read
                // only after Fill has run the procedure.
                chkBoxList.DataTextField = cmd.Parameters["@paramTextField"].Value.ToString();
                chkBoxList.DataValueField = cmd.Parameters["@paramValueField"].Value.ToString();
                chkBoxList.DataBind();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Runs a procedure with ExecuteScalar and returns the first column of the first row as
        /// text. When the procedure returns no rows, ExecuteScalar gives null and ToString throws,
        /// and that error is rewrapped. A DBNull value gives an empty string.
        /// </summary>
        public static string SelectSingleValueViaStoreProcedureParam(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);

            OleDbCommand cmd = new OleDbCommand(argStoredProcedureName, conn);
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                if (argOleDbParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                conn.Open();
                string strReturn = cmd.ExecuteScalar().ToString();
                cmd.Dispose();

                return strReturn;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Runs a procedure for its integer output V_RETURN_VALUE rather than for rows. GetRole
        /// uses this method for page access levels, and InsertUpdateDeleteViaStoreProcedureParam
        /// repeats the same steps for write procedures.
        /// </summary>
        public static int SelectSingleValueViaStoreProcedureParamWithOutPutParam(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);

            OleDbCommand cmd = new OleDbCommand(argStoredProcedureName, conn);
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;

                if (argOleDbParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        // Caller parameters are added in list order, and that order must match the
                        // procedure's parameter order, because OLE DB binds by position.
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                // The connection opens before the output parameter is appended. The command only
                // needs its complete parameter collection when ExecuteNonQuery runs.
                conn.Open(); 
                
                // The output parameter is appended after the caller's parameters, so it must be
                // the procedure's last parameter.
                cmd.Parameters.AddWithValue("V_RETURN_VALUE", DbType.Int32).Direction = ParameterDirection.Output;
                // Output parameter values are filled in only after ExecuteNonQuery completes, so
                // the reads below must come after this call.
                cmd.ExecuteNonQuery();

                int intReturn = 0;
                // A result of "0" stays 0. Any other value must be numeric text, otherwise Convert
                // throws and the catch below rewraps the error.
                if (cmd.Parameters["V_RETURN_VALUE"].Value.ToString() != "0")
                {
                    // For example, an output of 7 gives "7" and then 7. A DBNull output gives an
                    // empty string, which is not "0", so it reaches Convert.ToInt32, which throws
                    // a FormatException that the catch rewraps.
                    intReturn = Convert.ToInt32(cmd.Parameters["V_RETURN_VALUE"].Value.ToString());
                }

                cmd.Dispose();

                return intReturn;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Runs a procedure and returns every result set it produces as the tables of one DataSet,
        /// in the order the procedure emits them.
        /// </summary>
        public static DataSet SelectDataSetViaStoreProcedureParam(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);
            try
            {
                // The adapter starts without a command. SelectCommand is set just before Fill, and
                // it is the only command the adapter uses.
                OleDbDataAdapter myDataAdapter = new OleDbDataAdapter();
                DataSet ds = new DataSet();
                OleDbCommand cmdSelect = new OleDbCommand(argStoredProcedureName, conn);
                cmdSelect.CommandType = CommandType.StoredProcedure;

                if (argOleDbParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        cmdSelect.Parameters.Add(sqlParam);
                    }
                }

                conn.Open();

                myDataAdapter.SelectCommand = cmdSelect;
                myDataAdapter.Fill(ds);

                cmdSelect.Dispose();

                // A DataSet holds its rows in memory, so it can still be used after the finally
                // block closes the connection.
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Works like SelectDataSetViaStoreProcedureParam, except that Fill into a single DataTable
        /// keeps only the first result set.
        /// </summary>
        public static DataTable SelectDataTableViaStoreProcedureParam(string argStoredProcedureName, List<OleDbParameter> argOleDbParameter)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);
            try
            {
                OleDbDataAdapter myDataAdapter = new OleDbDataAdapter();
                DataTable dt = new DataTable();
                OleDbCommand cmdSelect = new OleDbCommand(argStoredProcedureName, conn);
                cmdSelect.CommandType = CommandType.StoredProcedure;

                if (argOleDbParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argOleDbParameter)
                    {
                        cmdSelect.Parameters.Add(sqlParam);
                    }
                }

                conn.Open();

                myDataAdapter.SelectCommand = cmdSelect;
                myDataAdapter.Fill(dt);

                cmdSelect.Dispose();

                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Runs a write procedure and returns its integer output V_RETURN_VALUE. The conversion
        /// works as in SelectSingleValueViaStoreProcedureParamWithOutPutParam, whose steps this
        /// body repeats.
        /// </summary>
        public static int InsertUpdateDeleteViaStoreProcedureParam(string argStoredProcedureName, List<OleDbParameter> argSqlParameter)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);

            try
            {
                OleDbCommand cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argSqlParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argSqlParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                conn.Open();

                // V_RETURN_VALUE is appended after the caller's parameters and after Open. The
                // order relative to Open has no effect, because the collection is read only when
                // the command executes.
                cmd.Parameters.AddWithValue("V_RETURN_VALUE", DbType.Int32).Direction = ParameterDirection.Output;
                cmd.ExecuteNonQuery();

                int intReturn = 0;
                // The same rule applies here: "0" gives 0, any other value must be an integer in
                // text form, and V_RETURN_VALUE must be the procedure's last parameter.
                if (cmd.Parameters["V_RETURN_VALUE"].Value.ToString() != "0")
                {
                    intReturn = Convert.ToInt32(cmd.Parameters["V_RETURN_VALUE"].Value.ToString());
                }

                cmd.Dispose();

                return intReturn;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Runs a write procedure and returns its text output V_RETURN_VALUE instead of an integer,
        /// for procedures that report a message or a generated key as text.
        /// </summary>
        public static string InsUpdDelViaStoreProcedureParam(string argStoredProcedureName, List<OleDbParameter> argSqlParameter)
        {
            OleDbConnection conn;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            conn = new OleDbConnection(connString);
            try
            {
                // Here the connection opens before the command is built, unlike in the other OLE
                // DB helpers. Either order works, because the command needs an open connection
                // only at ExecuteNonQuery.
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(argStoredProcedureName, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argSqlParameter == null) { }
                else
                {
                    foreach (OleDbParameter sqlParam in argSqlParameter)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                // The output text is capped at 200 characters. This parameter is appended last, so
                // it must be the procedure's final parameter.
                cmd.Parameters.Add("V_RETURN_VALUE", OleDbType.VarChar, 200).Direction = ParameterDirection.Output;
                cmd.ExecuteNonQuery();
                string strReturn = string.Empty;
                // An empty output value gives string.Empty. Otherwise the text is returned without
                // trimming.
                if (cmd.Parameters["V_RETURN_VALUE"].Value.ToString() != "")
                {
                    strReturn = cmd.Parameters["V_RETURN_VALUE"].Value.ToString();
                }
                cmd.Dispose();
                return strReturn;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Runs a parameterless procedure and returns its rows as text cells through the
        /// multi-parameter reader.
        /// </summary>
        public static SqlDataTable getDataTableViaStoredProcedure(string argStoredProcedureName)
        {
            // Passing null runs the procedure with no parameters.
            return getDataTableViaMultiParameterStoredProcedure(argStoredProcedureName, null);
        }

        /// <summary>
        /// Wraps the one parameter in a new list, so the single-parameter and multi-parameter
        /// versions share one reading path.
        /// </summary>
        public static SqlDataTable getDataTableViaSingleParameterStoredProcedure(string argStoredProcedureName, SqlParameter argSqlParameter)
        {
            List<SqlParameter> arguments = new List<SqlParameter>();
            arguments.Add(argSqlParameter);
            return getDataTableViaMultiParameterStoredProcedure(argStoredProcedureName, arguments);
        }

        /// <summary>
        /// Fills a standard DataTable through SqlClient, keeping the first result set. The
        /// connection is never opened here: Fill opens and closes it, and the Close in finally then
        /// has no effect on an already closed connection.
        /// </summary>
        public static DataTable GetStandardDataTableViaStoredProcedure(string argStoredProcedureName, List<SqlParameter> argParameters)
        {
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            SqlConnection connection = new SqlConnection(connString);
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand(argStoredProcedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                if (argParameters == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argParameters)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {
                connection.Close();
            }
            return dt;
        }

        /// <summary>
        /// Reads a procedure's rows with a SqlDataReader and copies each value into a SqlDataCell
        /// as text, with the column name and the server type name beside it. Only the first result
        /// set is read, because the loop never moves to another one.
        /// </summary>
        public static SqlDataTable getDataTableViaMultiParameterStoredProcedure(string argStoredProcedureName, List<SqlParameter> argParameters)
        {
            // DataRows is set up front, so a procedure that returns no rows gives an empty list
            // rather than null.
            SqlDataTable results = new SqlDataTable();
            results.DataRows = new List<SqlDataRow>();

            SqlConnection connection;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            connection = new SqlConnection(connString);
            try
            {
                SqlCommand cmd = new SqlCommand(argStoredProcedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                if (argParameters == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argParameters)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                connection.Open();
                SqlDataReader myReader = cmd.ExecuteReader();
                while (myReader.Read())
                {
                    SqlDataRow row = new SqlDataRow();
                    row.DataCells = new List<SqlDataCell>();
                    // Each row gets one cell per column in reader order. As a result, every row
                    // has the same cell count and index i refers to the same column in every row,
                    // which getLastCellFromSqlDataTable depends on.
                    for (int i = 0; i < myReader.FieldCount; i++)
                    {
                        SqlDataCell cell = new SqlDataCell();
                        cell.ColumnName = myReader.GetName(i).ToString();
                        // GetDataTypeName gives the server's type name, such as "int", "decimal"
                        // or "nvarchar", and the null handling below switches on that name.
                        cell.DataType = myReader.GetDataTypeName(i);

                        // Null values are replaced by type name. "int" and "decimal" become "0",
                        // and every other type, including "nvarchar", becomes an empty string, so
                        // cell values are never null.
                        if (myReader.IsDBNull(i))
                        {
                            // For example, a null "bigint" or "datetime" column falls to the
                            // default case and becomes an empty string, while a null "int" becomes
                            // "0".
                            switch (cell.DataType)
                            {
                                case "int":
                                    cell.Value = "0"; break;
                                case "decimal":
                                    cell.Value = "0"; break;
                                case "nvarchar":
                                    cell.Value = ""; break;
                                default:
                                    cell.Value = ""; break;

                            }
                        }
                        else
                        {
                            // Non-null values are converted to text and trimmed, so fixed-width
                            // padding is lost.
                            cell.Value = myReader.GetValue(i).ToString().Trim();
                        }

                        row.DataCells.Add(cell);
                    }
                    results.DataRows.Add(row);
                }
                myReader.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + " Possibly due to failed database read.");
            }
            finally
            {

                connection.Close();
            }
            return results;
        }

        /// <summary>
        /// Wraps the one parameter in a new list and returns the multi-parameter method's output
        /// text.
        /// </summary>
        public static string performSingleParameterNonQueryStoredProcedureWithOutputParameter(string argStoredProcedureName, SqlParameter argSqlParameter)
        {
            List<SqlParameter> arguments = new List<SqlParameter>();
            arguments.Add(argSqlParameter);
            return performMultiParameterNonQueryStoredProcedureWithOutputParameter(argStoredProcedureName, arguments);
        }

        public static string performMultiParameterNonQueryStoredProcedureWithOutputParameter(string argStoredProcedureName, List<SqlParameter> argParameters)
        {
            string returnValue = string.Empty;
            // A new parameter object is created on every call, so it never belongs to another
            // command's collection.
            SqlParameter parameter = new SqlParameter("@return_value", SqlDbType.NVarChar);
            parameter.Value = "";
            parameter.Size = 2000;
            parameter.Direction = ParameterDirection.Output;

            SqlConnection connection;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            connection = new SqlConnection(connString);

            try
            {
                SqlCommand cmd = new SqlCommand(argStoredProcedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                if (argParameters == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argParameters)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }

                // The output parameter is added after the caller's parameters and is named
                // "@return_value", so the procedure must declare an output parameter with that
                // name.
                cmd.Parameters.Add(parameter);
                connection.Open();
                cmd.ExecuteNonQuery();
                // The output parameter holds up to 2000 characters. Its value is trimmed, and a
                // null database value becomes an empty string through ToString.
                returnValue = parameter.Value.ToString().Trim();
            }
            catch (Exception ex)
            {
                // Errors leave through here without the "Possibly due to failed database read."
                // suffix that the binding and select helpers add.
                throw ex;
            }
            finally
            {
                connection.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Wraps the one parameter in a new list and returns the procedure's RETURN value as text.
        /// </summary>
        public static string performSingleParameterNonQueryStoredProcedureWithReturnValue(string argStoredProcedureName, SqlParameter argSqlParameter)
        {
            List<SqlParameter> arguments = new List<SqlParameter>();
            arguments.Add(argSqlParameter);
            return performMultiParameterNonQueryStoredProcedureWithReturnValue(argStoredProcedureName, arguments);
        }

        /// <summary>
        /// Runs a non-query procedure and returns its RETURN value, trimmed, as text. The caller's
        /// parameters are attached first and the return parameter last.
        /// </summary>
        public static string performMultiParameterNonQueryStoredProcedureWithReturnValue(string argStoredProcedureName, List<SqlParameter> argParameters)
        {
            string returnValue = string.Empty;
            SqlParameter parameter = new SqlParameter("@return_value", SqlDbType.NVarChar);
            parameter.Value = "";
            parameter.Size = 2000;
            // This reads the procedure's RETURN value, not an output parameter. Apart from that,
            // it works like the output-parameter variant above.
            parameter.Direction = ParameterDirection.ReturnValue;

            SqlConnection connection;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            connection = new SqlConnection(connString);

            try
            {
                SqlCommand cmd = new SqlCommand(argStoredProcedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argParameters == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argParameters)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }

                // SqlClient binds stored procedure parameters by name and treats a ReturnValue
                // parameter as the procedure's RETURN, so the position of this parameter at the
                // end of the collection does not matter.
                cmd.Parameters.Add(parameter);
                connection.Open();
                cmd.ExecuteNonQuery();
                returnValue = parameter.Value.ToString().Trim();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connection.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Wraps the one parameter in a new list and runs the procedure only for its effects.
        /// </summary>
        public static void performSingleParameterNonQueryStoredProcedure(string argStoredProcedureName, SqlParameter argSqlParameter)
        {
            List<SqlParameter> arguments = new List<SqlParameter>();
            arguments.Add(argSqlParameter);
            performMultiParameterNonQueryStoredProcedure(argStoredProcedureName, arguments);
        }

        /// <summary>
        /// Runs a procedure with ExecuteNonQuery and discards both the affected-row count and any
        /// rows the procedure returns.
        /// </summary>
        public static void performMultiParameterNonQueryStoredProcedure(string argStoredProcedureName, List<SqlParameter> argParameters)
        {
            SqlConnection connection;
            string connString = ConfigurationManager.ConnectionStrings["OracleConnectionString"].ConnectionString;
            connection = new SqlConnection(connString);

            try
            {
                SqlCommand cmd = new SqlCommand(argStoredProcedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;

                if (argParameters == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argParameters)
                    {
                        cmd.Parameters.Add(sqlParam);
                    }
                }
                connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Turns each SqlDataRow into a web TableRow with one TableCell per value, in column order.
        /// Column names are not emitted, so the result has no header row.
        /// </summary>
        public static List<System.Web.UI.WebControls.TableRow> convertSqlDataTableToListOfTableRows( SqlDataTable argSqlDataTable )
        {
            List<System.Web.UI.WebControls.TableRow> results = new List<System.Web.UI.WebControls.TableRow>();
            foreach (SqlDataRow row in argSqlDataTable.DataRows)
            {
                System.Web.UI.WebControls.TableRow resultRow = new System.Web.UI.WebControls.TableRow();
                foreach (SqlDataCell field in row.DataCells)
                {
                    System.Web.UI.WebControls.TableCell cell = new System.Web.UI.WebControls.TableCell();
                    // HtmlEncode turns markup characters into entities, so a value of "<b>" shows
                    // as the literal text "<b>" instead of starting bold text.
                    cell.Text = HttpUtility.HtmlEncode(field.Value);
                    resultRow.Cells.Add(cell);
                }
                results.Add(resultRow);
            }
            return results;
        }

        public static SqlDataCell getFirstCellFromSqlDataTable( SqlDataTable argTable ){
            // This throws if the table has no rows or the first row has no cells.
            return argTable.DataRows[0].DataCells[0];
        }

        /// <summary>
        /// This relies on every row having as many cells as the first row, which the readers in
        /// this class ensure, so the result is the bottom-right cell.
        /// </summary>
        public static SqlDataCell getLastCellFromSqlDataTable(SqlDataTable argTable)
        {
            // The last column is counted from the first row. For 3 rows of 4 cells it returns row
            // 2, cell 3. An empty table throws.
            return argTable.DataRows[argTable.DataRows.Count-1].DataCells[argTable.DataRows[0].DataCells.Count-1];
        }

        public static bool testMultiParameterStoredProcedureSucess(string argStoredProceudreName, List<SqlParameter> argSqlParameters)
        {
            bool result = false;
            // A Bit output comes back as a .NET bool, whose ToString gives "True" or "False", and
            // bool.Parse reads that text back.
            SqlParameter returnCode = new SqlParameter("@returncode", SqlDbType.Bit);
            returnCode.Direction = ParameterDirection.Output;
            // This adds "@returncode" to the caller's own list, so reusing the same list for a
            // second call adds the parameter twice.
            argSqlParameters.Add(returnCode);
            // The helper's returned text is ignored. Only returnCode is read afterwards, because
            // SqlClient writes output values back into the parameter object after execution.
            DataAccessUtility.performMultiParameterNonQueryStoredProcedureWithOutputParameter(argStoredProceudreName, argSqlParameters);

            try
            {
                // bool.Parse accepts only "True" or "False", ignoring case. A null or numeric
                // return code throws.
                result = bool.Parse(returnCode.Value.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public static bool testSingleParameterStoredProcedureSucess(string argStoredProcedureName, SqlParameter argSqlParameter)
        {
            List<SqlParameter> arguments = new List<SqlParameter>();
            arguments.Add(argSqlParameter);
            return testMultiParameterStoredProcedureSucess(argStoredProcedureName, arguments);
        }

        public static SqlDataTable getDataTableFromDB2DatabaseViaQuery(string argQuery)
        {
            return new SqlDataTable();
        }

        /// <summary>
        /// Reads a delimited text file into a DataTable through the Jet 4.0 OLE DB text driver. Jet
        /// 4.0 is a 32-bit provider, so this needs a 32-bit process with the provider installed.
        /// </summary>
        public static DataTable parseCsvFileToDataTableObject(string argFilePathToCsvFile)
        {
            // A missing file gives null, not an empty table, so callers must check for null.
            if (!File.Exists(argFilePathToCsvFile)) return null;
            // GetFullPath resolves a relative path against the process's current directory, so
            // data\in.csv and its absolute form give the same folder and file name.
            string fullpath = Path.GetFullPath(argFilePathToCsvFile);
            string filename = Path.GetFileName(fullpath);
            // The folder path becomes the data source, and the connection string adds a trailing
            // backslash after it.
            string filepath = Path.GetDirectoryName(fullpath);
            // The Jet text driver treats the folder as the database and the file as a table.
            // HDR=No means the first line is read as data and the columns are named F1, F2 and so
            // on.
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"" + filepath
                 + "\\\";Extended Properties=\"text;HDR=No;FMT=Delimited\"";
            // The brackets let a file name with dots or spaces be used as a table name.
            string sql_select = "SELECT * FROM [" + filename + "]";

            DataTable dt = new DataTable();

            // Given a query and a connection string, the adapter creates its own connection, and
            // Fill opens and closes that connection.
            OleDbDataAdapter adapter = new OleDbDataAdapter(sql_select, connectionString);
            try
            {
                adapter.Fill(dt);
            }
            catch (Exception e)
            {
                throw e;
            }
            // The adapter is disposed only on success, because the catch above rethrows before
            // this line.
            adapter.Dispose();
            return dt;
        }

        /// <summary>
        /// Runs a text query against the connection string the caller passes, not the configured
        /// one. The rows come back in the same SqlDataTable shape as
        /// getDataTableViaMultiParameterStoredProcedure, with trimmed text values.
        /// </summary>
        public static SqlDataTable performFreeFormQuery(string argConnectionString, string argQueryString, List<SqlParameter> argParameterList)
        {
            SqlDataTable results = new SqlDataTable();
            results.DataRows = new List<SqlDataRow>();
            SqlConnection conn = new SqlConnection(argConnectionString);

            try
            {
                SqlCommand cmdSelect = new SqlCommand(argQueryString, conn);
                // The query runs as plain text, so any values should be passed as named
                // SqlParameters in the list.
                cmdSelect.CommandType = CommandType.Text;

                if (argParameterList == null) { }
                else
                {
                    foreach (SqlParameter sqlParam in argParameterList)
                    {
                        cmdSelect.Parameters.Add(sqlParam);
                    }
                }
                conn.Open();

                SqlDataReader myReader = cmdSelect.ExecuteReader();
                // Only the first result set is read, one SqlDataRow per reader row, in the order
                // the server returns them.
                while (myReader.Read())
                {
                    SqlDataRow row = new SqlDataRow();
                    row.DataCells = new List<SqlDataCell>();
                    for (int i = 0; i < myReader.FieldCount; i++)
                    {
                        SqlDataCell cell = new SqlDataCell();
                        cell.ColumnName = myReader.GetName(i).ToString();
                        cell.DataType = myReader.GetDataTypeName(i);
                        if (myReader.IsDBNull(i))
                        {
                            // Unlike the stored procedure reader above, every null becomes an
                            // empty string whatever the column type.
                            cell.Value = string.Empty;
                        }
                        else
                        {
                            cell.Value = myReader.GetValue(i).ToString().Trim();
                        }
                        row.DataCells.Add(cell);
                    }
                    results.DataRows.Add(row);
                }
                myReader.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }

            return results;
        }


        /// <summary>
        /// Blank or whitespace text gives 0, and a null argument throws in Trim. Text that is not
        /// an integer is tried as a decimal and truncated toward zero, so "12.7" gives 12 and
        /// "-3.9" gives -3. Anything else gives 0.
        /// </summary>
        public static int parseDataCellValueToInt(string argCellValue)
        {
            int result = 0;

            if (argCellValue.Trim() == string.Empty)
            {
                result = 0;
            }
            else
            {
                try
                {
                    // Int32.Parse uses the current culture and accepts surrounding spaces and a
                    // leading sign, but no group separators. For example, "1,000" fails here, and
                    // then decimal.Parse gives 1000 when the culture's group separator is a comma.
                    // "3000000000" overflows Int32 and parses as a decimal, but the (int) cast
                    // then overflows, so the result is 0.
                    result = Int32.Parse(argCellValue);
                }
                catch (Exception e)
                {
                    try
                    {
                        result = (int)decimal.Parse(argCellValue);
                    }
                    catch (Exception ec)
                    {
                        result = 0;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Blank text gives 0, and a null argument throws in Trim. A float keeps about seven
        /// significant digits, so "123456789" comes back as 123456792.
        /// </summary>
        public static float parseDataCellValueToFloat(string argCellValue)
        {
            float result = 0;

            if (argCellValue.Trim() == string.Empty)
            {
                result = 0;
            }
            else
            {
                try
                {
                    // Parsing uses the current culture, so the decimal separator depends on the
                    // server settings. Unparsable text gives 0.
                    result = float.Parse(argCellValue);
                }
                catch (Exception e)
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Blank or unparsable text gives 0, and a null argument throws in Trim.
        /// </summary>
        public static decimal parseDataCellValueDecimal(string argCellValue)
        {
            decimal result = 0;

            if (argCellValue.Trim() == string.Empty)
            {
                result = 0;
            }
            else
            {
                try
                {
                    // decimal.Parse accepts group separators and a decimal point according to the
                    // current culture. So, in a culture that uses commas and a point, "1,234.567"
                    // gives 1234.567 before rounding and 1234.57 after it.
                    result = decimal.Parse(argCellValue);
                    // Math.Round defaults to banker's rounding, so 2.345 gives 2.34 and 2.355
                    // gives 2.36.
                    result = Math.Round(result,2);
                }
                catch (Exception e)
                {
                    result = 0;
                }
            }
            return result;
        }

        #region Environment
        /// <summary>
        /// Outside a request HttpContext.Current is null, so reading this property throws.
        /// </summary>
        public static string CurrentUser
        {
            get
            {
                // The name is upper-cased so it compares the same way as the directory lookup in
                // getUserRoles.
                return System.Web.HttpContext.Current.User.Identity.Name.ToString().ToUpper();
            }
        }
        #endregion 
        #region ContactInformation
        /// <summary>
        /// Each contact getter returns the setting's text, or null when the key is absent.
        /// </summary>
        public static string TechExpertFullName()
        {
            return ConfigurationManager.AppSettings.Get("TechExpertFullName");
        }
        public static string TechExpertPhone()
        {
            return ConfigurationManager.AppSettings.Get("TechExpertPhone");
        }
        public static string TechExpertEmail()
        {
            return ConfigurationManager.AppSettings.Get("TechExpertEmail");
        }
        /// <summary>
        /// The primary ID is read from the key "TechExpertCorpID", which has no numeric suffix,
        /// unlike the secondary and tertiary keys.
        /// </summary>
        public static string TechExpertCorpIDPrimary()
        {
            return ConfigurationManager.AppSettings.Get("TechExpertCorpID");
        }
        public static string TechExpertCorpIDSecondary()
        {
            return ConfigurationManager.AppSettings.Get("TechExpertCorpID2");
        }
        public static string TechExpertCorpIDTertiary()
        {
            return ConfigurationManager.AppSettings.Get("TechExpertCorpID3");
        }
        public static string TechExpertContactStatement()
        {
            // If a setting is missing, it is concatenated as an empty string, so the sentence
            // still builds.
            return "For assistance: Please contact this application's technical expert, "+TechExpertFullName()+" either via email at "+ TechExpertEmail() +" or via phone at " + TechExpertPhone() + ".";
        }
        #endregion

        #region GIS Target Links
        /// <summary>
        /// The link text is returned exactly as configured, and it is null when the key is absent.
        /// </summary>
        public static string GisTargetEditLink()
        {
            return ConfigurationManager.AppSettings.Get("GisTargetEditLink");
        }

        public static string GisTargetViewLink()
        {
            return ConfigurationManager.AppSettings.Get("GisTargetViewLink");
        }
        #endregion
    }
}
