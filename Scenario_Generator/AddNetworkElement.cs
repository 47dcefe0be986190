/*
 * Builds the NETWORK_CONFIGURATION part of an XML configuration tree. add_network creates that
 * element, add_deviceConfig adds DEVICE_CONFIGURATION and sends each DEVICE_CONTAINER entry whose
 * DEVICE_TYPE it recognises to one per-type add_ method, and add_connection adds CONNECTION with
 * one element group per recognised LINK. Every change to the tree goes through one shared static
 * writer, mostly from template paths under config_helper_location, and each returned node becomes
 * the parent of the next level. UE and gNB devices can instead be copied from an XML file named in
 * MainWindow.model and then patched. Separate string helpers derive IPv4 addresses, MAC strings
 * and next-permutation digit strings from counters.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows;

namespace Scenario_Generator
{
    
    /// <summary>
    /// Holds no per-instance fields, since all three fields are static, so one instance can build
    /// any number of devices and links. Each add_ method receives the parent node and the data it
    /// needs. The device methods index interface_variables from 0 up to INTERFACE_COUNT, so that
    /// array needs at least that many entries.
    /// </summary>
    public class AddNetworkElement
    {
        /// <summary>
        /// Static, so every AddNetworkElement instance writes through this one object. It is
        /// created with new and no arguments, so it is a concrete type of this program and not the
        /// abstract System.Xml.XmlWriter. Its add_element methods return an XmlNode, which the
        /// callers below pass on as the parent for child elements.
        /// </summary>
        private static XmlWriter nsWriter = new XmlWriter();
        private static readonly Random random = new Random();
        private static readonly object syncLock = new object();
        public string next_ip_5g(int id, int _4th)
        {
            // Adding 1 keeps the last octet above 0: _4th = 0 gives 1, _4th = 254 gives 255, and
            // _4th = 255 wraps back to 1.
            int _4thint = (_4th % 255) + 1;
            int _3rdint = 0;
            int _2ndint = 0;
            int _1stint = 10;
            // Every 255 steps of _4th carry one into the third octet, on top of id itself, and %
            // 200 keeps the octet below 200. So id = 199 with _4th = 255 gives (199 + 1) % 200 =
            // 0.
            _3rdint = _3rdint + (((id) + _4th / 255) % 200);
            // The second and first octets take id in blocks of 200 and 40000. id = 200 gives a
            // second octet of 1, and id = 40000 gives a second octet of 0 and a first octet of 11.
            _2ndint = _2ndint + (((id / 200) % 200));
            _1stint = _1stint + (((id / 200 / 200) % 200));
            return Convert.ToString(_1stint) + "." + Convert.ToString(_2ndint) + "." + Convert.ToString(_3rdint) + "." + Convert.ToString(_4thint);
        }
        public string ip_same_network(string add)
        {
            var parts = add.Split('.');
            var octets = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                octets[i] = Convert.ToInt32(parts[i]);
            }
            var _3rdint = octets[parts.Length-1]+1;
            var _2ndint = octets[2];
            var _1stint = octets[1];
            var _0thint = octets[0];
            return Convert.ToString(_0thint) + "." + Convert.ToString(_1stint) + "." + Convert.ToString(_2ndint) + "." + Convert.ToString(_3rdint);
        }

        public string next_ip(int id, int _4th)
        {
            int _4thint = _4th % 255;
            int _3rdint = 0;
            int _2ndint = 0;
            int _1stint = 11;
            // No modulus bounds this octet; it rises by one every 255 steps of _4th. _4th from 0
            // to 254 gives 1, 255 to 509 gives 2, and _4th of 65025 or more gives 1 + 255 = 256 or
            // higher.
            _3rdint = _3rdint + (1 + _4th / 255);
            // The second octet takes id modulo 200 directly. The first octet changes only when id
            // reaches a multiple of 40000, so id = 40000 gives 12.
            _2ndint = _2ndint + (id % 200);
            _1stint = _1stint + (((id / 200 / 200) % 200));
            return Convert.ToString(_1stint) + "." + Convert.ToString(_2ndint) + "." + Convert.ToString(_3rdint) + "." + Convert.ToString(_4thint);
        }

        /// <summary>
        /// Rearranges the characters into the next larger ordering of the same characters (the next
        /// permutation), so the result has exactly the same digits. Example: "1243" gives "1324".
        /// If no position has s[i] &lt; s[i + 1], the string is already the largest ordering and
        /// is returned unchanged. An empty or one-character string is also returned unchanged.
        /// </summary>
        public string next_ime1_number(string ime1_number)
        {
            int i = 0, n, j;
            int x = 0, k = -1;
            // A null argument throws NullReferenceException when .Length is read. The swaps below
            // work on a StringBuilder copy, so the caller's string is left as it was.
            n = ime1_number.Length;
            char temp;
            StringBuilder s = new StringBuilder(ime1_number);

            // k ends as the last index whose character is smaller than the next one, so a larger
            // character always follows it. "1122" therefore picks k = 1 and gives "1212".
            for (i = 0; i < n - 1; i++)
            {
                if ((s[i] < s[i + 1]))
                {
                    k = i;
                }
            }

            if (k == -1) return s.ToString();

            j = k + 1;

            // By the choice of k, the suffix after k never increases and s[k + 1] is larger than
            // s[k], so this scan always assigns x and its initial 0 is never used. The scan ends
            // on the rightmost character that still exceeds s[k], which is also the smallest one.
            // For "1243", k = 1 with s[k] = '2'; both '4' and '3' qualify and x ends at 3.
            for (i = j; i < n; i++)
            {
                if (s[i] > s[k])
                    x = i;
            }
            // The swap puts the smallest possible larger character at k, so "1243" becomes "1342".
            // The suffix stays non-increasing: the character moved into position x is smaller than
            // its left neighbour and no smaller than anything after it.
            temp = s[k];
            s[k] = s[x];
            s[x] = temp;

            // Reversing the non-increasing suffix sorts it ascending, which gives the smallest
            // ordering that starts with the new prefix, so "1342" becomes "1324". The two indices
            // meet in the middle. When k is the second-last index, the range holds one character
            // and nothing moves.
            i = k + 1;
            j = (n - 1);
            while (i <= j)
            {
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
                i++;
                j--;
            }

            return s.ToString();
        }
        /// <summary>
        /// Same rearrangement as next_ime1_number, applied to a mobile number string. The result
        /// keeps the length and the multiset of digits. It is returned unchanged when k stays -1,
        /// which happens for an empty or one-character string or when no position has s[i] &lt;
        /// s[i + 1].
        /// </summary>
        public string next_mobile_number(string mobile_number)
        {
            int i = 0, n, j;
            int x = 0, k = -1;
            n = mobile_number.Length;
            char temp;

            StringBuilder s = new StringBuilder(mobile_number);

            // Traced for "9123": 9 < 1 fails, 1 < 2 sets k = 1 and 2 < 3 sets k = 2. The only
            // later character above '2' is '3' at index 3. The swap gives "9132", and the reversal
            // range from 3 to 3 leaves it as it is, so the result is "9132". A descending string
            // such as "98765" leaves k at -1 and comes back unchanged.
            for (i = 0; i < n - 1; i++)
            {
                if ((s[i] < s[i + 1]))
                {
                    k = i;
                }
            }

            if (k == -1) return s.ToString();

            j = k + 1;

            // With repeated characters the rightmost candidate is taken. For "1322", k = 0 and
            // '3', '2' and '2' all exceed '1', so x ends at 3. The swap gives "2321", and the
            // reversal below turns it into "2123".
            for (i = j; i < n; i++)
            {
                if (s[i] > s[k])
                    x = i;
            }
            temp = s[k];
            s[k] = s[x];
            s[x] = temp;

            // Characters are ordered by char value, which matches numeric order for the digits '0'
            // to '9'. Any non-digit characters are rearranged along with the rest.
            i = k + 1;
            j = (n - 1);
            while (i <= j)
            {
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
                i++;
                j--;
            }

            return s.ToString();
        }
        /// <summary>
        /// Builds a 12-character hex string with no separators: the fixed prefix "AF1D", devId as
        /// six lower-case hex digits, and interfaceId as two. Example: devId = 26 and interfaceId =
        /// 3 give "AF1D" + "00001a" + "03" = "AF1D00001a03". PadLeft only adds and never trims, so
        /// a devId above 0xFFFFFF or an interfaceId above 0xFF makes the string longer than 12
        /// characters.
        /// </summary>
        public string next_mac(int devId,int interfaceId)
        {
            string mac_str = "";
            // An interfaceId with two hex digits (16 to 255) is used as it is. Every other length
            // goes through PadLeft(2, '0'), which turns a single digit such as 3 into "03" and
            // leaves three or more digits untouched.
            if(interfaceId.ToString("X").Length == 2)
            {
                mac_str = "AF1D" + devId.ToString("X").ToLower().PadLeft(6, '0') + interfaceId.ToString("X").ToLower();
            }
            else
            {
                mac_str = "AF1D" + devId.ToString("X").ToLower().PadLeft(6, '0') + interfaceId.ToString("X").ToLower().PadLeft(2, '0');
            }
            
            
             return mac_str ;
        }
        public string subnet_mask()
        {
            return "255.255.0.0";
        }

        /// <summary>
        /// Adds one router DEVICE under deviceConfig, then one interface element per interface,
        /// then the application, transport and network layer elements, all under the returned
        /// device node. The application layer carries a routing-protocol property with one entry
        /// per interface, so interface_variables is walked twice. A null INTERFACE_TYPE throws
        /// NullReferenceException at Equals.
        /// </summary>
        public void add_router(XmlNode deviceConfig, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location)
        {

            // The values after the template path are passed by position, so their order has to
            // match the order the call expects for that template. The router template also
            // receives INTERFACE_COUNT and WIRESHARK_OPTION.
            XmlNode device = nsWriter.add_element_from_file_with_format(
                                    deviceConfig,
                                    config_helper_location,
                                    "\\Router\\Device.txt",
                                    Convert.ToString(device_attribute.DEVICE_ID),
                                    Convert.ToString(device_attribute.DEVICE_NAME),
                                    Convert.ToString(device_attribute.INTERFACE_COUNT),
                                    Convert.ToString(device_attribute.WIRESHARK_OPTION),
                                    Convert.ToString(pos_3d_attribute.X_OR_LON),
                                    Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                                    Convert.ToString(device_attribute.DEVICE_IMAGE)
                                   );

            // The loop bound comes from device_attribute.INTERFACE_COUNT and not from
            // interface_variables.Length. An array shorter than that count throws
            // IndexOutOfRangeException, and any extra entries are ignored.
            for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
            {
                // Only a value equal to "SERIAL" selects the serial template; every other value
                // goes to the else branch.
                if (interface_variables[k].INTERFACE_TYPE.Equals("SERIAL"))
                {
                    nsWriter.add_element_from_file_with_format(
                                           device,
                                           config_helper_location,
                                           "\\Router\\Serial\\Interface.txt",
                                           Convert.ToString(interface_variables[k].ID),
                                           Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                           Convert.ToString(interface_variables[k].IP_ADDRESS),
                                           Convert.ToString(interface_variables[k].SUBNET_MASK),
                                           Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                           Convert.ToString(interface_variables[k].CONNECTED_TO)
                                        );
                }
                else
                {
                    // Non-serial interfaces pick a template folder by name. A value equal to "WAN"
                    // gives Wan, and every other value, including unknown ones, gives Ethernet, so
                    // each interface always produces exactly one element.
                    string interfaceType;
                    if (interface_variables[k].INTERFACE_TYPE.Equals("WAN"))
                        interfaceType = "Wan";
                    else
                        interfaceType = "Ethernet";
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\Router\\" + interfaceType + "\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                       );
                }

            }
            //Device End
            //Application Layer
            XmlNode applicationLayer = nsWriter.add_element_from_file(device, config_helper_location, "\\Router\\Application_Layer.txt");

            // The routing-protocol element is nested under the application layer, and its property
            // element under that. Both returned nodes are kept because the per-interface entries
            // below are added to the property node, not to the device.
            XmlNode applicationLayerRoutingProtocol = nsWriter.add_element_from_file(applicationLayer, config_helper_location, "\\Router\\Application_Layer_Routing_Protocol.txt");
            XmlNode applicationLayerRoutingProtocolProperty = nsWriter.add_element_from_file(applicationLayerRoutingProtocol, config_helper_location, "\\Router\\Application_Layer_Routing_Protocol_Property.txt");
            // Only "WAN" is singled out here; SERIAL and every other type use the Ethernet entry
            // template. Each entry carries just the interface ID.
            for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
            {
                if (interface_variables[k].INTERFACE_TYPE.Equals("WAN"))
                    nsWriter.add_element_from_file_with_format(
                                            applicationLayerRoutingProtocolProperty,
                                            config_helper_location,
                                            "\\Router\\Application_Layer_Routing_Protocol_Property_Interface_Wan.txt",
                                            Convert.ToString(interface_variables[k].ID)
                                           );
                else
                    nsWriter.add_element_from_file_with_format(
                                            applicationLayerRoutingProtocolProperty,
                                            config_helper_location,
                                            "\\Router\\Application_Layer_Routing_Protocol_Property_Interface_Ethernet.txt",
                                            Convert.ToString(interface_variables[k].ID)
                                           );
            }
            //Application Layer Ends
            //Transport Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\Router\\Transport_Layer.txt");
            //Transport Layer Ends
            // Network Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\Router\\Network_Layer.txt");
            // Network Layer Ends
        }

        /// <summary>
        /// Adds a wired node: the DEVICE element from the WiredNode device template, one interface
        /// element per interface, then the application, transport and network layer elements under
        /// that device. Unlike add_router, the device template gets no INTERFACE_COUNT.
        /// INTERFACE_TYPE is never read, so every interface uses the same template.
        /// </summary>
        public void add_wired_node(XmlNode deviceConfig, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location)
        {

            XmlNode device =
                                nsWriter.add_element_from_file_with_format(
                                            deviceConfig,
                                            config_helper_location,
                                            "\\WiredNode\\Device.txt",
                                            Convert.ToString(device_attribute.DEVICE_ID),
                                            Convert.ToString(device_attribute.DEVICE_NAME),
                                            Convert.ToString(device_attribute.WIRESHARK_OPTION),
                                            Convert.ToString(pos_3d_attribute.X_OR_LON),
                                            Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                                            Convert.ToString(device_attribute.DEVICE_IMAGE)
                                           );

            for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
            {
                nsWriter.add_element_from_file_with_format(
                                            device,
                                            config_helper_location,
                                            "\\WiredNode\\Interface.txt",
                                            Convert.ToString(interface_variables[k].ID),
                                            Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                            Convert.ToString(interface_variables[k].IP_ADDRESS),
                                            Convert.ToString(interface_variables[k].SUBNET_MASK),
                                            Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                            Convert.ToString(interface_variables[k].CONNECTED_TO)
                                        );
            }
            //Device End
            //Application Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\WiredNode\\Application_Layer.txt");

            //Application Layer Ends
            //Transport Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\WiredNode\\Transport_Layer.txt");

            //Transport Layer Ends
            // Network Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\WiredNode\\Network_Layer.txt");

            // Network Layer Ends
        }

        /// <summary>
        /// Adds one UE device in one of two ways, chosen by MainWindow.model.UEProperty. In
        /// "File-Based" mode it loads a complete UE DEVICE element from
        /// MainWindow.model.UEPropertyInputFile. It then overwrites that element's identity,
        /// position and per-interface address, IMEI, mobile number, MAC and CONNECTED_TO values
        /// with this device's data, and hands the node to addNode. Any other value builds the
        /// device from the UE templates. The file is loaded anew on each call, so every UE patches
        /// a fresh copy.
        /// </summary>
        public void add_UE(XmlNode deviceConfig, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location)
        {
            // Only a value equal to "File-Based" selects the file route; anything else, including
            // null, takes the template route.
            if (MainWindow.model.UEProperty == "File-Based")
            {
                int count = 0;
                XmlDocument xmlDocument = new XmlDocument();
                // XmlDocument.Load throws if the file is missing or is not well-formed XML.
                // Nothing here catches the exception, so the method exits before anything is added
                // to deviceConfig.
                xmlDocument.Load(MainWindow.model.UEPropertyInputFile);
                // The absolute XPath fixes the root and nesting the loaded file must have.
                // SelectSingleNode returns the first DEVICE with TYPE 'UE' in document order, or
                // null if there is none.
                XmlNode ue = xmlDocument.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='UE']");
                nsWriter.remove_attribute(ue, "DEVICE_ID");
                nsWriter.add_attribute(xmlDocument, ue, "DEVICE_ID", Convert.ToString(device_attribute.DEVICE_ID));
                nsWriter.remove_attribute(ue, "DEVICE_NAME");
                nsWriter.add_attribute(xmlDocument, ue, "DEVICE_NAME", Convert.ToString(device_attribute.DEVICE_NAME));
                nsWriter.remove_attribute(ue, "DEVICE_IMAGE");
                nsWriter.add_attribute(xmlDocument, ue, "DEVICE_IMAGE", Convert.ToString(device_attribute.DEVICE_IMAGE));
                nsWriter.remove_attribute(ue, "INTERFACE_COUNT");
                nsWriter.add_attribute(xmlDocument, ue, "INTERFACE_COUNT", Convert.ToString(device_attribute.INTERFACE_COUNT));
                // ue["POS_3D"] is the XmlNode indexer and returns the first child element named
                // POS_3D, or null. The X and Y coordinates are attributes of that child, not of
                // the device element.
                XmlNode pos3d = ue["POS_3D"];
                nsWriter.remove_attribute(ue, "POS_3D");
                nsWriter.remove_attribute(pos3d, "X_OR_LON");
                nsWriter.add_attribute(xmlDocument, pos3d, "X_OR_LON", Convert.ToString(pos_3d_attribute.X_OR_LON));
                nsWriter.remove_attribute(pos3d, "Y_OR_LAT");
                nsWriter.add_attribute(xmlDocument, pos3d, "Y_OR_LAT", Convert.ToString(pos_3d_attribute.Y_OR_LAT));
                count = 0;
                // Array index count maps to interface ID count + 1, so entry 0 patches the file's
                // interface with ID='1'. The lookups find nodes only if the file has an interface
                // for every ID from 1 up to INTERFACE_COUNT.
                while (count < device_attribute.INTERFACE_COUNT)
                {
                    // An XPath that starts with // is evaluated from the document root even when
                    // called on ue. It returns the first matching interface anywhere in the loaded
                    // document; when the file holds one UE device, that is this device's
                    // interface.
                    XmlNode networkProperty = ue.SelectSingleNode("//DEVICE[@TYPE='UE']/INTERFACE[@ID='" + (count + 1) + "']/LAYER[@TYPE='NETWORK_LAYER']/NETWORK_PROTOCOL/PROTOCOL_PROPERTY");
                    nsWriter.remove_attribute(networkProperty, "DEFAULT_GATEWAY");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "DEFAULT_GATEWAY", interface_variables[count].DEFAULT_GATEWAY);
                    nsWriter.remove_attribute(networkProperty, "IP_ADDRESS");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "IP_ADDRESS", interface_variables[count].IP_ADDRESS);
                    nsWriter.remove_attribute(networkProperty, "SUBNET_MASK");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "SUBNET_MASK", interface_variables[count].SUBNET_MASK);

                    // The datalink lookup goes through LAYER/PROTOCOL, while the network lookup
                    // above goes through LAYER/NETWORK_PROTOCOL. The file has to follow both
                    // shapes for the properties to be found.
                    networkProperty = ue.SelectSingleNode("//DEVICE[@TYPE='UE']/INTERFACE[@ID='" + (count + 1) + "']/LAYER[@TYPE='DATALINK_LAYER']/PROTOCOL/PROTOCOL_PROPERTY");
                    nsWriter.remove_attribute(networkProperty, "IMEI_NUMBER");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "IMEI_NUMBER", interface_variables[count].IMEI_NUMBER);
                    nsWriter.remove_attribute(networkProperty, "MOBILE_NUMBER");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "MOBILE_NUMBER", interface_variables[count].MOBILE_NUMBER);
                    nsWriter.remove_attribute(networkProperty, "MAC_ADDRESS");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "MAC_ADDRESS", interface_variables[count].MAC_ADDRESS);

                    // CONNECTED_TO on the physical layer is the last value patched. Anything in
                    // the file that this loop does not name keeps the value the file gave it.
                    networkProperty = ue.SelectSingleNode("//DEVICE[@TYPE='UE']/INTERFACE[@ID='" + (count + 1) + "']/LAYER[@TYPE='PHYSICAL_LAYER']/PROTOCOL/PROTOCOL_PROPERTY");
                    nsWriter.remove_attribute(networkProperty, "CONNECTED_TO");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "CONNECTED_TO", interface_variables[count].CONNECTED_TO);
                    count++;
                }
                // The patched node still belongs to the document loaded from the file. It is
                // handed to addNode together with deviceConfig only after every change has been
                // made.
                nsWriter.addNode(deviceConfig, ue);
            }
            else
            {
                //Device Starts
                XmlNode device =
                    nsWriter.add_element_from_file_with_format(
                            deviceConfig,
                            config_helper_location,
                            "\\UE\\Device.txt",
                            Convert.ToString(device_attribute.DEVICE_ID),
                            Convert.ToString(device_attribute.DEVICE_NAME),
                            Convert.ToString(device_attribute.WIRESHARK_OPTION),
                            Convert.ToString(pos_3d_attribute.X_OR_LON),
                            Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                            Convert.ToString(device_attribute.DEVICE_IMAGE)
                        );

                // The template route passes six values per interface, with no interface ID and no
                // MAC address, unlike the router and wired-node templates. Here the UE gets
                // application and transport layer elements but no network layer element.
                for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
                {
                    nsWriter.add_element_from_file_with_format(
                        device,
                        config_helper_location,
                        "\\UE\\Interface.txt",
                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                        Convert.ToString(interface_variables[k].IMEI_NUMBER),
                        Convert.ToString(interface_variables[k].MOBILE_NUMBER),
                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                    );
                }
                //Device End
                //Application Layer
                nsWriter.add_element_from_file(device, config_helper_location, "\\UE\\Application_Layer.txt");

                //Application Layer Ends
                //Transport Layer
                nsWriter.add_element_from_file(device, config_helper_location, "\\UE\\Transport_Layer.txt");
                //Transport Layer Ends
            }

        }

        /// <summary>
        /// Adds one gNB device. It is built from MainWindow.model.gNBPropertyInputFile when
        /// gNBProperty is "File-Based", and from the GNB templates otherwise. In file mode the last
        /// entry of interface_variables is handled apart: its MAC goes to the interface whose
        /// INTERFACE_TYPE is 5G_RAN, while the earlier entries patch interfaces by ID. In template
        /// mode each interface's template is chosen by its INTERFACE_TYPE.
        /// </summary>
        public void add_GNB(XmlNode deviceConfig, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location)
        {
            if (MainWindow.model.gNBProperty == "File-Based")
            {
                int count = 0;
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(MainWindow.model.gNBPropertyInputFile);

                // As in add_UE, this absolute XPath takes the first DEVICE with TYPE 'GNB' in
                // document order, or null if the file has none.
                XmlNode gnb = xmlDocument.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='GNB']");
                nsWriter.remove_attribute(gnb, "DEVICE_ID");
                nsWriter.add_attribute(xmlDocument, gnb, "DEVICE_ID", Convert.ToString(device_attribute.DEVICE_ID));
                nsWriter.remove_attribute(gnb, "DEVICE_NAME");
                nsWriter.add_attribute(xmlDocument, gnb, "DEVICE_NAME", Convert.ToString(device_attribute.DEVICE_NAME));
                nsWriter.remove_attribute(gnb, "DEVICE_IMAGE");
                nsWriter.add_attribute(xmlDocument, gnb, "DEVICE_IMAGE", Convert.ToString(device_attribute.DEVICE_IMAGE));
                nsWriter.remove_attribute(gnb, "INTERFACE_COUNT");
                nsWriter.add_attribute(xmlDocument, gnb, "INTERFACE_COUNT", Convert.ToString(device_attribute.INTERFACE_COUNT));
                XmlNode pos3d = gnb["POS_3D"];
                nsWriter.remove_attribute(gnb, "POS_3D");
                nsWriter.remove_attribute(pos3d, "X_OR_LON");
                nsWriter.add_attribute(xmlDocument, pos3d, "X_OR_LON", Convert.ToString(pos_3d_attribute.X_OR_LON));
                nsWriter.remove_attribute(pos3d, "Y_OR_LAT");
                nsWriter.add_attribute(xmlDocument, pos3d, "Y_OR_LAT", Convert.ToString(pos_3d_attribute.Y_OR_LAT));
                count = 0;
                // The loop stops one short of INTERFACE_COUNT. With INTERFACE_COUNT = 4, entries
                // 0, 1 and 2 patch the interfaces with ID 1, 2 and 3, and count ends at 3 for the
                // 5G_RAN step below. Unlike the UE loop, it writes no IMEI or mobile number.
                while (count < device_attribute.INTERFACE_COUNT - 1)
                {
                    XmlNode networkProperty = gnb.SelectSingleNode("//DEVICE[@TYPE='GNB']/INTERFACE[@ID='" + (count + 1) + "']/LAYER[@TYPE='NETWORK_LAYER']/NETWORK_PROTOCOL/PROTOCOL_PROPERTY");
                    nsWriter.remove_attribute(networkProperty, "DEFAULT_GATEWAY");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "DEFAULT_GATEWAY", interface_variables[count].DEFAULT_GATEWAY);
                    nsWriter.remove_attribute(networkProperty, "IP_ADDRESS");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "IP_ADDRESS", interface_variables[count].IP_ADDRESS);
                    nsWriter.remove_attribute(networkProperty, "SUBNET_MASK");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "SUBNET_MASK", interface_variables[count].SUBNET_MASK);

                    networkProperty = gnb.SelectSingleNode("//DEVICE[@TYPE='GNB']/INTERFACE[@ID='" + (count + 1) + "']/LAYER[@TYPE='DATALINK_LAYER']/PROTOCOL/PROTOCOL_PROPERTY");
                    nsWriter.remove_attribute(networkProperty, "MAC_ADDRESS");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "MAC_ADDRESS", interface_variables[count].MAC_ADDRESS);
                    networkProperty = gnb.SelectSingleNode("//DEVICE[@TYPE='GNB']/INTERFACE[@ID='" + (count + 1) + "']/LAYER[@TYPE='PHYSICAL_LAYER']/PROTOCOL/PROTOCOL_PROPERTY");
                    nsWriter.remove_attribute(networkProperty, "CONNECTED_TO");
                    nsWriter.add_attribute(xmlDocument, networkProperty, "CONNECTED_TO", interface_variables[count].CONNECTED_TO);
                    count++;
                }
                // This interface is found by its INTERFACE_TYPE attribute rather than by ID, so
                // its place among the file's IDs does not matter. At this step only its
                // MAC_ADDRESS is set.
                XmlNode macProperty = gnb.SelectSingleNode("//DEVICE[@TYPE='GNB']/INTERFACE[@INTERFACE_TYPE='5G_RAN']/LAYER[@TYPE='DATALINK_LAYER']/PROTOCOL/PROTOCOL_PROPERTY");
                nsWriter.remove_attribute(macProperty, "MAC_ADDRESS");
                // After the loop count equals INTERFACE_COUNT - 1, so the MAC comes from the last
                // entry of interface_variables; with INTERFACE_COUNT = 4 that is entry 3.
                nsWriter.add_attribute(xmlDocument, macProperty, "MAC_ADDRESS", interface_variables[count].MAC_ADDRESS);
                nsWriter.addNode(deviceConfig, gnb);
            }
            else
            {
                //Device Starts
                XmlNode device =
                            nsWriter.add_element_from_file_with_format(
                                deviceConfig,
                                config_helper_location,
                                "\\GNB\\Device.txt",
                                Convert.ToString(device_attribute.DEVICE_ID),
                                Convert.ToString(device_attribute.DEVICE_NAME),
                                Convert.ToString(device_attribute.INTERFACE_COUNT),
                                Convert.ToString(pos_3d_attribute.X_OR_LON),
                                Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                                Convert.ToString(device_attribute.DEVICE_IMAGE)
                                );

                // The template folder is picked by the INTERFACE_TYPE value: 5G_N3, 5G_N1_N2,
                // 5G_XN or 5G_RAN. An interface of any other type adds no element, yet the
                // INTERFACE_COUNT passed to the GNB device template still counts it. That
                // template, unlike the UE one, receives INTERFACE_COUNT in place of
                // WIRESHARK_OPTION.
                for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
                {
                    if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N3"))
                    {
                        nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\GNB\\5G_N3\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                    }
                    else if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N1_N2"))
                    {
                        nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\GNB\\5G_N1_N2\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                    }
                    else if (interface_variables[k].INTERFACE_TYPE.Equals("5G_XN"))
                    {
                        nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\GNB\\5G_XN\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                    }
                    else if (interface_variables[k].INTERFACE_TYPE.Equals("5G_RAN"))
                    {
                        // All four branches pass the same six values in the same order and differ
                        // only in the template folder. Supporting a new interface type takes one
                        // more branch with its own folder under GNB.
                        nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\GNB\\5G_RAN\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                    }
                }
                //Device End
                //Application Layer
                nsWriter.add_element_from_file(device, config_helper_location, "\\GNB\\Application_Layer.txt");

                //Application Layer Ends
                //Transport Layer
                nsWriter.add_element_from_file(device, config_helper_location, "\\GNB\\Transport_Layer.txt");

                //Transport Layer Ends
            }

        }

        /// <summary>
        /// Adds a UPF device with its 5G_N4, 5G_N3 and 5G_N6 interfaces, then the application,
        /// transport and network layer elements. The two application values are read from
        /// device_container[0], whatever index this UPF has in the array. The caller's array
        /// therefore has to hold the entry carrying pfcp_upf_smf and gtpu_upf_gnb at index 0.
        /// add_SMF and add_AMF read fixed indexes 1 and 2 in the same way.
        /// </summary>
        public void add_UPF(XmlNode parent, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location, DEVICE_CONTAINER[] device_container)
        {
            // The UPF, SMF and AMF device templates receive DEVICE_TYPE as a value, which the
            // router, wired-node, UE and gNB templates do not.
            XmlNode device =
                           nsWriter.add_element_from_file_with_format(
                                                                       parent,
                                                                       config_helper_location,
                                                                       "\\UPF\\Device.txt",
                                                                       Convert.ToString(device_attribute.DEVICE_ID),
                                                                       Convert.ToString(device_attribute.DEVICE_NAME),
                                                                       Convert.ToString(device_attribute.DEVICE_TYPE),
                                                                       Convert.ToString(device_attribute.INTERFACE_COUNT),
                                                                       Convert.ToString(pos_3d_attribute.X_OR_LON),
                                                                       Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                                                                       Convert.ToString(device_attribute.DEVICE_IMAGE)
                                                                       );

            // An interface whose type is none of the three listed adds no element, though the loop
            // still visits it.
            for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
            {
                if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N4"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\UPF\\5G_N4\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
                else if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N3"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\UPF\\5G_N3\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
                else if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N6"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\UPF\\5G_N6\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
            }
            //Application Layer
                        nsWriter.add_element_from_file_with_format(
                                device,
                                config_helper_location,
                                "\\UPF\\Application_layer.txt",
                                Convert.ToString(device_container[0].application.pfcp_upf_smf), Convert.ToString(device_container[0].application.gtpu_upf_gnb)
                                );
            //Application Layer Ends
            //Transport Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\UPF\\Tranport_layer.txt");
            //Transport Layer Ends
            // Network Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\UPF\\Network_layer.txt");
            // Network Layer Ends
        }

        /// <summary>
        /// Adds an SMF device with its 5G_N11 and 5G_N4 interfaces, then the application, transport
        /// and network layer elements. gtpc_smf_amf and pfcp_smf_upf come from device_container[1],
        /// so the array needs at least two entries whenever an SMF is added, wherever the SMF
        /// itself sits.
        /// </summary>
        public void add_SMF(XmlNode parent, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location, DEVICE_CONTAINER[] device_container)
        {

            XmlNode device =
                                nsWriter.add_element_from_file_with_format(
                                                                            parent,
                                                                            config_helper_location,
                                                                            "\\SMF\\Device.txt",
                                                                            Convert.ToString(device_attribute.DEVICE_ID),
                                                                            Convert.ToString(device_attribute.DEVICE_NAME),
                                                                            Convert.ToString(device_attribute.DEVICE_TYPE),
                                                                            Convert.ToString(device_attribute.INTERFACE_COUNT),
                                                                            Convert.ToString(pos_3d_attribute.X_OR_LON),
                                                                            Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                                                                            Convert.ToString(device_attribute.DEVICE_IMAGE)
                                                                            );

            // As in add_UPF, only the listed types produce an interface element. Every other entry
            // among the first INTERFACE_COUNT is passed over.
            for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
            {
                if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N11"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\SMF\\5G_N11\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
                else if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N4"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\SMF\\5G_N4\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
            }

            //Application Layer
            nsWriter.add_element_from_file_with_format(
                                    device,
                                    config_helper_location,
                                    "\\SMF\\Application_layer.txt",
                                    Convert.ToString(device_container[1].application.gtpc_smf_amf), Convert.ToString(device_container[1].application.pfcp_smf_upf)
                                    );


            //Application Layer Ends
            //Transport Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\SMF\\Transport_Layer.txt");


            //Transport Layer Ends
            // Network Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\SMF\\Network_layer.txt");

            // Network Layer Ends
        }

        /// <summary>
        /// Adds an AMF device with its 5G_N11 and 5G_N1_N2 interfaces, then the three layer
        /// elements. ngap_amf_gnb and gtpc_amf_smf come from device_container[2]. If the array has
        /// fewer than three entries, IndexOutOfRangeException is thrown after the interface calls
        /// have already run.
        /// </summary>
        public void add_AMF(XmlNode parent, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location, DEVICE_CONTAINER[] device_container)
        {

            XmlNode device =
                                nsWriter.add_element_from_file_with_format(
                                                                            parent,
                                                                            config_helper_location,
                                                                            "\\AMF\\Device.txt",
                                                                            Convert.ToString(device_attribute.DEVICE_ID),
                                                                            Convert.ToString(device_attribute.DEVICE_NAME),
                                                                            Convert.ToString(device_attribute.DEVICE_TYPE),
                                                                            Convert.ToString(device_attribute.INTERFACE_COUNT),
                                                                            Convert.ToString(pos_3d_attribute.X_OR_LON),
                                                                            Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                                                                            Convert.ToString(device_attribute.DEVICE_IMAGE)
                                                                            );

            for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
            {
                if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N11"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\AMF\\5G_N11\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
                else if (interface_variables[k].INTERFACE_TYPE.Equals("5G_N1_N2"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\AMF\\5G_N1_N2\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].DEFAULT_GATEWAY),
                                        Convert.ToString(interface_variables[k].IP_ADDRESS),
                                        Convert.ToString(interface_variables[k].SUBNET_MASK),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
            }

            //Application Layer
                    nsWriter.add_element_from_file_with_format(
                                                                device,
                                                                config_helper_location,
                                                                "\\AMF\\Application_layer.txt",
                                                                Convert.ToString(device_container[2].application.ngap_amf_gnb), Convert.ToString(device_container[2].application.gtpc_amf_smf)
                                                                );

            //Application Layer Ends
            //Transport Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\AMF\\Transport_Layer.txt");
            //Transport Layer Ends
            // Network Layer
            nsWriter.add_element_from_file(device, config_helper_location, "\\AMF\\Network_layer.txt");
            // Network Layer Ends
        }

        /// <summary>
        /// Adds a switch device and its ETHERNET interfaces only; no layer elements follow. The
        /// device template receives both DEVICE_TYPE and TYPE. The interface template takes
        /// INTERFACE_TYPE and SWITCH_ID where other interface templates take the gateway, IP
        /// address and mask.
        /// </summary>
        public void add_Switches(XmlNode parent, DEVICE device_attribute, POS_3D pos_3d_attribute, INTERFACE[] interface_variables, string config_helper_location)
        {

            XmlNode device =
                                nsWriter.add_element_from_file_with_format(
                                                                            parent,
                                                                            config_helper_location,
                                                                            "\\Switch\\Device.txt",
                                                                            Convert.ToString(device_attribute.DEVICE_ID),
                                                                            Convert.ToString(device_attribute.DEVICE_NAME),
                                                                            Convert.ToString(device_attribute.DEVICE_TYPE),
                                                                            Convert.ToString(device_attribute.INTERFACE_COUNT),
                                                                            Convert.ToString(device_attribute.TYPE),
                                                                            Convert.ToString(pos_3d_attribute.X_OR_LON),
                                                                            Convert.ToString(pos_3d_attribute.Y_OR_LAT),
                                                                            Convert.ToString(device_attribute.DEVICE_IMAGE)
                                                                            );

            for (int k = 0; k < device_attribute.INTERFACE_COUNT; k++)
            {
                // Only a value equal to "ETHERNET" adds an element; any other value adds nothing
                // for that interface.
                if (interface_variables[k].INTERFACE_TYPE.Equals("ETHERNET"))
                {
                    nsWriter.add_element_from_file_with_format(
                                        device,
                                        config_helper_location,
                                        "\\Switch\\Ethernet\\Interface.txt",
                                        Convert.ToString(interface_variables[k].ID),
                                        Convert.ToString(interface_variables[k].INTERFACE_TYPE),
                                        Convert.ToString(interface_variables[k].MAC_ADDRESS),
                                        Convert.ToString(interface_variables[k].SWITCH_ID),
                                        Convert.ToString(interface_variables[k].CONNECTED_TO)
                                    );
                }
            }
        }
        /// <summary>
        /// Creates DEVICE_CONFIGURATION under parent and adds devices from index 0 to device_count
        /// - 1, in array order, so they appear in the output in that order. DEVICE_COUNT is written
        /// from device_count before the loop. It therefore also counts entries whose type matches
        /// no branch below, even though those entries add no element.
        /// </summary>
        public void add_deviceConfig(XmlNode parent, int device_count, DEVICE_CONTAINER[] device_container, string config_helper_location)
        {

            XmlNode deviceConfiguration = nsWriter.add_element(parent, "DEVICE_CONFIGURATION");
            nsWriter.add_attribute(deviceConfiguration, "DEVICE_COUNT", Convert.ToString(device_count));

            // device_container must hold at least device_count entries. The UPF, SMF and AMF
            // methods also receive the whole array because they read fixed indexes 0, 1 and 2 from
            // it.
            for (int i = 0; i < device_count; i++)
            {
                // Type strings must match exactly. The UE branch expects "LTE_NR_UE" and the gNB
                // branch expects "LTE_gNB", while the three L2_SWITCH_ variants all go to
                // add_Switches.
                if (device_container[i].device.DEVICE_TYPE.Equals("ROUTER"))
                {
                    add_router(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location);
                }
                else if (device_container[i].device.DEVICE_TYPE.Equals("WIREDNODE"))
                {
                    add_wired_node(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location);
                }
                else if (device_container[i].device.DEVICE_TYPE.Equals("LTE_NR_UE"))
                {
                    add_UE(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location);
                }
                else if (device_container[i].device.DEVICE_TYPE.Equals("LTE_gNB"))
                {
                    add_GNB(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location);
                }
                else if (device_container[i].device.DEVICE_TYPE.Equals("UPF"))
                {
                    add_UPF(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location, device_container);
                }
                else if (device_container[i].device.DEVICE_TYPE.Equals("SMF"))
                {
                    add_SMF(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location, device_container);
                }
                else if (device_container[i].device.DEVICE_TYPE.Equals("AMF"))
                {
                    add_AMF(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location, device_container);
                }
                else if (device_container[i].device.DEVICE_TYPE.Equals("L2_SWITCH_UPF") || device_container[i].device.DEVICE_TYPE.Equals("L2_SWITCH_AMF") || device_container[i].device.DEVICE_TYPE.Equals("L2_SWITCH_gNB"))
                {
                    // The three switch kinds share one method and one set of templates. Which kind
                    // it is reaches the output only through the DEVICE_TYPE value passed to the
                    // device template.
                    add_Switches(deviceConfiguration, device_container[i].device, device_container[i].pos_3d, device_container[i]._interface, config_helper_location);
                }
            }
        }
        /// <summary>
        /// Creates CONNECTION under parent. For each of the first link_count links it adds a link
        /// element from the folder named by link_type, one device element per endpoint, and a
        /// medium property element. Every recognised type except GNB_UE and Wired_Router also gets
        /// a Link_Failure element. link must hold at least link_count entries.
        /// </summary>
        public void add_connection(XmlNode parent, int link_count, LINK[] link, string config_helper_location)
        {

            //Connection
            XmlNode connection = nsWriter.add_element(parent, "CONNECTION");
            // Declared once outside the loop and reassigned in each matching branch. Every branch
            // assigns it before adding children, so a node from one link is never reused for
            // another.
            XmlNode linkElement;
            for (int i = 0; i < link_count; i++)
            {
                // The type tests form two else-if chains. GNB_UE and Wired_Router make up the
                // first, and the second starts with the plain if on SMF_AMF. One link_type can
                // equal at most one of these strings, so each link still gets at most one element
                // group, and a type matching none adds nothing.
                if (link[i].link_type.Equals("GNB_UE"))
                {
                    // Each link template gets the same five values in the same order:
                    // DEVICE_COUNT, LINK_ID, LINK_NAME, LINK_WIDTH and LINK_COLOR.
                    linkElement = nsWriter.add_element_from_file_with_format(
                    connection,
                    config_helper_location,
                    "\\Link\\GNB_UE\\Link.txt",
                    Convert.ToString(link[i].DEVICE_COUNT),
                    Convert.ToString(link[i].LINK_ID),
                    Convert.ToString(link[i].LINK_NAME),
                    Convert.ToString(link[i].LINK_WIDTH),
                    Convert.ToString(link[i].LINK_COLOR)
                    );

                    // DEVICE_COUNT bounds this loop, so link_device needs at least that many
                    // entries. Each endpoint records a device ID, the interface ID on that device
                    // and a name, all through one shared Device template.
                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    // The medium property call passes only the template path and no values, so
                    // link types differ here only through the folder.
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\GNB_UE\\Medium_Property.txt"
                    );

                }
                else if (link[i].link_type.Equals("Wired_Router"))
                {
                    linkElement = nsWriter.add_element_from_file_with_format(
                            connection,
                            config_helper_location,
                            "\\Link\\Wired_Router\\Link.txt",
                            Convert.ToString(link[i].DEVICE_COUNT),
                            Convert.ToString(link[i].LINK_ID),
                            Convert.ToString(link[i].LINK_NAME),
                            Convert.ToString(link[i].LINK_WIDTH),
                            Convert.ToString(link[i].LINK_COLOR)
                            );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    // The Wired_Router group ends with its medium property and has no Link_Failure
                    // element, the same as GNB_UE.
                    nsWriter.add_element_from_file_with_format(
                        linkElement,
                        config_helper_location,
                        "\\Link\\Wired_Router\\Medium_Property.txt"
                        );
                }
                // From here each type runs the same three steps as above plus a fourth: the
                // Link_Failure template at the root of the Link folder, whose path is the same for
                // every type that uses it.
                if (link[i].link_type.Equals("SMF_AMF"))
                {
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\SMF_AMF\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\SMF_AMF\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
                else if (link[i].link_type.Equals("UPF_SMF"))
                {
                    // UPF_SMF and every type after it differ from SMF_AMF only in the folder name
                    // used for the link and medium property templates.
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\UPF_SMF\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\UPF_SMF\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
                else if (link[i].link_type.Equals("UPF_Switch"))
                {
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\UPF_Switch\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\UPF_Switch\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
                else if (link[i].link_type.Equals("AMF_Swicth"))
                {
                    // The folder name is the link_type string itself, so for this type too the
                    // value and the folder on disk have to match character for character.
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\AMF_Swicth\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\AMF_Swicth\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
                else if (link[i].link_type.Equals("gNB_Switch1"))
                {
                    // gNB_Switch1, gNB_Switch2 and gNB_Switch3 are three separate link types, each
                    // with its own folder, even though they run identical steps.
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\gNB_Switch1\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\gNB_Switch1\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
                else if (link[i].link_type.Equals("gNB_Switch2"))
                {
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\gNB_Switch2\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\gNB_Switch2\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
                else if (link[i].link_type.Equals("gNB_Switch3"))
                {
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\gNB_Switch3\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\gNB_Switch3\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
                else if (link[i].link_type.Equals("UPF_Router"))
                {
                    // UPF_Router is the last type tested. A link_type outside the recognised list
                    // leaves no trace in CONNECTION.
                    linkElement = nsWriter.add_element_from_file_with_format(
                        connection,
                        config_helper_location,
                        "\\Link\\UPF_Router\\Link.txt",
                        Convert.ToString(link[i].DEVICE_COUNT),
                        Convert.ToString(link[i].LINK_ID),
                        Convert.ToString(link[i].LINK_NAME),
                        Convert.ToString(link[i].LINK_WIDTH),
                        Convert.ToString(link[i].LINK_COLOR)
                        );

                    for (int j = 0; j < link[i].DEVICE_COUNT; j++)
                    {
                        nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Device.txt",
                            Convert.ToString(link[i].link_device[j].DEVICE_ID),
                            Convert.ToString(link[i].link_device[j].INTERFACE_ID),
                            Convert.ToString(link[i].link_device[j].NAME)
                            );

                    }
                    nsWriter.add_element_from_file_with_format(
                    linkElement,
                    config_helper_location,
                    "\\Link\\UPF_Router\\Medium_Property.txt"
                    );
                    nsWriter.add_element_from_file_with_format(
                            linkElement,
                            config_helper_location,
                            "\\Link\\Link_Failure.txt"
                    );
                }
            }
        }
        /// <summary>
        /// Top-level entry point. It creates NETWORK_CONFIGURATION under parent and fills it with
        /// DEVICE_CONFIGURATION first and CONNECTION second, so the device elements come before the
        /// link elements that name devices by DEVICE_ID and INTERFACE_ID. device_count and
        /// link_count must not exceed the lengths of device_container and link.
        /// </summary>
        public void add_network(XmlNode parent, int device_count, int link_count, DEVICE_CONTAINER[] device_container, LINK[] link, string config_helper_location)
        {
            XmlNode networkConfiguration = nsWriter.add_element(parent, "NETWORK_CONFIGURATION");
            //DeviceConfiguration
            add_deviceConfig(networkConfiguration, device_count, device_container, config_helper_location);

            //Connection
            add_connection(networkConfiguration, link_count, link, config_helper_location);

        }

    }

}
