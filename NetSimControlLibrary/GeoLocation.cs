/*
 * Looks up this machine's approximate location from a web geolocation service and returns it as a
 * Point with latitude in X and longitude in Y. The JSON reply is walked token by token rather than
 * deserialized, and any failure returns whatever point has been built so far.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows;

namespace NetSimControlLibrary
{
    /// <summary>
    /// Make use of api.freegeoip.app api
    /// </summary>
    public static class GeoLocation
    {
        /// <summary>
        /// Get the current location of this app run location
        /// </summary>
        /// <returns></returns>
        public static Point GetCurrentLocation()
        {
            // -500 lies outside both coordinate ranges, so a caller can tell that no value was
            // read.
            Point pt = new Point(-500, -500);
            try
            {
                HttpWebRequest webRequest = WebRequest.Create(new Uri("https://api.freegeoip.app/json/?apikey=YOUR_API_KEY")) as HttpWebRequest;
                if (webRequest != null)
                {
                    webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0; SLCC1; .NET CLR 2.0.50727)";
                    webRequest.ContentType = "application/json; charset=utf-8";

                    using (HttpWebResponse webResponse = webRequest.GetResponse() as HttpWebResponse)
                    {
                        if (webResponse != null)
                        {
                            using (StreamReader responseReader = new StreamReader(webResponse.GetResponseStream()))
                            {
                                JsonTextReader jsonResponse = new JsonTextReader(responseReader);
                                while (jsonResponse.Read())
                                {
                                    // When the reader sits on a property name, ReadAsString reads
                                    // the value after it as text; parsing with the invariant
                                    // culture keeps the decimal point right under any locale.
                                    if (jsonResponse.Path.Contains("latitude"))
                                    {
                                        pt.X = double.Parse(jsonResponse.ReadAsString(), CultureInfo.InvariantCulture);
                                    }
                                    else if (jsonResponse.Path.Contains("longitude"))
                                    {
                                        pt.Y = double.Parse(jsonResponse.ReadAsString(), CultureInfo.InvariantCulture);
                                    }

                                }
                                return pt;
                            }
                        }
                    }
                }
                return pt;
            }
            catch (Exception ex)
            {
                // Any exception, from the network or from parsing, lands here; a coordinate read
                // before the failure stays set.
                return pt;
            }
        }
    }
}
