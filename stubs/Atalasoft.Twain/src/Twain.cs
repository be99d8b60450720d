// Plain stand-in for the Atalasoft SDK's TWAIN acquisition (Atalasoft.Twain). TWAIN is a device interface and this
// machine has no TWAIN data source manager, so the system reports no TWAIN, the source dialog selects no device and an
// acquisition ends at once as canceled, with no image.
using System;
using System.Drawing;

namespace Atalasoft.Twain
{
    public class AcquireEventArgs : EventArgs
    {
        public Bitmap Image { get; }
    }

    public delegate void ImageAcquiredEventHandler(object sender, AcquireEventArgs e);

    /// <summary>A TWAIN data source. None is found here, so none is ever handed out.</summary>
    public class Device : IDisposable
    {
        internal Device() { }
        public void Open() { }
        public void ShowUserInterface() { }
        public void Close() { }
        public void Dispose() { }
    }

    public class Acquisition : IDisposable
    {
#pragma warning disable 67 // no source, so no image and no finished acquisition
        public event ImageAcquiredEventHandler ImageAcquired;
        public event EventHandler AcquireFinished;
#pragma warning restore 67
        public event EventHandler AcquireCanceled;

        /// <summary>False: no TWAIN data source manager is installed here.</summary>
        public bool SystemHasTwain { get { return false; } }

        /// <summary>Shows the source dialog; with no source installed, none is chosen (null).</summary>
        public Device ShowSelectSource() { return null; }

        /// <summary>Acquires from the chosen source; with none, the acquisition is canceled at once.</summary>
        public void Acquire() { AcquireCanceled?.Invoke(this, EventArgs.Empty); }

        public void Dispose() { }
    }
}
