// Stand-in for the vault framework's login: it shows no dialog and signs in through WebServiceManager
// with the login it restores from VAULT_SERVER and VAULT_NAME.
using System;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    public class LoginSettings
    {
        public enum AutoLoginModeValues
        {
            RestoreAndShowDialog
        }

        public AutoLoginModeValues AutoLoginMode { get; set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    public static class Library
    {
        /// <summary>Returns null where no login is restored or signing in fails.</summary>
        public static Connection Login(Settings.LoginSettings settings)
        {
            // The settings argument is ignored, so AutoLoginMode changes nothing here; the user
            // name and password passed on are empty.
            var server = Environment.GetEnvironmentVariable("VAULT_SERVER");
            var vaultName = Environment.GetEnvironmentVariable("VAULT_NAME");
            if (server == null || vaultName == null) { return null; }
            try
            {
                var serverID = new ServerIdentities { DataServer = server, FileServer = server };
                var creds = new UserPasswordCredentials(serverID, vaultName, "", "", LicensingAgent.Server);
                return new Connection { WebServiceManager = new WebServiceManager(creds) };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    public class Connection
    {
        public WebServiceManager WebServiceManager { get; internal set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Library
{
    public static class ConnectionManager
    {
        public static void LogOut(Connection connection)
        {
            connection.WebServiceManager.Dispose();
        }
    }
}
