/*
 * Runs the application generator's model end to end. Each test writes a scenario with router 7,
 * nodes 8 and 9 and UEs 10 to 12 into a fresh temp folder, and sets the model's static args to
 * that folder and a laid-out template folder. It then calls ReadConfig, adds applications from a
 * CSV file or from manual settings, calls GenerateApplications, and reloads the written file to
 * inspect the APPLICATION nodes. The CSV path asserts that CheckInputFile returns no errors before
 * adding.
 */
using System;
using System.IO;
using System.Xml;
using Rapid_Application_Generator;
using Xunit;

namespace Tests
{
    public class RapidApplicationTests
    {
        /// <summary>
        /// A scenario with servers 8 and 9 and UEs 10 to 12, read as App's start reads it.
        /// </summary>
        private static RapidApplicationModel Start(string applications = "")
        {
            // Only the parent of "scenario" is created. With '\' as no separator on Linux, the
            // written file is named scenario\Configuration.netsim inside that parent, matching the
            // name built from args[0].
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "scenario");
            Directory.CreateDirectory(Path.GetDirectoryName(folder));
            // The optional applications text is inserted before NETWORK_CONFIGURATION closes, so a
            // test can start from an existing APPLICATION_CONFIGURATION.
            File.WriteAllText(folder + "\\Configuration.netsim",
                "<ZENRAFEN_NETSIM><NETWORK_CONFIGURATION><DEVICE_CONFIGURATION>"
                + "<DEVICE TYPE=\"ROUTER\" DEVICE_ID=\"7\"/><DEVICE TYPE=\"NODE\" DEVICE_ID=\"8\"/><DEVICE TYPE=\"NODE\" DEVICE_ID=\"9\"/>"
                + "<DEVICE TYPE=\"UE\" DEVICE_ID=\"10\"/><DEVICE TYPE=\"UE\" DEVICE_ID=\"11\"/><DEVICE TYPE=\"UE\" DEVICE_ID=\"12\"/>"
                + "</DEVICE_CONFIGURATION>" + applications + "</NETWORK_CONFIGURATION></ZENRAFEN_NETSIM>");
            // args is static: every model built afterwards reads this scenario folder and the
            // helper folder from Templates.Lay.
            RapidApplicationModel.args[0] = folder;
            RapidApplicationModel.args[1] = Templates.Lay("application_generator");
            var model = new RapidApplicationModel();
            // The scenario is read before any input check, because the ID checks compare against
            // the devices in this file.
            model.ReadConfig();
            return model;
        }

