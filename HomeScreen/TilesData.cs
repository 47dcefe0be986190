/*
 * Holds one tile's XML attributes plus its display and license state. PropertyChanged is declared,
 * but no setter raises it, so bound views see changes only when their DataContext is reset, as
 * TilePanel does.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace HomeScreen
{
    public class TilesData : INotifyPropertyChanged
    {
        public int ComponentId { get; set; }
        public string ComponentNumber { get; set; }
        public string NetworkName { get; set; }
        public bool IsEnabled { get; set; }
        public string ShortDescription { get; set; }
        public string HelpFileLink { get; set; }
        public string TextBackgroundColor { get; set; }
        public string JavaNetworkType { get; set; }
        public TilesData ParentTileData { get; set; }
        public Brush Background { get; set; }
        public bool IsLicensed { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
