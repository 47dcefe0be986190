/*
 * Tests the scenario generator's address and number helpers on AddNetworkElement, the file checks
 * and grid-derived counts on NetworkTopologyModel, and XmlWriter's filling of shipped templates.
 * Input files are written to temp files through Write. The writer test lays the templates through
 * Templates.Lay, saves the document and reloads it to check the result.
 */
using System.IO;
using System.Xml;
using Scenario_Generator;
using Xunit;

namespace Tests
{
    public class ScenarioGeneratorTests
    {
        /// <summary>
        /// xUnit creates a new test-class instance for each test, so each test gets a fresh helper.
        /// </summary>
        private readonly AddNetworkElement net = new AddNetworkElement();

        [Fact]
        public void AddressAndNumberHelpersFollowTheirRules()
        {
            Assert.Equal("10.1.4.2", net.next_ip_5g(203, 256));
            Assert.Equal("11.5.2.1", net.next_ip(5, 256));
            Assert.Equal("11.0.0.2", net.ip_same_network("11.0.0.1"));
            // The MAC ends in two lowercase hex digits per argument: 26 becomes 1a, 3 becomes 03
            // and 31 becomes 1f.
            Assert.Equal("AF1D00001a03", net.next_mac(26, 3));
            Assert.Equal("AF1D00001a1f", net.next_mac(26, 31));
            // Both number helpers return the next higher arrangement of the same digits: 1243
            // gives 1324, 1122 gives 1212 and 1233 gives 1323. 4321 is already the highest
            // arrangement and comes back unchanged.
            Assert.Equal("1324", net.next_ime1_number("1243"));
            Assert.Equal("4321", net.next_mobile_number("4321"));
            Assert.Equal("1212", net.next_ime1_number("1122"));
            Assert.Equal("1323", net.next_mobile_number("1233"));
            Assert.Equal("255.255.0.0", net.subnet_mask());
        }

