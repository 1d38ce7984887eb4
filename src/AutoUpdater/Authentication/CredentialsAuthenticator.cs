/*
 * Credential-style authenticator whose client side supplies an empty username and password, while
 * the server side accepts whatever arrives.
 */
using System.Threading.Tasks;

namespace AutoUpdater.Authentication
{
    public class CredentialsAuthenticator : AutoUpdaterAuthenticator
    {
        public override Task<(string username, string password)> OnClientAuthenticate()
        {
            return Task.FromResult((string.Empty, string.Empty));
        }

        public override async Task<bool> OnServerAuthenticate(string username, string password)
        {
            // Always true, so any pair passes.
            return await Task.FromResult(true);
        }
    }
}
