/*
 * Looks up a user's access level for one page in two steps. First it collects the user's domain
 * authorization groups from Active Directory into one comma-separated string. Then it passes that
 * string and the page title, in that order, to the named stored procedure, whose single output
 * value becomes the level. Any exception along the way leaves the level at 0.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.DirectoryServices.AccountManagement;
using DataAccess;

namespace VMT
{
    /// <summary>
    /// The access level of a user for a page, as DataAccessUtility.GetRole finds it for the
    /// signed-in user: "0" means no access.
    /// </summary>
    public static class UserRole
    {
        public static string CallNewUserRoleWebService(string argStoredProcedureName, string pageTitle, string userName)
        {
            int iRole = 0;
            try
            {
                string userRoles = "";
                using (PrincipalContext domainContext = new PrincipalContext(ContextType.Domain))
                {
                    UserPrincipal objUser = UserPrincipal.FindByIdentity(domainContext, userName);
                    if (objUser != null)
                    {
                        foreach (var item in objUser.GetAuthorizationGroups())
                        {
                            userRoles = userRoles + item + ",";
                        }
                        // Drops the comma after the last group, so "A,B," becomes "A,B". A user
                        // with no groups, or one not found, sends an empty string.
                        userRoles = userRoles.TrimEnd(',');
                    }
                }

                List<OleDbParameter> sqlParameter = new List<OleDbParameter>();
                sqlParameter.Add(new OleDbParameter("V_USER_SAR_ROLES", userRoles));
                sqlParameter.Add(new OleDbParameter("V_PAGE_TITLE", pageTitle));
                iRole = DataAccessUtility.SelectSingleValueViaStoreProcedureParamWithOutPutParam(argStoredProcedureName, sqlParameter);
            }
            catch (Exception ex) { }
            return iRole.ToString();
        }
    }
}
