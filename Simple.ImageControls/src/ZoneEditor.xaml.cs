/*
 * Lets the user drag a rectangle over one page of a document, with the zone kept in five int
 * dependency properties bound two-way to the DataContext. A change to a coordinate moves or
 * resizes the zone rectangle on the canvas. A change to PageNumber reloads the page through
 * Atalasoft at its pixel size. Mouse down records an anchor and captures the mouse, each captured
 * move rewrites the zone, and mouse up releases it. OK and Cancel set SaveZoneValues and close the
 * hosting window.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Atalasoft.Imaging;
using Simple.ImageControls.IndexSettings;

namespace Simple.ImageControls {
    /// <summary>
    /// Draws an index field's zone on a page. The zone is in image pixels. SaveZoneValues tells
    /// the window whether the user accepted it (OK) or not (Cancel or closing the window).
    /// </summary>
    public partial class ZoneEditor : UserControl {
        /// <summary>
        /// Each is an int defaulting to 0, two-way by default, with every change routed to Changed.
        /// </summary>
        public static readonly DependencyProperty ZoneXProperty = Register("ZoneX");
        public static readonly DependencyProperty ZoneYProperty = Register("ZoneY");
        public static readonly DependencyProperty ZoneWProperty = Register("ZoneW");
        public static readonly DependencyProperty ZoneHProperty = Register("ZoneH");
        public static readonly DependencyProperty PageNumberProperty = Register("PageNumber");

        string _image = string.Empty;
        /// <summary>
        /// Canvas point where the current drag began; the opposite corner follows the pointer.
        /// </summary>
        Point _start;

        static DependencyProperty Register(string name) {
            return DependencyProperty.Register(name, typeof(int), typeof(ZoneEditor),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ZoneEditor)d).Changed(e.Property)));
        }

        public ZoneEditor() {
            this.InitializeComponent();
            // Each property binds to the DataContext property of the same name, for example ZoneX
            // to ZoneX.
            foreach (DependencyProperty p in new[] { ZoneXProperty, ZoneYProperty, ZoneWProperty, ZoneHProperty, PageNumberProperty })
                SetBinding(p, new Binding(p.Name));
        }

        /// <summary>
        /// The document whose page is shown.
        /// </summary>
        public string Image {
            get { return _image; }
            set {
                // Null is kept as empty, which File.Exists rejects, so nothing is shown.
                _image = value ?? string.Empty;
                ShowPage();
            }
        }

        public bool SaveZoneValues { get; private set; }

        /// <summary>
        /// The zone as drawn, on the shown page (1-based).
        /// </summary>
        public Zone Zone {
            get {
                // PageNumber 0, the default, is read as page 1.
                return new Zone { X = (int)GetValue(ZoneXProperty), Y = (int)GetValue(ZoneYProperty), Width = (int)GetValue(ZoneWProperty),
                    Height = (int)GetValue(ZoneHProperty), Page = Math.Max((int)GetValue(PageNumberProperty), 1) };
            }
            // Page is not applied here, so drawing a zone never changes the shown page.
            set {
                // SetCurrentValue keeps the bindings to the window's values.
                SetCurrentValue(ZoneXProperty, value.X);
                SetCurrentValue(ZoneYProperty, value.Y);
                SetCurrentValue(ZoneWProperty, value.Width);
                SetCurrentValue(ZoneHProperty, value.Height);
            }
        }

        void Changed(DependencyProperty p) {
            if (p == PageNumberProperty) {
                ShowPage();
                return;
            }
            // Any single coordinate change redraws the rectangle from all four current values.
            Zone z = Zone;
            Canvas.SetLeft(zone, z.X);
            Canvas.SetTop(zone, z.Y);
            zone.Width = z.Width;
            zone.Height = z.Height;
        }

        /// <summary>
        /// Shows the page at its pixel size, so canvas points are image pixels. A page that cannot
        /// be read leaves the canvas empty.
        /// </summary>
        void ShowPage() {
            // Cleared first, so a missing file or a failed read leaves no earlier page showing.
            page.Source = null;
            try {
                if (!File.Exists(_image))
                    return;
                // AtalaImage takes a 0-based frame, so page 2 loads frame 1.
                using (AtalaImage img = new AtalaImage(_image, Zone.Page - 1))
                using (System.Drawing.Bitmap bmp = img.ToBitmap())
                using (MemoryStream ms = new MemoryStream()) {
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    ms.Position = 0;
                    // OnLoad reads the whole stream at once, before the using block disposes it.
                    page.Source = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    // Explicit pixel sizes keep the image from stretching, so one canvas point is
                    // one image pixel.
                    canvas.Width = page.Width = img.Width;
                    canvas.Height = page.Height = img.Height;
                }
            } catch {
            }
        }

        private void canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            _start = e.GetPosition(canvas);
            // Capture keeps move and button-up events coming to the canvas after the pointer
            // leaves it.
            canvas.CaptureMouse();
        }

        private void canvas_MouseMove(object sender, MouseEventArgs e) {
            if (!canvas.IsMouseCaptured)
                return;
            Point p = e.GetPosition(canvas);
            // Corners are ordered and clamped to the canvas so any drag direction works: anchor
            // (50,80), pointer (20,120), canvas 100x100 gives X 20, Y 80, Width 30, Height 20.
            double x = Math.Max(0, Math.Min(p.X, _start.X)), y = Math.Max(0, Math.Min(p.Y, _start.Y));
            // Goes through the Zone setter, so the bound values update and Changed redraws the
            // rectangle.
            Zone = new Zone { X = (int)x, Y = (int)y, Width = (int)(Math.Min(Math.Max(p.X, _start.X), canvas.ActualWidth) - x),
                Height = (int)(Math.Min(Math.Max(p.Y, _start.Y), canvas.ActualHeight) - y) };
        }

        private void canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            canvas.ReleaseMouseCapture();
        }

        private void OK_Click(object sender, RoutedEventArgs e) {
            SaveZoneValues = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e) {
            SaveZoneValues = false;
            Close();
        }

        /// <summary>
        /// Does nothing when the control is not inside a window; SaveZoneValues stays false unless
        /// OK was clicked.
        /// </summary>
        void Close() {
            Window w = Window.GetWindow(this);
            if (w != null)
                w.Close();
        }
    }
}
