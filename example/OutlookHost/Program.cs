// Plays Outlook for the add-in: registers it as regasm does at install, or loads it as Outlook
// does, shows its ribbon, clicks the controls whose captions are given and unloads it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using ElreNo;
using Microsoft.Win32;

namespace OutlookHost
{
    /// <summary>The Outlook application object handed to the add-in.</summary>
    public class OutlookApplication : Microsoft.Office.Interop.Outlook._Application
    {
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Type addin = typeof(AddinModule);
            // With "register" or "unregister" as the only argument, the host acts like regasm: it
            // calls the single public static method of the add-in type that carries the matching
            // COM attribute. Single throws unless exactly one such method exists.
            if (args.Length == 1 && (args[0] == "register" || args[0] == "unregister"))
            {
                Type function = args[0] == "register" ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
                addin.GetMethods().Single(m => m.IsDefined(function, false)).Invoke(null, new object[] { addin });
                // "register" plus "ed" prints as "registered".
                Console.WriteLine(args[0] + "ed " + addin.FullName);
                return 0;
            }

            // The current user's key is tried before the machine's. LoadBehavior must be the
            // integer 3, so a value stored as the string "3" also counts as not registered and
            // exits with 1.
            string key = ADXAddinModule.AddinKey(addin);
            using (RegistryKey registration = Registry.CurrentUser.OpenSubKey(key) ?? Registry.LocalMachine.OpenSubKey(key))
            {
                if (registration == null || !3.Equals(registration.GetValue("LoadBehavior")))
                {
                    Console.WriteLine(addin.FullName + " is not registered: run OutlookHost.exe register");
                    return 1;
                }
            }

            // Trace output from the add-in also appears on the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            using (var module = new AddinModule())
            {
                // The ribbon is walked only after connecting, so the visibility and captions
                // printed are the ones in force once the add-in's initialize handlers have run.
                module.OnConnection(new OutlookApplication());
                var buttons = new List<ADXRibbonButton>();
                // Only tabs in the container are roots; other controls are reached through their
                // parents' Controls lists.
                foreach (ADXRibbonTab tab in module.GetContainer().Components.OfType<ADXRibbonTab>())
                {
                    Show(tab, "", buttons);
                }
                foreach (string caption in args)
                {
                    // Captions must match exactly, and with duplicates the first button in walk
                    // order wins. Each argument is clicked in the order given.
                    ADXRibbonButton button = buttons.FirstOrDefault(b => b.Caption == caption);
                    Console.WriteLine(button == null ? "no visible control \"" + caption + "\"" : "click \"" + caption + "\"");
                    button?.Click();
                }
                // The add-in is unloaded before the using block disposes the module.
                module.OnDisconnection();
            }
            return 0;
        }

        /// <summary>Prints a visible control and its visible children, and collects its buttons.</summary>
        private static void Show(ADXRibbonControl control, string indent, List<ADXRibbonButton> buttons)
        {
            // A hidden control hides its whole subtree, so none of its buttons can be clicked.
            if (!control.Visible)
            {
                return;
            }
            var button = control as ADXRibbonButton;
            // Substring(9) drops the nine-letter "ADXRibbon" prefix, so "ADXRibbonButton" prints
            // as "Button". A control that isn't a button prints nothing after its caption.
            Console.WriteLine(indent + control.GetType().Name.Substring(9) + " \"" + control.Caption + "\" " + button?.SuperTip);
            if (button != null)
            {
                buttons.Add(button);
            }
            foreach (ADXRibbonControl child in control.Controls)
            {
                Show(child, indent + "  ", buttons);
            }
        }
    }
}
