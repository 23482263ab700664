// Stand-in for Add-in Express (namespace AddinExpress.MSO), which no registry serves. It holds only
// the members that AddinModule calls, written from those calls, and does the framework's part that
// Outlook (example/OutlookHost) drives: registering the add-in, connecting and disconnecting it,
// and raising the ribbon's clicks.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public enum ADXRibbons { msrOutlookExplorer }
    public enum ADXRibbonXControlSize { Regular, Large }
    public enum ADXOfficeHostApp { ohaOutlook }

    /// <summary>The ribbon control that Office hands to a click handler.</summary>
    public interface IRibbonControl { }

    public class ADXAddinModule : Component
    {
        public const string AddinsKey = @"Software\Microsoft\Office\Outlook\Addins\";

        public string AddinName { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public object HostApplication { get; private set; }
        public static ADXAddinModule CurrentInstance { get; private set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinFinalize;

        public virtual IContainer GetContainer() { return null; }
        public virtual void UninstallControls() { }

        /// <summary>The host application loads the add-in.</summary>
        public void OnConnection(object application)
        {
            HostApplication = application;
            CurrentInstance = this;
            AddinInitialize?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The host application unloads the add-in.</summary>
        public void OnDisconnection()
        {
            AddinFinalize?.Invoke(this, EventArgs.Empty);
            UninstallControls();
        }

        /// <summary>Where Outlook looks for the module's registration.</summary>
        private static RegistryKey RegistryRoot(ADXAddinModule module)
        {
            return module.RegisterForAllUsers ? Registry.LocalMachine : Registry.CurrentUser;
        }

        /// <summary>The module's key under Outlook's add-ins, named by its ProgId.</summary>
        public static string AddinKey(Type t)
        {
            return AddinsKey + Marshal.GenerateProgIdForType(t);
        }

        public static void ADXRegister(Type t)
        {
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
            using (RegistryKey key = RegistryRoot(module).CreateSubKey(AddinKey(t)))
            {
                key.SetValue("FriendlyName", module.AddinName);
                key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
            }
        }

        public static void ADXUnregister(Type t)
        {
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
            {
                RegistryRoot(module).DeleteSubKeyTree(AddinKey(t), false);
            }
        }
    }

    /// <summary>What the ribbon's tabs, groups, buttons and menus share.</summary>
    public class ADXRibbonControl : Component, IRibbonControl
    {
        public ADXRibbonControl(IContainer container) { container.Add(this); }

        public string Caption { get; set; }
        public string Id { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public bool Visible { get; set; } = true;
        public Color ImageTransparentColor { get; set; }
        public int Image { get; set; }
        public ImageList ImageList { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public string IdMso { get; set; }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
    }

    public class ADXRibbonMenu : ADXRibbonControl
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }
        public bool Dynamic { get; set; }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }

        public string SuperTip { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>The user clicks the button in the host application's ribbon.</summary>
        public void Click()
        {
            OnClick?.Invoke(this, this, false);
        }
    }
}
