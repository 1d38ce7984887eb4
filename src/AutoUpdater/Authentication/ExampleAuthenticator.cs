/*
 * Authenticator that checks one fixed username and password pair: the client sends the public
 * fields, and the server compares the received values against the same fields.
 */
using System;
using System.Threading.Tasks;

namespace AutoUpdater.Authentication
{
    public class ExampleAuthenticator : CredentialsAuthenticator
    {
        public string Username = "User";
        public string Password = "Password";

        public override async Task<(string username, string password)> OnClientAuthenticate()
        {
            return await Task.FromResult((Username, Password));
        }

        public override async Task<bool> OnServerAuthenticate(string username, string password)
        {
            Logger.Info($"Authenticating username {username}");
            // Ordinal comparison is case-sensitive, so "user" fails against "User"; both fields
            // must match.
            return await Task.FromResult(string.Equals(username, Username, StringComparison.Ordinal) &&
                                         string.Equals(password, Password, StringComparison.Ordinal));
        }
    }
}
