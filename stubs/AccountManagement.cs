// Stand-in for System.DirectoryServices.AccountManagement, which Mono does not have: a plain
// directory that knows a user by the appSettings key "DirectoryGroups:NAME" of web.config, whose
// value lists the user's groups, comma-separated. A user with no such key is not found.
// Only the members that DataAccessUtility and UserRole call are here.
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Domain
    }

    public sealed class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType)
        {
        }

        public void Dispose()
        {
        }
    }

    public class Principal
    {
        public string Name { get; protected set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public sealed class GroupPrincipal : Principal
    {
        internal GroupPrincipal(string name)
        {
            Name = name;
        }
    }

    public sealed class UserPrincipal : Principal
    {
        private readonly string[] groups;

        private UserPrincipal(string name, string[] groups)
        {
            Name = name;
            this.groups = groups;
        }

        // The identity may carry its domain ("DOMAIN\NAME"); names compare without case.
        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            string name = identityValue.Substring(identityValue.LastIndexOf('\\') + 1);
            string key = ConfigurationManager.AppSettings.AllKeys.FirstOrDefault(k => string.Equals(k, "DirectoryGroups:" + name, StringComparison.OrdinalIgnoreCase));
            if (key == null)
            {
                return null;
            }
            string[] groups = ConfigurationManager.AppSettings[key].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(g => g.Trim()).ToArray();
            return new UserPrincipal(name, groups);
        }

        public IEnumerable<Principal> GetAuthorizationGroups()
        {
            return groups.Select(g => (Principal)new GroupPrincipal(g)).ToList();
        }
    }
}
