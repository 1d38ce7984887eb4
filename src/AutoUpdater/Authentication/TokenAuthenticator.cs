/*
 * Token authentication: the client sends Token as the username with an empty password, and the
 * server accepts when the username equals its Token.
 */
using System;
using System.Threading.Tasks;

namespace AutoUpdater.Authentication
{
    public class TokenAuthenticator : AutoUpdaterAuthenticator
    {
        public string Token;

        public override async Task<(string username, string password)> OnClientAuthenticate()
        {
            return await Task.FromResult((Token, string.Empty));
        }

        public override async Task<bool> OnServerAuthenticate(string username, string password)
        {
            // The received password is never checked.
            return await Task.FromResult(string.Equals(username, Token, StringComparison.Ordinal));
        }
    }
}
