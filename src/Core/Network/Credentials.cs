/*
 * A network credential that accepts a domain-qualified user name, splits it at the first
 * backslash, and prints the user without the password.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace DWLManager.Core.Network
{
    public sealed class Credentials : NetworkCredential
    {
        public Credentials(string userName, string password) : base(userName, password)
        {
            // userName must not be null; dom\a\b yields domain dom and user a\b.
            var i = userName.IndexOf('\\');

            if (i != -1)
            {
                Domain   = userName.Substring(0, i);
                UserName = userName.Substring(i + 1);
            }
        }

        public Credentials(string domain, string userName, string password) : base(userName, password, domain)
        { }

        public override string ToString()
        {
            return string.Format("user={0};password=********", FullUserName);
        }

        public string FullUserName
        {
            get
            {
                // Without a domain the bare user name is returned, which reverses the split in the
                // constructor.
                if (string.IsNullOrEmpty(Domain))
                {
                    return UserName;
                }

                return string.Format("{0}\\{1}", Domain, UserName);
            }
        }
    }
}
