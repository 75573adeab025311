/*
 * Connects to a Vault server, creates a folder "myDesignProject" under "$/Designs" and assigns it
 * the folder category named "Projekt". The server host comes from the VAULT_SERVER environment
 * variable when set, otherwise a fixed fallback. One connection built from the credentials
 * supplies both the document and category services, and it is disposed after the folder work
 * whether that succeeds or throws.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Sample_01_CSharp
{
    class Program
    {
        static void Main(string[] args)
        {
            var serverID = new Autodesk.Connectivity.WebServices.ServerIdentities();
            // The data and file servers read the same variable, so one setting points both at the
            // same host.
            serverID.DataServer = Environment.GetEnvironmentVariable("VAULT_SERVER") ?? "192.168.85.128";
            serverID.FileServer = Environment.GetEnvironmentVariable("VAULT_SERVER") ?? "192.168.85.128";
            var Vault = "PDMC-Sample";
            var User = "CAD Admin";
            string Passwd = "";
            var service = Autodesk.Connectivity.WebServices.LicensingAgent.Server;

            Autodesk.Connectivity.WebServicesTools.WebServiceManager myConnection = null;
            Autodesk.Connectivity.WebServicesTools.UserPasswordCredentials creds = null;
            try
            {
                // Get user credentials
                creds = new Autodesk.Connectivity.WebServicesTools.UserPasswordCredentials(serverID, Vault, User, Passwd, service);

                // Create connection. This class object "myConnection" which is defined above.
                myConnection = new Autodesk.Connectivity.WebServicesTools.WebServiceManager(creds);

                // Using the services
                try
                {
                    var designsFld = myConnection.DocumentService.GetFolderByPath("$/Designs");                    

                    // "FLDR" selects categories for folders, and the category's Id is then found
                    // by matching its display name.
                    var cats = myConnection.CategoryService.GetCategoriesByEntityClassId("FLDR", true);
                    var projCatID = cats.Where(n => n.Name == "Projekt").FirstOrDefault().Id;
                    // The folder must exist first, because assigning a category needs its Id.
                    var projectFld = myConnection.DocumentService.AddFolder("myDesignProject", designsFld.Id, false);
                    var folders = myConnection.DocumentServiceExtensions.UpdateFolderCategories(new long[] { projectFld.Id }, new long[] { projCatID });

                    // Only one folder Id was passed, so a single returned folder is taken as
                    // success.
                    if(folders.Count() == 1) { Debug.Print("Successfully created project folder."); }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Dispose the connection
                    myConnection.Dispose();
                }
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
