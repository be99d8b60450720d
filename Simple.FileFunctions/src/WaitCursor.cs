/*
 * Puts the wait cursor into Mouse.OverrideCursor when built and puts back the cursor it replaced
 * when disposed, with both steps on the WPF UI thread.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Simple.FileFunctions
{
    /// <summary>
    /// Shows the wait cursor until disposed: using (new WaitCursor()) { ... }
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor _previous;

        public WaitCursor()
        {
            _previous = Run(() => { Cursor c = Mouse.OverrideCursor; Mouse.OverrideCursor = Cursors.Wait; return c; });
        }

        public void Dispose()
        {
            Run(() => Mouse.OverrideCursor = _previous);
        }

        private static Cursor Run(Func<Cursor> action)
        {
            // Runs directly without a WPF application or on its dispatcher thread; otherwise
            // Invoke blocks until the UI thread has run it.
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
                return action();
            return Application.Current.Dispatcher.Invoke(action);
        }
    }
}
