/*
 * Loads the tile definitions from an XML file in the base directory into three observable lists
 * that TilePanel binds to: top-level enabled tiles, top-level disabled tiles and nested legacy
 * tiles. Each tile is filtered by the version type setting and stamped with its license status
 * from LicenseReader. UpdateLicenseStatus refreshes those flags later, after a license check may
 * have changed them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using NetSimControlLibrary;

namespace HomeScreen
{
    public class TilesList : INotifyPropertyChanged
    {
        public ObservableCollection<TilesData> EnableTilesList { get; set; }
        public ObservableCollection<TilesData> DisableTilesList { get; set; }
        public ObservableCollection<TilesData> LegacyTilesList { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public TilesList()
        {
            string fileName = UserSettings.Get(UserSettingsKey.BaseDirectoryKey) + UserSettings.Get(UserSettingsKey.TileFileKey);
            fileName = System.IO.Path.GetFullPath(fileName);

            EnableTilesList = new ObservableCollection<TilesData>();
            DisableTilesList = new ObservableCollection<TilesData>();
            LegacyTilesList = new ObservableCollection<TilesData>();

            try
            {
                // A load or parse failure, such as a missing attribute, a missing AddIn element or
                // a non-numeric ComponentId, stops reading at that tile and shows the message.
                // Tiles read before it stay in the lists.
                XDocument doc = XDocument.Load(fileName);
                var root = doc.Root;

                var tiles = from c in root.Elements("Tile") select c;
                foreach (var c in tiles)
                {
                    AddToTileData(c);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Recursive: nested Tile elements are added with this tile as parent. Anything below the
        /// top level therefore lands in LegacyTilesList, whatever its IsEnabled attribute says.
        /// </summary>
        void AddToTileData(XElement element, TilesData parentTile = null)
        {
            TilesData data = new TilesData()
            {
                ComponentId =int.Parse(element.Attribute("ComponentId").Value),
                ComponentNumber = element.Attribute("ComponentNumber").Value,
                NetworkName = element.Attribute("NetworkName").Value,
                IsEnabled = element.Attribute("IsEnabled").Value == "true",
                HelpFileLink = element.Attribute("HelpFileLink").Value,
                TextBackgroundColor = element.Attribute("TextBackgroundColor").Value,
                JavaNetworkType = element.Attribute("JavaNetworkType").Value,
                ParentTileData = parentTile
            };

            string versionType = UserSettings.Get(UserSettingsKey.VersionTypeKey);

            // A tile whose AddIn text does not contain the version type, ignoring case, is dropped
            // together with all its nested tiles, because this return comes before the recursion.
            if (!element.Element("AddIn").Value.Contains(versionType, System.StringComparison.CurrentCultureIgnoreCase))
                return;

            // The tile's own Description, not one of a nested tile.
            XElement e = element.Elements("Description").Count() == 0 ? null : element.Elements("Description").First();
            data.ShortDescription = e != null ? e.Value : "Description";

            // List and background are chosen from the XML IsEnabled flag before licensing applies.
            // An unlicensed tile marked enabled still sits in EnableTilesList, but with IsEnabled
            // false.
            if (parentTile == null)
            {
                if (data.IsEnabled)
                {
                    EnableTilesList.Add(data);
                    data.Background = Brushes.White;
                }
                else
                {
                    data.Background = Brushes.LightGray;
                    DisableTilesList.Add(data);
                }
            }
            else
            {
                data.Background = Brushes.White;
                LegacyTilesList.Add(data);
            }

            // For example, ComponentId 1 reads component flag 0, and ComponentId 102 reads add-on
            // flag 2.
            data.IsLicensed = LicenseReader.GetLicenseStatus(data.ComponentId);

            if(data.IsLicensed == false)
                data.IsEnabled = false;

            var sub = from c in element.Elements("Tile") select c;

            if (sub.Count() != 0)
            {
                foreach (var c in sub)
                {
                    AddToTileData(c, data);
                }
            }
        }

        /// <summary>
        /// Enabled and legacy tiles follow their license, so a tile becomes enabled again after a
        /// successful check. Tiles in DisableTilesList only get IsLicensed updated and stay
        /// disabled.
        /// </summary>
        public void UpdateLicenseStatus()
        {
            foreach (var item in EnableTilesList)
            {
                item.IsLicensed = LicenseReader.GetLicenseStatus(item.ComponentId);
                item.IsEnabled = item.IsLicensed;
            }

            foreach (var item in DisableTilesList)
            {
                item.IsLicensed = LicenseReader.GetLicenseStatus(item.ComponentId);
            }

            foreach (var item in LegacyTilesList)
            {
                item.IsLicensed = LicenseReader.GetLicenseStatus(item.ComponentId);
                item.IsEnabled = item.IsLicensed;
            }
        }
    }
}
