/*
 * Builds a 5G standalone network scenario from the user's counts, layouts and styles, and writes
 * it out as a simulator configuration XML file. CreateConfig fills one array of device records and
 * one of link records in a fixed order: core functions, switches, router, wired nodes, gNBs, then
 * UEs. It then places gNBs and UEs by a random, uniform or file-based layout, attaches each UE to
 * a nearby gNB, and passes both arrays to the static helpers that write the document. The bound
 * properties hold the settings, and each setter checks its value into a paired error string. ISOK
 * is true only when all of those strings are empty, and the static args must be filled before
 * CreateConfig runs.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Windows;

namespace Scenario_Generator
{
    /// <summary>
    /// Serves as the binding model for the settings screen. Most setters store the value, refresh
    /// any related error string or derived count, and raise PropertyChanged with the property name
    /// passed in explicitly.
    /// </summary>
    public class NetworkTopologyModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared writer and element builder used by CreateConfig. Both are replaced with new
        /// instances at the start of every CreateConfig call, so no state carries over between runs
        /// through these two fields.
        /// </summary>
        public static XmlWriter nsWriter;
        public static AddNetworkElement addNet;

        /// <summary>
        /// The caller fills these before CreateConfig. Index 0 is the output folder, and null falls
        /// back to a temp path. Index 1 is the install root searched for the scenario_generator
        /// templates, index 2 the edition, and index 3 a version string in three dot-separated
        /// parts.
        /// </summary>
        public static string[] args = new string[4];
        

        //Creating the XMLDocument to save the scenario information as
        //netsim configuration file.
        #region Save 

        public void CreateConfig()
        {
            int switch_number, wired_node_number, router_number, gnb_number, ue_number;
            string NS_HOME = "";
            string fPath, experiment_name, netsim_type, simulator_version;

            //Get arguments for netsim type and simulator version
            if (args[2] != null)
            {
                // A value of pro or std in any letter case is kept exactly as typed, which is why
                // the 500-device test later upper-cases it again. Any other text, or null, becomes
                // pro.
                if (args[2].ToLower() == "pro" || args[2].ToLower() == "std")
                {
                    netsim_type = args[2];
                }
                else
                {
                    netsim_type = "pro";
                }
            }
            else
            {
                netsim_type = "pro";
            }

            if (args[3] != null)
            {
                // Only the number of dot-separated parts is checked, so any value with exactly
                // three parts is accepted. Its first two parts are later joined to name the
                // default output folder. Any other shape, or null, takes the built-in default
                // version.
                if (args[3].Split('.').Length == 3)
                {
                    simulator_version = args[3];
                }
                else
                {
                    simulator_version = "13.3.8";
                }
            }
            else
            {
                simulator_version = "13.3.8";
            }

            //Read output path and NS_HOME from arguments
            fPath = args[0];
            // Either argument may be null here. A null NS_HOME still works below, because string
            // concatenation treats null as empty. A null fPath is replaced with a temp path once
            // the install path is settled.
            NS_HOME = args[1];

            // The router count is fixed at one. The router's array slot, its hard-wired peer name
            // Router_7 and the single N6 link all depend on this. ServerNumber, gNBNumber and
            // UENumber are bound doubles, and these int casts truncate them, so 3.9 servers become
            // 3.
            router_number = 1; //router
            wired_node_number = (int)ServerNumber; //wired nodes
            gnb_number = (int)gNBNumber;
            ue_number = (int)UENumber;
            experiment_name = "5G_Rapid_Generator";

            //set netsim path
            if (Directory.Exists(NS_HOME + "\\scenario_generator")) //customer
            {
                // If the given install root has its own scenario_generator folder, that folder is
                // used. Otherwise the templates read at save time come from scenario_generator
                // under the process's current directory.
                NS_HOME += "\\scenario_generator";
            }
            else //developer
            {
                NS_HOME = Directory.GetCurrentDirectory() + "\\scenario_generator";
            }
            // The ?? operator replaces only null, so an empty output argument is kept as it is.
            // The fallback is the temp folder plus a subfolder named from the edition and the
            // first two version parts. For example, edition pro and version a.b.c give a folder
            // ending in pro_a.b\.
            fPath = fPath ?? Path.GetTempPath() + "NetSim\\" + netsim_type + "_" + simulator_version.Split('.')[0] + "." + simulator_version.Split('.')[1] + "\\";

            float Sim_Time = 10;

            //Default configuration
            int smf_number = 1; //SMF
            int amf_number = 1; //AMF
            int upf_number = 1; //UPF
            switch_number = 3; //L2 switches
            int direct_count = 0, router_required = 0;
            // These one-element arrays hold the addresses of core interfaces. The UPF, SMF and AMF
            // blocks set them, and later code reads them again; for example, each gNB's
            // application settings copy three of them. So the core blocks must run before the gNB
            // loop.
            string[] upf_gnb = new string[1];
            string[] pfcp_n11 = new string[1];
            string[] gnb_upf = new string[1];
            string[] ngap_n11 = new string[1];
            string[] upf_gnb_smf = new string[1];
            string[] amf_n11 = new string[1];
            string[] ngap_amf = new string[1];
            string[] gnb_n3 = new string[1];
            string[] ngap_gnbs = new string[1];
            // Starting values for the UE identity chains. next_ime1_number and next_mobile_number
            // each derive a UE's number from the previous UE's number, so UEs in slot order get
            // successive values from these seeds. next_mac is instead called with a device ID and
            // interface ID, never with this running value.
            string next_mac_addr = "AF1D00000101";
            string next_mob_num = "1123456789", next_ime_num = "112233445566789";
            int device_index;
            // ip_index counts the wired address pairs passed to next_ip: first the UPF-router
            // pair, then one pair per wired node. ip_index_5g is the running index passed to
            // next_ip_5g for core, gNB and UE interfaces. linkID is always the index of the next
            // free link.
            int ip_index = 0, ip_index_5g = 0, linkID = 0;
            // The router gets a fixed array of 24 interface slots: one for the UPF link plus one
            // per wired node. CheckServerNumber limits wired nodes to 20, so at most 21 slots are
            // used when that check has passed.
            int router_intf_count = 24;
            // Both arrays are indexed from zero relative to the first gNB and the first UE. The
            // placement regions fill them, and the two nearest-gNB passes read them. In those
            // passes, an X or Y of -1 in ue_pos marks a UE that has already been claimed.
            POS_3D[] gNB_pos = new POS_3D[gnb_number];
            POS_3D[] ue_pos = new POS_3D[ue_number];
            int total_device_count = 0, total_link_count = 0;

            // Creates the root node now, but nothing is appended to it until the end, after every
            // device and link record has been filled. So an early return or the device-limit
            // message leaves the document unsaved.
            nsWriter = new XmlWriter();
            addNet = new AddNetworkElement();
            XmlNode root = nsWriter.open_document();

            // Layout geometry: the drawing area is the grid plus a 10% margin, and the core column
            // sits in the middle of that margin strip. For grid 1000 this gives gui_grid 1100,
            // margin 100, center_x 1050, x_shift 25 and y_step about 157.1. The UPF, SMF, AMF and
            // three switches then stack at y_step multiples 6 down to 1, just right of the grid.
            double grid = GridSize;
            double gui_grid = grid + grid * 0.1;
            double margin = gui_grid - grid;
            double center_x = grid + margin / 2;
            double x_shift = margin / 4;
            double y_step = gui_grid / 7;

            // Interface counts per device. The UPF has N4 and N3 plus n6_intf_count N6 interfaces,
            // so 3 in all. The UPF-side and AMF-side switches each have one uplink plus one port
            // per gNB, and the gNB-only switch has one port per gNB. With 4 gNBs that is 5, 5 and
            // 4 ports.
            int n6_intf_count = 1;
            int smf_intf_count = 2;
            int upf_intf_count = n6_intf_count + 2;
            int amf_intf_count = 2;
            int switch_upf_intf_count = 1 + gnb_number;
            int switch_amf_intf_count = 1 + gnb_number;
            int switch_gnb_intf_count = gnb_number;

            string gnb_placement = gNBPlacement;
            string ue_placement = UEPlacement;
            double gnb_first_x = Convert.ToDouble(FirstgNBOffset);
            double gnb_first_y = Convert.ToDouble(FirstgNBOffset);
            double gnb_distance = IntergNBDistance;
            double ue_first_x = Convert.ToDouble(FirstUEOffset);
            double ue_first_y = Convert.ToDouble(FirstUEOffset);
            double ue_distance = InterUEDistance;
            double wired_width = Convert.ToDouble(WiredLineWidth);
            double wireless_width = Convert.ToDouble(WirelessLineWidth);
            // Colours come as #AARRGGBB text. Substring(3) drops the # and the two alpha digits,
            // so #FF112233 becomes 0x112233. A colour string shorter than three characters makes
            // Substring throw ArgumentOutOfRangeException here.
            string wired_color = "0x" + WiredLineColor.Substring(3, WiredLineColor.Length - 3);
            string wireless_color = "0x" + WirelessLineColor.Substring(3, WirelessLineColor.Length - 3);

            // Device slots are laid out as UPF 0, SMF 1, AMF 2, switches 3 to 5, router 6, then
            // the wired nodes, gNBs and UEs. DEVICE_ID is always the slot plus one. With 1 server,
            // 4 gNBs and 16 UEs, the total is 8 + 1 + 4 + 16 = 29 devices.
            total_device_count = router_number + wired_node_number + gnb_number + ue_number + smf_number + amf_number + upf_number + switch_number;
            // The links actually filled are 4 core links, 1 UPF-router link, one per wired node
            // and four per gNB. For 1 server and 4 gNBs that is 22, while this sum gives 124.
            // linkID, the count actually filled, is what add_network receives at the end.
            total_link_count = router_number + wired_node_number + gnb_number * 4 + smf_number + amf_number + upf_number + switch_number + 100;

            // The standard edition is limited to 500 devices. Above that, only a message box is
            // shown and no file is written. The pro edition, or any total of 500 or fewer, goes on
            // to build and save.
            if (netsim_type.ToUpper() == "STD" && total_device_count > 500)
            {
                MessageBox.Show(Application.Current.MainWindow, "Maximum device limit in NetSim-standard is 500.", "NetSim-Message", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                //Initializing devices and links
                DEVICE_CONTAINER[] device = new DEVICE_CONTAINER[total_device_count];
                // Devices, interfaces and links are filled by writing fields straight into array
                // elements. Later regions therefore reach them through fixed slot indexes and
                // fixed IDs, never by searching by name; RenameDevice is the one place that
                // searches, and it searches by ID.
                LINK[] link = new LINK[total_link_count];

                //positions of Switch,UPF___
                #region Positions
                device[0].pos_3d.X_OR_LON = center_x;
                device[0].pos_3d.Y_OR_LAT = y_step * 6;
                device[upf_number].pos_3d.X_OR_LON = center_x - x_shift;
                device[upf_number].pos_3d.Y_OR_LAT = y_step * 5;

                device[upf_number + smf_number].pos_3d.X_OR_LON = center_x - x_shift;
                device[upf_number + smf_number].pos_3d.Y_OR_LAT = y_step * 4;
                device[upf_number + smf_number + amf_number].pos_3d.X_OR_LON = center_x + x_shift;
                device[upf_number + smf_number + amf_number].pos_3d.Y_OR_LAT = y_step * 3;

                device[upf_number + smf_number + amf_number + 1].pos_3d.X_OR_LON = center_x - x_shift;
                device[upf_number + smf_number + amf_number + 1].pos_3d.Y_OR_LAT = y_step * 2;
                device[upf_number + smf_number + amf_number + 2].pos_3d.X_OR_LON = center_x + x_shift;
                device[upf_number + smf_number + amf_number + 2].pos_3d.Y_OR_LAT = y_step;
                #endregion

                // Interfaces in each core block are filled in ID order, with the ID always
                // intf_index + 1. Several interface addresses are also copied into another
                // device's application settings as they are made, so a peer's address is known
                // without a later lookup.
                device_index = 0;
                int intf_index = 0;
                #region UPF
                device[device_index].device.DEVICE_ID = device_index + 1;
                device[device_index].device.DEVICE_NAME = "UPF_" + Convert.ToString(device_index + 1);
                device[device_index].device.DEVICE_TYPE = "UPF";
                device[device_index].device.DEVICE_IMAGE = UpfImage;
                device[device_index].device.INTERFACE_COUNT = upf_intf_count;
                device[device_index]._interface = new INTERFACE[upf_intf_count];

                device[device_index].device.TYPE = "EPC";
                device[device_index]._interface[intf_index].ID = intf_index + 1;
                device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N4";
                // Peer names such as "SMF_2", "L2_Switch_4" and "Router_7" are fixed strings. They
                // match the generated names only while smf_number, amf_number, upf_number and
                // switch_number keep their default counts, so changing any count means updating
                // these strings too.
                device[device_index]._interface[intf_index].CONNECTED_TO = "SMF_2";
                device[device_index]._interface[intf_index].DEFAULT_GATEWAY = "";
                // The core 5G addresses use fixed offsets from ip_index_5g, which is still 0 here.
                // SMF N11 takes 0, AMF N11 takes 1, SMF N4 takes 2, UPF N4 takes 3, UPF N3 takes 4
                // and AMF N1_N2 takes 6. Slot 1 is the SMF, so the UPF's N4 address becomes the
                // SMF's PFCP peer.
                pfcp_n11[0] = addNet.next_ip_5g(0, ip_index_5g + 3);
                device[device_index]._interface[intf_index].IP_ADDRESS = pfcp_n11[0];
                device[1].application.pfcp_smf_upf = pfcp_n11[0];
                // next_mac is given only the device ID and the interface ID, so every interface's
                // MAC follows from that pair. The running next_mac_addr value is just a holder and
                // is never fed back into the call.
                next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();

                intf_index++;
                device[device_index]._interface[intf_index].ID = intf_index + 1;
                device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N3";
                device[device_index]._interface[intf_index].CONNECTED_TO = "L2_Switch_4";
                device[device_index]._interface[intf_index].DEFAULT_GATEWAY = "";
                upf_gnb[0] = addNet.next_ip_5g(0, ip_index_5g + 4);
                device[device_index]._interface[intf_index].IP_ADDRESS = upf_gnb[0];
                // The slot upf_number + smf_number + amf_number is 3, which is the UPF-side
                // switch. So this GTP-U value is stored in that switch's application settings.
                device[upf_number + smf_number + amf_number].application.gtpu_upf_gnb = upf_gnb[0];
                next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                intf_index++;

                // There is always exactly one router (router_number = 1), so router_required is set and the
                // N6 loop below always runs. direct_count stays 0, which leaves the
                // default-gateway branch inside it unused.
                if (router_number != 0)
                {
                    router_required = 1;
                }
                if (direct_count != 0 || router_required != 0)
                {
                    // With n6_intf_count at 1 and intf_index at 2, this loop runs once and makes
                    // the UPF's third interface, N6. ip_index goes from 0 to 1, and the router's
                    // matching interface later takes next_ip(1, 2): the same first argument with
                    // second argument 2.
                    for (; intf_index < n6_intf_count + 2; intf_index++)
                    {
                        gnb_upf[0] = addNet.next_ip(ip_index += 1, 1);
                        device[device_index]._interface[intf_index].IP_ADDRESS = gnb_upf[0];
                        // The slot amf_number + smf_number + upf_number + switch_number is 6,
                        // which is the router. So the UPF's N6 address is stored in the router's
                        // application settings.
                        device[amf_number + smf_number + upf_number + switch_number].application.gtpu_gnb_upf = gnb_upf[0];
                        device[device_index]._interface[intf_index].ID = intf_index + 1;
                        device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N6";
                        device[device_index]._interface[intf_index].CONNECTED_TO = "Router_7";
                        next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                        device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                        device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();

                        if (direct_count != 0)
                        {
                            device[device_index]._interface[intf_index].DEFAULT_GATEWAY = "11.0.0.1";
                            device[device_index]._interface[intf_index].IP_ADDRESS = addNet.ip_same_network("11.0.0.1");
                            Console.WriteLine("Router required to connect devices to UPF. Using default Router Settings... ");
                        }
                    }
                }
                #endregion
                device_index++;

                #region SMF
                intf_index = 0;
                device[device_index].device.DEVICE_ID = device_index + 1;
                device[device_index].device.DEVICE_NAME = "SMF_" + Convert.ToString(device_index + 1);
                device[device_index].device.DEVICE_TYPE = "SMF";
                device[device_index].device.DEVICE_IMAGE = SmfImage;
                device[device_index].device.INTERFACE_COUNT = smf_intf_count;
                device[device_index].device.TYPE = "EPC";
                device[device_index]._interface = new INTERFACE[smf_intf_count];

                device[device_index]._interface[intf_index].ID = intf_index + 1;
                device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N11";
                device[device_index]._interface[intf_index].CONNECTED_TO = "AMF_3";
                device[device_index]._interface[intf_index].DEFAULT_GATEWAY = "";

                // The SMF's N11 address becomes the AMF's GTP-C peer (device_index + 1). Below,
                // the SMF's N4 address becomes the UPF's PFCP peer (device_index - 1). Both depend
                // on the UPF, SMF and AMF sitting in slots 0, 1 and 2.
                ngap_n11[0] = addNet.next_ip_5g(0, ip_index_5g);
                device[device_index]._interface[intf_index].IP_ADDRESS = ngap_n11[0];
                device[device_index + 1].application.gtpc_amf_smf = ngap_n11[0];
                next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                intf_index++;

                device[device_index]._interface[intf_index].ID = intf_index + 1;
                device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N4";
                device[device_index]._interface[intf_index].CONNECTED_TO = "UPF_1";
                device[device_index]._interface[intf_index].DEFAULT_GATEWAY = "";
                upf_gnb_smf[0] = addNet.next_ip_5g(0, ip_index_5g + 2);
                device[device_index]._interface[intf_index].IP_ADDRESS = upf_gnb_smf[0];
                device[device_index - 1].application.pfcp_upf_smf = upf_gnb_smf[0];
                next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();

                device_index++;
                #endregion

                #region AMF
                intf_index = 0;
                device[device_index].device.DEVICE_ID = device_index + 1;
                device[device_index].device.DEVICE_NAME = "AMF_" + Convert.ToString(device_index + 1);
                device[device_index].device.DEVICE_TYPE = "AMF";
                device[device_index].device.DEVICE_IMAGE = AmfImage;
                device[device_index].device.INTERFACE_COUNT = amf_intf_count;
                device[device_index].device.TYPE = "EPC";
                device[device_index]._interface = new INTERFACE[amf_intf_count];

                device[device_index]._interface[intf_index].ID = intf_index + 1;
                device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N11";
                device[device_index]._interface[intf_index].CONNECTED_TO = "SMF_2";
                device[device_index]._interface[intf_index].DEFAULT_GATEWAY = "";

                // The AMF's N11 address goes back to the SMF (device_index - 1) as its GTP-C peer.
                // The AMF's N1_N2 address, made next and kept in ngap_amf, is later given to every
                // gNB as its NGAP peer.
                amf_n11[0] = addNet.next_ip_5g(0, ip_index_5g + 1);
                device[device_index]._interface[intf_index].IP_ADDRESS = amf_n11[0];
                device[device_index - 1].application.gtpc_smf_amf = amf_n11[0];
                next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();

                intf_index++;

                device[device_index]._interface[intf_index].ID = intf_index + 1;
                device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N1_N2";
                device[device_index]._interface[intf_index].CONNECTED_TO = "L2_Switch_5";
                device[device_index]._interface[intf_index].DEFAULT_GATEWAY = "";
                ngap_amf[0] = addNet.next_ip_5g(0, ip_index_5g + 6);
                device[device_index]._interface[intf_index].IP_ADDRESS = ngap_amf[0];

                next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();

                device_index++;
                #endregion
                // Moves ip_index_5g past the core offsets 0 to 6. gNB and UE addresses
                // pre-increment from here, so the first gNB's N3 gets 7, and each gNB takes three
                // consecutive indexes for N3, N1_N2 and XN.
                ip_index_5g = ip_index_5g + 6;

                #region L2 Switches
                // Fills slots 3 to 5, and each switch is typed by its slot. Slot 3 faces the UPF,
                // slot 5 joins only the gNBs, and slot 4, the else branch, faces the AMF. Their
                // generated names L2_Switch_4, L2_Switch_5 and L2_Switch_6 are the fixed peer
                // names used by the core and gNB interfaces.
                for (; device_index < upf_number + smf_number + amf_number + switch_number; device_index++)
                {
                    device[device_index].device.DEVICE_ID = device_index + 1;
                    device[device_index].device.DEVICE_NAME = "L2_Switch_" + Convert.ToString(device_index + 1);
                    device[device_index].device.DEVICE_IMAGE = SwitchImage;

                    if (device_index == 3)
                    {
                        intf_index = 0;
                        device[device_index].device.DEVICE_TYPE = "L2_SWITCH_UPF";
                        device[device_index].device.INTERFACE_COUNT = switch_upf_intf_count;
                        device[device_index]._interface = new INTERFACE[switch_upf_intf_count];
                        for (; intf_index < switch_upf_intf_count; intf_index++)
                        {
                            device[device_index]._interface[intf_index].ID = intf_index + 1;
                            device[device_index]._interface[intf_index].INTERFACE_TYPE = "ETHERNET";
                            device[device_index]._interface[intf_index].CONNECTED_TO = "UPF_1";
                            // Switch ports carry no IP address, and SWITCH_ID is set to the port's
                            // own MAC. Port ID 1 (index 0) is the uplink to the UPF. Every port
                            // starts out connected to UPF_1 here, and the gNB loop later rewrites
                            // ports 2 onward with gNB names.
                            next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                            device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                            device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                            device[device_index]._interface[intf_index].SWITCH_ID = next_mac_addr;
                        }
                    }
                    else if (device_index == 5)
                    {
                        intf_index = 0;
                        device[device_index].device.DEVICE_TYPE = "L2_SWITCH_gNB";
                        device[device_index].device.INTERFACE_COUNT = switch_gnb_intf_count;
                        device[device_index]._interface = new INTERFACE[switch_gnb_intf_count];
                        for (; intf_index < switch_gnb_intf_count; intf_index++)
                        {
                            device[device_index]._interface[intf_index].ID = intf_index + 1;
                            device[device_index]._interface[intf_index].INTERFACE_TYPE = "ETHERNET";
                            // Ports start with no peer. The gNB loop later sets index k, port ID k
                            // + 1, to gNB k's name, since this switch has no uplink port.
                            device[device_index]._interface[intf_index].CONNECTED_TO = "";
                            next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                            device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                            device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                            device[device_index]._interface[intf_index].SWITCH_ID = next_mac_addr;
                        }
                    }
                    else
                    {
                        intf_index = 0;
                        device[device_index].device.DEVICE_TYPE = "L2_SWITCH_AMF";
                        device[device_index].device.INTERFACE_COUNT = switch_amf_intf_count;
                        device[device_index]._interface = new INTERFACE[switch_amf_intf_count];
                        for (; intf_index < switch_amf_intf_count; intf_index++)
                        {
                            device[device_index]._interface[intf_index].ID = intf_index + 1;
                            device[device_index]._interface[intf_index].INTERFACE_TYPE = "ETHERNET";
                            // As with the UPF-side switch, port ID 1 stays the AMF uplink, and the
                            // gNB loop renames ports 2 onward to gNBs.
                            device[device_index]._interface[intf_index].CONNECTED_TO = "AMF_3";
                            next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                            device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                            device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                            device[device_index]._interface[intf_index].SWITCH_ID = next_mac_addr;
                        }
                    }
                    device[device_index].device.WIRESHARK_OPTION = "Disable";
                    device[device_index].device.TYPE = "SWITCH";

                }
                #endregion

                #region Switch-SMF-AMF-Links
                // The four core links use hard-coded device and interface IDs that match the
                // interfaces built above. They are SMF(2) port 1 to AMF(3) port 1, UPF(1) port 1
                // to SMF(2) port 2, UPF(1) port 2 to switch 4 port 1, and AMF(3) port 2 to switch
                // 5 port 1. linkID advances after each link.
                link[linkID].link_device = new LINK_DEVICE[2];
                link[linkID].DEVICE_COUNT = 2;
                link[linkID].link_type = "SMF_AMF";
                link[linkID].LINK_ID = linkID + 1;
                link[linkID].LINK_NAME = Convert.ToString(linkID + 1);

                link[linkID].link_device[0].DEVICE_ID = 2;
                link[linkID].LINK_WIDTH = wired_width;
                link[linkID].LINK_COLOR = wired_color;
                link[linkID].link_device[0].INTERFACE_ID = 1;
                link[linkID].link_device[0].NAME = "SMF_" + Convert.ToString(link[linkID].link_device[0].DEVICE_ID);
                link[linkID].link_device[1].DEVICE_ID = upf_number + smf_number + amf_number;
                link[linkID].link_device[1].INTERFACE_ID = 1;
                link[linkID].link_device[1].NAME = "AMF_" + Convert.ToString(link[linkID].link_device[1].DEVICE_ID);

                linkID++;
                link[linkID].link_device = new LINK_DEVICE[2];
                link[linkID].DEVICE_COUNT = 2;
                link[linkID].link_type = "UPF_SMF";
                link[linkID].LINK_ID = linkID + 1;
                link[linkID].LINK_WIDTH = wired_width;
                link[linkID].LINK_COLOR = wired_color;
                link[linkID].LINK_NAME = Convert.ToString(linkID + 1);

                link[linkID].link_device[0].DEVICE_ID = 1;
                link[linkID].link_device[0].INTERFACE_ID = 1;
                link[linkID].link_device[0].NAME = "UPF_" + Convert.ToString(link[linkID].link_device[0].DEVICE_ID);
                link[linkID].link_device[1].DEVICE_ID = 2;
                link[linkID].link_device[1].INTERFACE_ID = 2;
                link[linkID].link_device[1].NAME = "SMF_" + Convert.ToString(link[linkID].link_device[1].DEVICE_ID);

                linkID++;
                link[linkID].link_device = new LINK_DEVICE[2];
                link[linkID].DEVICE_COUNT = 2;
                link[linkID].link_type = "UPF_Switch";
                link[linkID].LINK_ID = linkID + 1;
                link[linkID].LINK_WIDTH = wired_width;
                link[linkID].LINK_COLOR = wired_color;
                link[linkID].LINK_NAME = Convert.ToString(linkID + 1);

                link[linkID].link_device[0].DEVICE_ID = 1;
                link[linkID].link_device[0].INTERFACE_ID = 2;
                link[linkID].link_device[0].NAME = "UPF_" + Convert.ToString(link[linkID].link_device[0].DEVICE_ID);
                link[linkID].link_device[1].DEVICE_ID = upf_number + smf_number + amf_number + 1;
                link[linkID].link_device[1].INTERFACE_ID = 1;
                link[linkID].link_device[1].NAME = "L2_Switch_" + Convert.ToString(link[linkID].link_device[1].DEVICE_ID);

                linkID++;
                link[linkID].link_device = new LINK_DEVICE[2];
                link[linkID].DEVICE_COUNT = 2;
                link[linkID].link_type = "AMF_Swicth";
                link[linkID].LINK_ID = linkID + 1;
                link[linkID].LINK_WIDTH = wired_width;
                link[linkID].LINK_COLOR = wired_color;
                link[linkID].LINK_NAME = Convert.ToString(linkID + 1);
                link[linkID].link_device[0].DEVICE_ID = upf_number + smf_number + amf_number;
                link[linkID].link_device[0].INTERFACE_ID = 2;
                link[linkID].link_device[0].NAME = "AMF_" + Convert.ToString(link[linkID].link_device[0].DEVICE_ID);
                link[linkID].link_device[1].DEVICE_ID = upf_number + smf_number + amf_number + 2;
                link[linkID].link_device[1].INTERFACE_ID = 1;
                link[linkID].link_device[1].NAME = "L2_Switch_" + Convert.ToString(link[linkID].link_device[1].DEVICE_ID);
                linkID++;
                #endregion

                #region Router
                // Only the record and a 24-slot interface array are made here. INTERFACE_COUNT
                // starts at 0 and is used below as the index of the next free router interface. It
                // grows as the UPF link and each wired node are added.
                device[device_index].device.DEVICE_ID = device_index + 1;
                device[device_index].device.DEVICE_NAME = "Router_" + Convert.ToString(device_index + 1);
                device[device_index].device.DEVICE_TYPE = "ROUTER";
                device[device_index].device.DEVICE_IMAGE = RouterImage;
                device[device_index].device.INTERFACE_COUNT = 0;
                device[device_index].device.WIRESHARK_OPTION = "Disable";
                device[device_index]._interface = new INTERFACE[router_intf_count];
                device_index++;
                #endregion

                #region WIRED NODES
                // Wired nodes fill the slots right after the router, each with one interface slot
                // and INTERFACE_COUNT 0. Their addresses, positions and links are all set later,
                // in the router-links loop.
                for (; device_index < smf_number + amf_number + upf_number + switch_number + router_number + wired_node_number; device_index++)
                {
                    device[device_index].device.DEVICE_ID = device_index + 1;
                    device[device_index].device.DEVICE_NAME = "Wired_Node_" + Convert.ToString(device_index + 1);
                    device[device_index].device.DEVICE_TYPE = "WIREDNODE";
                    device[device_index].device.INTERFACE_COUNT = 0;
                    device[device_index].device.WIRESHARK_OPTION = "Disable";
                    device[device_index].device.DEVICE_IMAGE = NodeImage;
                    device[device_index]._interface = new INTERFACE[1];

                }
                #endregion

                #region Router links
                int router_index = amf_number + smf_number + upf_number + switch_number;
                // The router goes at (center_x, center_x), the bottom-right corner of the drawing
                // area. For grid 1000 that is (1050, 1050).
                device[router_index].pos_3d.X_OR_LON = center_x;
                device[router_index].pos_3d.Y_OR_LAT = center_x;

                int index = device[router_index].device.INTERFACE_COUNT;
                device[router_index]._interface[index].ID = index + 1;
                device[router_index]._interface[index].DEFAULT_GATEWAY = "";
                // The router side of the UPF link reuses ip_index 1 from the N6 loop with second
                // argument 2. This pairs it with the UPF's next_ip(1, 1), and the link's UPF end
                // uses that N6 interface.
                device[router_index]._interface[index].IP_ADDRESS = addNet.next_ip(ip_index, 2);
                next_mac_addr = addNet.next_mac(device[router_index].device.DEVICE_ID, (device[router_index]._interface[index].ID));
                device[router_index]._interface[index].MAC_ADDRESS = next_mac_addr;
                device[router_index]._interface[index].SUBNET_MASK = addNet.subnet_mask();
                device[router_index]._interface[index].CONNECTED_TO = "UPF_1";
                device[router_index]._interface[index].INTERFACE_TYPE = "SERIAL";
                device[router_index].device.INTERFACE_COUNT = 1;

                link[linkID].link_device = new LINK_DEVICE[2];
                link[linkID].DEVICE_COUNT = 2;
                link[linkID].LINK_ID = linkID + 1;
                link[linkID].LINK_NAME = Convert.ToString(linkID + 1);
                link[linkID].link_type = "UPF_Router";
                link[linkID].LINK_WIDTH = wired_width;
                link[linkID].LINK_COLOR = wired_color;

                link[linkID].link_device[0].DEVICE_ID = 1;
                // The UPF's N6 interface is its third one, and upf_number + smf_number + amf_number
                // = 3 gives that interface ID under the default counts.
                link[linkID].link_device[0].INTERFACE_ID = upf_number + smf_number + amf_number;
                link[linkID].link_device[0].NAME = "UPF_" + Convert.ToString(1);
                link[linkID].link_device[1].DEVICE_ID = 7;
                link[linkID].link_device[1].INTERFACE_ID = 1;
                link[linkID].link_device[1].NAME = "Router_" + Convert.ToString(7);
                device[0].device.INTERFACE_COUNT = upf_intf_count;

                linkID++;
                index++;
                // index is 1 after the UPF link, so the router's INTERFACE_COUNT is 1 when the
                // wired-node loop starts. The first wired node therefore takes router slot 1, port
                // ID 2.
                device[router_index].device.INTERFACE_COUNT = index;

                device_index = amf_number + smf_number + upf_number + switch_number + router_number;
                int wired_nodes_left = wired_node_number;
                double node_number = 1;
                // Wired nodes are spread evenly along X, at dist * k for k = 1..wired_node_number,
                // and alternate above and below center_x on Y so neighbours do not overlap. For
                // example, grid 1000 with wired_node_number = 3 puts them at X 250, 500 and 750.
                double dist = grid / (wired_node_number + 1);
                double offset = margin / 4;
                while (wired_nodes_left != 0)
                {
                    // For each wired node, ip_index is pre-incremented once. The router port gets
                    // next_ip(ip_index, 1), and the node gets next_ip(ip_index, 2), with the
                    // router port's address as its default gateway. With 2 servers, the router
                    // ports use first arguments 2 and 3, because 1 was taken by the UPF link.
                    int router_id = device[router_index].device.DEVICE_ID;
                    int node_id = device[device_index].device.DEVICE_ID;
                    // Both INTERFACE_COUNT values act as the next free interface index and are
                    // raised after the link is made. The router's ports therefore go 2, 3 and so
                    // on, while each node uses its single slot 0, port ID 1.
                    index = device[node_id - 1].device.INTERFACE_COUNT;
                    int router_intf = device[router_id - 1].device.INTERFACE_COUNT;

                    device[router_id - 1]._interface[router_intf].ID = router_intf + 1;
                    device[router_id - 1]._interface[router_intf].DEFAULT_GATEWAY = "";
                    string router_ip = addNet.next_ip(ip_index += 1, 1);
                    device[router_id - 1]._interface[router_intf].IP_ADDRESS = router_ip;
                    next_mac_addr = addNet.next_mac(device[router_id - 1].device.DEVICE_ID, (device[router_id - 1]._interface[router_intf].ID));
                    device[router_id - 1]._interface[router_intf].MAC_ADDRESS = next_mac_addr;
                    device[router_id - 1]._interface[router_intf].SUBNET_MASK = addNet.subnet_mask();
                    device[router_id - 1]._interface[router_intf].CONNECTED_TO = device[node_id - 1].device.DEVICE_NAME;
                    device[router_id - 1]._interface[router_intf].INTERFACE_TYPE = "ETHERNET";
                    device[node_id - 1]._interface[index].ID = index + 1;
                    device[node_id - 1]._interface[index].DEFAULT_GATEWAY = router_ip;
                    device[node_id - 1]._interface[index].IP_ADDRESS = addNet.next_ip(ip_index, 2);
                    next_mac_addr = addNet.next_mac(device[node_id - 1].device.DEVICE_ID, (device[node_id - 1]._interface[index].ID));
                    device[node_id - 1]._interface[index].MAC_ADDRESS = next_mac_addr;
                    device[node_id - 1]._interface[index].SUBNET_MASK = addNet.subnet_mask();
                    device[node_id - 1]._interface[index].CONNECTED_TO = device[router_id - 1].device.DEVICE_NAME;
                    device[node_id - 1]._interface[index].INTERFACE_TYPE = "ETHERNET";
                    device[node_id - 1].pos_3d.X_OR_LON = dist * node_number;

                    // node_number is the 1-based node counter, so even-numbered nodes are placed below
                    // center_x + offset and odd-numbered nodes above center_x - offset.
                    if (node_number % 2 == 0)
                    {
                        device[node_id - 1].pos_3d.Y_OR_LAT = offset + center_x;
                    }
                    else
                    {
                        device[node_id - 1].pos_3d.Y_OR_LAT = center_x - offset;
                    }

                    // The link ends use interface IDs one above the slot indexes filled just
                    // above. This matches the IDs set on the router port and the node interface,
                    // so the link and both interfaces agree.
                    link[linkID].link_device = new LINK_DEVICE[2];
                    link[linkID].DEVICE_COUNT = 2;
                    link[linkID].LINK_ID = linkID + 1;
                    link[linkID].LINK_NAME = Convert.ToString(linkID + 1);
                    link[linkID].link_type = "Wired_Router";


                    link[linkID].LINK_WIDTH = wired_width;
                    link[linkID].LINK_COLOR = wired_color;
                    link[linkID].link_device[0].DEVICE_ID = router_id;
                    link[linkID].link_device[0].INTERFACE_ID = router_intf + 1;
                    link[linkID].link_device[0].NAME = "Router_" + Convert.ToString(router_id);
                    link[linkID].link_device[1].DEVICE_ID = node_id;
                    link[linkID].link_device[1].INTERFACE_ID = index + 1;
                    link[linkID].link_device[1].NAME = "Wired_Node_" + Convert.ToString(node_id);
                    device[node_id - 1].device.INTERFACE_COUNT = index + 1;
                    device[router_id - 1].device.INTERFACE_COUNT = router_intf + 1;
                    node_number++;
                    linkID++;
                    device_index++;
                    wired_nodes_left--;

                    if (wired_nodes_left == 0)
                    {
                        break;
                    }
                }
                #endregion

                //AMF - GENERATING gNB
                #region gNB,EPCnode and UE
                int ue_id = 1;
                // gnb_count is the 0-based gNB counter used to pick switch ports.
                // switch_gnb_second starts at 1, so switches 4 and 5 use port ID gnb_count + 2 and
                // switch 6 uses gnb_count + 1. This matches the CONNECTED_TO updates made in the
                // same iteration.
                int gnb_count = 0;
                // Each gNB adds four links in the order switch 4, switch 5, switch 6, then radio,
                // so its GNB_UE link is the fourth. wireless_link + 4 * g then finds gNB g's radio
                // link. With one wired node, linkID is 6 here: gNB 0 takes links 6 to 9, and gNB
                // 1's radio link is 13.
                int wireless_link = linkID + 3;
                int switch_gnb_second = 1;
                int link_intf;
                // Separate generators serve gNBs and UEs, each seeded from its bound value
                // truncated to int, so the same seeds give the same layout on every run. Because
                // they are separate, the UE sequence does not depend on how many values the gNB
                // placement draws.
                Random gnbRandomXY = new Random((int)gNBRandomSeed);
                Random ueRandomXY = new Random((int)UERandomSeed);
                for (; device_index < router_number + wired_node_number + gnb_number + smf_number + amf_number + upf_number + switch_number; device_index++)
                {
                    device[device_index].device.DEVICE_ID = device_index + 1;
                    device[device_index].device.DEVICE_NAME = "gNB_" + Convert.ToString(device_index + 1);
                    device[device_index].device.DEVICE_TYPE = "LTE_gNB";
                    device[device_index].device.DEVICE_IMAGE = gNBImage;
                    device[device_index].device.INTERFACE_COUNT = 0;
                    // Each gNB gets four interfaces: N3, N1_N2, XN and RAN. The size upf_number +
                    // smf_number + amf_number + 1 equals 4 under the default counts.
                    // INTERFACE_COUNT stays 0 until the end of the iteration, when it is set to 4.
                    device[device_index]._interface = new INTERFACE[upf_number + smf_number + amf_number + 1];

                    intf_index = 0;

                    //N3
                    device[device_index]._interface[intf_index].ID = intf_index + 1;
                    device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N3";
                    device[device_index]._interface[intf_index].CONNECTED_TO = "L2_Switch_4";
                    // The UPF-side switch reserves interface 0 for its UPF link, so gNB k takes
                    // interface k + 1. switch_upf_intf_count = 1 + gnb_number leaves room for exactly
                    // this.
                    device[upf_number + smf_number + amf_number]._interface[gnb_count + 1].CONNECTED_TO = device[device_index].device.DEVICE_NAME;
                    device[device_index]._interface[intf_index].DEFAULT_GATEWAY = device[upf_number + smf_number + amf_number]._interface[gnb_count + 1].IP_ADDRESS;
                    gnb_n3[0] = addNet.next_ip_5g(0, ip_index_5g += 1);
                    device[device_index]._interface[intf_index].IP_ADDRESS = gnb_n3[0];
                    // Each iteration overwrites this single UPF field, so after the loop it holds
                    // the last gNB's N3 address. The AMF's ngap_amf_gnb, set a few steps below,
                    // behaves the same way.
                    device[0].application.gtpu_upf_gnb = gnb_n3[0];
                    next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                    device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                    device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                    intf_index++;

                    //N1-N2
                    device[device_index]._interface[intf_index].ID = intf_index + 1;
                    device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_N1_N2";
                    device[device_index]._interface[intf_index].CONNECTED_TO = "L2_Switch_5";
                    device[upf_number + smf_number + amf_number + 1]._interface[gnb_count + 1].CONNECTED_TO = device[device_index].device.DEVICE_NAME;
                    device[device_index]._interface[intf_index].DEFAULT_GATEWAY = device[upf_number + smf_number + amf_number + 1]._interface[gnb_count + 1].IP_ADDRESS;
                    ngap_gnbs[0] = addNet.next_ip_5g(0, ip_index_5g += 1);
                    device[device_index]._interface[intf_index].IP_ADDRESS = ngap_gnbs[0];
                    device[upf_number + smf_number].application.ngap_amf_gnb = ngap_gnbs[0];
                    next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                    device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                    device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                    intf_index++;

                    //XN
                    device[device_index]._interface[intf_index].ID = intf_index + 1;
                    device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_XN";
                    device[device_index]._interface[intf_index].CONNECTED_TO = "L2_Switch_6";
                    // The gNB-only switch has no uplink, so gNB k uses interface k directly.
                    // switch_gnb_intf_count = gnb_number.
                    device[upf_number + smf_number + amf_number + 2]._interface[gnb_count].CONNECTED_TO = device[device_index].device.DEVICE_NAME;
                    device[device_index]._interface[intf_index].DEFAULT_GATEWAY = device[upf_number + smf_number + amf_number + 1]._interface[gnb_count].IP_ADDRESS;
                    device[device_index]._interface[intf_index].IP_ADDRESS = addNet.next_ip_5g(0, ip_index_5g += 1);
                    next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                    device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                    device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();
                    intf_index++;


                    //RAN
                    device[device_index]._interface[intf_index].ID = intf_index + 1;
                    device[device_index]._interface[intf_index].INTERFACE_TYPE = "5G_RAN";
                    next_mac_addr = addNet.next_mac(device[device_index].device.DEVICE_ID, device[device_index]._interface[intf_index].ID);
                    device[device_index]._interface[intf_index].MAC_ADDRESS = next_mac_addr;
                    device[device_index]._interface[intf_index].SUBNET_MASK = addNet.subnet_mask();

                    // Every gNB gets the same core peers, all set in the core blocks: the AMF's
                    // N1_N2 address, the SMF's N11 address and the UPF's N3 address.
                    device[device_index].application.ngap_gnb_amf = ngap_amf[0];
                    device[device_index].application.ngap_gnb_smf = ngap_n11[0];
                    device[device_index].application.gtpu_gnb_upf = upf_gnb[0];


                    // link_intf walks the gNB's interface IDs 1 to 4 across its four links. These
                    // match N3, N1_N2, XN and RAN in that order, so each link lands on the
                    // interface with the matching peer switch.
                    link_intf = 0;

                    //Wired links
                    link[linkID].DEVICE_COUNT = 2;
                    link[linkID].LINK_ID = linkID + 1;
                    link[linkID].LINK_NAME = Convert.ToString(linkID + 1);
                    link[linkID].link_type = "gNB_Switch1";
                    link[linkID].LINK_WIDTH = wired_width;
                    link[linkID].LINK_COLOR = wired_color;
                    link[linkID].link_device = new LINK_DEVICE[2];
                    link[linkID].link_device[0].DEVICE_ID = upf_number + smf_number + amf_number + 1;
                    link[linkID].link_device[0].NAME = "L2_Switch_" + Convert.ToString(upf_number + smf_number + amf_number + 1);
                    link[linkID].link_device[0].INTERFACE_ID = switch_gnb_second + 1;
                    link[linkID].link_device[1].DEVICE_ID = device_index + 1;
                    link[linkID].link_device[1].NAME = "gNB_" + Convert.ToString(device_index + 1);
                    link[linkID].link_device[1].INTERFACE_ID = link_intf + 1;
                    linkID++;
                    link_intf++;

                    link[linkID].DEVICE_COUNT = 2;
                    link[linkID].LINK_ID = linkID + 1;
                    link[linkID].LINK_NAME = Convert.ToString(linkID + 1);
                    link[linkID].link_type = "gNB_Switch2";
                    link[linkID].link_device = new LINK_DEVICE[2];
                    link[linkID].LINK_WIDTH = wired_width;
                    link[linkID].LINK_COLOR = wired_color;
                    link[linkID].link_device[0].DEVICE_ID = upf_number + smf_number + amf_number + 2;
                    link[linkID].link_device[0].NAME = "L2_Switch_" + Convert.ToString(upf_number + smf_number + amf_number + 2);
                    link[linkID].link_device[0].INTERFACE_ID = switch_gnb_second + 1;
                    link[linkID].link_device[1].DEVICE_ID = device_index + 1;
                    link[linkID].link_device[1].NAME = "gNB_" + Convert.ToString(device_index + 1);
                    link[linkID].link_device[1].INTERFACE_ID = link_intf + 1;
                    linkID++;


                    link_intf++;
                    link[linkID].DEVICE_COUNT = 2;
                    link[linkID].LINK_ID = linkID + 1;
                    link[linkID].LINK_NAME = Convert.ToString(linkID + 1);
                    link[linkID].link_type = "gNB_Switch3";
                    link[linkID].LINK_WIDTH = wired_width;
                    link[linkID].LINK_COLOR = wired_color;
                    link[linkID].link_device = new LINK_DEVICE[2];
                    // The ID smf_number + amf_number + upf_number + switch_number is 6, the
                    // gNB-only switch. Its ports have no uplink, so the port ID is
                    // switch_gnb_second without the + 1.
                    link[linkID].link_device[0].DEVICE_ID = smf_number + amf_number + upf_number + switch_number;
                    link[linkID].link_device[0].NAME = "L2_Switch_" + Convert.ToString(smf_number + amf_number + upf_number + switch_number);
                    link[linkID].link_device[0].INTERFACE_ID = switch_gnb_second;
                    link[linkID].link_device[1].DEVICE_ID = device_index + 1;
                    link[linkID].link_device[1].NAME = "gNB_" + Convert.ToString(device_index + 1);
                    link[linkID].link_device[1].INTERFACE_ID = link_intf + 1;
                    linkID++;

                    switch_gnb_second++;
                    link_intf++;

                    link[linkID].DEVICE_COUNT = 0;
                    link[linkID].LINK_ID = linkID + 1;
                    link[linkID].LINK_NAME = Convert.ToString(linkID + 1);
                    link[linkID].link_type = "GNB_UE";
                    link[linkID].LINK_WIDTH = wireless_width;
                    link[linkID].LINK_COLOR = wireless_color;
                    // Sized for the worst case: the gNB, the UE it claims in the first pass, and
                    // all ue_number - gnb_number UEs that no gNB claims. For example, gnb_number =
                    // 2 and ue_number = 5 gives 5 slots. DEVICE_COUNT starts at 1 because only the
                    // gNB is set here; the UE entries are filled later by the nearest-gNB passes.
                    link[linkID].link_device = new LINK_DEVICE[ue_number - gnb_number + 2];
                    link[linkID].link_device[0].DEVICE_ID = device_index + 1;
                    link[linkID].link_device[0].NAME = "gNB_" + Convert.ToString(device_index + 1);
                    link[linkID].link_device[0].INTERFACE_ID = link_intf + 1;
                    link[linkID].DEVICE_COUNT = 1;
                    linkID++;

                    gnb_count++;

                    device[device_index].device.INTERFACE_COUNT = 4;
                }
                #endregion

                // The first gNB slot comes after the core, the switches, the router and the wired
                // nodes. With one server it is 7 + 1 = 8, so the first gNB is gNB_9.
                int gnb_start = upf_number + smf_number + amf_number + switch_number + router_number + wired_node_number;

                #region Place gNBs
                device_index = gnb_start;
                // Random draws integer X and Y in [0, grid) for each gNB, in slot order, from the
                // gNB generator. Each position is also copied into gNB_pos for the nearest-gNB
                // passes.
                if (gnb_placement == "Random")
                {
                    device_index = gnb_start;
                    for (; device_index < router_number + wired_node_number + gnb_number + smf_number + amf_number + upf_number + switch_number; device_index++)
                    {
                        device[device_index].pos_3d.X_OR_LON = gnbRandomXY.Next(0, (int)grid);
                        device[device_index].pos_3d.Y_OR_LAT = gnbRandomXY.Next(0, (int)grid);
                        gNB_pos[device_index - gnb_start] = device[device_index].pos_3d;
                    }
                }

                else if (gnb_placement == "Uniform")
                {
                    double gnb_x = gnb_first_x;
                    double gnb_y = gnb_first_y;
                    int gnb_index = gnb_start;
                    // Lays gNBs out row by row on a ceil(sqrt(gnb_number)) square. This fills
                    // exactly gnb_number slots only when gnb_number is a perfect square, which the
                    // Uniform count formula always produces (n squared).
                    for (int i = 0; i < Math.Sqrt(gnb_number); i++)
                    {
                        for (int j = 0; j < Math.Sqrt(gnb_number); j++)
                        {
                            device[gnb_index].pos_3d.X_OR_LON = gnb_x;
                            device[gnb_index].pos_3d.Y_OR_LAT = gnb_y;
                            gnb_x = gnb_x + gnb_distance;
                            gNB_pos[gnb_index - gnb_start] = device[gnb_index].pos_3d;
                            gnb_index++;
                        }
                        gnb_x = gnb_first_x;
                        gnb_y = gnb_y + gnb_distance;
                    }
                    device_index = gnb_start + gnb_number;
                }

                else if (gnb_placement == "File-based")
                {
                    // The first line is skipped as a header, and each later line is read as name,
                    // X, Y separated by commas. Rows go to consecutive gNB slots from gnb_start,
                    // and each name is applied through RenameDevice. That call must come after the
                    // gNB loop, so that the links and switch ports it updates already exist.
                    bool headerRow = true;
                    string filename = gNBPlacementInputFile;
                    foreach (var line in File.ReadLines(filename))
                    {
                        if (headerRow)
                            headerRow = false;
                        else
                        {
                            string[] words = line.Split(',');
                            RenameDevice(device, link, device_index, words[0]);
                            device[device_index].pos_3d.X_OR_LON = Convert.ToDouble(words[1]);
                            device[device_index].pos_3d.Y_OR_LAT = Convert.ToDouble(words[2]);
                            gNB_pos[device_index - gnb_start] = device[device_index].pos_3d;

                            device_index++;
                        }
                    }
                }
                #endregion

                int ue_start = gnb_start + gnb_number;

                //DECIDE WHERE TO PLACE UE
                #region Place UEs
                int ues_left = ue_number;
                int ue_device_id;

                // Creates the UE records in the last ue_number slots, naming each one UE_ plus its
                // device ID. Only Random placement sets positions inside this loop; the Uniform
                // and File-based branches below set them afterwards.
                while (ues_left != 0)
                {
                    // The added counts equal total_device_count - ue_number, so ue_device_id runs
                    // from ue_start + 1 up to total_device_count. The slot is ue_device_id - 1.
                    ue_device_id = ue_id + router_number + wired_node_number + gnb_number + smf_number + amf_number + upf_number + switch_number;
                    if (ue_device_id > total_device_count)
                    {
                        break;
                    }

                    device[ue_device_id - 1].device.DEVICE_ID = ue_device_id;
                    device[ue_device_id - 1].device.DEVICE_NAME = "UE_" +
                        Convert.ToString(ue_device_id);
                    device[ue_device_id - 1].device.DEVICE_TYPE = "LTE_NR_UE";
                    device[ue_device_id - 1].device.DEVICE_IMAGE = UEImage;
                    device[ue_device_id - 1].device.INTERFACE_COUNT = 0;
                    device[ue_device_id - 1].device.WIRESHARK_OPTION = "Disable";
                    device[ue_device_id - 1]._interface = new INTERFACE[1];

                    if (ue_placement == "Random")
                    {
                        device[ue_device_id - 1].pos_3d.X_OR_LON = ueRandomXY.Next(0, (int)grid);
                        device[ue_device_id - 1].pos_3d.Y_OR_LAT = ueRandomXY.Next(0, (int)grid);
                        ue_pos[ue_device_id - ue_start - 1] = device[ue_device_id - 1].pos_3d;
                    }
                    int intfId = device[ue_device_id - 1].device.INTERFACE_COUNT;
                    device[ue_device_id - 1]._interface[intfId].ID = intfId + 1;
                    // Each UE takes the next 5G address after the last gNB's XN. With 4 gNBs, the
                    // gNBs use 7 to 18, so the first UE gets 19 and the next 20.
                    device[ue_device_id - 1]._interface[intfId].IP_ADDRESS = addNet.next_ip_5g(0, ip_index_5g += 1);

                    device[ue_device_id - 1]._interface[intfId].SUBNET_MASK = addNet.subnet_mask();
                    next_mac_addr = addNet.next_mac(device[ue_device_id - 1].device.DEVICE_ID, device[ue_device_id - 1]._interface[intfId].ID);
                    device[ue_device_id - 1]._interface[intfId].MAC_ADDRESS = next_mac_addr;
                    device[ue_device_id - 1]._interface[intfId].CONNECTED_TO = "";
                    next_ime_num = addNet.next_ime1_number(next_ime_num);
                    device[ue_device_id - 1]._interface[intfId].IMEI_NUMBER = next_ime_num;
                    next_mob_num = addNet.next_mobile_number(next_mob_num);
                    device[ue_device_id - 1]._interface[intfId].MOBILE_NUMBER = next_mob_num;
                    device[ue_device_id - 1]._interface[intfId].INTERFACE_TYPE = "5G_RAN";
                    device[ue_device_id - 1].device.INTERFACE_COUNT = 1;
                    ue_id++;
                    ues_left--;

                    if (ues_left == 0)
                    {
                        break;
                    }
                }


                // File-based UE rows start at device_index, which the gNB placement leaves at
                // ue_start when it placed exactly gnb_number gNBs. RenameDevice only changes the
                // UE's name here, because no link holds a UE yet. The nearest-gNB passes later
                // copy the new name from DEVICE_NAME into the radio links.
                if (ue_placement == "File-based")
                {
                    bool headerRow = true;
                    string filename = UEPlacementInputFile;
                    foreach (var line in File.ReadLines(filename))
                    {
                        if (headerRow)
                            headerRow = false;
                        else
                        {
                            string[] words = line.Split(',');
                            RenameDevice(device, link, device_index, words[0]);
                            device[device_index].pos_3d.X_OR_LON = Convert.ToDouble(words[1]);
                            device[device_index].pos_3d.Y_OR_LAT = Convert.ToDouble(words[2]);
                            ue_pos[device_index - ue_start] = device[device_index].pos_3d;
                            device_index++;
                        }
                    }
                }

                else if (ue_placement == "Uniform")
                {
                    double ue_x = ue_first_x;
                    double ue_y = ue_first_y;
                    int ue = ue_start;

                    // This uses the same square layout as the gNBs. With offset 5 and distance 150
                    // on a 1000 grid, UENumber is 49, and UEs sit at 5, 155, and so on up to 905
                    // on each axis, seven to a row.
                    for (int i = 0; i < Math.Sqrt(ue_number); i++)
                    {
                        for (int j = 0; j < Math.Sqrt(ue_number); j++)
                        {
                            device[ue].pos_3d.X_OR_LON = ue_x;
                            device[ue].pos_3d.Y_OR_LAT = ue_y;
                            ue_x = ue_x + ue_distance;
                            ue_pos[ue - ue_start] = device[ue].pos_3d;
                            ue++;
                        }
                        ue_x = ue_first_x;
                        ue_y = ue_y + ue_distance;
                    }
                    device_index = ue_start + ue_number;
                }
                #endregion

                //CONNECT UEs

                #region Link UEs TO nearest GNB
                for (int gnb = 0; gnb < gnb_number; gnb++)
                {
                    // First pass: each gNB, in index order, claims the nearest UE not yet claimed,
                    // so every gNB serves at least one UE; CheckUENumber requires ue_number >=
                    // gnb_number for this. The start value is the grid diagonal plus one, 1415.2
                    // for grid 1000, so any UE in the grid is closer. Ties go to the lowest UE
                    // index.
                    double min_dist = Math.Sqrt(Math.Pow(GridSize, 2) + Math.Pow(GridSize, 2)) + 1;
                    int nearest_ue = -1;

                    for (int j = 0; j < ue_number; j++)
                    {
                        if (ue_pos[j].X_OR_LON == -1 || ue_pos[j].Y_OR_LAT == -1)
                            continue;
                        double distance = Math.Sqrt(Math.Pow(gNB_pos[gnb].X_OR_LON - ue_pos[j].X_OR_LON, 2) + Math.Pow(gNB_pos[gnb].Y_OR_LAT - ue_pos[j].Y_OR_LAT, 2));

                        if (distance < min_dist)
                        {
                            min_dist = distance;
                            nearest_ue = j;
                        }
                    }

                    // The claimed UE goes into slot 1 of the gNB's radio link, after the gNB in
                    // slot 0, and DEVICE_COUNT goes from 1 to 2. Setting ue_pos to -1 then hides
                    // that UE from later gNBs and from the second pass.
                    link[wireless_link + gnb * 4].link_device[1].DEVICE_ID = nearest_ue + ue_start + 1;
                    link[wireless_link + gnb * 4].link_device[1].NAME = device[nearest_ue + ue_start].device.DEVICE_NAME;
                    link[wireless_link + gnb * 4].link_device[1].INTERFACE_ID = 1;
                    link[wireless_link + gnb * 4].DEVICE_COUNT = link[wireless_link + gnb * 4].DEVICE_COUNT + 1;

                    ue_pos[nearest_ue].X_OR_LON = -1;
                    ue_pos[nearest_ue].Y_OR_LAT = -1;
                }

                // Second pass: each UE still unclaimed is appended to its nearest gNB's radio
                // link, at index DEVICE_COUNT, with ties going to the lowest gNB index. For
                // example, gNBs at (0,0) and (300,0) and a UE at (200,0) give distances 200 and
                // 100, so the UE joins gNB 1.
                for (int i = 0; i < ue_number; i++)
                {
                    if (ue_pos[i].X_OR_LON == -1 && ue_pos[i].Y_OR_LAT == -1)
                    {
                        continue;
                    }

                    double min_dist = Math.Sqrt(Math.Pow(ue_pos[i].X_OR_LON - gNB_pos[0].X_OR_LON, 2) + Math.Pow(ue_pos[i].Y_OR_LAT - gNB_pos[0].Y_OR_LAT, 2));
                    int nearest_gnb = 0;

                    for (int j = 0; j < gnb_number; j++)
                    {
                        double distance = Math.Sqrt(Math.Pow(ue_pos[i].X_OR_LON - gNB_pos[j].X_OR_LON, 2) + Math.Pow(ue_pos[i].Y_OR_LAT - gNB_pos[j].Y_OR_LAT, 2));
                        if (distance < min_dist)
                        {
                            min_dist = distance;
                            nearest_gnb = j;
                        }
                    }

                    // The highest slot reachable is 1 + (ue_number - gnb_number), which fits the
                    // ue_number - gnb_number + 2 entries allocated for each GNB_UE link. That
                    // covers the gNB, the UE it claimed, and at most every UE that no gNB claimed.
                    link[wireless_link + nearest_gnb * 4].link_device[link[wireless_link + nearest_gnb * 4].DEVICE_COUNT].DEVICE_ID = i + ue_start + 1;
                    link[wireless_link + nearest_gnb * 4].link_device[link[wireless_link + nearest_gnb * 4].DEVICE_COUNT].NAME = device[i + ue_start].device.DEVICE_NAME;
                    link[wireless_link + nearest_gnb * 4].link_device[link[wireless_link + nearest_gnb * 4].DEVICE_COUNT].INTERFACE_ID = 1;
                    link[wireless_link + nearest_gnb * 4].DEVICE_COUNT = link[wireless_link + nearest_gnb * 4].DEVICE_COUNT + 1;
                }
                #endregion

                //SAVE THE FILE THAT WILL BE USED TO SETUP THE SIMULATION
                #region Save file

                nsWriter.add_experimentInfo(root, experiment_name, netsim_type, simulator_version);
                // The document is built in call order: the experiment info just above, then the
                // GUI block from Gui_Info.txt formatted with gui_grid, then the network from the
                // arrays, the simulation time, and finally the protocol and statistics templates.
                // Each template is read from NS_HOME as it was settled at the start of this
                // method.
                nsWriter.add_element_from_file_with_format(root, NS_HOME, "\\Gui_Info.txt", new string[]
                        {
                            Convert.ToString(gui_grid)
                        });
                // The link count passed is linkID, the number of link records filled, not the
                // array length. The device count is total_device_count, which covers every slot.
                addNet.add_network(root, total_device_count, linkID, device, link, NS_HOME);
                nsWriter.add_simulation_parameter(root, Sim_Time);
                nsWriter.add_element_from_file(root, NS_HOME, "\\Protocol_Configuration.txt");
                nsWriter.add_element_from_file(root, NS_HOME, "\\Statistics_Collection.txt");
                // The file name is fixed as Configuration.netsim. The separator is added here
                // whether or not fPath already ends with one.
                nsWriter.save_document(fPath + "\\Configuration.netsim");
                #endregion
            }
        }

        #endregion

        /// <summary>
        /// Gives a device the name from a placement file. The link ends that hold its DEVICE_ID, and
        /// the CONNECTED_TO of the interfaces at the other ends of those links, take the new name.
        /// </summary>
        private static void RenameDevice(DEVICE_CONTAINER[] device, LINK[] link, int index, string name)
        {
            // Links are matched on DEVICE_ID, never on the old name, so a device can be renamed
            // more than once and still be found. The ID is read from the record before the new
            // name is written.
            int id = device[index].device.DEVICE_ID;
            device[index].device.DEVICE_NAME = name;
            foreach (LINK l in link)
            {
                // Unused link slots have no link_device array and are skipped. Entries that were
                // never filled keep the default DEVICE_ID of 0, which matches no device because
                // IDs start at 1.
                for (int k = 0; l.link_device != null && k < l.link_device.Length; k++)
                {
                    if (l.link_device[k].DEVICE_ID != id)
                        continue;
                    // NAME is written through the link_device array, so the change reaches the
                    // stored link even though l is the foreach variable.
                    l.link_device[k].NAME = name;
                    // For every other filled end of the same link, the interface whose ID equals
                    // that end's INTERFACE_ID gets the new name as CONNECTED_TO. The loop covers j
                    // up to DEVICE_COUNT and skips j == k through the inner loop's condition. For
                    // a gNB renamed from a file, this updates the three switch ports set in the
                    // gNB loop.
                    for (int j = 0; j < l.DEVICE_COUNT; j++)
                    {
                        INTERFACE[] other = device[l.link_device[j].DEVICE_ID - 1]._interface;
                        for (int m = 0; j != k && other != null && m < other.Length; m++)
                        {
                            if (other[m].ID == l.link_device[j].INTERFACE_ID)
                                other[m].CONNECTED_TO = name;
                        }
                    }
                }
            }
        }

        #region Place gNB
        /// <summary>
        /// The placement strings compared in CreateConfig, in the checks and in Reset are Random,
        /// Uniform and File-based, spelled exactly so.
        /// </summary>
        private string _gNBPlacement = "";

        public int gNBPlacementSelectedTab
        {
            get { return _gNBPlacementSelectedTab; }
            set
            {
                _gNBPlacementSelectedTab = value;
                OnPropertyChanged("gNBPlacementSelectedTab");
            }
        }
        private int _gNBPlacementSelectedTab;

        /// <summary>
        /// Read by CreateConfig, CheckgNBNumber, CheckUESeed, CheckGridSize and Reset to choose
        /// their mode. Setting it only stores the value and raises the change;
        /// Reset("gNBPlacement") applies the mode's defaults.
        /// </summary>
        public string gNBPlacement
        {
            get { return _gNBPlacement; }
            set
            {
                _gNBPlacement = value;
                OnPropertyChanged("gNBPlacement");

            }
        }

        #endregion
        #region Property
        /// <summary>
        /// Image file names that CreateConfig writes into each device's DEVICE_IMAGE. Wired nodes
        /// use NodeImage, and all three switches share SwitchImage.
        /// </summary>
        private string _gNBImage = "gNB.png";
        private string _UEImage = "UserEquipment.png";
        private string _NodeImage = "WiredNode.png";
        private string _AmfImage = "AMF.png";
        private string _SmfImage = "SMF.png";
        private string _UpfImage = "UPF.png";
        private string _SwitchImage = "L2Switch.png";
        private string _RouterImage = "InternalRouter.png";
        /// <summary>
        /// Reset compares gNBProperty and UEProperty with Default and File-Based, with a capital B,
        /// unlike the placement strings.
        /// </summary>
        private string _gNBProperty = "";

        private string _UEProperty = "";
        private int _gNBPropertyIndex = 1;
        private int _UEPropertyIndex = 1;
        public string gNBImage
        {
            get { return _gNBImage; }
            set
            {
                _gNBImage = value;
                OnPropertyChanged("gNBImage");

            }
        }
        public string UEImage
        {
            get { return _UEImage; }
            set
            {
                _UEImage = value;
                OnPropertyChanged("UEImage");

            }
        }
        public string NodeImage
        {
            get { return _NodeImage; }
            set
            {
                _NodeImage = value;
                OnPropertyChanged("NodeImage");

            }
        }
        public string AmfImage
        {
            get { return _AmfImage; }
            set
            {
                _AmfImage = value;
                OnPropertyChanged("AmfImage");

            }
        }
        public string SmfImage
        {
            get { return _SmfImage; }
            set
            {
                _SmfImage = value;
                OnPropertyChanged("SmfImage");

            }
        }
        public string UpfImage
        {
            get { return _UpfImage; }
            set
            {
                _UpfImage = value;
                OnPropertyChanged("UpfImage");

            }
        }
        public string SwitchImage
        {
            get { return _SwitchImage; }
            set
            {
                _SwitchImage = value;
                OnPropertyChanged("SwitchImage");

            }
        }
        public string RouterImage
        {
            get { return _RouterImage; }
            set
            {
                _RouterImage = value;
                OnPropertyChanged("RouterImage");

            }
        }

        public string gNBProperty
        {
            get { return _gNBProperty; }
            set
            {
                _gNBProperty = value;
                OnPropertyChanged("gNBProperty");

            }
        }
        public string UEProperty
        {
            get { return _UEProperty; }
            set
            {
                _UEProperty = value;
                OnPropertyChanged("UEProperty");

            }
        }



        public int gNBPropertyIndex
        {
            get { return _gNBPropertyIndex; }
            set
            {
                _gNBPropertyIndex = value;
                OnPropertyChanged("gNBPropertyIndex");
            }
        }

        public int UEPropertyIndex
        {
            get { return _UEPropertyIndex; }
            set
            {
                _UEPropertyIndex = value;
                OnPropertyChanged("UEPropertyIndex");
            }
        }
        #endregion

        #region Place UE
        public int UEPlacementSelectedTab
        {
            get { return _UEPlacementSelectedTab; }
            set
            {
                _UEPlacementSelectedTab = value;
                OnPropertyChanged("UEPlacementSelectedTab");
            }
        }
        private int _UEPlacementSelectedTab;
        private string _UEPlacement;
        /// <summary>
        /// Stores the value without raising PropertyChanged. CreateConfig, CheckUENumber,
        /// CheckgNBSeed, CheckGridSize and Reset read it.
        /// </summary>
        public string UEPlacement
        {
            get { return _UEPlacement; }
            set
            {
                _UEPlacement = value;
            }
        }
        #endregion
        #region Property
        public int gNBPropertySelectedTab
        {
            get { return _gNBPropertySelectedTab; }
            set
            {
                _gNBPropertySelectedTab = value;
                OnPropertyChanged("gNBPropertySelectedTab");
            }
        }
        private int _gNBPropertySelectedTab;
        #endregion

        #region gNB 
        private double _GridSize = 1000;
        private string _GridSizeErr = "";
        /// <summary>
        /// _GridSize is stored before CheckGridSize runs, so the check and the Uniform recounts it
        /// triggers use the new size. The error setter raises ISOK, and GridSize itself is raised
        /// last.
        /// </summary>
        public double GridSize
        {
            get { return _GridSize; }
            set
            {
                _GridSize = value;
                GridSizeErr = CheckGridSize(value);
                OnPropertyChanged("GridSize");
                
            }
        }
        public string GridSizeErr
        {
            get { return _GridSizeErr; }
            set
            {
                _GridSizeErr = value;
                OnPropertyChanged("GridSizeErr");
                OnPropertyChanged("ISOK");
            }
        }

        private double _gNBNumber = 50;
        private string _gNBNumberErr = "";
        /// <summary>
        /// Held as a double for binding and truncated to int by CreateConfig. The UE count is
        /// checked again on every change, because CheckUENumber requires at least as many UEs as
        /// gNBs. For example, lowering gNBs from 50 to 10 can clear a UE error.
        /// </summary>
        public double gNBNumber
        {
            get { return _gNBNumber; }
            set
            {
                _gNBNumber = value;
                gNBNumberErr = CheckgNBNumber(value);
                UENumberErr = CheckUENumber(UENumber);
                OnPropertyChanged("gNBNumber");
            }
        }
        public string gNBNumberErr
        {
            get { return _gNBNumberErr; }
            set
            {
                _gNBNumberErr = value;
                OnPropertyChanged("gNBNumberErr");
                OnPropertyChanged("ISOK");
            }
        }

        private double _gNBRandomSeed = 1;
        private string _gNBRandomSeedErr = "";
        /// <summary>
        /// The UE seed error is refreshed too. CheckUESeed compares against this seed when gNB
        /// placement is Random, and CheckgNBSeed compares the other way when UE placement is
        /// Random, so the two errors must be refreshed together.
        /// </summary>
        public double gNBRandomSeed
        {
            get { return _gNBRandomSeed; }
            set
            {
                _gNBRandomSeed = value;
                gNBRandomSeedErr = CheckgNBSeed(value);
                UERandomSeedErr = CheckUESeed(UERandomSeed);
                OnPropertyChanged("gNBRandomSeed");

            }
        }
        public string gNBRandomSeedErr
        {
            get { return _gNBRandomSeedErr; }
            set
            {
                _gNBRandomSeedErr = value;
                OnPropertyChanged("gNBRandomSeedErr");
                OnPropertyChanged("ISOK");
            }
        }

        private double _IntergNBDistance = 300;
        private string _IntergNBDistanceErr = "";
        /// <summary>
        /// A valid distance also checks the first offset again, and that offset error is refreshed
        /// only when the distance passes, because &amp;&amp; short-circuits. When both pass,
        /// gNBNumber becomes floor((GridSize - offset) / distance + 1) squared. For grid 1000,
        /// offset 0 and distance 300, floor(4.33) = 4, giving 16 gNBs on a 4 x 4 square, in any
        /// placement mode.
        /// </summary>
        public double IntergNBDistance
        {
            get { return _IntergNBDistance; }
            set
            {
                _IntergNBDistance = value;
                IntergNBDistanceErr = CheckIntergNBDistance(value);
                if (IntergNBDistanceErr == "" && (FirstgNBOffsetErr = CheckFirstOffset(FirstgNBOffset)) == "")
                    gNBNumber = Math.Pow(Math.Floor((GridSize - Convert.ToDouble(FirstgNBOffset)) / (IntergNBDistance) + 1), 2);
                OnPropertyChanged("IntergNBDistance");
            }
        }
        public string IntergNBDistanceErr
        {
            get { return _IntergNBDistanceErr; }
            set
            {
                _IntergNBDistanceErr = value;
                OnPropertyChanged("IntergNBDistanceErr");
                OnPropertyChanged("ISOK");
            }
        }

        private string _FirstgNBOffset = "0";
        private string _FirstgNBOffsetErr = "";
        public string FirstgNBOffset
        {
            get { return _FirstgNBOffset; }
            set
            {
                _FirstgNBOffset = value;
                FirstgNBOffsetErr = CheckFirstOffset(value);
                if (IntergNBDistanceErr == "" && FirstgNBOffsetErr == "")
                    gNBNumber = Math.Pow(Math.Floor((GridSize - Convert.ToDouble(FirstgNBOffset)) / (IntergNBDistance) + 1), 2);
                OnPropertyChanged("FirstgNBOffset");
            }
        }
        public string FirstgNBOffsetErr
        {
            get { return _FirstgNBOffsetErr; }
            set
            {
                _FirstgNBOffsetErr = value;
                OnPropertyChanged("FirstgNBOffsetErr");
                OnPropertyChanged("ISOK");
            }
        }

        private string _gNBPlacementInputFile = "";
        /// <summary>
        /// Path of the CSV read by File-based gNB placement. Setting the path does not check it;
        /// the paired error field is set separately, for example by Reset.
        /// </summary>
        public string gNBPlacementInputFile
        {
            get { return _gNBPlacementInputFile; }
            set
            {
                _gNBPlacementInputFile = value;
                OnPropertyChanged("gNBPlacementInputFile");
            }
        }

        private string _gNBPlacementInputFileErr = "";
        public string gNBPlacementInputFileErr
        {
            get { return _gNBPlacementInputFileErr; }
            set
            {
                _gNBPlacementInputFileErr = value;
                OnPropertyChanged("gNBPlacementInputFileErr");
                OnPropertyChanged("ISOK");
            }
        }

        private string _gNBPropertyInputFile = "";
        public string gNBPropertyInputFile
        {
            get { return _gNBPropertyInputFile; }
            set
            {
                _gNBPropertyInputFile = value;
                OnPropertyChanged("gNBPropertyInputFile");
            }
        }
        private string _gNBPropertyInputFileErr = "";
        public string gNBPropertyInputFileErr
        {
            get { return _gNBPropertyInputFileErr; }
            set
            {
                _gNBPropertyInputFileErr = value;
                OnPropertyChanged("gNBPropertyInputFileErr");
                OnPropertyChanged("ISOK");
            }
        }
        #endregion

        #region UE
        private double _UENumber = 100;
        private string _UENumberErr = "";
        /// <summary>
        /// Truncated to int by CreateConfig and checked to lie between gNBNumber and 2500
        /// inclusive.
        /// </summary>
        public double UENumber
        {
            get { return _UENumber; }
            set
            {
                _UENumber = value;
                UENumberErr = CheckUENumber(value);
                OnPropertyChanged("UENumber");
            }
        }
        public string UENumberErr
        {
            get { return _UENumberErr; }
            set
            {
                _UENumberErr = value;
                OnPropertyChanged("UENumberErr");
                OnPropertyChanged("ISOK");
            }
        }

        private double _UERandomSeed = 2;
        private string _UERandomSeedErr = "";
        /// <summary>
        /// Refreshes the gNB seed error as well, because each seed check compares against the other
        /// seed.
        /// </summary>
        public double UERandomSeed
        {
            get { return _UERandomSeed; }
            set
            {
                _UERandomSeed = value;
                UERandomSeedErr = CheckUESeed(value);
                gNBRandomSeedErr = CheckgNBSeed(gNBRandomSeed);
                OnPropertyChanged("UERandomSeed");
            }
        }
        public string UERandomSeedErr
        {
            get { return _UERandomSeedErr; }
            set
            {
                _UERandomSeedErr = value;
                OnPropertyChanged("UERandomSeedErr");
                OnPropertyChanged("ISOK");
            }
        }

        private double _InterUEDistance = 150;
        private string _InterUEDistanceErr = "";
        /// <summary>
        /// Works like IntergNBDistance, but for UEs. With grid 1000, offset 5 and distance 150,
        /// UENumber becomes floor(995 / 150 + 1) squared = 7 squared = 49. The UENumber setter then
        /// checks that count against gNBNumber.
        /// </summary>
        public double InterUEDistance
        {
            get { return _InterUEDistance; }
            set
            {
                _InterUEDistance = value;
                InterUEDistanceErr = CheckInterUEDistance(value);
                if (InterUEDistanceErr == "" && (FirstUEOffsetErr = CheckUEFirstOffset(FirstUEOffset)) == "") 
                    UENumber = Math.Pow(Math.Floor((GridSize - Convert.ToDouble(FirstUEOffset)) / (InterUEDistance)  + 1), 2);
                OnPropertyChanged("InterUEDistance");
            }
        }
        public string InterUEDistanceErr
        {
            get { return _InterUEDistanceErr; }
            set
            {
                _InterUEDistanceErr = value;
                OnPropertyChanged("InterUEDistanceErr");
                OnPropertyChanged("ISOK");
            }
        }

        private string _FirstUEOffset = "5.0";
        private string _FirstUEOffsetErr = "";
        /// <summary>
        /// Recounts UENumber the same way as InterUEDistance when both errors are empty. The
        /// allowed offset runs from 0 to GridSize / InterUEDistance, about 6.67 for grid 1000 and
        /// distance 150.
        /// </summary>
        public string FirstUEOffset
        {
            get { return _FirstUEOffset; }
            set
            {
                _FirstUEOffset = value;
                FirstUEOffsetErr = CheckUEFirstOffset(value);
                if (FirstUEOffsetErr == "" && InterUEDistanceErr == "")
                    UENumber = Math.Pow(Math.Floor((GridSize - Convert.ToDouble(FirstUEOffset)) / (InterUEDistance) + 1), 2);
                OnPropertyChanged("FirstUEOffset");
            }
        }
        public string FirstUEOffsetErr
        {
            get { return _FirstUEOffsetErr; }
            set
            {
                _FirstUEOffsetErr = value;
                OnPropertyChanged("FirstUEOffsetErr");
                OnPropertyChanged("ISOK");
            }
        }

        private string _UEPlacementInputFile = "";
        public string UEPlacementInputFile
        {
            get { return _UEPlacementInputFile; }
            set
            {
                _UEPlacementInputFile = value;
                OnPropertyChanged("UEPlacementInputFile");
            }
        }
        private string _UEPlacementInputFileErr = "";
        public string UEPlacementInputFileErr
        {
            get { return _UEPlacementInputFileErr; }
            set
            {
                _UEPlacementInputFileErr = value;
                OnPropertyChanged("UEPlacementInputFileErr");
                OnPropertyChanged("ISOK");
            }
        }

        private string _UEPropertyInputFile = "";
        public string UEPropertyInputFile
        {
            get { return _UEPropertyInputFile; }
            set
            {
                _UEPropertyInputFile = value;
                OnPropertyChanged("UEPropertyInputFile");
            }
        }

        private string _UEPropertyInputFileErr = "";
        public string UEPropertyInputFileErr
        {
            get { return _UEPropertyInputFileErr; }
            set
            {
                _UEPropertyInputFileErr = value;
                OnPropertyChanged("UEPropertyInputFileErr");
                OnPropertyChanged("ISOK");
            }
        }
        #endregion

        #region Server
        private double _ServerNumber = 1;
        private string _ServerNumberErr = "";
        /// <summary>
        /// Number of wired nodes behind the router. CheckServerNumber keeps it within 1 to 20,
        /// which fits in the router's 24 interface slots alongside the UPF link.
        /// </summary>
        public double ServerNumber
        {
            get { return _ServerNumber; }
            set
            {
                _ServerNumber = value;
                ServerNumberErr = CheckServerNumber(value);
                OnPropertyChanged("ServerNumber");
            }
        }
        public string ServerNumberErr
        {
            get { return _ServerNumberErr; }
            set
            {
                _ServerNumberErr = value;
                OnPropertyChanged("ServerNumberErr");
                OnPropertyChanged("ISOK");
            }
        }
        #endregion

        #region Points/Line
        /// <summary>
        /// Colours are #AARRGGBB text. CreateConfig drops the alpha digits when it writes link
        /// colours.
        /// </summary>
        private string _WiredLineColor = "#00FFFFFF";
        public string WiredLineColor
        {
            get { return _WiredLineColor; }
            set
            {
                _WiredLineColor = value;
                OnPropertyChanged("WiredLineColor");

            }
        }
        private string _WirelessLineColor = "#00FFFFFF";
        public string WirelessLineColor
        {
            get { return _WirelessLineColor; }
            set
            {
                _WirelessLineColor = value;
                OnPropertyChanged("WirelessLineColor");

            }
        }

        private string _WiredLineWidth = "0.5";
        private string _WiredLineWidthErr = "";
        public string WiredLineWidth
        {
            get { return _WiredLineWidth; }
            set
            {
                _WiredLineWidth = value;
                WiredLineWidthErr = CheckWidth(value);
                OnPropertyChanged("WiredLineWidth");
            }
        }
        public string WiredLineWidthErr
        {
            get { return _WiredLineWidthErr; }
            set
            {
                _WiredLineWidthErr = value;
                OnPropertyChanged("WiredLineWidthErr");
                OnPropertyChanged("ISOK");
            }
        }

        private string _WirelessLineWidth = "1.0";
        private string _WirelessLineWidthErr = "";
        public string WirelessLineWidth
        {
            get { return _WirelessLineWidth; }
            set
            {
                _WirelessLineWidth = value;
                WirelessLineWidthErr = CheckWidth(value);
                OnPropertyChanged("WirelessLineWidth");
            }
        }
        public string WirelessLineWidthErr
        {
            get { return _WirelessLineWidthErr; }
            set
            {
                _WirelessLineWidthErr = value;
                OnPropertyChanged("WirelessLineWidthErr");
                OnPropertyChanged("ISOK");
            }
        }
        #endregion

        #region Check
        /// <summary>
        /// True only when every error string is empty, tested by summing their lengths. Each error
        /// setter raises ISOK so bound controls read it again. An error field left out of this sum
        /// would not block ISOK.
        /// </summary>
        public bool ISOK
        {
            get
            {
                return
                    (
                    _GridSizeErr.Length +
                    _gNBNumberErr.Length +
                    _gNBRandomSeedErr.Length +
                    _IntergNBDistanceErr.Length +
                    _FirstgNBOffsetErr.Length +
                    _gNBPlacementInputFileErr.Length +
                    _gNBPropertyInputFileErr.Length +
                    _UENumberErr.Length +
                    _UERandomSeedErr.Length +
                    _InterUEDistanceErr.Length +
                    _FirstUEOffsetErr.Length +
                    _UEPlacementInputFileErr.Length +
                    _UEPropertyInputFileErr.Length +
                    _ServerNumberErr.Length +
                    _WiredLineWidthErr.Length +
                    _WirelessLineWidthErr.Length) == 0;
            }
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter in this class passes the property name explicitly, so the CallerMemberName
        /// default is not relied on.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region ERROR Window

        private string CheckGridSize(double size)
        {
            // Accepts 100 to 1,000,000. For a valid size, assigning the Uniform distances to
            // themselves reruns their setters. This checks them again against the new grid and
            // recounts gNBNumber or UENumber, all before GridSize's own change is raised.
            if (size >= 100 && size <= 1000000)
            {
                // A new grid size can make a stored inter-distance invalid and changes the Uniform
                // counts, so the Uniform distances are set again through their setters.
                if (gNBPlacement == "Uniform")
                    IntergNBDistance = IntergNBDistance;
                if (UEPlacement == "Uniform")
                    InterUEDistance = InterUEDistance;
                return "";
            }
            return "Grid Length should be between 100m-1,000,000m";
        }

        /// <summary>
        /// Accepts text that parses, in the current culture, to a number from 0.1 to 4 inclusive.
        /// Text that does not parse gets the same message as a value out of range.
        /// </summary>
        private string CheckWidth(string width)
        {
            double result;
            bool succeeded = double.TryParse(width, out result);
            if (succeeded)
            {
                if (double.Parse(width) >= 0.1 && double.Parse(width) <= 4)
                {
                    return "";
                }
                return "Line width should be between 0.1 - 4";
            }
            return "Line width should be between 0.1 - 4";
        }

        /// <summary>
        /// Requires 0 &lt; distance &lt; GridSize. Since the offset limit is also below the grid,
        /// the Uniform count floor((GridSize - offset) / distance + 1) squared is then at least 1.
        /// </summary>
        private string CheckIntergNBDistance(double IntergNBdistance)
        {
            if (IntergNBdistance > 0 && IntergNBdistance < GridSize)
                return "";
            return "Inter gNB distance should be less than grid length";
        }

        /// <summary>
        /// The upper bound is GridSize divided by the inter-gNB distance, not a length. Grid 1000
        /// with distance 250 allows offsets from 0 to 4.
        /// </summary>
        private string CheckFirstOffset(string offset)
        {
            double result;
            bool succeeded = double.TryParse(offset, out result);
            if (succeeded)
            {
                if (double.Parse(offset) >= 0 && double.Parse(offset) <= GridSize/IntergNBDistance)
                {
                    return "";
                }
                return "First gNB offset should be between 0 - Grid length/Inter gNB distance";
            }
            return "First gNB offset should be between 0 - Grid length/Inter gNB distance";
        }

        private string CheckInterUEDistance(double InterUEdistance)
        {
            if (InterUEdistance > 0 && InterUEdistance < GridSize)
                return "";
            return "Inter UE distance should be less than grid length";
        }

        /// <summary>
        /// The same rule applies for UEs: grid 1000 with distance 150 allows offsets from 0 to
        /// about 6.67.
        /// </summary>
        private string CheckUEFirstOffset(string offset)
        {
            double result;
            bool succeeded = double.TryParse(offset, out result);
            if (succeeded)
            {
                if (double.Parse(offset) >= 0 && double.Parse(offset) <= GridSize / InterUEDistance)
                {
                    return "";
                }
                return "First UE offset should be between 0 - Grid length/Inter UE distance";
            }
            return "First UE offset should be between 0 - Grid length/Inter UE distance";
        }

        /// <summary>
        /// Accepts counts above 0 up to 100. In Uniform mode the message points to the inter-gNB
        /// distance, because that distance is what sets the count there.
        /// </summary>
        private string CheckgNBNumber(double gNBNum)
        {
            if (gNBNum > 0 && gNBNum <= 100)
                return "";
            if(gNBPlacement == "Uniform")
                return "Number of gNBs should be between 1 - 100, check inter gNB distance";
            return "Number of gNBs should be between 1 - 100";
        }

        /// <summary>
        /// Accepts gNBNumber up to 2500 inclusive. This gives the first nearest-gNB pass a distinct
        /// UE for every gNB.
        /// </summary>
        private string CheckUENumber(double ue)
        {
            if (ue >= gNBNumber && ue <= 2500)
                return "";
            if (UEPlacement == "Uniform")
                return "Number of UEs should not be less than number of gNBs and should be less than 2500, check inter UE distance";
            return "Number of UEs should not be less than number of gNBs and should be less than 2500";
        }

        /// <summary>
        /// Any positive seed passes, unless UE placement is Random and the two seeds are equal.
        /// With equal seeds, both System.Random generators would produce the same sequence.
        /// </summary>
        private string CheckgNBSeed(double gNBSeed)
        {
            if (gNBSeed > 0)
            {
                if (gNBSeed == UERandomSeed && UEPlacement == "Random")
                    return "gNB random seed should not be equal to UE random seed";
                return "";
            }
            return "gNB random seed should not be equal to 0";
        }

        private string CheckUESeed(double ueSeed)
        {
            if (ueSeed > 0)
            {
                if (ueSeed == gNBRandomSeed && gNBPlacement == "Random")
                    return "UE random seed should not be equal to gNB random seed";
                return "";
            }
            return "UE random seed should not be equal to 0";
        }

        private string CheckServerNumber(double Servernum)
        {
            if (Servernum >= 1 && Servernum <= 20)
                return "";
            return "Number of servers should be between 1-20";
        }


        /// <summary>
        /// Accepts an XML file only if it is for the 5G_NR_mmWave network in SA mode and holds
        /// exactly one GNB and one UE device under DEVICE_CONFIGURATION. The whole file is loaded
        /// with XmlDocument.Load, and any load or parse exception passes out of this method.
        /// </summary>
        public string CheckPropertyFile(string filename)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(filename);
            if (xmldoc.SelectSingleNode("/ZENRAFEN_NETSIM/GUI_INFORMATION/NETWORK_NAME[.='5G_NR_mmWave']") != null
                && xmldoc.SelectSingleNode("/ZENRAFEN_NETSIM/EXPERIMENT_INFORMATION/SAORNSA[.='SA']") != null)
            {
                if (xmldoc.SelectNodes("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='GNB']").Count == 1
                                && xmldoc.SelectNodes("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='UE']").Count == 1)
                    return "";
            }
            return "Select 5G SA NetSim configuration file containing only one gNB and one UE";
        }

        /// <summary>
        /// Checks a placement CSV. The header must contain devicename followed by Name, X
        /// Coordinate and Y Coordinate, in any letter case. Each data row needs a numeric X and Y
        /// no larger than GridSize. Problems are collected into one message; an empty string means
        /// no error, which is also what a path that does not exist returns.
        /// </summary>
        public string CheckInputFile(string Filename, string devicename)
        {
            string ErrMsg = "";
            if (File.Exists(Filename))
            {
                try
                {
                    string[] linesinthefile = File.ReadAllLines(Filename);
                    if (linesinthefile[0].ToUpper().Contains(devicename.ToUpper() + " NAME") && linesinthefile[0].ToUpper().Contains("X COORDINATE") && linesinthefile[0].ToUpper().Contains("Y COORDINATE"))
                    {
                        bool headerRow = true;
                        int rowno = 1;
                        // Reported row numbers are file line numbers: rowno starts at 1 and is
                        // printed plus one, so the first data line is row 2. Only values above
                        // GridSize are flagged; negative coordinates are not.
                        foreach (var line in File.ReadLines(Filename))
                        {
                            if (headerRow)
                                headerRow = false;
                            else
                            {
                                string[] words = line.Split(',');
                                double x_cord;
                                if (double.TryParse(words[1], out x_cord))
                                {
                                    if (x_cord > GridSize)
                                        ErrMsg = ErrMsg + "\nEntry row " + (rowno + 1) + " column 2, X coordinate exceeds grid length.";
                                }
                                else
                                {
                                    ErrMsg = ErrMsg + "\nEntry row " + (rowno + 1) + " column 2, X coordinate is invalid.";
                                }
                                double y_cord;
                                if (double.TryParse(words[2], out y_cord))
                                {
                                    if (y_cord > GridSize)
                                        ErrMsg = ErrMsg + "\nEntry row " + (rowno + 1) + " column 3, Y coordinate exceeds grid length.";
                                }
                                else
                                {
                                    ErrMsg = ErrMsg + "\nEntry row " + (rowno + 1) + " column 3, Y coordinate is invalid.";
                                }
                                rowno++;
                            }
                        }
                    }
                    else
                    {
                        return "File should have minimum of 3 columns " + devicename + " Name , X Coordinate and Y Coordinate";
                    }
                }
                catch (Exception)
                {
                    // Every exception raised in the try block lands here and gets this message.
                    // That includes an empty file, or a row with fewer than three comma-separated
                    // fields.
                    return "File "+ Filename + " is open in another process, close the process and try again.";
                }

            }
            if (ErrMsg.Length > 0)
            {
                ErrMsg = "File has following errors" + ErrMsg;
            }
            return ErrMsg;
        }

        #endregion

        #region Reset
        /// <summary>
        /// Restores settings when a placement or property mode changes. type names the section, and
        /// the current mode picks the defaults. The assignments go through the setters, so their
        /// order decides the result: a later distance or offset setter can recount a count set
        /// earlier.
        /// </summary>
        public void Reset(string type)
        {
            if (type == "gNBPlacement")
            {
                if (gNBPlacement == "Random")
                {
                    // Distance and offset are set first, and each recounts gNBNumber through its
                    // setter. gNBNumber = 50 comes after them, so 50 is the value that remains.
                    // The error fields are then cleared directly.
                    IntergNBDistance = 300;
                    FirstgNBOffset = "0";
                    gNBPlacementInputFile = "";
                    gNBPlacementInputFileErr = "";
                    gNBNumber = 50;
                    gNBRandomSeed = 1;
                    IntergNBDistanceErr = "";
                    FirstgNBOffsetErr = "";
                }
                else if (gNBPlacement == "Uniform")
                {
                    // Recounts gNBNumber from the current grid, offset and distance. It then
                    // checks the UE distance and offset errors again, and sets the gNB errors from
                    // their checks rather than clearing them.
                    gNBNumber = Math.Pow(Math.Floor((GridSize - Convert.ToDouble(FirstgNBOffset)) / (IntergNBDistance) + 1), 2);
                    InterUEDistanceErr = CheckInterUEDistance(InterUEDistance);
                    FirstUEOffsetErr = CheckUEFirstOffset(FirstUEOffset);
                    gNBRandomSeed = 1;
                    gNBPlacementInputFile = "";
                    gNBPlacementInputFileErr = "";
                    IntergNBDistanceErr = CheckIntergNBDistance(IntergNBDistance);
                    FirstgNBOffsetErr = CheckFirstOffset(FirstgNBOffset);
                }
                else if (gNBPlacement == "File-based")
                {
                    gNBRandomSeed = 1;
                    IntergNBDistance = 300;
                    FirstgNBOffset = "0";
                    // gNBNumber = 1 comes after the distance and offset setters, so their recount
                    // does not replace it. The input-file error starts non-empty, which keeps ISOK
                    // false until something clears it.
                    gNBNumber = 1;
                    gNBPlacementInputFileErr = "File should have minimum of 3 columns gNB Name, X Coordinate and Y Coordinate";
                    IntergNBDistanceErr = "";
                    FirstgNBOffsetErr = "";
                }
            }
            else if (type == "gNBProperty")
            {

                // Default clears the property file and its error. File-Based only sets the error
                // text and keeps any path already chosen.
                if (gNBProperty == "Default")
                {
                    gNBPropertyInputFile = "";
                    gNBPropertyInputFileErr = "";
                }
                else if (gNBProperty == "File-Based")
                {
                    gNBPropertyInputFileErr = "Select 5G SA NetSim configuration file containing only one gNB and one UE";
                }
            }
            else if (type == "UEPlacement")
            {
                if (UEPlacement == "Random")
                {
                    UEPlacementInputFile = "";
                    InterUEDistance = 150;
                    FirstUEOffset = "5.0";
                    UEPlacementInputFileErr = "";
                    // UENumber = 100 comes after the distance and offset setters, so 100 is the
                    // value that remains.
                    UENumber = 100;
                    InterUEDistanceErr = "";
                    FirstUEOffsetErr = "";
                }
                else if (UEPlacement == "Uniform")
                {
                    UENumber = Math.Pow(Math.Floor((GridSize - Convert.ToDouble(FirstUEOffset)) / (InterUEDistance) + 1), 2);
                    UEPlacementInputFile = "";
                    UEPlacementInputFileErr = "";
                    UERandomSeed = 2;
                    InterUEDistanceErr = CheckInterUEDistance(InterUEDistance);
                    FirstUEOffsetErr = CheckUEFirstOffset(FirstUEOffset);
                }
                else if (UEPlacement == "File-based")
                {
                    // Here UENumber = 100 is set before InterUEDistance and FirstUEOffset. Their
                    // setters recount UENumber whenever both checks pass, so with grid 1000 the
                    // count ends at 49, not 100.
                    UENumber = 100;
                    UERandomSeed = 2;
                    InterUEDistance = 150;
                    FirstUEOffset = "5.0";
                    UENumberErr = "";
                    UEPlacementInputFileErr = "File should have minimum of 3 columns UE Name, X Coordinate and Y Coordinate";
                    InterUEDistanceErr = "";
                    FirstUEOffsetErr = "";
                }
            }
            if (type == "UEProperty")
            {

                if (UEProperty == "Default")
                {
                    UEPropertyInputFile = "";
                    UEPropertyInputFileErr = "";
                }
                else if (UEProperty == "File-Based")
                {
                    // As with gNBProperty, File-Based sets the error text so ISOK stays false, and
                    // the chosen path is kept.
                    UEPropertyInputFileErr = "Select 5G SA NetSim configuration file containing only one gNB and one UE";
                }
            }
        }
        #endregion
    }
}