        private static string Write(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void PlacementFileNeedsHeaderAndCoordinatesInsideTheGrid()
        {
            var model = new NetworkTopologyModel();
            // The header must name the columns with the device prefix, here "gNB Name". Plain
            // "Name,X,Y" is refused with a message naming UE.
            Assert.Equal("", model.CheckInputFile(Write("gNB Name,X Coordinate,Y Coordinate\ng1,10,20\n"), "gNB"));
            Assert.Equal("File should have minimum of 3 columns UE Name , X Coordinate and Y Coordinate",
                model.CheckInputFile(Write("Name,X,Y\nu1,10,20\n"), "UE"));
            // The header counts as row 1, so the g2 line is row 3. Both of its faults, X beyond
            // the grid and Y not numeric, appear in one message.
            Assert.Equal("File has following errors\nEntry row 3 column 2, X coordinate exceeds grid length.\nEntry row 3 column 3, Y coordinate is invalid.",
                model.CheckInputFile(Write("gNB Name,X Coordinate,Y Coordinate\ng1,10,20\ng2,5000,y\n"), "gNB"));
        }

        [Fact]
        public void GridChangeRecomputesUniformCounts()
        {
            // Both placements are Uniform before GridSize is set, so setting the grid recomputes
            // the counts: 2000 gives 49 gNBs and 196 UEs, four UEs per gNB.
            var model = new NetworkTopologyModel { gNBPlacement = "Uniform", UEPlacement = "Uniform" };
            model.GridSize = 2000;
            Assert.Equal(49, model.gNBNumber);
            Assert.Equal(196, model.UENumber);
        }

        /// <summary>
        /// Placeholders: {0} is the SA or NSA mode, {1} the network name, and {2} the devices added
        /// after the single GNB.
        /// </summary>
        private const string Sample = "<ZENRAFEN_NETSIM><EXPERIMENT_INFORMATION><SAORNSA>{0}</SAORNSA></EXPERIMENT_INFORMATION>"
            + "<GUI_INFORMATION><NETWORK_NAME>{1}</NETWORK_NAME></GUI_INFORMATION><NETWORK_CONFIGURATION><DEVICE_CONFIGURATION>"
            + "<DEVICE TYPE=\"GNB\"/>{2}</DEVICE_CONFIGURATION></NETWORK_CONFIGURATION></ZENRAFEN_NETSIM>";

        [Fact]
        public void SampleFileMustBeStandaloneMmWaveWithOneGnbAndOneUe()
        {
            var model = new NetworkTopologyModel();
            string refused = "Select 5G SA NetSim configuration file containing only one gNB and one UE";
            // Only SA mode with exactly one UE is accepted; NSA mode or a second UE both get the
            // same refusal.
            Assert.Equal("", model.CheckPropertyFile(Write(string.Format(Sample, "SA", "5G_NR_mmWave", "<DEVICE TYPE=\"UE\"/>"))));
            Assert.Equal(refused, model.CheckPropertyFile(Write(string.Format(Sample, "NSA", "5G_NR_mmWave", "<DEVICE TYPE=\"UE\"/>"))));
            Assert.Equal(refused, model.CheckPropertyFile(Write(string.Format(Sample, "SA", "5G_NR_mmWave", "<DEVICE TYPE=\"UE\"/><DEVICE TYPE=\"UE\"/>"))));
        }

        [Fact]
        public void WriterFillsShippedTemplatesIntoTheScenario()
        {
            // The location is the shipped folder inside the helper folder. Template names passed
            // below begin with '\' and are appended to it.
            string location = Templates.Lay("scenario_generator") + "\\scenario_generator";
            var writer = new Scenario_Generator.XmlWriter();
            XmlNode root = writer.open_document();
            writer.add_experimentInfo(root, "5G_Rapid_Generator", "pro", "13.3.8");
            // The network name asserted at the end comes from this template's own text, not from
            // an argument.
            writer.add_element_from_file_with_format(root, location, "\\Gui_Info.txt", "1100");
            XmlNode config = writer.add_element(writer.add_element(root, "NETWORK_CONFIGURATION"), "DEVICE_CONFIGURATION");
            // The arguments fill the template's placeholders in order, and the method returns the
            // added node, which later calls use as the parent. The coordinates 10 and 20 end up in
            // POS_3D.
            XmlNode ue = writer.add_element_from_file_with_format(config, location, "\\UE\\Device.txt", "9", "UE_9", "Disable", "10", "20", "UE.png");
            writer.add_element_from_file_with_format(ue, location, "\\UE\\Interface.txt", "", "10.0.0.9", "255.255.0.0", "112233445566798", "1123456798", "gNB_8");
            writer.add_element_from_file(ue, location, "\\UE\\Transport_Layer.txt");
            // Removing an attribute the node lacks is expected not to throw; DEVICE_IMAGE is
            // present and gets removed.
            writer.remove_attribute(ue, "NOT_THERE");
            writer.remove_attribute(ue, "DEVICE_IMAGE");
            string saved = Path.GetTempFileName();
            writer.save_document(saved);

            var doc = new XmlDocument();
            doc.Load(saved);
            XmlNode device = doc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='UE']");
            Assert.Equal("UE_9", device.Attributes["DEVICE_NAME"].Value);
            Assert.Null(device.Attributes["DEVICE_IMAGE"]);
            Assert.Equal("20", device.SelectSingleNode("POS_3D/@Y_OR_LAT").Value);
            Assert.Equal("10.0.0.9", device.SelectSingleNode("INTERFACE[@ID='1']/LAYER[@TYPE='NETWORK_LAYER']/NETWORK_PROTOCOL/PROTOCOL_PROPERTY/@IP_ADDRESS").Value);
            Assert.Equal("gNB_8", device.SelectSingleNode("INTERFACE/LAYER[@TYPE='PHYSICAL_LAYER']/PROTOCOL/PROTOCOL_PROPERTY/@CONNECTED_TO").Value);
            // The transport layer is added directly under the device, not inside an interface.
            Assert.NotNull(device.SelectSingleNode("LAYER[@TYPE='TRANSPORT_LAYER']"));
            Assert.Equal("13.3.8", doc.SelectSingleNode("/ZENRAFEN_NETSIM/EXPERIMENT_INFORMATION/NUMBER").InnerText);
            Assert.Equal("5G_NR_mmWave", doc.SelectSingleNode("/ZENRAFEN_NETSIM/GUI_INFORMATION/NETWORK_NAME").InnerText);
        }
    }
}
