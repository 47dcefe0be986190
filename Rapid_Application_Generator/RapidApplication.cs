/*
 * One row type shared by all four application kinds; each kind fills only its own subset, as the
 * CSV export shows: video adds model type, frame rate, pixels per frame, Mu and Sigma, voice adds
 * a codec, and bursty adds the two distribution names.
 */
namespace Rapid_Application_Generator
{
    public class RapidApplication
    {
        public int DESTINATION_ID { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public int SOURCE_ID { get; set; }
        public string Application_Type { get; set; }
        public string Transport_Protocol { get; set; }
        public double Packet_Size { get; set; }
        public double Interarrival_time { get; set; }
        public string Model_Type { get; set; }
        public double Frame_per_sec { get; set; }
        public double Pixel_per_frame { get; set; }
        public double Mu { get; set; }
        public double Sigma { get; set; }
        public string Codec { get; set; }
        public string Packet_Size_Distribution { get; set; }
        public string Interarrival_time_Distribution { get; set; }
    }
}
