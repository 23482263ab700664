/*
 * An Outlook add-in module built on Add-in Express that puts a ribbon group on the mail tab and
 * opens configured web pages in an Internet Explorer window. At startup AddinInitialize loads
 * trace and DAV settings, fills the shared static _settings with up to five URL and label pairs
 * plus a ribbon caption, and adds one dynamic button per URL to a ribbon menu. With exactly one
 * URL the single large button is shown and opens that URL; otherwise the menu is shown. Every
 * click path ends in LoadIEWindow, and each handler catches and logs its own exceptions.
 */
using System;
using AddinExpress.MSO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace ElreNo
{
    [ProgId("ElreNo.AddinModule")]
    [Guid("D312D35F-64C6-4C91-8A32-2F38A7E1D4BD")]
    public class AddinModule : ADXAddinModule
    {

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);
        private const int SW_SHOW = 5;


        private IContainer components;

        internal static string url = "https://www.google.co.uk";
        /// <summary>
        /// Static, so every module instance shares one settings object; LoadUrlsAndRibbonText
        /// appends to its WebUrls list and the init and click handlers read it.
        /// </summary>
        internal static BusinessLogic.Settings _settings = new BusinessLogic.Settings();

        public AddinModule()
        {
            // Runs before InitializeComponent so the designer-built controls and any message boxes
            // pick up visual styles.
            Application.EnableVisualStyles();
            InitializeComponent();
        }
        #region for ADXRibbonButton Click

        private void button_ClickUrl(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                // The dynamic buttons carry their target URL in SuperTip (set in
                // LoadUrlsAndRibbonText), so the sender's SuperTip is the page to open.
                ADXRibbonButton btnClicked = (ADXRibbonButton)sender;
                LoadIEWindow(btnClicked.SuperTip);
            }
            catch (Exception ex)
            {
                BusinessLogic.Debug.DebugMessage(2, "error in button_clickurl() " + ex.Message, true);
            }
        }
            #endregion
        /// <summary>
        /// Creates the container on first request so the base class always gets a non-null
        /// container, even before InitializeComponent.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
                components = new Container();
            return components;
        }

        /// <summary>
        /// COM registration and unregistration hooks that hand the type to Add-in Express to write
        /// or remove the add-in's registry entries.
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        public static AddinModule CurrentInstance
        {
            get
            {
                // The as cast yields null if the current module is not an AddinModule.
                return ADXAddinModule.CurrentInstance as AddinModule;
            }
        }

        public Microsoft.Office.Interop.Outlook._Application OutlookApp
        {
            // Null when the host is not Outlook, because of the as cast.
            get { return this.HostApplication as Microsoft.Office.Interop.Outlook._Application; }
        }

        private void adxRibSearchEMCArchive_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                if (_settings != null)
                {
                    // The single button opens the first URL in the list, which is the only one
                    // when this button is visible.
                    if (!string.IsNullOrEmpty(_settings.WebUrls[0].UrlLink))
                    {
                        LoadIEWindow(_settings.WebUrls[0].UrlLink);
                    }
                }
                else
                {
                    MessageBox.Show("userSetting.json file not found", "File not found", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.Debug.DebugMessage(2, "Error in adxRibSearchEMCArchive_OnClick " + ex.Message, true);
            }

        }

        #region for ADXRibbonButton Loading at run time

        /// <summary>
        /// Load urls and ribbonbutton texts
        /// </summary>
        public void LoadUrlsAndRibbonText()
        {
            try
            {
                // Keys run from 1 to 5 and a pair is kept only when both the URL and the label are
                // non-empty, so gaps close up: with URL2 missing and URL3 set, URL3 becomes
                // WebUrls[1].
                string url1 = BusinessLogic.DavSettings.GetDavValue("URL1");
                string label1 = BusinessLogic.DavSettings.GetDavValue("LABLE1");
                if (!String.IsNullOrEmpty(url1) && !String.IsNullOrEmpty(label1))
                {
                    _settings.WebUrls.Add(new BusinessLogic.WSUrl(url1, label1));
                }

                string url2 = BusinessLogic.DavSettings.GetDavValue("URL2");
                string label2 = BusinessLogic.DavSettings.GetDavValue("LABLE2");
                if (!String.IsNullOrEmpty(url2) && !String.IsNullOrEmpty(label2))
                {
                    _settings.WebUrls.Add(new BusinessLogic.WSUrl(url2, label2));
                }

                string url3 = BusinessLogic.DavSettings.GetDavValue("URL3");
                string label3 = BusinessLogic.DavSettings.GetDavValue("LABLE3");
                if (!String.IsNullOrEmpty(url3) && !String.IsNullOrEmpty(label3))
                {
                    _settings.WebUrls.Add(new BusinessLogic.WSUrl(url3, label3));
                }

                string url4 = BusinessLogic.DavSettings.GetDavValue("URL4");
                string label4 = BusinessLogic.DavSettings.GetDavValue("LABLE4");
                if (!String.IsNullOrEmpty(url4) && !String.IsNullOrEmpty(label4))
                {
                    _settings.WebUrls.Add(new BusinessLogic.WSUrl(url4, label4));
                }

                string url5 = BusinessLogic.DavSettings.GetDavValue("URL5");
                string label5 = BusinessLogic.DavSettings.GetDavValue("LABLE5");
                if (!String.IsNullOrEmpty(url5) && !String.IsNullOrEmpty(label5))
                {
                    _settings.WebUrls.Add(new BusinessLogic.WSUrl(url5, label5));
                }

                // An empty RIBBUTTON value leaves the default RibbonButtonText in place.
                string buttonText = BusinessLogic.DavSettings.GetDavValue("RIBBUTTON");
                if (!String.IsNullOrEmpty(buttonText))
                {
                    _settings.RibbonButtonText = buttonText;
                }


                // Counter giving each dynamic button a distinct Id, e.g. three URLs give
                // adxRibbonBtnDymUrl_0, _1 and _2.
                int i = 0;
                // new buttons are created for every url
                foreach (BusinessLogic.WSUrl url in _settings.WebUrls)
                {
                    // The menu owns each dynamic button through components, so disposing the
                    // module disposes them too.
                    ADXRibbonButton btn = new ADXRibbonButton(components);
                    this.adxRMSearchOneows.Controls.Add(btn);
                    this.adxRMSearchOneows.Dynamic = true;

                    btn.Caption = url.UrlText;
                    // SuperTip doubles as the URL store that button_ClickUrl reads back on click.
                    btn.SuperTip = url.UrlLink;
                    btn.Id = "adxRibbonBtnDymUrl_" + (i++);
                    btn.ImageTransparentColor = System.Drawing.Color.Transparent;
                    btn.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;

                    // All dynamic buttons share one handler; the sender tells them apart.
                    btn.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.button_ClickUrl);

                }
            }
            catch (Exception ex)
            {
                BusinessLogic.Debug.DebugMessage(2, "error in LoadUrls() " + ex.Message, true);
            }
        }

        #endregion


        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            try
            {
                // Tracing starts first so later failures can be logged, and DAV settings load
                // before LoadUrlsAndRibbonText reads values from them.
                BusinessLogic.Debug.InitialiseTrace();
                BusinessLogic.DavSettings.LoadDavSettings();
                LoadUrlsAndRibbonText();

                this.adxRibSearchEMCArchive.Visible = true;
                this.adxRMSearchOneows.Visible = false;

                if (_settings != null)
                {
                    this.adxRibSearchEMCArchive.Caption = _settings.RibbonButtonText;
                    this.adxRMSearchOneows.Caption = _settings.RibbonButtonText;

                    // Exactly one URL shows the plain button; zero or two or more show the menu
                    // instead, e.g. three URLs give a menu of three buttons.
                    if (_settings.WebUrls.Count == 1)
                    {
                        this.adxRibSearchEMCArchive.Visible = true;
                        this.adxRMSearchOneows.Visible = false;
                    }
                    else
                    {
                        this.adxRibSearchEMCArchive.Visible = false;
                        this.adxRMSearchOneows.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.Debug.DebugMessage(2, "Error in AddinModule_AddinInitialize() " + ex.Message, true);
            }
        }





        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
        }
        private void LoadIEWindow(string url)
        {

            try
            {
                // If the ProgID is not registered, GetTypeFromProgID returns null and
                // CreateInstance throws, which the catch below logs.
                dynamic explorer = Activator.CreateInstance(Type.GetTypeFromProgID("InternetExplorer.Application"));
                explorer.AddressBar = false;
                explorer.MenuBar = false;
                explorer.ToolBar = false;
                explorer.Width = 950; // width
                explorer.Height = 675; // height
                // Shows the window through its native handle before Visible is set, using the HWND
                // read from the COM object.
                ShowWindow((IntPtr)explorer.HWND, SW_SHOW);
                explorer.Visible = true;  // show in taskbar
                explorer.Left = 0; //location left
                explorer.Top = 0; // location top
                // An empty URL still leaves a blank browser window open.
                if (!String.IsNullOrEmpty(url))
                {
                    // show company specific url
                    explorer.Navigate(url);
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.Debug.DebugMessage(3, "Error in LoadIEWindow() " + ex.Message, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the designer controls and the dynamic buttons, so disposing it
            // releases them all.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region "Add-in Express automatic code"

        /// <summary>
        /// Designer-created ribbon parts; the button and the menu sit in the same group and share
        /// imageList2 for their icon.
        /// </summary>
        private ADXRibbonTab adxRibTabSearchEmc;
        private ADXRibbonGroup adxRibbonGroup1;
        private ADXRibbonButton adxRibSearchEMCArchive;
        private ImageList imageList1;
        private ImageList imageList2;
        private ADXRibbonMenu adxRMSearchOneows;

        /// <summary>
        /// Builds a group inside Outlook's built-in mail tab (IdMso TabMail) holding the single
        /// button and the menu, wires the click and lifecycle events, and registers the add-in for
        /// all users with Outlook as the only host.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibTabSearchEmc = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibSearchEMCArchive = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.adxRMSearchOneows = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            // 
            // adxRibTabSearchEmc
            // 
            this.adxRibTabSearchEmc.Caption = "Search EMC Archive";
            this.adxRibTabSearchEmc.Controls.Add(this.adxRibbonGroup1);
            this.adxRibTabSearchEmc.Id = "adxRibbonTab_da292fa1a7604e82b23db95c9e5b4169";
            this.adxRibTabSearchEmc.IdMso = "TabMail";
            this.adxRibTabSearchEmc.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Caption = " ";
            this.adxRibbonGroup1.Controls.Add(this.adxRibSearchEMCArchive);
            this.adxRibbonGroup1.Controls.Add(this.adxRMSearchOneows);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_d26f3b2a6b8c47fa964d1907630b72ec";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibSearchEMCArchive
            // 
            this.adxRibSearchEMCArchive.Caption = "Search1 OWS";
            this.adxRibSearchEMCArchive.Id = "adxRibbonButton_9659c94a02224ded9fce40289435544e";
            this.adxRibSearchEMCArchive.Image = 0;
            this.adxRibSearchEMCArchive.ImageList = this.imageList2;
            this.adxRibSearchEMCArchive.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibSearchEMCArchive.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRibSearchEMCArchive.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibSearchEMCArchive.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibSearchEMCArchive_OnClick);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "Actions-zoom-original-icon (1).png");
            this.imageList2.Images.SetKeyName(1, "Actions-zoom-128.png");
            // 
            // adxRMSearchOneows
            // 
            this.adxRMSearchOneows.Caption = "Search1 OWS";
            this.adxRMSearchOneows.Id = "adxRibbonMenu_f65873e5622b45d7b556059e43eead37";
            this.adxRMSearchOneows.Image = 0;
            this.adxRMSearchOneows.ImageList = this.imageList2;
            this.adxRMSearchOneows.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMSearchOneows.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRMSearchOneows.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Actions-zoom-original-icon 32.png");
            this.imageList1.Images.SetKeyName(1, "Actions-zoom-original-icon (1).png");
            // 
            // AddinModule
            // 
            this.AddinName = "Search1 OWS Plugin";
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
        }

        #endregion
    }
}
