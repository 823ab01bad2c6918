// Stands in for the Add-in Express framework (AddinExpress.MSO, the host framework; plain):
// the add-in module base class; ADXHost hands it the Outlook application and raises its events.
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public class ADXAddinModule : Component
    {
        public ADXAddinModule() { }

        /// <summary>The host's hidden window on its main thread; SendMessage posts to it.</summary>
        internal Control MessageWindow;

        public object HostApplication { get; internal set; }
        public string HostVersion { get; internal set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        /// <summary>Written into the Outlook add-in registration (FriendlyName, Description).</summary>
        public string AddinName { get; set; }
        public string Description { get; set; }
        /// <summary>The Office CommandBars object that FindCommandBarObj looks in.</summary>
        public object CommandBarsObj { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXSendMessage_EventHandler OnSendMessage;

        internal void RaiseAddinInitialize() { AddinInitialize?.Invoke(this, EventArgs.Empty); }
        internal void RaiseAddinBeginShutdown() { AddinBeginShutdown?.Invoke(this, EventArgs.Empty); }

        public virtual IContainer GetContainer() { return null; }

        /// <summary>Removes the module's controls from its command bars.</summary>
        public virtual void UninstallControls()
        {
            var container = GetContainer();
            if (container == null) return;
            foreach (var bar in container.Components.OfType<ADXCommandBar>()) bar.Controls.Clear();
        }

        /// <summary>The command bar of that name in CommandBarsObj, or null.</summary>
        public object FindCommandBarObj(string commandBarName)
        {
            var bars = CommandBarsObj as Microsoft.Office.Core.CommandBars;
            try { return bars?[commandBarName]; }
            catch (ArgumentException) { return null; }
        }

        /// <summary>Posts the message; OnSendMessage is raised later on the host's main thread.</summary>
        public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            if (MessageWindow == null) throw new InvalidOperationException("The module is not hosted.");
            MessageWindow.BeginInvoke(new Action(() => OnSendMessage?.Invoke(this, new ADXSendMessageEventArgs(message))));
        }

        /// <summary>Writes the Outlook add-in registration key of the module type t
        /// (HKLM when the module registers for all users, otherwise HKCU).</summary>
        public static void ADXRegister(Type t)
        {
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
            using (var key = RootKey(module).CreateSubKey(AddinKey(t)))
            {
                key.SetValue("FriendlyName", module.AddinName ?? t.Name);
                key.SetValue("Description", module.Description ?? module.AddinName ?? t.Name);
                key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
            }
        }

        public static void ADXUnregister(Type t)
        {
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
                RootKey(module).DeleteSubKeyTree(AddinKey(t), false);
        }

        static RegistryKey RootKey(ADXAddinModule module)
        {
            return module.RegisterForAllUsers ? Registry.LocalMachine : Registry.CurrentUser;
        }

        static string AddinKey(Type t)
        {
            var progId = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
            return @"Software\Microsoft\Office\Outlook\Addins\" + (progId?.Value ?? t.FullName);
        }
    }
}
