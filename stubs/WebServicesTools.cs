// Stand-in for the vault client's sign-in: it reaches only the stand-in server on this machine,
// which keeps each vault in <VAULT_DATA>/<vault name>.xml.
using System;
using System.IO;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    public class UserPasswordCredentials
    {
        internal ServerIdentities Server;
        internal string VaultName;

        public UserPasswordCredentials(ServerIdentities serverIdentities, string vaultName, string userName, string password, LicensingAgent licensingAgent)
        {
            Server = serverIdentities;
            VaultName = vaultName;
        }
    }

    public class WebServiceManager : IDisposable
    {
        public WebServiceManager(UserPasswordCredentials credentials)
        {
            if (credentials.Server.DataServer != "localhost")
            {
                throw new InvalidOperationException("No vault server at " + credentials.Server.DataServer + ": the stand-in runs on localhost only.");
            }
            var vault = new VaultFile(Path.Combine(Environment.GetEnvironmentVariable("VAULT_DATA") ?? "", credentials.VaultName + ".xml"));
            DocumentService = new DocumentService { Vault = vault };
            CategoryService = new CategoryService { Vault = vault };
            DocumentServiceExtensions = new DocumentServiceExtensions { DocumentService = DocumentService };
        }

        public DocumentService DocumentService { get; private set; }
        public CategoryService CategoryService { get; private set; }
        public DocumentServiceExtensions DocumentServiceExtensions { get; private set; }

        public void Dispose()
        {
            DocumentService.Vault.SignOut();
        }
    }
}
