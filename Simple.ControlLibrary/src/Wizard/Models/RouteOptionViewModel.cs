using System;
using System.Collections.Generic;

namespace Simple.ControlLibrary.Wizard.Models
{
    /// <summary>
    /// Route options allow users to do things that aren't just screen by screen. For example, maybe one selection should 
    /// branch the user to several view and then rejoin the original pathway. 
    /// 
    /// Route options also allow the user to be routed to views which are created directly by the program and not the xml file.
    /// </summary>
    public class RouteOptionViewModel<TValue> : OptionViewModel<TValue>, IRouteOption
    {
        /// <summary>
        /// Screens whose view types are listed here are skipped along this route; neither
        /// constructor sets it, so it stays null until assigned.
        /// </summary>
        public List<Type> ViewTypesToSkip { get; set; }
        public RouteOptionViewModel(TValue value) : base(value)
        {
 
        }

        public RouteOptionViewModel(TValue value, int sortValue) : base(value, sortValue)
        {
            
        }
    }
}
