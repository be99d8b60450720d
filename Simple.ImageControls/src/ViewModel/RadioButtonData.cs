/*
 * View-model data for radio buttons, adding a checked state and a group name to ControlData.
 * ButtonData adds nothing to ControlData.
 */
using System.ComponentModel;


namespace Simple.ImageControls.ViewModel {
    public class RadioButtonData : ControlData {
        bool _isChecked;
        string _groupName;

        public bool IsChecked {
            get { return _isChecked; }
            set {
                // The change is raised only when the value actually differs, so repeated sets send
                // no notification.
                if (_isChecked != value) {
                    _isChecked = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        public string GroupName {
            get { return _groupName; }
            set {
                if (_groupName != value) {
                    _groupName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("GroupName"));
                }
            }
        }

    }
    public class ButtonData : ControlData {
    }
}
