using System.Collections.ObjectModel;

namespace Simple.ControlLibrary.Wizard.Models
{
    /// <summary>
    /// A titled group of route options, the DataContext of a RouteOptionGroupView.
    /// </summary>
    public class RouteOptionGroupViewModel<TValue>
    {
        public RouteOptionGroupViewModel(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }

        public ReadOnlyCollection<RouteOptionViewModel<TValue>> RouteOptionViewModels { get; set; }
    }
}
