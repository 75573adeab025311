using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Runs each program's own Main on a vault file of its own; one class, since the runs set environment variables.</summary>
    public class ProgramTests
    {
        const string Cats = "<Cat Id='3' Name='Project' EntClassId='FLDR' /><Cat Id='4' Name='Projekt' EntClassId='FLDR' />";
        string file;

        void Main(string program, string cats)
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            file = Path.Combine(dir, "PDMC-Sample.xml");
            File.WriteAllText(file, "<Vault>" + cats + "<Folder Id='1' FullName='$' /><Folder Id='2' FullName='$/Designs' ParId='1' /></Vault>");
            Environment.SetEnvironmentVariable("VAULT_SERVER", "localhost");
            Environment.SetEnvironmentVariable("VAULT_DATA", dir);
            Assembly.Load(program).GetType(program + ".Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
        }

        XElement NewFolder()
        {
            return XDocument.Load(file).Root.Elements("Folder").Single(f => (string)f.Attribute("ParId") == "2");
        }

        [Fact]
        public void CreatesProjectFolder()
        {
            Main("Sample_01_CSharp", Cats);
            var folder = NewFolder();
            Assert.Equal("$/Designs/myDesignProject", (string)folder.Attribute("FullName"));
            Assert.Equal("4", (string)folder.Attribute("Cat"));
        }
    }
}