        private static XmlDocument AddFromCsv(RapidApplicationModel model, string csv)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, csv);
            // An empty string means the CSV passed every check. Asserting this first makes a bad
            // CSV fail here rather than during generation.
            Assert.Equal("", model.CheckInputFile(file));
            // Tab 1 selects input from a file; the manual test uses tab 0.
            model.InputSelectedTab = 1;
            model.ApplicationInputFile = file;
            model.AddApplication();
            model.GenerateApplications();
            var doc = new XmlDocument();
            // Reloading from disk shows exactly what GenerateApplications wrote.
            doc.Load(RapidApplicationModel.args[0] + "\\Configuration.netsim");
            return doc;
        }

        [Fact]
        public void CsvOfEachTypeMakesANewApplicationSection()
        {
            // Each row gives source, destination, type and protocol, then values specific to the
            // type. The final row's -1,-1 asks for random devices: an UL application gets a UE
            // from 10 to 12 as its source and a server, 8 or 9, as its destination.
            XmlDocument doc = AddFromCsv(Start(),
                "8,10,DL Constant Rate,UDP,1460,20000\n12,9,UL Video,UDP,INDEPENDENT_GAUSSIAN,10,10000,0.52,0.23\n"
                + "9,11,DL Voice,TCP,G.729,20,20000\n-1,-1,UL Bursty,UDP,EXPONENTIAL,1000,CONSTANT,5000\n");

            XmlNode section = doc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/APPLICATION_CONFIGURATION");
            // IDs and names number from 1 in row order, in the form App{n}_{kind}, for example
            // App1_CBR and App2_Video.
            Assert.Equal("4", section.Attributes["COUNT"].Value);
            XmlNodeList apps = section.SelectNodes("APPLICATION");
            Assert.Equal(4, apps.Count);
            Assert.Equal("App1_CBR", apps[0].Attributes["NAME"].Value);
            Assert.Equal("8", apps[0].Attributes["SOURCE_ID"].Value);
            // In a constant-rate row, the fifth field (1460) is the packet size and the sixth
            // (20000) is the inter-arrival time.
            Assert.Equal("20000", apps[0].SelectSingleNode("INTER_ARRIVAL_TIME/@VALUE").Value);
            Assert.Equal("App2_Video", apps[1].Attributes["NAME"].Value);
            // The eighth field of the video row, 0.52, becomes MU.
            Assert.Equal("0.52", apps[1].SelectSingleNode("VIDEO_MODEL/@MU").Value);
            Assert.Equal("G.729", apps[2].SelectSingleNode("CODEC/@NAME").Value);
            Assert.Equal("TCP", apps[2].Attributes["TRANSPORT_PROTOCOL"].Value);
            Assert.Equal("EXPONENTIAL", apps[3].SelectSingleNode("PACKET_SIZE/@DISTRIBUTION").Value);
            int source = int.Parse(apps[3].Attributes["SOURCE_ID"].Value), destination = int.Parse(apps[3].Attributes["DESTINATION_ID"].Value);
            Assert.InRange(source, 10, 12);
            Assert.InRange(destination, 8, 9);
        }

        [Fact]
        public void CsvExtendsAnExistingSection()
        {
            // The existing section has COUNT 2 and IDs 1 and 2, so new IDs continue at 3 and 4 and
            // COUNT rises to 4.
            XmlDocument doc = AddFromCsv(Start("<APPLICATION_CONFIGURATION COUNT=\"2\"><APPLICATION ID=\"1\"/><APPLICATION ID=\"2\"/></APPLICATION_CONFIGURATION>"),
                "9,12,DL constant rate,UDP,512,1000\n8,,10,dl bursty,TCP,CONSTANT,100,,EXPONENTIAL,300\n");

            XmlNode section = doc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/APPLICATION_CONFIGURATION");
            Assert.Equal("4", section.Attributes["COUNT"].Value);
            XmlNode added = section.SelectSingleNode("APPLICATION[@ID='3']");
            // The number in the name follows the new ID, not the row position in the CSV.
            Assert.Equal("App3_CBR", added.Attributes["NAME"].Value);
            Assert.Equal("512", added.SelectSingleNode("PACKET_SIZE/@VALUE").Value);
            // Types in other letter case, and doubled commas, are taken like any other row.
            XmlNode bursty = section.SelectSingleNode("APPLICATION[@ID='4']");
            // The empty field after 8 does not move 8 out of the source position.
            Assert.Equal("8", bursty.Attributes["SOURCE_ID"].Value);
            Assert.Equal("100", bursty.SelectSingleNode("PACKET_SIZE/@VALUE").Value);
        }

        [Fact]
        public void CsvIdOutsideItsRangeIsRejected()
        {
            RapidApplicationModel model = Start();
            string file = Path.GetTempFileName();
            // Row 1 is DL with UE 10 as source, so column 1 is wrong. Row 2's destination 13 is no
            // UE in the scenario, so column 2 is wrong. Rows count from 1 with no header.
            File.WriteAllText(file, "10,11,DL Constant Rate,UDP,1460,20000\n8,13,DL Constant Rate,UDP,1460,20000\n");

            // All errors are collected under one heading and joined with newlines. The text must
            // match exactly, including the differing spacing after "row 1," and "row 2,".
            Assert.Equal("The Input file has following errors"
                + "\nEntry row 1, column 1 is not valid edit the entry value as - 1 to assign node randomly or input proper source id from the scenario as any server id for DL application."
                + "\nEntry row 2,column 2 destination id is not valid edit the entry value as - 1 to assign node randomly or input proper destination id from the scenario as any UE id for DL application.",
                model.CheckInputFile(file));
        }

        [Fact]
        public void ManualFlowOfAnotherTypeUsesItsOwnTemplate()
        {
            // Manual input: tab 0 with type tab 2, and ApplicationCount 2 adds two VOICE
            // applications that both use the chosen codec.
            RapidApplicationModel model = Start();
            model.InputSelectedTab = 0;
            model.ApplicationTypeSelectedTab = 2;
            model.ApplicationType = "UL Voice";
            model.Codec = "GSM-FR";
            model.ApplicationCount = 2;
            model.AddApplication();
            model.GenerateApplications();

            var doc = new XmlDocument();
            doc.Load(RapidApplicationModel.args[0] + "\\Configuration.netsim");
            // The XPath requires both a section COUNT of 2 and APPLICATION_TYPE VOICE. The second
            // match is App2_Voice, and as UL its source is a random UE from 10 to 12.
            XmlNodeList apps = doc.SelectNodes("//APPLICATION_CONFIGURATION[@COUNT='2']/APPLICATION[@APPLICATION_TYPE='VOICE']");
            Assert.Equal(2, apps.Count);
            Assert.Equal("App2_Voice", apps[1].Attributes["NAME"].Value);
            Assert.Equal("GSM-FR", apps[1].SelectSingleNode("CODEC/@NAME").Value);
            Assert.InRange(int.Parse(apps[1].Attributes["SOURCE_ID"].Value), 10, 12);
        }
    }
}
