/*
 * Adds traffic applications to a simulation scenario file and keeps the state that a form binds
 * to. On its first call, AddApplication runs ReadConfig, which loads Configuration.netsim from the
 * folder in args[0] and reads the NODE and UE device ID ranges. It then adds applications from the
 * form fields or from a comma-separated batch file, drawing random endpoints from those ranges
 * where asked. Each new RapidApplication goes into ApplicationList and into one per-type
 * collection, and count tracks both how many exist and the last ID used. GenerateApplications then
 * writes them as elements from template files and saves the scenario over the same path.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Windows;
using System.Xml;
using System.IO;

namespace Rapid_Application_Generator
{
    /// <summary>
    /// Every property setter raises PropertyChanged. The error setters also raise ISApplicationOK,
    /// because that property is computed from them and has no setter of its own.
    /// </summary>
    public class RapidApplicationModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for SourceId, which holds each random source drawn by AddApplication; the
        /// value is a double and is cast to int when stored on an application.
        /// </summary>
        private double _SourceId;
        /// <summary>
        /// Must run before any ID check or random pick, because First_ServerId, ServerCount,
        /// First_UEId and UECount stay 0 until it runs. args[0] must be set first, and Load throws
        /// if the file is missing or is not well-formed XML.
        /// </summary>
        public void ReadConfig()
        {
            // Kept in a field so that GenerateApplications saves to the same file that was loaded
            // here.
            Config_FilePath = args[0] + "\\Configuration.netsim";
            xmlDoc.Load(Config_FilePath);
            XmlNode scenarioRoot = xmlDoc.SelectSingleNode("/ZENRAFEN_NETSIM");
            XmlNode copyRoot = XmlWriter.open_document();
            XmlWriter.remove_attribute(copyRoot, "ZENRAFEN_NETSIM");
            XmlWriter.addNode(copyRoot, scenarioRoot);
            // Devices of TYPE NODE are the servers. The ranges assume the DEVICE_IDs are
            // consecutive from the first matching device in document order: a first NODE with ID 5
            // and a count of 3 gives the range 5 to 7.
            ServerCount = xmlDoc.SelectNodes("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='NODE']").Count;

            if (ServerCount > 0)
            {
                // Int16.Parse throws on a non-numeric ID or on one outside -32768 to 32767. The
                // guard skips the lookup when no NODE exists, and AddApplication then returns
                // early anyway.
                First_ServerId = Int16.Parse(xmlDoc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='NODE']").Attributes["DEVICE_ID"].Value);
            }
            UECount = xmlDoc.SelectNodes("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='UE']").Count;
            if (UECount > 0)
            {
                // Same rule as for servers: the first UE in document order sets the start of the
                // UE range.
                First_UEId = Int16.Parse(xmlDoc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/DEVICE_CONFIGURATION/DEVICE[@TYPE='UE']").Attributes["DEVICE_ID"].Value);
            }
            // Later code only checks whether this is zero. GenerateApplications creates the
            // element when it is 0 and otherwise replaces this value with the COUNT attribute of
            // the first such element.
            Application_Count = xmlDoc.SelectNodes("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/APPLICATION_CONFIGURATION").Count;
        }

        /// <summary>
        /// Appends applications and advances count. IDs continue from count, so repeated calls add
        /// to the list instead of restarting it.
        /// </summary>
        public void AddApplication()
        {
            int id = 0;
            // configRead makes ReadConfig run on the first call only, so edits to the scenario
            // file after that are not read again.
            if (configRead == false)
            {
                configRead = true;
                ReadConfig();
            }
            // With no UE or no NODE device there is nothing to connect. The method returns before
            // adding anything, and ISOK is not raised.
            if (UECount == 0 || ServerCount == 0)
            {
                return;
            }
            // Tab 1 reads rows from ApplicationInputFile; any other value builds applications from
            // the form fields.
            if (InputSelectedTab == 1)
            {
                // Example: with count 4 and a file of 3 rows, the rows get IDs 5, 6 and 7 and
                // count ends at 7.
                id = count;
                foreach (string line in File.ReadLines(ApplicationInputFile))
                {
                    RapidApplication temp_App = new RapidApplication();
                    // Empty fields are dropped as CheckInputFile drops them, so the columns line up.
                    string[] fields = line.Split(',').Where(x => x != "").ToArray();
                    // Random endpoints are written back into fields as strings, so the
                    // Int32.Parse calls below handle chosen and random IDs the same way.
                    if (Convert.ToDouble(fields[0]) == -1)
                    {
                        // A type whose first word is DL takes a random source from the NODE range;
                        // every other type, UL included, takes one from the UE range. Random.Next
                        // excludes its upper bound, so with First_ServerId 5 and ServerCount 3 the
                        // pick is 5, 6 or 7.
                        if (fields[2].Split(" ")[0].ToUpper() == "DL")
                        {
                            fields[0] = rnd.Next(First_ServerId, First_ServerId + ServerCount).ToString();
                        }
                        else
                        {
                            fields[0] = rnd.Next(First_UEId, First_UEId + UECount).ToString();
                        }
                    }
                    if (Convert.ToDouble(fields[1]) == -1)
                    {
                        // The destination comes from the side opposite the source: a UE for DL and
                        // a NODE for anything else.
                        if (fields[2].Split(" ")[0].ToUpper() == "DL")
                        {
                            fields[1] = rnd.Next(First_UEId, First_UEId + UECount).ToString();
                        }
                        else
                        {
                            fields[1] = rnd.Next(First_ServerId, First_ServerId + ServerCount).ToString();
                        }
                    }

                    // Every type is matched in upper case, as CheckInputFile matches it. A row whose
                    // type matches none of the four leaves temp_App as an empty RapidApplication,
                    // but it is still added to ApplicationList and still takes an ID.
                    if (fields[2].ToUpper() == "DL CONSTANT RATE" || fields[2].ToUpper() == "UL CONSTANT RATE")
                    {

                        // Constant-rate column order: source, destination, type, protocol, packet
                        // size, interarrival time. The type text is stored as written, not
                        // upper-cased.
                        temp_App = new RapidApplication
                        {
                            Application_Type = fields[2],
                            Transport_Protocol = fields[3],
                            ID = id + 1,
                            SOURCE_ID = Int32.Parse(fields[0]),
                            DESTINATION_ID = Int32.Parse(fields[1]),
                            Packet_Size = Convert.ToDouble(fields[4]),
                            Interarrival_time = Convert.ToDouble(fields[5])
                        };
                        CBRApplications.Add(temp_App);
                        CBRCount += 1;
                    }
                    else if (fields[2].ToUpper() == "DL VIDEO" || fields[2].ToUpper() == "UL VIDEO")
                    {
                        // Video columns 5 to 9 are model type, frames per second, pixels per
                        // frame, Mu and Sigma. The frame rate is parsed as a double, so "10"
                        // becomes 10.0.
                        temp_App = new RapidApplication
                        {
                            Application_Type = fields[2],
                            Transport_Protocol = fields[3],
                            ID = id + 1,
                            SOURCE_ID = Int32.Parse(fields[0]),
                            DESTINATION_ID = Int32.Parse(fields[1]),
                            Model_Type = fields[4],
                            Frame_per_sec = Convert.ToDouble(fields[5]),
                            Pixel_per_frame = Convert.ToDouble(fields[6]),
                            Mu = Convert.ToDouble(fields[7]),
                            Sigma = Convert.ToDouble(fields[8])
                        };

                        VideoApplications.Add(temp_App);
                        VideoCount += 1;
                    }
                    else if (fields[2].ToUpper() == "DL VOICE" || fields[2].ToUpper() == "UL VOICE")
                    {
                        // Voice columns 5 to 7 are codec, packet size and interarrival time.
                        temp_App = new RapidApplication
                        {
                            Application_Type = fields[2],
                            Transport_Protocol = fields[3],
                            ID = id + 1,
                            SOURCE_ID = Int32.Parse(fields[0]),
                            DESTINATION_ID = Int32.Parse(fields[1]),
                            Codec = fields[4],
                            Packet_Size = Convert.ToDouble(fields[5]),
                            Interarrival_time = Convert.ToDouble(fields[6])
                        };

                        VoiceApplications.Add(temp_App);
                        VoiceCount += 1;
                    }
                    else if (fields[2].ToUpper() == "DL BURSTY" || fields[2].ToUpper() == "UL BURSTY")
                    {
                        // Bursty columns 5 to 8 are packet size distribution, packet size,
                        // interarrival time distribution and interarrival time. The distribution
                        // names are kept as text.
                        temp_App = new RapidApplication
                        {
                            Application_Type = fields[2],
                            Transport_Protocol = fields[3],
                            ID = id + 1,
                            SOURCE_ID = Int32.Parse(fields[0]),
                            DESTINATION_ID = Int32.Parse(fields[1]),
                            Packet_Size_Distribution = fields[4],
                            Packet_Size = Convert.ToDouble(fields[5]),
                            Interarrival_time_Distribution = fields[6],
                            Interarrival_time = Convert.ToDouble(fields[7])
                        };
                        BurstyApplications.Add(temp_App);
                        BurstyCount += 1;
                    }
                    // id grows for every row, matched or not, so each row's ID is its position in
                    // the file plus the count from before the call.
                    id += 1;
                    // Every row is appended in file order, and GenerateApplications walks this
                    // list by index.
                    ApplicationList.Add(temp_App);
                }

                // ISOK reports true once count is above zero, which holds after any row has been
                // read.
                count = id;
                OnPropertyChanged(nameof(ISOK));
            }
            else
            {
                id = count;
                // Adds ApplicationCount applications, all with the same form values. With count 3
                // and ApplicationCount 2, id runs 3 and 4, the new IDs are 4 and 5, and count ends
                // at 5. ApplicationCount is a double, so a fractional value rounds the number of
                // passes up: 2.5 gives three.
                for (; id < ApplicationCount + count; id++)
                {
                    // Only the first word of ApplicationType picks the direction, and here the
                    // match is case-sensitive, so "dl Video" is treated as UL. Each pass draws a
                    // new source and destination, and each set raises PropertyChanged.
                    if (ApplicationType.Split(" ")[0] == "DL")
                    {
                        SourceId = rnd.Next(First_ServerId, First_ServerId + ServerCount);
                        DestinationId = rnd.Next(First_UEId, First_UEId + UECount);
                    }
                    else
                    {
                        SourceId = rnd.Next(First_UEId, First_UEId + UECount);
                        DestinationId = rnd.Next(First_ServerId, First_ServerId + ServerCount);

                    }
                    RapidApplication temp_App = new RapidApplication();
                    // ApplicationTypeSelectedTab, not ApplicationType, decides which fields are
                    // copied: 0 fills CBRApplications, 1 VideoApplications, 2 VoiceApplications
                    // and 3 BurstyApplications. Any other value adds an empty RapidApplication
                    // that no per-type list or counter includes.
                    if (ApplicationTypeSelectedTab == 0)
                    {
                        temp_App = new RapidApplication
                        {
                            Application_Type = ApplicationType,
                            Transport_Protocol = TransportProtocol,
                            ID = id + 1,
                            SOURCE_ID = (int)SourceId,
                            DESTINATION_ID = (int)DestinationId,
                            Packet_Size = Convert.ToDouble(PacketSize),
                            Interarrival_time = Convert.ToDouble(InterarrivalTime)
                        };
                        CBRApplications.Add(temp_App);
                        CBRCount += 1;
                    }
                    else if (ApplicationTypeSelectedTab == 1)
                    {
                        // In the initializer, Mu and Sigma on the left are RapidApplication
                        // members. On the right they are this model's string properties, so the
                        // form text is converted here. FrameperSec is already a double.
                        temp_App = new RapidApplication
                        {
                            Application_Type = ApplicationType,
                            Transport_Protocol = TransportProtocol,
                            ID = id + 1,
                            SOURCE_ID = (int)SourceId,
                            DESTINATION_ID = (int)DestinationId,
                            Model_Type = ModelType,
                            Frame_per_sec = Convert.ToDouble(FrameperSec),
                            Pixel_per_frame = Convert.ToDouble(PixelperFrame),
                            Mu = Convert.ToDouble(Mu),
                            Sigma = Convert.ToDouble(Sigma)
                        };

                        VideoApplications.Add(temp_App);
                        VideoCount += 1;
                    }
                    else if (ApplicationTypeSelectedTab == 2)
                    {
                        // Codec = Codec copies this model's Codec text into the new application's
                        // Codec member.
                        temp_App = new RapidApplication
                        {
                            Application_Type = ApplicationType,
                            Transport_Protocol = TransportProtocol,
                            ID = id + 1,
                            SOURCE_ID = (int)SourceId,
                            DESTINATION_ID = (int)DestinationId,
                            Codec = Codec,
                            Packet_Size = Convert.ToDouble(PacketSize),
                            Interarrival_time = Convert.ToDouble(InterarrivalTime)
                        };

                        VoiceApplications.Add(temp_App);
                        VoiceCount += 1;
                    }
                    else if (ApplicationTypeSelectedTab == 3)
                    {
                        // Bursty keeps the two distribution names as text next to the numeric size
                        // and interarrival time.
                        temp_App = new RapidApplication
                        {
                            Application_Type = ApplicationType,
                            Transport_Protocol = TransportProtocol,
                            ID = id + 1,
                            SOURCE_ID = (int)SourceId,
                            DESTINATION_ID = (int)DestinationId,
                            Packet_Size = Convert.ToDouble(PacketSize),
                            Interarrival_time = Convert.ToDouble(InterarrivalTime),
                            Packet_Size_Distribution = PacketSizeDistribution,
                            Interarrival_time_Distribution = IATDistribution
                        };
                        BurstyApplications.Add(temp_App);
                        BurstyCount += 1;
                    }
                    // Every pass appends one entry, matched tab or not, which keeps the list
                    // length equal to count.
                    ApplicationList.Add(temp_App);
                }
            }
            // Reached by both branches; the batch branch has already set count to the same value.
            count = id;
            // TotalAppCount sums only applications placed in a per-type list. A batch row with an
            // unknown type, or a tab value outside 0 to 3, therefore makes it smaller than count.
            TotalAppCount = CBRCount + VideoCount + VoiceCount + BurstyCount;
            OnPropertyChanged(nameof(ISOK));
        }

        /// <summary>
        /// Writes every application in ApplicationList into the loaded document and saves it. It
        /// depends on ReadConfig having loaded xmlDoc and set Config_FilePath, which the first
        /// AddApplication call does, and on args[1] naming the folder of the templates.
        /// </summary>
        public void GenerateApplications()
        {
            XmlNode applicationConfiguration;
            // Application_Count 0 means ReadConfig found no APPLICATION_CONFIGURATION element. One
            // is created under NETWORK_CONFIGURATION with COUNT set to count, and the ID offset
            // stays 0.
            if (Application_Count == 0)
            {

                XmlNode NetworkConfiguration = xmlDoc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION");
                applicationConfiguration = xmlDoc.CreateElement("APPLICATION_CONFIGURATION");
                NetworkConfiguration.AppendChild(applicationConfiguration);
                XmlAttribute Count = xmlDoc.CreateAttribute("COUNT");
                Count.Value = Convert.ToString(count);
                applicationConfiguration.Attributes.Append(Count);
            }
            else
            {
                applicationConfiguration = xmlDoc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/APPLICATION_CONFIGURATION");
                // With an existing element, the old COUNT becomes the ID offset and COUNT is
                // rewritten as the old value plus count. Example: COUNT 4 and count 3 give COUNT
                // 7, and the new IDs 1 to 3 are written as 5 to 7.
                Application_Count = Int16.Parse(xmlDoc.SelectSingleNode("/ZENRAFEN_NETSIM/NETWORK_CONFIGURATION/APPLICATION_CONFIGURATION").Attributes["COUNT"].Value);
                XmlWriter.remove_attribute(applicationConfiguration, "COUNT");
                XmlWriter.add_attribute(xmlDoc, applicationConfiguration, "COUNT", Convert.ToString(Application_Count + count));
            }
            // The templates are read from the application_generator subfolder of args[1] when it
            // exists. Otherwise Application_Helper_Path keeps its previous value.
            if (Directory.Exists(args[1] + "\\application_generator"))
            {
                Application_Helper_Path = args[1] + "\\application_generator";
            }
            // A snapshot of the list is walked by index up to count. AddApplication appends
            // exactly one entry per ID, so the list holds count entries.
            var applications = ApplicationList.ToList();
            for (int i = 0; i < count; i++)
            {
                // The type is matched in upper case, as in AddApplication. It picks both the name
                // suffix and the template file read from Application_Helper_Path.
                if (applications[i].Application_Type.ToUpper() == "DL CONSTANT RATE" || applications[i].Application_Type.ToUpper() == "UL CONSTANT RATE")
                {
                    // Names use the offset ID, so ID 2 with an offset of 4 becomes App6_CBR. The
                    // name is also stored back on the RapidApplication.
                    applications[i].Name = "App" + (applications[i].ID + Application_Count).ToString() + "_CBR";
                    // All four types pass the common values in the same order: destination, offset
                    // ID, name, source, protocol. The type's own values follow.
                    XmlWriter.add_element_from_file_with_format(xmlDoc, applicationConfiguration, Application_Helper_Path, "\\CBRApplication.txt", Convert.ToString(applications[i].DESTINATION_ID), Convert.ToString(applications[i].ID + Application_Count), Convert.ToString(applications[i].Name), Convert.ToString(applications[i].SOURCE_ID), Convert.ToString(applications[i].Transport_Protocol), Convert.ToString(applications[i].Packet_Size), Convert.ToString(applications[i].Interarrival_time));
                }
                else if (applications[i].Application_Type.ToUpper() == "DL VIDEO" || applications[i].Application_Type.ToUpper() == "UL VIDEO")
                {
                    applications[i].Name = "App" + (applications[i].ID + Application_Count).ToString() + "_Video";
                    // Video appends model type, frame rate, pixels per frame, Mu and Sigma after
                    // the common values.
                    XmlWriter.add_element_from_file_with_format(xmlDoc, applicationConfiguration, Application_Helper_Path, "\\VideoApplication.txt", Convert.ToString(applications[i].DESTINATION_ID), Convert.ToString(applications[i].ID + Application_Count), Convert.ToString(applications[i].Name), Convert.ToString(applications[i].SOURCE_ID), Convert.ToString(applications[i].Transport_Protocol), Convert.ToString(applications[i].Model_Type), Convert.ToString(applications[i].Frame_per_sec), Convert.ToString(applications[i].Pixel_per_frame), Convert.ToString(applications[i].Mu), Convert.ToString(applications[i].Sigma));

                }
                else if (applications[i].Application_Type.ToUpper() == "DL VOICE" || applications[i].Application_Type.ToUpper() == "UL VOICE")
                {
                    applications[i].Name = "App" + (applications[i].ID + Application_Count).ToString() + "_Voice";
                    // Voice appends codec, packet size and interarrival time after the common
                    // values.
                    XmlWriter.add_element_from_file_with_format(xmlDoc, applicationConfiguration, Application_Helper_Path, "\\VoiceApplication.txt", Convert.ToString(applications[i].DESTINATION_ID), Convert.ToString(applications[i].ID + Application_Count), Convert.ToString(applications[i].Name), Convert.ToString(applications[i].SOURCE_ID), Convert.ToString(applications[i].Transport_Protocol), Convert.ToString(applications[i].Codec), Convert.ToString(applications[i].Packet_Size), Convert.ToString(applications[i].Interarrival_time));

                }
                else if (applications[i].Application_Type.ToUpper() == "DL BURSTY" || applications[i].Application_Type.ToUpper() == "UL BURSTY")
                {
                    applications[i].Name = "App" + (applications[i].ID + Application_Count).ToString() + "_Bursty";
                    // Bursty appends packet size distribution, packet size, interarrival time
                    // distribution and interarrival time after the common values.
                    XmlWriter.add_element_from_file_with_format(xmlDoc, applicationConfiguration, Application_Helper_Path, "\\BurstyApplication.txt", Convert.ToString(applications[i].DESTINATION_ID), Convert.ToString(applications[i].ID + Application_Count), Convert.ToString(applications[i].Name), Convert.ToString(applications[i].SOURCE_ID), Convert.ToString(applications[i].Transport_Protocol), Convert.ToString(applications[i].Packet_Size_Distribution), Convert.ToString(applications[i].Packet_Size), Convert.ToString(applications[i].Interarrival_time_Distribution), Convert.ToString(applications[i].Interarrival_time));
                }
            }
            // Overwrites the scenario file that ReadConfig loaded, now with the new application
            // elements.
            xmlDoc.Save(Config_FilePath);
        }
        /// <summary>
        /// ApplicationList holds every added application in ID order. The four collections below
        /// hold the same objects, split by type.
        /// </summary>
        public ObservableCollection<RapidApplication> ApplicationList = new ObservableCollection<RapidApplication>();
        public ObservableCollection<RapidApplication> CBRApplications = new ObservableCollection<RapidApplication>();
        public ObservableCollection<RapidApplication> VideoApplications = new ObservableCollection<RapidApplication>();
        public ObservableCollection<RapidApplication> VoiceApplications = new ObservableCollection<RapidApplication>();
        public ObservableCollection<RapidApplication> BurstyApplications = new ObservableCollection<RapidApplication>();
        public bool configRead = false;
        /// <summary>
        /// Number of applications added so far, and also the highest ID assigned. AddApplication
        /// starts new IDs at count + 1, and GenerateApplications writes this many entries.
        /// </summary>
        public int count = 0;
        /// <summary>
        /// Per-type counters, summed into TotalAppCount after each AddApplication call.
        /// </summary>
        public int CBRCount = 0;
        public int VideoCount = 0;
        public int VoiceCount = 0;
        public int BurstyCount = 0;
        /// <summary>
        /// Fixed seed 1, so the same scenario and the same inputs give the same random endpoints on
        /// every run.
        /// </summary>
        public Random rnd = new Random(1);
        /// <summary>
        /// Filled by ReadConfig. The valid IDs form the half-open ranges First_UEId to First_UEId +
        /// UECount and First_ServerId to First_ServerId + ServerCount. Both the random picks and
        /// CheckCommonFields use them.
        /// </summary>
        public int UECount = 0;
        public int ServerCount = 0;
        public int First_UEId = 0;
        public int First_ServerId = 0;
        public int Application_Id = 0;
        /// <summary>
        /// Set by ReadConfig to the number of APPLICATION_CONFIGURATION elements.
        /// GenerateApplications replaces it with the existing COUNT and uses it as the ID offset.
        /// </summary>
        public int Application_Count = 0;
        public XmlWriter XmlWriter = new XmlWriter();
        /// <summary>
        /// The loaded scenario, edited in place and saved by GenerateApplications.
        /// </summary>
        public XmlDocument xmlDoc = new XmlDocument();
        public string Config_FilePath = "";
        public string Application_Helper_Path = "";
        //CBR Properties

        private int _InputSelectedTab = 0;
        /// <summary>
        /// Chooses which form fields AddApplication copies, and which branch Reset takes on the
        /// form tab.
        /// </summary>
        private int _ApplicationTypeSelectedTab = 0;
        /// <summary>
        /// Only the first word, DL or otherwise, is read by AddApplication on the form path.
        /// </summary>
        private string _ApplicationType = "DL Constant Rate";
        private string _TransportProtocol = "UDP";
        private double _DestinationId;
        /// <summary>
        /// Text fields keep the raw input as a string, and the matching error field holds its check
        /// result. Each default here passes its check, so the error fields start empty.
        /// </summary>
        private string _PacketSize = "1460";
        private string _PacketSizeErr = "";
        private string _InterarrivalTime = "20000";
        private string _InterarrivalTimeErr = "";

        //Video Properties
        private string _ModelType = "INDEPENDENT_GAUSSIAN";
        /// <summary>
        /// Has no check or error field on the form. Batch rows accept only 10 to 100 in steps of
        /// 10.
        /// </summary>
        private double _FrameperSec = 10;
        private string _PixelperFrame = "10000";
        private string _PixelperFrameErr = "";
        private string _Mu = "0.52";
        private string _MuErr = "";
        private string _Sigma = "0.23";
        private string _SigmaErr = "";

        //Voice Properties
        private string _Codec = "G.711";

        //Bursty Properties
        private string _PacketSizeDistribution = "CONSTANT";
        private string _IATDistribution = "CONSTANT";

        //Batch Application Properties
        private string _ApplicationInputFile = "";
        private string _ApplicationInputFileErr = "";
        /// <summary>
        /// The number to add from the form, or the batch row count once CheckInputFile succeeds.
        /// </summary>
        private double _ApplicationCount = 0.0;
        private double _TotalAppCount = 0.0;
        private string _ApplicationCountErr = "";
        public int InputSelectedTab
        {
            get { return _InputSelectedTab; }
            set
            {
                _InputSelectedTab = value;
                OnPropertyChanged(nameof(InputSelectedTab));
            }
        }
        public int ApplicationTypeSelectedTab
        {
            get { return _ApplicationTypeSelectedTab; }
            set
            {
                _ApplicationTypeSelectedTab = value;
                OnPropertyChanged(nameof(ApplicationTypeSelectedTab));
            }
        }
        public string ApplicationType
        {
            get { return _ApplicationType; }
            set
            {
                _ApplicationType = value;
                OnPropertyChanged(nameof(ApplicationType));
            }
        }
        public string TransportProtocol
        {
            get { return _TransportProtocol; }
            set
            {
                _TransportProtocol = value;
                OnPropertyChanged(nameof(TransportProtocol));
            }
        }
        /// <summary>
        /// Set once per added application on the form path, so bindings see each random pick.
        /// </summary>
        public double SourceId
        {
            get { return _SourceId; }
            set
            {
                _SourceId = value;
                OnPropertyChanged(nameof(SourceId));
            }
        }
        public double DestinationId
        {
            get { return _DestinationId; }
            set
            {
                _DestinationId = value;
                OnPropertyChanged(nameof(DestinationId));
            }
        }
        /// <summary>
        /// The new text is stored even when it fails its check. The message goes to PacketSizeErr,
        /// whose setter also raises ISApplicationOK. The other checked text properties below follow
        /// the same pattern.
        /// </summary>
        public string PacketSize
        {
            get { return _PacketSize; }
            set
            {
                _PacketSize = value;
                PacketSizeErr = CheckPacketSize(value);
                OnPropertyChanged(nameof(PacketSize));
            }
        }
        public string PacketSizeErr
        {
            get { return _PacketSizeErr; }
            set
            {
                _PacketSizeErr = value;
                OnPropertyChanged(nameof(PacketSizeErr));
                OnPropertyChanged(nameof(ISApplicationOK));
            }
        }
        public string InterarrivalTime
        {
            get { return _InterarrivalTime; }
            set
            {
                _InterarrivalTime = value;
                InterarrivalTimeErr = CheckInterarrivalTime(value);
                OnPropertyChanged(nameof(InterarrivalTime));
            }
        }
        public string InterarrivalTimeErr
        {
            get { return _InterarrivalTimeErr; }
            set
            {
                _InterarrivalTimeErr = value;
                OnPropertyChanged(nameof(InterarrivalTimeErr));
                OnPropertyChanged(nameof(ISApplicationOK));
            }
        }
        public string ModelType
        {
            get { return _ModelType; }
            set
            {
                _ModelType = value;
                OnPropertyChanged(nameof(ModelType));
            }
        }
        public double FrameperSec
        {
            get { return _FrameperSec; }
            set
            {
                _FrameperSec = value;
                OnPropertyChanged(nameof(FrameperSec));
            }
        }
        public string PixelperFrame
        {
            get { return _PixelperFrame; }
            set
            {
                _PixelperFrame = value;
                PixelperFrameErr = CheckPixel(value);
                OnPropertyChanged(nameof(PixelperFrame));
            }
        }
        public string PixelperFrameErr
        {
            get { return _PixelperFrameErr; }
            set
            {
                _PixelperFrameErr = value;
                OnPropertyChanged(nameof(PixelperFrameErr));
                OnPropertyChanged(nameof(ISApplicationOK));
            }
        }
        /// <summary>
        /// Mu and Sigma are each checked only against 0.01 to 1; no relation between the two is
        /// checked.
        /// </summary>
        public string Mu
        {
            get { return _Mu; }
            set
            {
                _Mu = value;
                MuErr = CheckMu(value);
                OnPropertyChanged(nameof(Mu));
            }
        }
        public string MuErr
        {
            get { return _MuErr; }
            set
            {
                _MuErr = value;
                OnPropertyChanged(nameof(MuErr));
                OnPropertyChanged(nameof(ISApplicationOK));
            }
        }
        public string Sigma
        {
            get { return _Sigma; }
            set
            {
                _Sigma = value;
                SigmaErr = CheckSigma(value);
                OnPropertyChanged(nameof(Sigma));
            }
        }
        public string SigmaErr
        {
            get { return _SigmaErr; }
            set
            {
                _SigmaErr = value;
                OnPropertyChanged(nameof(SigmaErr));
                OnPropertyChanged(nameof(ISApplicationOK));
            }
        }
        public string Codec
        {
            get { return _Codec; }
            set
            {
                _Codec = value;
                OnPropertyChanged(nameof(Codec));
            }
        }
        public string PacketSizeDistribution
        {
            get { return _PacketSizeDistribution; }
            set
            {
                _PacketSizeDistribution = value;
                OnPropertyChanged(nameof(PacketSizeDistribution));
            }
        }
        public string IATDistribution
        {
            get { return _IATDistribution; }
            set
            {
                _IATDistribution = value;
                OnPropertyChanged(nameof(IATDistribution));
            }
        }
        /// <summary>
        /// Setting the path runs no check here, unlike the checked text properties above.
        /// </summary>
        public string ApplicationInputFile
        {
            get { return _ApplicationInputFile; }
            set
            {
                _ApplicationInputFile = value;
                OnPropertyChanged(nameof(ApplicationInputFile));
            }
        }
        public string ApplicationInputFileErr
        {
            get { return _ApplicationInputFileErr; }
            set
            {
                _ApplicationInputFileErr = value;
                OnPropertyChanged(nameof(ApplicationInputFileErr));
                OnPropertyChanged(nameof(ISApplicationOK));
            }
        }
        /// <summary>
        /// The check covers the total after the addition: with count 2400, setting 200 checks 2600
        /// and fails. It runs only when this property is set, so a later change to count does not
        /// refresh ApplicationCountErr.
        /// </summary>
        public double ApplicationCount
        {
            get { return _ApplicationCount; }
            set
            {
                _ApplicationCount = value;
                ApplicationCountErr = CheckApplicationCount(value + count);
                OnPropertyChanged(nameof(ApplicationCount));
            }
        }
        public double TotalAppCount
        {
            get { return _TotalAppCount; }
            set
            {
                _TotalAppCount = value;
                OnPropertyChanged(nameof(TotalAppCount));
            }
        }
        public string ApplicationCountErr
        {
            get { return _ApplicationCountErr; }
            set
            {
                _ApplicationCountErr = value;
                OnPropertyChanged(nameof(ApplicationCountErr));
                OnPropertyChanged(nameof(ISApplicationOK));
            }
        }
        /// <summary>
        /// True only when all seven error strings are empty and ApplicationCount is above zero.
        /// Errors from every tab count, so an invalid Mu left on the video tab also blocks a
        /// constant-rate entry. In batch mode, only a successful CheckInputFile makes
        /// ApplicationCount positive.
        /// </summary>
        public bool ISApplicationOK
        {
            get
            {
                return (_PacketSizeErr.Length + _InterarrivalTimeErr.Length + _PixelperFrameErr.Length + _MuErr.Length + _SigmaErr.Length + _ApplicationInputFileErr.Length + _ApplicationCountErr.Length == 0 && ApplicationCount > 0.0);
            }
        }

        public bool ISOK
        {
            // False until AddApplication has added at least one application.
            get { return count > 0; }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers in this class pass the name with nameof; CallerMemberName fills it only when the
        /// argument is left out.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        //Checking errors
        public string CheckPacketSize(string Packetsize)
        {
            // Returns an empty string for a value from 2 to 1000000 inclusive, parsed with the
            // current culture. "2" passes, while "1.5" and "abc" both get the same message.
            if (double.TryParse(Packetsize, out _))
            {
                if (double.Parse(Packetsize) >= 2 && double.Parse(Packetsize) <= 1000000)
                {
                    return "";
                }
                else return "Packet size value should be between 2 - 1000000 bytes";

            }
            else return "Packet size value should be between 2 - 1000000 bytes";
        }

        public string CheckInterarrivalTime(string IAT)
        {
            // Accepts 0.1 to 100000000 inclusive. Batch voice rows apply their own lower bound of
            // 1 instead.
            if (double.TryParse(IAT, out _))
            {
                if (double.Parse(IAT) >= 0.1 && double.Parse(IAT) <= 100000000)
                {
                    return "";
                }
                else return "Interarrival time value should be between 0.1 - 100000000 μs";

            }
            else return "Interarrival time value should be between 0.1 - 100000000 μs";
        }

        public string CheckMu(string Mu)
        {
            // Inclusive bounds: "0.01" and "1" pass, "0" and "1.01" fail.
            if (double.TryParse(Mu, out _))
            {
                if (double.Parse(Mu) >= 0.01 && double.Parse(Mu) <= 1)
                {
                    return "";
                }
                else return "Mu value should be between 0.01 - 1";

            }
            else return "Mu value should be between 0.01 - 1";
        }
        public string CheckSigma(string sigma)
        {
            if (double.TryParse(sigma, out _))
            {
                if (double.Parse(sigma) >= 0.01 && double.Parse(sigma) <= 1)
                {
                    return "";
                }
                else return "Sigma value should be between 0.01 - 1";

            }
            else return "Sigma value should be between 0.01 - 1";
        }

        public string CheckPixel(string pixel)
        {
            // Inclusive bounds: "10000" passes and "9999" fails.
            if (double.TryParse(pixel, out _))
            {
                if (double.Parse(pixel) >= 10000 && double.Parse(pixel) <= 10000000)
                {
                    return "";
                }
                else return "Pixel per frame value should be between 10000 - 10000000";

            }
            else return "Pixel per frame value should be between 10000 - 10000000";
        }
        /// <summary>
        /// Checks every row of a batch file and collects all errors at once rather than stopping at
        /// the first. row is the 1-based row number used in the messages.
        /// </summary>
        public string CheckInputFile(string FileName)
        {
            string errorString = "";

            if (File.Exists(FileName))
            {
                int row = 1;
                try
                {
                    // File.ReadLines reads lazily, so a read failure partway through is caught
                    // below after some rows were checked, and the partial errorString is dropped.
                    foreach (string line in File.ReadLines(FileName))
                    {

                        string[] fields = line.Split(',');
                        // Empty columns are removed before counting. "1,,2,DL Video" counts as
                        // three fields, and a skipped column shifts the later ones left instead of
                        // being reported as empty.
                        fields = fields.Where(x => x != "").ToArray();
                        // A blank row or one with fewer than three non-empty fields is reported as
                        // a row error, so the catch below is left to file read errors.
                        if (fields.Length < 3)
                        {
                            errorString += "\nEntry row " + row + " is invalid, row should start with the columns [source id, destination id, application type] followed by the columns of its application type as input.";
                        }
                        else if (fields[2].ToUpper() == "DL CONSTANT RATE" || fields[2].ToUpper() == "UL CONSTANT RATE")
                        {
                            // Each type needs an exact field count. A row of the right type but
                            // the wrong length gets only the column-count message, not the
                            // per-field checks.
                            if (fields.Length == 6)
                            {
                                // CheckCommonFields covers columns 1 to 4 for every type, and its
                                // messages come before the type's own.
                                errorString += CheckCommonFields(fields, row);

                                if (CheckPacketSize(fields[4]).Length > 0)
                                {

                                    errorString += "\nEntry row " + row + ", column 5 packet size is invalid, field accepts values between 2-1000000 bytes.";
                                }
                                if (CheckInterarrivalTime(fields[5]).Length > 0)
                                {

                                    errorString += "\nEntry row " + row + ", column 6 interarrival time is invalid, field accepts values between 0.1-100000000μs.";
                                }
                            }
                            else
                            {
                                errorString += "\nEntry row " + row + " of application type constant rate is invalid, row should have 6 columns as [source id, destination id, application type, transport protocol, packet size, interarrival time] as input.";

                            }
                        }
                        else if (fields[2].ToUpper() == "DL VIDEO" || fields[2].ToUpper() == "UL VIDEO")
                        {
                            if (fields.Length == 9)
                            {
                                errorString += CheckCommonFields(fields, row);
                                // The model type must match exactly, case included.
                                if (!(fields[4] == "INDEPENDENT_GAUSSIAN"))
                                {
                                    errorString += "\nEntry row " + row + ", column 5 model type is invalid, field accepts value “INDEPENDENT_GAUSSIAN”.";
                                }
                                // The frame rate must be one of these whole tokens: "10" passes,
                                // while "10.0" and "15" fail.
                                string Compared = "10 20 30 40 50 60 70 80 90 100";
                                if (!isWordPresent(Compared, fields[5]))
                                {
                                    errorString += "\nEntry row " + row + ", column 6 frame per sec is invalid, field accepts values 10,20,30,40,50,60,70,80,90,100.";
                                }
                                if (CheckPixel(fields[6]).Length > 0)
                                {

                                    errorString += "\nEntry row " + row + ", column 7 pixel per frame is invalid, field accepts values between 10000 - 10000000.";
                                }
                                if (CheckMu(fields[7]).Length > 0)
                                {

                                    errorString += "\nEntry row " + row + ", column 8 Mu is invalid, field accepts values between 0.01-1.";
                                }
                                if (CheckSigma(fields[8]).Length > 0)
                                {

                                    errorString += "\nEntry row " + row + ", column 9 sigma is invalid, field accepts values between 0.01-1.";
                                }
                            }
                            else
                            {
                                errorString += "\nEntry row " + row + " of application type video is invalid, row should have 9 columns [source id, destination id, application type, transport protocol, model type, frame per sec, pixel per frame, mu, sigma] as input.";
                            }
                        }
                        else if (fields[2].ToUpper() == "DL VOICE" || fields[2].ToUpper() == "UL VOICE")
                        {
                            if (fields.Length == 7)
                            {
                                errorString += CheckCommonFields(fields, row);
                                // The codec must match one token exactly, case included, so
                                // "g.711" fails.
                                string Compared = "G.711 G.729 G.723 GSM-FR GSM-EFR CELP MELP Custom";

                                if (!isWordPresent(Compared, fields[4]))
                                {
                                    errorString += "\nEntry row " + row + ", column 5 codec is invalid, field accepts values G.711, G.729, G.723, GSM-FR, GSM-EFR, CELP, MELP and Custom.";
                                }

                                if (CheckPacketSize(fields[5]).Length > 0)
                                {

                                    errorString += "\nEntry row " + row + ", column 6 packet size is invalid, field accepts values between 2-1000000 bytes.";
                                }
                                // Voice rows use a lower bound of 1 μs, not the 0.1 that
                                // CheckInterarrivalTime allows for the form and for the other
                                // types.
                                if (double.TryParse(fields[6], out _))
                                {
                                    if (!(double.Parse(fields[6]) >= 1 && double.Parse(fields[6]) <= 100000000))
                                    {
                                        errorString += "\nEntry row " + row + ", column 7 interarrival time is invalid, field accepts values between 1-100000000μs.";
                                    }
                                }
                                else
                                {
                                    errorString += "\nEntry row " + row + ", column 7 interarrival time is invalid, field accepts values between 1-100000000μs.";
                                }

                            }
                            else
                            {
                                errorString += "\nEntry row " + row + " of application type voice is invalid, row should have 7 columns [source id, destination id, application type, transport protocol, codec, packet size, interarrival time] as input.";

                            }

                        }
                        else if (fields[2].ToUpper() == "DL BURSTY" || fields[2].ToUpper() == "UL BURSTY")
                        {

                            if (fields.Length == 8)
                            {
                                errorString += CheckCommonFields(fields, row);

                                // Distribution names are compared in upper case, so "exponential"
                                // passes.
                                if (!(fields[4].ToUpper() == "CONSTANT") && !(fields[4].ToUpper() == "EXPONENTIAL"))
                                {
                                    errorString += "\nEntry row " + row + ", column 5 packet size distribution is invalid, field accepts value either “CONSTANT” or “EXPONENTIAL”.";
                                }

                                if (CheckPacketSize(fields[5]).Length > 0)
                                {
                                    errorString += "\nEntry row " + row + ", column 6 packet size is invalid, field accepts values between 2-1000000 bytes.";
                                }
                                if (!(fields[6].ToUpper() == "CONSTANT") && !(fields[6].ToUpper() == "EXPONENTIAL"))
                                {
                                    errorString += "\nEntry row " + row + ", column 7 interarrival time distribution is invalid, field accepts value either “CONSTANT” or “EXPONENTIAL”.";
                                }
                                if (CheckInterarrivalTime(fields[7]).Length > 0)
                                {
                                    errorString += "\nEntry row " + row + ", column 8 interarrival time is invalid, field accepts values between 0.1-100000000μs.";
                                }

                            }
                            else
                            {
                                errorString += "\nEntry row " + row + " of application type bursty is invalid, row should have 8 columns [source id, destination id, application type, transport protocol, packet distribution, packet size, interarrival time distribution, interarrival time] as input.";

                            }
                        }
                        else
                        {
                            errorString += "\nEntry row " + row + ", column 3 application type is not valid edit the entry as one of the (DL constant rate, UL constant rate, DL Video, UL Video, DL Voice, UL Voice, DL Bursty and UL Bursty) application types.";

                        }
                        // Counts every line, so row numbers in messages match the file's line
                        // numbers.
                        row++;
                    }
                }
                catch
                {
                    // Any exception raised in the loop returns this one message, which replaces
                    // any row errors already collected.
                    return "File " + FileName + " is open in another process, close the process and try again.";
                }
                if (errorString.Length == 0)
                {
                    // Set only when every row passed, and its setter then checks rows plus count
                    // against 2500. Example: 3 rows leave row at 4, so ApplicationCount becomes 3.
                    // An empty file sets 0, which keeps ISApplicationOK false.
                    ApplicationCount = row - 1;
                }
                else
                {
                    errorString = "The Input file has following errors" + errorString;
                }
                return errorString;
            }
            else return "File not present";
        }

        /// <summary>
        /// Checks columns 1 to 4 against the ranges from ReadConfig; before ReadConfig has run all
        /// counts are 0, so only -1 passes as an ID. The direction is the upper-cased first word of
        /// column 3: DL needs a NODE source and a UE destination, anything else the reverse.
        /// Callers reach it only after a length check of at least six.
        /// </summary>
        public string CheckCommonFields(string[] fields, int row)
        {
            string errstr = "";
            // -1 passes in every case as the request for a random endpoint, which AddApplication
            // fills in.
            if (Int32.TryParse(fields[0], out _))
            {

                if (fields[2].Split(" ")[0].ToUpper() == "DL")
                {
                    // The accepted range excludes First_ServerId + ServerCount. With
                    // First_ServerId 5 and ServerCount 3, IDs from 5 to 7 pass.
                    if ((Int32.Parse(fields[0]) < First_ServerId || Int32.Parse(fields[0]) >= (First_ServerId + ServerCount)) && Int32.Parse(fields[0]) != -1)
                    {
                        errstr += "\nEntry row " + row + ", column 1 is not valid edit the entry value as - 1 to assign node randomly or input proper source id from the scenario as any server id for DL application.";
                    }

                }
                else
                {
                    if ((Int32.Parse(fields[0]) < First_UEId || Int32.Parse(fields[0]) >= (First_UEId + UECount)) && Int32.Parse(fields[0]) != -1)
                    {
                        errstr += "\nEntry row " + row + ", column 1 is not valid edit the entry value as - 1 to assign node randomly or input proper source id from the scenario as any UE id for UL application.";
                    }
                }

            }
            else
            {
                errstr += "\nEntry row " + row + ", column 1 is not valid edit the entry value as - 1 to assign node randomly or input proper source id from the scenario as any server id for DL application and UE id for UL application.";

            }
            if (Int32.TryParse(fields[1], out _))
            {

                if (fields[2].Split(" ")[0].ToUpper() == "DL")
                {
                    // Example: with First_UEId 10 and UECount 4, a DL destination of 13 passes and
                    // 14 fails.
                    if (Int32.Parse(fields[1]) != -1 && (Int32.Parse(fields[1]) < First_UEId || Int32.Parse(fields[1]) >= (First_UEId + UECount)))
                    {
                        errstr += "\nEntry row " + row + ",column 2 destination id is not valid edit the entry value as - 1 to assign node randomly or input proper destination id from the scenario as any UE id for DL application.";
                    }

                }
                else
                {
                    if ((Int32.Parse(fields[1]) < First_ServerId || Int32.Parse(fields[1]) >= (First_ServerId + ServerCount)) && Int32.Parse(fields[1]) != -1)
                    {
                        errstr += "\nEntry row " + row + ",column 2 destination id is not valid edit the entry value as - 1 to assign node randomly or input proper destination id from the scenario as any server id for UL application.";
                    }
                }
            }
            else
            {
                errstr += "\nEntry row " + row + ",column 2 destination id is not valid edit the entry value as - 1 to assign node randomly or input proper destination id from the scenario as any UE id for DL application and server id for UL application.";
            }
            // The protocol must be exactly "UDP" or "TCP", so "udp" fails.
            if (!(fields[3] == "UDP" || fields[3] == "TCP"))
            {
                errstr += "\nEntry row " + row + ", column 4 transport protocol is invalid, field accepts value as either UDP or TCP.";
            }
            return errstr;
        }

        /// <summary>
        /// The parameter hides the field count, and callers pass the total after the planned
        /// addition. 0 and 2500 both pass; a negative total fails.
        /// </summary>
        public string CheckApplicationCount(double count)
        {
            if (count >= 0 && count <= 2500)
            {
                return "";
            }
            else return "Total application count should be between 0 - 2500.";
        }

        /// <summary>
        /// Checks for a whole token, case-sensitive. A word that only partly matches
        /// does not count.
        /// </summary>
        static private bool isWordPresent(string sentence, string word)
        {
            // Splits on single spaces, and the lists passed in have exactly one space between
            // items.
            string[] words = sentence.Split(' ');

            foreach (string i in words)
            {
                if (i.CompareTo(word) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Restores the defaults through the properties, so their setters rerun the checks and
        /// clear the error fields. The application lists and count are left as they are.
        /// </summary>
        public void Reset(string reset)
        {
            // On the form tab, all four branches set the same values, except that the voice tab
            // gets a packet size of 160 instead of 1460. The differing order only changes the
            // order of PropertyChanged events.
            if (_InputSelectedTab == 0)
            {

                if (_ApplicationTypeSelectedTab == 0)
                {
                    ModelType = "INDEPENDENT_GAUSSIAN";
                    FrameperSec = 10;
                    PixelperFrame = "10000";
                    Mu = "0.52";
                    Sigma = "0.23";
                    Codec = "G.711";
                    PacketSizeDistribution = "CONSTANT";
                    IATDistribution = "CONSTANT";
                    PacketSize = "1460";
                    InterarrivalTime = "20000";
                }
                else if (_ApplicationTypeSelectedTab == 1)
                {
                    Codec = "G.711";
                    PacketSizeDistribution = "CONSTANT";
                    IATDistribution = "CONSTANT";
                    PacketSize = "1460";
                    InterarrivalTime = "20000";
                    ModelType = "INDEPENDENT_GAUSSIAN";
                    FrameperSec = 10;
                    PixelperFrame = "10000";
                    Mu = "0.52";
                    Sigma = "0.23";
                }
                else if (_ApplicationTypeSelectedTab == 2)
                {
                    ModelType = "INDEPENDENT_GAUSSIAN";
                    FrameperSec = 10;
                    PixelperFrame = "10000";
                    Mu = "0.52";
                    Sigma = "0.23";
                    PacketSizeDistribution = "CONSTANT";
                    IATDistribution = "CONSTANT";
                    Codec = "G.711";
                    PacketSize = "160";
                    InterarrivalTime = "20000";

                }
                else if (_ApplicationTypeSelectedTab == 3)
                {
                    ModelType = "INDEPENDENT_GAUSSIAN";
                    FrameperSec = 10;
                    PixelperFrame = "10000";
                    Mu = "0.52";
                    Sigma = "0.23";
                    Codec = "G.711";
                    PacketSizeDistribution = "CONSTANT";
                    IATDistribution = "CONSTANT";
                    PacketSize = "1460";
                    InterarrivalTime = "20000";
                }
                // The form tab also clears the batch file path and its error.
                ApplicationInputFile = "";
                ApplicationInputFileErr = "";
            }
            else if (_InputSelectedTab == 1)
            {
                // On the batch tab ApplicationType also returns to its default, which the form tab
                // leaves unchanged.
                ApplicationType = "DL Constant Rate";
                ModelType = "INDEPENDENT_GAUSSIAN";
                FrameperSec = 10;
                PixelperFrame = "10000";
                Mu = "0.52";
                Sigma = "0.23";
                Codec = "G.711";
                PacketSizeDistribution = "CONSTANT";
                IATDistribution = "CONSTANT";
                PacketSize = "1460";
                InterarrivalTime = "20000";
                ApplicationInputFile = "";
                ApplicationInputFileErr = "";
            }
            // Any text other than APPLICATION_CHANGED, in any case, also clears ApplicationCount
            // and resets the protocol. Setting ApplicationCount to 0 reruns the total check with
            // the current count.
            if (!(reset.ToUpper() == "APPLICATION_CHANGED"))
            {
                ApplicationCount = 0;
                TransportProtocol = "UDP";
            }
        }
        /// <summary>
        /// Shared by all instances: args[0] is the folder holding Configuration.netsim and args[1]
        /// the folder searched for application_generator. Both start null and must be set before
        /// AddApplication or GenerateApplications runs.
        /// </summary>
        public static string[] args = new string[2];
    }
}
