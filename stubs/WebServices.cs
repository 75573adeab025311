// Stand-in for the vault server's web services: each vault is one XML file that these services
// read and save at each change.
using System;
using System.Linq;
using System.Xml.Linq;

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

    /// <summary>The signed-in vault's file, loaded at sign-in; sign-out closes it.</summary>
    internal class VaultFile
    {
        string path;
        XDocument doc;

        internal VaultFile(string path)
        {
            this.path = path;
            doc = XDocument.Load(path);
        }

        internal XElement Root
        {
            get
            {
                if (doc == null) { throw new ObjectDisposedException("WebServiceManager", "Signed out."); }
                return doc.Root;
            }
        }

        internal XElement Folder(Func<XElement, bool> match)
        {
            return Root.Elements("Folder").Single(match);
        }

        internal void Save() { doc.Save(path); }

        internal void SignOut() { doc = null; }
    }

    public class DocumentService
    {
        internal VaultFile Vault;

        public Folder GetFolderByPath(string path)
        {
            return new Folder { Id = (long)Vault.Folder(f => (string)f.Attribute("FullName") == path).Attribute("Id") };
        }

        public Folder AddFolder(string name, long parentId, bool isLibrary)
        {
            var fullName = (string)Vault.Folder(f => (long)f.Attribute("Id") == parentId).Attribute("FullName") + "/" + name;
            var folders = Vault.Root.Elements("Folder");
            if (folders.Any(f => (string)f.Attribute("FullName") == fullName)) { throw new InvalidOperationException(fullName + " exists."); }
            var folder = new Folder { Id = folders.Max(f => (long)f.Attribute("Id")) + 1 };
            Vault.Root.Add(new XElement("Folder", new XAttribute("Id", folder.Id), new XAttribute("FullName", fullName), new XAttribute("ParId", parentId)));
            Vault.Save();
            return folder;
        }
    }

    public class CategoryService
    {
        internal VaultFile Vault;

        public Cat[] GetCategoriesByEntityClassId(string entityClassId, bool activeOnly)
        {
            return Vault.Root.Elements("Cat").Where(c => (string)c.Attribute("EntClassId") == entityClassId)
                .Select(c => new Cat { Id = (long)c.Attribute("Id"), Name = (string)c.Attribute("Name") }).ToArray();
        }
    }

    public class DocumentServiceExtensions
    {
        internal DocumentService DocumentService;

        /// <summary>Gives folderIds[i] the category categoryIds[i].</summary>
        public Folder[] UpdateFolderCategories(long[] folderIds, long[] categoryIds)
        {
            var vault = DocumentService.Vault;
            for (int i = 0; i < folderIds.Length; i++)
            {
                vault.Folder(f => (long)f.Attribute("Id") == folderIds[i]).SetAttributeValue("Cat", categoryIds[i]);
            }
            vault.Save();
            return folderIds.Select(id => new Folder { Id = id }).ToArray();
        }
    }
}
