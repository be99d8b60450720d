using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Simple.ControlLibrary.Wizard.Models
{
    /// <summary>
    /// An option that, while selected, takes the listed step views out of the wizard's route.
    /// </summary>
    public interface IRouteOption : INotifyPropertyChanged
    {
        List<Type> ViewTypesToSkip { get; set; }

        bool IsSelected { get; set; }
    }
}
