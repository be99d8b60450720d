/*
 * A window for editing one rectangular zone: ZoneX, ZoneY, ZoneW and ZoneH hold its position and
 * size, and are seeded from the constructor arguments, which are also kept as the starting values.
 * Setting ImageFile hands the path to the zoner element. When the window closes, the zone keeps
 * its edited values only if zoner.SaveZoneValues is true; otherwise it is put back to the starting
 * values. A caller that reads the Zone properties after the window closes therefore sees either
 * the edited zone or the original one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Simple.Settings.Wizard
{
    public partial class DrawFieldZone : Window, INotifyPropertyChanged
    {
        #region Private
        
        /// <summary>
        /// The four _init fields keep the constructor arguments so that Window_Closing can restore
        /// them when the edit is not saved.
        /// </summary>
        private int _initX;
        
        private int _initY;
        
        private int _initW;
        
        private int _initH;
        
        private int _ZoneX;
        
        private int _ZoneY;
        
        private int _ZoneW;
        
        private int _ZoneH;
        
        private int _PageNumber;
        
        private string _ImageFile = string.Empty;
        public event PropertyChangedEventHandler PropertyChanged;
        
        #endregion

        public DrawFieldZone(int initX = 0, int initY = 0, int initW = 0, int initH = 0)
        {
            InitializeComponent();
            // Bindings in the window's markup resolve against this instance, so they read and
            // write the Zone and ImageFile properties below.
            DataContext = this;
            _initX = initX;
            _initY = initY;
            _initW = initW;
            _initH = initH;
            // The values are assigned through the properties, not the fields, so each one raises a
            // change notification.
            ZoneX = _initX;
            ZoneY = _initY;
            ZoneW = _initW;
            ZoneH = _initH;
        }
        #region Public

        public string ImageFile
        {
            get { return _ImageFile; }
            set
            {
                _ImageFile = value;
                PropertyChanged.Notify(() => ImageFile);
                // The path is pushed to the zoner element after the notification, unchanged,
                // including an empty string.
                zoner.Image = _ImageFile;
            }
        }
        
        /// <summary>
        /// Unlike the settings classes, the Zone setters raise a notification even when the new
        /// value equals the old one.
        /// </summary>
        public int ZoneX
        {
            get { return _ZoneX; }
            set
            {
                _ZoneX = value;
                PropertyChanged.Notify(() => ZoneX);
            }
        }

        public int ZoneY
        {
            get { return _ZoneY; }
            set
            {
                _ZoneY = value;
                PropertyChanged.Notify(() => ZoneY);
            }
        }
        public int ZoneW
        {
            get { return _ZoneW; }
            set
            {
                _ZoneW = value;
                PropertyChanged.Notify(() => ZoneW);
            }
        }
        public int ZoneH
        {
            get { return _ZoneH; }
            set
            {
                _ZoneH = value;
                PropertyChanged.Notify(() => ZoneH);
            }
        }
        public int PageNumber
        {
            get { return _PageNumber; }
            set
            {
                _PageNumber = value;
                PropertyChanged.Notify(() => PageNumber);
            }
        }
        #endregion

        /// <summary>
        /// For example, a window built with (10, 20, 30, 40) whose zone is dragged to (15, 25, 30,
        /// 40) reports 10 and 20 again after closing when SaveZoneValues is false.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!zoner.SaveZoneValues)
            {
                ZoneX = _initX;
                ZoneY = _initY;
                ZoneW = _initW;
                ZoneH = _initH;
            }
        }
    }
}
