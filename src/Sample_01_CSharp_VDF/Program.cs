/*
 * Logs in to a Vault server through the framework's login dialog, then creates a folder under
 * "$/Designs" that is named from the current date and time and given the folder category
 * "Project". The connection returned by the login supplies the web service manager used for every
 * service call, and it is logged out in a finally block whether or not creating the folder
 * succeeds.
 */
using System;
using System.Linq;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Diagnostics;



using ACW = Autodesk.Connectivity.WebServices;
using ADSK = Autodesk.DataManagement.Client.Framework;
using ADF = Autodesk.DataManagement.Client.Framework.Vault;
using ACWT = Autodesk.Connectivity.WebServicesTools;

namespace Sample_01_CSharp_VDF
{
    class Program
    {
        static void Main(string[] args)
        {
            ADF.Forms.Settings.LoginSettings eLoginSettings = new ADF.Forms.Settings.LoginSettings();
            eLoginSettings.AutoLoginMode = ADF.Forms.Settings.LoginSettings.AutoLoginModeValues.RestoreAndShowDialog;



            ADF.Currency.Connections.Connection m_conn = null;
            ACWT.WebServiceManager WSM = null;

            try
            {
                // login
                m_conn = ADF.Forms.Library.Login(eLoginSettings);
                // A null connection means the login failed or was canceled, so the method returns
                // before any service call and without logging out.
                if (m_conn == null) { System.Diagnostics.Debug.Print("Login failed or canceled"); return; }

                WSM = m_conn.WebServiceManager;

                try
                {
                    Autodesk.Connectivity.WebServices.Folder ParentFolder = WSM.DocumentService.GetFolderByPath("$/Designs");

                    // today's date-time used as a folder name
                    string FolderName = DateTime.Now.ToString();
                    // The default date-time string depends on the current culture and may contain
                    // '/' and ':', so both are replaced with '-'.
                    FolderName = FolderName.Replace("/", "-");
                    FolderName = FolderName.Replace(":", "-");

                    // get a Category ID for a folder category "Project"
                    ACW.Cat[] CatAry = WSM.CategoryService.GetCategoriesByEntityClassId("FLDR", true);
                    // Takes the first folder category whose name matches "Project" exactly; the
                    // comparison is case-sensitive.
                    long CatID = CatAry.Where(n => n.Name == "Project").FirstOrDefault().Id;

                    // create a new folder by passing the Category ID
                    WSM.DocumentServiceExtensions.AddFolderWithCategory(FolderName, ParentFolder.Id, false, CatID);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Runs even when the folder lookup or creation throws, so the session is
                    // released before the exception leaves the method.
                    ADF.Library.ConnectionManager.LogOut(m_conn);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
