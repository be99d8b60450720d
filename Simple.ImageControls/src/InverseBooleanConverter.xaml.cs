/*
 * A binding converter that returns the negation of a boolean value, for bindings that only flow
 * from source to target.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System.Globalization;

namespace Simple.ImageControls {
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Targets of any other type are rejected here, before the value is read.
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");

            // A null or non-boolean value makes this cast throw.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Converting back is unsupported, so this converter cannot serve a two-way binding.
            throw new NotSupportedException();
        }

        #endregion
    }
}
