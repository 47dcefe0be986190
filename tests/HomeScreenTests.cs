/*
 * Runs three checks: the experiment index built from a temporary workspace, the add-on licence
 * flags kept in RunTimeSettings, and the Utility helpers for paths, sizes and write checks. The
 * class sits in the RunTimeSettings collection, so xUnit runs it one test at a time with every
 * other class of that collection, and the licence test's change to the shared settings does not
 * overlap theirs.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using HomeScreen;
using HomeScreen.ExperimentModel;
using NetSimControlLibrary;
using Xunit;

namespace Tests
{
    [Collection("RunTimeSettings")]
    public class HomeScreenTests
    {
        /// <summary>
        /// Writes a bare Configuration.netsim holding only the date and the network name that the
        /// index tests check.
        /// </summary>
        private static void Experiment(string folder, string date, string network)
        {
            Directory.CreateDirectory(folder);
            string config = "<ZENRAFEN_NETSIM><EXPERIMENT_INFORMATION><DATE>" + date + "</DATE></EXPERIMENT_INFORMATION>"
                + "<GUI_INFORMATION><NETWORK_NAME>" + network + "</NETWORK_NAME></GUI_INFORMATION></ZENRAFEN_NETSIM>";
            File.WriteAllText(Path.Combine(folder, "Configuration.netsim"), config);
        }

        [Fact]
        public void ExperimentIndexFollowsTheWorkspaceFolders()
        {
            string ws = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Experiment(Path.Combine(ws, "First"), "01-Jan-2026 10:00:00", "5G_NR_mmWave");
            Experiment(Path.Combine(ws, "Group", "Inner"), "02-Jan-2026 11:00:00", "LTE");
            Experiment(Path.Combine(ws, "binary_search"), "03-Jan-2026 12:00:00", "LTE");
            Directory.CreateDirectory(Path.Combine(ws, "bin_x64"));
            Directory.CreateDirectory(Path.Combine(ws, "src"));

            ExperimentInfoGenerator.Generate(ws, "Mine");

            XElement index = XDocument.Load(Path.Combine(ws, "ExperimentInfo.xml")).Root;
            Assert.Equal("Mine", index.Attribute("NAME").Value);
            // Only folders holding a configuration, or holding experiments below them, are
            // expected in the index; bin_x64 and src are empty and are expected to be left out,
            // while binary_search has a configuration and stays in.
            Assert.Equal(new[] { "binary_search", "First", "Group" }, index.Elements("EXPERIMENT").Select(e => e.Element("NAME").Value).OrderBy(n => n));
            XElement first = index.Elements("EXPERIMENT").Single(e => e.Element("NAME").Value == "First");
            Assert.Equal("5G_NR_mmWave", first.Element("NETWORK").Value);
            Assert.Equal("01-Jan-2026 10:00:00", first.Element("DATE").Value);
            // A folder that holds experiments is listed with the network Folder, and it gets an
            // index of its own that lists what it holds.
            Assert.Equal("Folder", index.Elements("EXPERIMENT").Single(e => e.Element("NAME").Value == "Group").Element("NETWORK").Value);
            XElement inner = XDocument.Load(Path.Combine(ws, "Group", "ExperimentInfo.xml")).Root.Element("EXPERIMENT");
            Assert.Equal("LTE", inner.Element("NETWORK").Value);

            Directory.Delete(Path.Combine(ws, "First"), true);
            // Regenerating after First is deleted must drop its entry, so the index follows the
            // folders as they are now and does not keep old entries.
            ExperimentInfoGenerator.Generate(ws, "Mine");
            Assert.Equal(new[] { "binary_search", "Group" }, XDocument.Load(Path.Combine(ws, "ExperimentInfo.xml")).Root.Elements("EXPERIMENT").Select(e => e.Element("NAME").Value).OrderBy(n => n));
        }

        [Fact]
        public void AddOnLicenceIsReadFromItsFlagString()
        {
            // With the flags 0100 set, add-on 101 is expected to be licensed and add-on 100 not.
            RunTimeSettings.Add(UserSettingsKey.AddonLicenseKey, "0100");
            Assert.True(LicenseReader.GetLicenseStatus(101));
            Assert.False(LicenseReader.GetLicenseStatus(100));
        }

        [Fact]
        public void PathsSizesAndWriteCheckAsTheScreensUseThem()
        {
            string ws = Path.Combine(Path.GetTempPath(), "ws");
            // The full path comes first and the base second, and the result has no leading
            // separator.
            Assert.Equal(Path.Combine("Exp", "log", "a.txt"), Utility.GetRelativePath(Path.Combine(ws, "Exp", "log", "a.txt"), ws));
            Assert.Equal("1.5 kB", Utility.GetFileSizeInString(1536));
            // 5,242,880 bytes is 5,120 kB, which is not under 1,024, so it is divided by 1,024
            // again to give 5 and shown as "5 MB".
            Assert.Equal("5 MB", Utility.GetFileSizeInString(5 * 1024 * 1024));

            string exp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(exp, "run"));
            File.WriteAllBytes(Path.Combine(exp, "Packet Trace.csv"), new byte[100]);
            File.WriteAllBytes(Path.Combine(exp, "run", "Plot_1.txt"), new byte[50]);
            File.WriteAllBytes(Path.Combine(exp, "run", "a.pcap"), new byte[7]);
            // Plot* matches only run/Plot_1.txt, found in the subfolder because the search covers
            // all subfolders, so the 100-byte and 7-byte files are not counted and the sum is 50.
            Assert.Equal(50, Utility.ComputeAllFileSize(exp, "Plot*"));
            Assert.Equal(0, Utility.ComputeAllFileSize(Path.Combine(exp, "none"), "*"));
            // Workspaces/First does not exist yet, so the probe file is written in exp, the
            // nearest folder that does exist.
            Assert.True(Utility.HasWritePermission(Path.Combine(exp, "Workspaces", "First")));
        }
    }
}
