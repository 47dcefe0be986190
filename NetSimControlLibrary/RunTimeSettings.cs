using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace NetSimControlLibrary
{
    /// <summary>
    /// Static class for save the runtime values.
    /// </summary>
    public static class RunTimeSettings
    {
        
        /// <summary>
        /// Created lazily by whichever method runs first. Absence of the dictionary is treated as
        /// empty.
        /// </summary>
        private static Dictionary<string, object> RunTimeVars;

        /// <summary>
        /// Save the values in RunTimeSettings with the corresponding key.
        /// If the key is already there it will remove the key and then add the new key
        /// </summary>
        /// <param name="key">defined values in RunTimeSettingsKey.cs</param>
        /// <param name="obj">Values to be stored</param>
        /// <param name="isReplace"></param>
        public static void Add(string key, object obj, bool isReplace= true)
        {
            if (RunTimeVars == null)
            {
                RunTimeVars = new Dictionary<string, object>();
            }
            if (isReplace)
            {
                // Remove-then-Add is equivalent to assigning through the indexer and leaves a
                // single entry for the key.
                if (RunTimeVars.ContainsKey(key))
                {
                    RunTimeVars.Remove(key);
                }
                RunTimeVars.Add(key, obj);
            }
            else
            {
                RunTimeVars.TryAdd(key, obj);
            }
        }

        /// <summary>
        /// Get the object value for the corresponding object value
        /// </summary>
        /// <param name="key">defined values in RunTimeSettingsKey.cs</param>
        /// <returns>Object value for the corresponding key</returns>
        public static object Get(string key)
        {
            if (RunTimeVars == null)
            {
                RunTimeVars = new Dictionary<string, object>();
                return null;
            }
            bool gotValue = RunTimeVars.TryGetValue(key, out object v);
            return gotValue ? v : null;
        }

        /// <summary>
        /// Removes the key and return the corresponding value
        /// </summary>
        /// <param name="key">defined values in RunTimeSettingsKey.cs</param>
        /// <param name="obj">Out parameter of corresponding key</param>
        /// <returns>true if successful</returns>
        public static bool Remove(string key, out object obj)
        {
            if (RunTimeVars == null)
            {
                obj = null;
                RunTimeVars = new Dictionary<string, object>();
                return false;
            }
            // Removes and returns the value in one lookup. Returns false and sets obj to null when
            // the key is absent.
            return RunTimeVars.Remove(key, out obj);
        }

        /// <summary>
        /// Prints the entire RunTimeSettings keys and values to a txt file
        /// Note : this should not be used in final version which it will hang app on load since its in main thread. Only Debug purpose.
        /// </summary>
        public static void Print()
        {
            if (RunTimeVars == null)
            {
                RunTimeVars = new Dictionary<string, object>();
            }
            MessageBox.Show("Run time settings print must be used only for debugging. Make sure you comment this function call.");

            // IOPath is joined by plain concatenation, so the stored path must end with a
            // separator. The file is overwritten each call and written as key=value lines.
            StreamWriter strWrit = new StreamWriter(UserSettings.Get("IOPath") + "Runtimesettings.txt", false);
            foreach (KeyValuePair<string, object> kvp in RunTimeVars)
            {
                strWrit.WriteLine(kvp.Key + "=" + kvp.Value?.ToString());
            }
            strWrit.Close();
        }
    }
}
