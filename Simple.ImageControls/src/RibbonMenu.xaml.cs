using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;
using System.Windows.Automation;

namespace Simple.ImageControls {
    public partial class RibbonMenu : UserControl {
        Simple.ImageControls.FileModel.BrowserData bd;

        #region Dependency properties

        //This group property allows for hiding the quickaccess bar, by making the height 0
        public static DependencyProperty HideQuickAccessProperty = DependencyPropertyStatics.Register<bool>("HideQuickAccess", typeof(RibbonMenu));
        /// <summary>
        /// Read only in Ribbon_Loaded, so changing it after the ribbon has loaded has no effect.
        /// </summary>
        public bool HideQuickAccess {
            get { return (bool)GetValue(HideQuickAccessProperty); }
            set { SetValue(HideQuickAccessProperty, value); }
        }
        //This group property allows for saving the menu with collapsed tabs
        public static DependencyProperty MinimizeRibbonProperty = DependencyPropertyStatics.Register<bool>("MinimizeRibbon", typeof(RibbonMenu));
        public bool MinimizeRibbon {
            get { return (bool)GetValue(MinimizeRibbonProperty); }
            set { SetValue(MinimizeRibbonProperty, value); }
        }

        //This group property allows for hiding the entire Ribbon control
        public static DependencyProperty CollapseRibbonProperty = DependencyPropertyStatics.Register<bool>("CollapseRibbon", typeof(RibbonMenu));
        public bool CollapseRibbon {
            get { return (bool)GetValue(CollapseRibbonProperty); }
            set { SetValue(CollapseRibbonProperty, value); }
        }

        //turn off/on the menu
        public static DependencyProperty MenuVisibilityProperty = DependencyPropertyStatics.Register<Visibility>("MenuVisibility", typeof(RibbonMenu));
        public Visibility MenuVisibility {
            get { return (Visibility)GetValue(MenuVisibilityProperty); }
            set { SetValue(MenuVisibilityProperty, value); }
        }

        public static DependencyProperty LayoutVisibilityProperty = DependencyPropertyStatics.Register<Visibility>("LayoutVisibility", typeof(RibbonMenu));
        public Visibility LayoutVisibility {
            get { return (Visibility)GetValue(LayoutVisibilityProperty); }
            set { SetValue(LayoutVisibilityProperty, value); }
        }

        //These events allow the calling applications to handle the open, save functions since they are not in the list yet
        public event EventHandler<RoutedEventArgs> OpenLayout;
        public event EventHandler<RoutedEventArgs> SaveLayout;
        public event EventHandler<RoutedEventArgs> ShowActivation;
        public event EventHandler<RoutedEventArgs> DefaultLayout;

        /// <summary>
        /// Saves the dataobject locally
        /// </summary>
        public void SetDataObject(Simple.ImageControls.FileModel.BrowserData fm) {
            // Keeps a back-reference so the data object can reach this menu.
            bd = fm;
            bd.Menu = this;
            // Host handlers are attached only if they were subscribed before this call.
            // Subscribers added later are never wired. Each further call attaches them again, so a
            // click then raises them once per call.
            if (OpenLayout != null)
                menuOpen.Click += new RoutedEventHandler(OpenLayout);
            if (SaveLayout != null)
                menuSave.Click += new RoutedEventHandler(SaveLayout);
            if (DefaultLayout != null)
                menuDefault.Click += new RoutedEventHandler(DefaultLayout);
            if (ShowActivation != null)
                menuActivate.Click += new RoutedEventHandler(ShowActivation);
        }
        #endregion // Dependency properties

        #region menu ronctrols
        //These controls allow for the turning on and off of the annotation groups on the menu
        //if set to false, they disable some of the core functions of the dotImage pdfEditor control
        //this allows a non-ccommercial version with limited features
        bool _EnableAllFeatures = true;
        /// <summary>
        /// The true default matches the XAML, where these groups start enabled. The setter applies
        /// the value to the three annotation groups immediately.
        /// </summary>
        public bool EnableAllFeatures {
            get {
                return _EnableAllFeatures;
            }
            set {
                _EnableAllFeatures = value;
                rgAnnoColor.IsEnabled = _EnableAllFeatures;
                rgAnnoSave.IsEnabled = _EnableAllFeatures;
                rgAnnotation.IsEnabled = _EnableAllFeatures;
            }
        }

        #endregion // menu controls

        #region Events

        /// <summary>
        /// Placeholder Click target for the application menu items. The host's handlers are added
        /// alongside it in SetDataObject.
        /// </summary>
        private void EmptyEvent(object sender, RoutedEventArgs e) {
            //Do not do anything.
        }

        /// <summary>
        /// A folder picked from the favorites list becomes the displayed folder.
        /// </summary>
        private void FolderFavorite_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            if (bd != null && e.NewValue != null)
                bd.DisplayFolder = e.NewValue.ToString();
        }
        #endregion // events

        public RibbonMenu() {
            this.InitializeComponent();
        }

        private void Ribbon_Loaded(object sender, RoutedEventArgs e) {

            if (this.HideQuickAccess) {
                // This expects the ribbon template's first visual child to be a Grid whose first
                // row holds the quick access bar. A different template gives null and nothing
                // changes.
                Grid g = VisualTreeHelper.GetChild((DependencyObject)sender, 0) as Grid;
                if (g != null)
                    g.RowDefinitions[0].Height = new GridLength(0);
            }

        }
        /// <summary>
        /// Loaded can fire again when the control is re-added to the tree, so favorites reload each
        /// time. This is skipped until SetDataObject has been called.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            if (bd != null)
                bd.LoadFavorites();
        }
    }
}
