using System.ComponentModel;

namespace Simple.ControlLibrary.Wizard.Models
{
    /// <summary>
    /// One choice of an option group, shown by its value's name (e.g. "Folder" for
    /// WizardType.Folder) and selected like a radio button.
    /// </summary>
    public class OptionViewModel<TValue> : INotifyPropertyChanged
    {
        private readonly TValue _value;
        private bool _isSelected;

        public OptionViewModel(TValue value) : this(value, 0)
        {
        }

        public OptionViewModel(TValue value, int sortValue)
        {
            _value = value;
            SortValue = sortValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The value's name; callers compare it with the enum names.
        /// </summary>
        public string DisplayName
        {
            get { return _value.ToString(); }
        }

        public int SortValue { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public TValue GetValue()
        {
            return _value;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
