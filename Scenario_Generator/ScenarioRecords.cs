namespace Scenario_Generator
{
    // The records a scenario is built from before it is written. They are value types:
    // NetworkTopologyModel fills arrays of them in place, and copying one copies its fields.

    public struct POS_3D
    {
        public double X_OR_LON;
        public double Y_OR_LAT;
    }

    public struct DEVICE
    {
        public int DEVICE_ID;
        public string DEVICE_NAME;
        public string DEVICE_TYPE;
        public string DEVICE_IMAGE;
        public int INTERFACE_COUNT;
        public string TYPE;
        public string WIRESHARK_OPTION;
    }

    public struct INTERFACE
    {
        public int ID;
        public string INTERFACE_TYPE;
        public string CONNECTED_TO;
        public string DEFAULT_GATEWAY;
        public string IP_ADDRESS;
        public string SUBNET_MASK;
        public string MAC_ADDRESS;
        public string SWITCH_ID;
        public string IMEI_NUMBER;
        public string MOBILE_NUMBER;
    }

    /// <summary>
    /// The addresses a core device's application layer uses to reach its peers.
    /// </summary>
    public struct APPLICATION
    {
        public string gtpc_amf_smf;
        public string gtpc_smf_amf;
        public string gtpu_gnb_upf;
        public string gtpu_upf_gnb;
        public string ngap_amf_gnb;
        public string ngap_gnb_amf;
        public string ngap_gnb_smf;
        public string pfcp_smf_upf;
        public string pfcp_upf_smf;
    }

    public struct DEVICE_CONTAINER
    {
        public DEVICE device;
        public POS_3D pos_3d;
        public INTERFACE[] _interface;
        public APPLICATION application;
    }

    public struct LINK_DEVICE
    {
        public int DEVICE_ID;
        public int INTERFACE_ID;
        public string NAME;
    }

    public struct LINK
    {
        public LINK_DEVICE[] link_device;
        public int DEVICE_COUNT;
        public string link_type;
        public int LINK_ID;
        public string LINK_NAME;
        public double LINK_WIDTH;
        public string LINK_COLOR;
    }
}
