using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    // One class, since the runs set process-wide environment variables.
    public class ProgramTests
    {
        /// <summary>
        /// Two folder categories with different names: the expected Cat=4 and Cat=3 below show
        /// which of them each sample picks.
        /// </summary>
        const string Cats = "<Cat Id='3' Name='Project' EntClassId='FLDR' /><Cat Id='4' Name='Projekt' EntClassId='FLDR' />";
        string file, vault;

        void Main(string program, string cats, string vaultName = "PDMC-Sample")
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            file = Path.Combine(dir, "PDMC-Sample.xml");
            vault = "<Vault>" + cats + "<Folder Id='1' FullName='$' /><Folder Id='2' FullName='$/Designs' ParId='1' /></Vault>";
            File.WriteAllText(file, vault);
            Environment.SetEnvironmentVariable("VAULT_SERVER", "localhost");
            Environment.SetEnvironmentVariable("VAULT_DATA", dir);
            Environment.SetEnvironmentVariable("VAULT_NAME", vaultName);
            // An exception thrown inside Main reaches the caller wrapped in
            // TargetInvocationException.
            Assembly.Load(program).GetType(program + ".Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
        }

        string NewFolder()
        {
            // Single throws unless exactly one folder has parent 2, so each test also checks that
            // just one folder was added.
            var folder = XDocument.Load(file).Root.Elements("Folder").Single(f => (string)f.Attribute("ParId") == "2");
            return folder.Attribute("FullName").Value + " Cat=" + (string)folder.Attribute("Cat");
        }

        [Fact]
        public void CreatesProjectFolder()
        {
            Main("Sample_01_CSharp", Cats);
            Assert.Equal("$/Designs/myDesignProject Cat=4", NewFolder());
        }

        [Fact]
        public void CreatesDatedProjectFolder()
        {
            Main("Sample_01_CSharp_VDF", Cats);
            // Any folder name without slash or colon passes, as long as category 3 is set.
            Assert.Matches(@"^\$/Designs/[^/:]+ Cat=3$", NewFolder());
        }

        [Fact]
        public void LeavesVaultWithoutLoginOrProjectCategory()
        {
            Main("Sample_01_CSharp_VDF", Cats, null);
            Assert.Equal(vault, File.ReadAllText(file));
            Assert.Throws<TargetInvocationException>(() => Main("Sample_01_CSharp_VDF", "<Cat Id='4' Name='Projekt' EntClassId='FLDR' />"));
            // The second Main rewrote vault with only category 4, so this compares the file
            // against that new starting XML.
            Assert.Equal(vault, File.ReadAllText(file));
        }
    }
}
