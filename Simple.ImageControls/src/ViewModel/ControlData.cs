using System;
using System.ComponentModel;
using System.Windows.Input;


namespace Simple.ImageControls.ViewModel {
    /// <summary>
    /// Describes one ribbon control: text, icons, tooltip, key tip and command. RibbonMenu.xaml
    /// binds a ribbon control to one of these through a style. The instances are shared by every
    /// view that shows them, so each change is announced.
    /// </summary>
    public class ControlData : INotifyPropertyChanged {
        string _label;
        Uri _smallImage;
        Uri _largeImage;
        string _toolTipTitle;
        string _toolTipDescription;
        string _keyTip;
        ICommand _command;

        public string Label {
            get { return _label; }
            set { Set(ref _label, value, "Label"); }
        }

        public Uri SmallImage {
            get { return _smallImage; }
            set { Set(ref _smallImage, value, "SmallImage"); }
        }

        public Uri LargeImage {
            get { return _largeImage; }
            set { Set(ref _largeImage, value, "LargeImage"); }
        }

        public string ToolTipTitle {
            get { return _toolTipTitle; }
            set { Set(ref _toolTipTitle, value, "ToolTipTitle"); }
        }

        public string ToolTipDescription {
            get { return _toolTipDescription; }
            set { Set(ref _toolTipDescription, value, "ToolTipDescription"); }
        }

        public string KeyTip {
            get { return _keyTip; }
            set { Set(ref _keyTip, value, "KeyTip"); }
        }

        public ICommand Command {
            get { return _command; }
            set { Set(ref _command, value, "Command"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        void Set<T>(ref T field, T value, string name) {
            if (!Equals(field, value)) {
                field = value;
                OnPropertyChanged(new PropertyChangedEventArgs(name));
            }
        }
    }

    public class ApplicationMenuItemData : ControlData {
    }

    public class ToggleButtonData : ControlData {
    }

    /// <summary>
    /// The arrow half of the split button has its own tooltip and key tip in DropDownButtonData.
    /// </summary>
    public class SplitButtonData : ControlData {
        readonly ButtonData _dropDownButtonData = new ButtonData();

        public ButtonData DropDownButtonData {
            get { return _dropDownButtonData; }
        }
    }

    public class SplitMenuItemData : ControlData {
    }

    public class GroupData : ControlData {
        public GroupData(string header) {
            Label = header;
        }
    }

    /// <summary>
    /// The value data (combo box, text box, slider, colour picker) carry only their text; the
    /// ribbon binds the value itself to BrowserData.
    /// </summary>
    public class ComboBoxData : ControlData {
    }

    public class TextBoxData : ControlData {
    }

    public class SliderData : ControlData {
    }

    public class ColorPickerData : ControlData {
    }
}
