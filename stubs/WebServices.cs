// Stand-in for the vault client libraries and their server: it signs in on this machine only and
// keeps each vault in one XML file, <VAULT_DATA>/<vault name>.xml, saved at each change.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices
{
    public class ServerIdentities
    {
        public string DataServer { get; set; }
        public string FileServer { get; set; }
    }

    /// <summary>Passed through: the stand-in models no licences.</summary>
    public enum LicensingAgent
    {
        Server
    }

    public class Folder
    {
        public long Id { get; set; }
    }

    public class Cat
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>The services of one signed-in vault.</summary>
    public class VaultServices
    {
        string path;
        XDocument vault;

        internal VaultServices(string path)
        {
            this.path = path;
            vault = XDocument.Load(path);
        }

        XElement Folder(Func<XElement, bool> match)
        {
            return vault.Root.Elements("Folder").Single(match);
        }

        public Folder GetFolderByPath(string path)
        {
            return new Folder { Id = (long)Folder(f => (string)f.Attribute("FullName") == path).Attribute("Id") };
        }

        /// <summary>
        /// isLibrary is ignored; the stub keeps no library flag on folders, unlike the real
        /// service.
        /// </summary>
        public Folder AddFolder(string name, long parentId, bool isLibrary)
        {
            var fullName = (string)Folder(f => (long)f.Attribute("Id") == parentId).Attribute("FullName") + "/" + name;
            var folders = vault.Root.Elements("Folder");
            if (folders.Any(f => (string)f.Attribute("FullName") == fullName)) { throw new InvalidOperationException(fullName + " exists."); }
            var folder = new Folder { Id = folders.Max(f => (long)f.Attribute("Id")) + 1 };
            vault.Root.Add(new XElement("Folder", new XAttribute("Id", folder.Id), new XAttribute("FullName", fullName), new XAttribute("ParId", parentId)));
            vault.Save(path);
            return folder;
        }

        /// <summary>
        /// activeOnly is ignored, so every category of the class comes back, unlike the real
        /// service, which can filter to active ones.
        /// </summary>
        public Cat[] GetCategoriesByEntityClassId(string entityClassId, bool activeOnly)
        {
            return vault.Root.Elements("Cat").Where(c => (string)c.Attribute("EntClassId") == entityClassId)
                .Select(c => new Cat { Id = (long)c.Attribute("Id"), Name = (string)c.Attribute("Name") }).ToArray();
        }

        /// <summary>Gives folderIds[i] the category categoryIds[i].</summary>
        public Folder[] UpdateFolderCategories(long[] folderIds, long[] categoryIds)
        {
            for (int i = 0; i < folderIds.Length; i++)
            {
                Folder(f => (long)f.Attribute("Id") == folderIds[i]).SetAttributeValue("Cat", categoryIds[i]);
            }
            vault.Save(path);
            return folderIds.Select(id => new Folder { Id = id }).ToArray();
        }

        public Folder AddFolderWithCategory(string name, long parentId, bool isLibrary, long categoryId)
        {
            return UpdateFolderCategories(new[] { AddFolder(name, parentId, isLibrary).Id }, new[] { categoryId })[0];
        }
    }
}

namespace Autodesk.Connectivity.WebServicesTools
{
    public class UserPasswordCredentials
    {
        internal ServerIdentities Server;
        internal string VaultName;

        /// <summary>
        /// userName, password and licensingAgent are dropped, so any user or password signs in,
        /// unlike the real credentials.
        /// </summary>
        public UserPasswordCredentials(ServerIdentities serverIdentities, string vaultName, string userName, string password, LicensingAgent licensingAgent)
        {
            Server = serverIdentities;
            VaultName = vaultName;
        }
    }

    public class WebServiceManager : IDisposable
    {
        VaultServices services;

        public WebServiceManager(UserPasswordCredentials credentials)
        {
            if (credentials.Server.DataServer != "localhost")
            {
                throw new InvalidOperationException("The stand-in server runs on localhost only.");
            }
            services = new VaultServices(Path.Combine(Environment.GetEnvironmentVariable("VAULT_DATA") ?? "", credentials.VaultName + ".xml"));
        }

        VaultServices Services
        {
            get
            {
                if (services == null) { throw new ObjectDisposedException("WebServiceManager", "Signed out."); }
                return services;
            }
        }

        /// <summary>
        /// All three service properties return the same object, where the real manager gives
        /// separate services.
        /// </summary>
        public VaultServices DocumentService { get { return Services; } }
        public VaultServices CategoryService { get { return Services; } }
        public VaultServices DocumentServiceExtensions { get { return Services; } }

        public void Dispose()
        {
            services = null;
        }
    }
}
