using System;
using System.Windows;
using System.ComponentModel;

namespace Simple.Settings.Wizard
{
    public class BarcodeSelect : INotifyPropertyChanged
    {
        public string Name { get; set; }
        private Boolean? _IsSelected ;
        /// <summary>
        /// Null is the undetermined state.
        /// </summary>
        public Boolean? IsSelected
        {
            get { return _IsSelected; }
            // Raises the change notification on every set, even if the value is unchanged.
            set { _IsSelected = value; PropertyChanged.Notify(() => IsSelected); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
} 
