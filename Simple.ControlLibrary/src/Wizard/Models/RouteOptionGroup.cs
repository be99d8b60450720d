using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Simple.ControlLibrary.Wizard.Models
{
    /// <summary>
    /// The route options of one step. Selecting an option clears the others, and the selected
    /// option's ViewTypesToSkip are the views this step takes out of the route.
    /// </summary>
    public class RouteOptionGroup
    {
        private readonly List<IRouteOption> _options;

        public RouteOptionGroup(List<IRouteOption> options)
        {
            _options = options;
            foreach (IRouteOption option in _options)
                option.PropertyChanged += Option_PropertyChanged;
        }

        /// <summary>
        /// Raised after the selected option has changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// The views the selected option skips; empty when none is selected.
        /// </summary>
        public IEnumerable<Type> ViewTypesToSkip
        {
            get
            {
                IRouteOption selected = _options.FirstOrDefault(o => o.IsSelected);
                if (selected == null || selected.ViewTypesToSkip == null)
                    return new List<Type>();
                return selected.ViewTypesToSkip;
            }
        }

        private void Option_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IRouteOption option = (IRouteOption)sender;
            if (e.PropertyName != "IsSelected" || !option.IsSelected)
                return;
            foreach (IRouteOption other in _options)
            {
                if (other != option)
                    other.IsSelected = false;
            }
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }
    }
}
