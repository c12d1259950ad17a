/*
 * Checks that the string form of credentials shows the full user name and replaces the password
 * with asterisks.
 */
using DWLManager.Core.Network;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class CredentialsTests
    {
        [Fact]
        public void StringFormHidesThePassword()
        {
            Assert.Equal(@"user=dom\bob;password=********", new Credentials(@"dom\bob", "secret").ToString());
        }
    }
}
