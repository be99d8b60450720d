using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using Atalasoft.Twain;

namespace Simple.ScanControls.TWAIN
{
    /// <summary>
    /// Runs the TWAIN acquisition for TWAINScan on its own STA thread, which TWAIN sources need, taking the
    /// ScanControlAction commands one at a time in the order they were given. The acquisition's events are raised
    /// back on the parent control's thread (or the creating thread's, when it has a dispatcher), so handlers may
    /// touch the UI; an acquired image stays valid until its handler returns.
    /// </summary>
    public class TWAINThread : IDisposable
    {
        private readonly BlockingCollection<ScanControlAction> _commands = new BlockingCollection<ScanControlAction>();
        private readonly ManualResetEvent _ready = new ManualResetEvent(false);
        private readonly Dispatcher _dispatcher;
        private Acquisition _acquisition;
        private Device _device;
        private bool _hasTwain;
        private bool _showUI;

        public event EventHandler AcquireCanceled;
        public event EventHandler AcquireFinished;
        public event ImageAcquiredEventHandler ImageAcquired;

        public bool IsDisposed { get; private set; }

        public TWAINThread(Control ParentControl)
        {
            _dispatcher = ParentControl != null ? ParentControl.Dispatcher : Dispatcher.FromThread(Thread.CurrentThread);
            Thread t = new Thread(Run) { Name = "TWAIN", IsBackground = true };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>True when a TWAIN data source manager is installed; waits until the thread has started.</summary>
        public bool SystemHasTwain()
        {
            _ready.WaitOne();
            return _hasTwain;
        }

        /// <summary>Scans from the chosen source; with ShowUI the source's settings are shown first.</summary>
        public void StartScan(bool ShowUI)
        {
            _showUI = ShowUI;
            Post(ScanControlAction.Start);
        }

        public void ShowSelectSource() { Post(ScanControlAction.SelectSource); }

        public void ShowSettings() { Post(ScanControlAction.ShowSettings); }

        public void Dispose()
        {
            if (IsDisposed) { return; }
            IsDisposed = true;
            _commands.Add(ScanControlAction.Dispose);
            _commands.CompleteAdding();
        }

        private void Post(ScanControlAction action)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            _commands.Add(action);
        }

        private void Run()
        {
            _acquisition = new Acquisition();
            _acquisition.AcquireCanceled += (s, e) => OnCallerThread(() => AcquireCanceled?.Invoke(this, e));
            _acquisition.AcquireFinished += (s, e) => OnCallerThread(() => AcquireFinished?.Invoke(this, e));
            _acquisition.ImageAcquired += (s, e) => OnCallerThread(() => ImageAcquired?.Invoke(this, e));
            _hasTwain = _acquisition.SystemHasTwain;
            _ready.Set();

            foreach (ScanControlAction action in _commands.GetConsumingEnumerable())
            {
                try
                {
                    switch (action)
                    {
                        case ScanControlAction.Start:
                            if (_showUI) { ShowDeviceSettings(); }
                            _acquisition.Acquire();
                            break;
                        case ScanControlAction.SelectSource:
                            Device chosen = _acquisition.ShowSelectSource();
                            if (chosen != null)
                            {
                                if (_device != null) { _device.Dispose(); }
                                _device = chosen;
                            }
                            break;
                        case ScanControlAction.ShowSettings:
                            ShowDeviceSettings();
                            break;
                        case ScanControlAction.Dispose:
                            if (_device != null) { _device.Dispose(); }
                            _acquisition.Dispose();
                            return;
                    }
                }
                catch
                {
                    // A scan that fails ends as canceled, so the caller leaves its scanning state;
                    // a failed dialog changes nothing.
                    if (action == ScanControlAction.Start) { OnCallerThread(() => AcquireCanceled?.Invoke(this, EventArgs.Empty)); }
                }
            }
        }

        private void ShowDeviceSettings()
        {
            // Without a chosen source the selection dialog comes first; cancelling it shows no settings.
            if (_device == null) { _device = _acquisition.ShowSelectSource(); }
            if (_device == null) { return; }
            _device.Open();
            _device.ShowUserInterface();
            _device.Close();
        }

        private void OnCallerThread(Action action)
        {
            if (_dispatcher == null || _dispatcher.CheckAccess()) { action(); }
            else { _dispatcher.Invoke(action); }
        }
    }
}
