// Plain stand-in for the Atalasoft SDK's WPF image viewer (Atalasoft.Imaging.Wpf): it holds its image and draws it at
// its zoom and scroll position. The mouse tools only hold their settings; they draw and select nothing.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Imaging.Wpf
{
    public enum AutoZoomMode { None, ZoomToFit, FitToViewerWidth }
    public enum MouseToolBehavior { Default }
    public enum ZoomToolMode { ZoomSelect }

    public abstract class MouseTool
    {
        /// <summary>The area the tool marked, in image pixels; empty until a mouse drag, which this stand-in has none of.</summary>
        public Rect Bounds { get; protected set; } = Rect.Empty;
    }

    public class SelectionMouseToolChangedEventArgs : EventArgs { }

    public class SelectionMouseTool : MouseTool
    {
#pragma warning disable 67
        public event EventHandler<SelectionMouseToolChangedEventArgs> SelectionChanged;
#pragma warning restore 67
        public bool IsEmpty { get { return Bounds.IsEmpty; } }
    }

    public class PanningMouseTool : MouseTool { }

    public class ZoomMouseTool : MouseTool
    {
        /// <summary>
        /// Only autoZoomSelection is kept; the zoom step, zoom directions, behavior, cursor and
        /// selection colour and fill are dropped here, where the SDK's tool would use them when
        /// zooming.
        /// </summary>
        public ZoomMouseTool(double zoomStep, bool zoomIn, bool zoomOut, MouseToolBehavior behavior, object cursor, Color selectionColor, object selectionFill, bool autoZoomSelection)
        {
            AutoZoomSelection = autoZoomSelection;
        }
        public bool AutoZoomSelection { get; set; }
        public ZoomToolMode LeftButtonTool { get; set; }
    }

    /// <summary>Shows one image at Zoom (or fitted by AutoZoom), offset by ScrollPosition.</summary>
    public class AtalaImageViewer : Control
    {
        AtalaImage _image;
        BitmapSource _shown;
        double _zoom = 1;
        AutoZoomMode _autoZoom;
        Point _scroll;

        public AtalaImage Image
        {
            get { return _image; }
            set
            {
                _image = value;
                _shown = value == null ? null : ToSource(value);
                _scroll = new Point();
                InvalidateVisual();
            }
        }

        public double Zoom { get { return _zoom; } set { _zoom = value > 0 ? value : 1; InvalidateVisual(); } }
        public AutoZoomMode AutoZoom { get { return _autoZoom; } set { _autoZoom = value; InvalidateVisual(); } }
        public MouseTool MouseTool { get; set; }
        public Point ScrollPosition { get { return _scroll; } }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

        /// <summary>Scrolls so rect (image pixels) is in the middle; with zoomToRect the zoom is set to fit it first.</summary>
        public void CenterInViewer(Rect rect, bool zoomToRect)
        {
            if (zoomToRect && rect.Width > 0 && rect.Height > 0 && ActualWidth > 0 && ActualHeight > 0)
            {
                _autoZoom = AutoZoomMode.None;
                _zoom = Math.Min(ActualWidth / rect.Width, ActualHeight / rect.Height);
            }
            _scroll = new Point(Math.Max(0, (rect.X + rect.Width / 2) * _zoom - ActualWidth / 2), Math.Max(0, (rect.Y + rect.Height / 2) * _zoom - ActualHeight / 2));
            InvalidateVisual();
        }

        public void InvalidateScrollInfo() { InvalidateVisual(); }
        public void Open(Stream stream, int frameIndex) { Image = new AtalaImage(stream, frameIndex, null); }
        public void Save(string fileName, ImageEncoder encoder) { _image.Save(fileName, encoder); }

        protected override void OnRender(DrawingContext dc)
        {
            var area = new Rect(RenderSize);
            dc.DrawRectangle(Brushes.Transparent, null, area);
            if (_shown == null) return;
            if (_autoZoom != AutoZoomMode.None && ActualWidth > 0 && ActualHeight > 0)
            {
                double w = ActualWidth / _image.Width;
                _zoom = _autoZoom == AutoZoomMode.FitToViewerWidth ? w : Math.Min(w, ActualHeight / _image.Height);
            }
            dc.PushClip(new RectangleGeometry(area));
            dc.DrawImage(_shown, new Rect(-_scroll.X, -_scroll.Y, _image.Width * _zoom, _image.Height * _zoom));
            dc.Pop();
        }

        static BitmapSource ToSource(AtalaImage image)
        {
            using (System.Drawing.Bitmap bmp = image.ToBitmap())
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                return BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }
    }
}
