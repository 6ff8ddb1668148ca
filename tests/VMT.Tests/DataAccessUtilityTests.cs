/*
 * Checks that GetCurrentUserRoles matches user names case-sensitively: "bob" finds none of BOB's
 * roles and gets an empty string.
 */
using DataAccess;
using Xunit;

namespace VMT.Tests
{
    public class DataAccessUtilityTests
    {
        [Fact]
        public void CurrentUserRoleIsTheLastListedRoleThatNamesTheUserExactly()
        {
            Assert.Equal("Edit", DataAccessUtility.GetCurrentUserRoles("BOB"));
            Assert.Equal("View", DataAccessUtility.GetCurrentUserRoles("ANN"));
            Assert.Equal("", DataAccessUtility.GetCurrentUserRoles("bob"));
        }
    }
}
