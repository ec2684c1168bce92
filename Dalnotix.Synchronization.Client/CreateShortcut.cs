/*
 * Writes and updates the per-user registry entries that show the sync folder in Explorer's
 * navigation pane, plus the browser emulation value for this executable.
 * CreateShortcutSetRegistory builds the whole CLSID tree, lists it under the desktop NameSpace and
 * marks it hidden from the desktop. SetShortcutPath changes only the target folder, and rebuilds
 * everything when that key is missing. DeleteShortcuts uses the same key properties and constants
 * to undo these entries.
 */
using System;
using System.Diagnostics;
using Dalnotix.Synchronization.Common;
using Microsoft.Win32;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// The sync folder's entry in the Explorer navigation pane (a shell folder registered under the
    /// application's CLSID, Management.GuidForResistorFnA) and the browser version the SSO sign-in page runs in.
    /// </summary>
    public class CreateShortcut
    {
        /// <summary>
        /// HKCU\Software\Classes is the per-user part of the merged class registry, so the entry
        /// belongs to the current user only.
        /// </summary>
        internal static string ClsidKey
        {
            get { return @"Software\Classes\CLSID\" + Clsid; }
        }

        internal static string Clsid
        {
            // The "B" format gives the braced form used for CLSID key names. The Guid constructor
            // throws FormatException when the configured string is not a GUID.
            get { return new Guid(Management.GuidForResistorFnA).ToString("B"); }
        }

        internal const string NameSpaceKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace\";
        internal const string HideDesktopIconsKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel";
        internal const string BrowserEmulationKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        /// <summary>
        /// Registers the navigation pane entry that opens the sync folder.
        /// </summary>
        public void CreateShortcutSetRegistory(string localPath)
        {
            // The same name becomes the default value of both the CLSID key and the NameSpace key.
            string name = Management.ApplicationNameSyncDirectory;
            using (RegistryKey clsid = Registry.CurrentUser.CreateSubKey(ClsidKey))
            {
                clsid.SetValue(string.Empty, name);
                clsid.SetValue("System.IsPinnedToNameSpaceTree", 1, RegistryValueKind.DWord);
                clsid.SetValue("SortOrderIndex", 0x42, RegistryValueKind.DWord);
                using (RegistryKey icon = clsid.CreateSubKey("DefaultIcon"))
                {
                    // ",0" selects the first icon resource of the executable running this code, so
                    // the stored path follows whichever process calls it.
                    icon.SetValue(string.Empty, Process.GetCurrentProcess().MainModule.FileName + ",0");
                }
                using (RegistryKey server = clsid.CreateSubKey("InProcServer32"))
                {
                    // ExpandString makes readers expand %SYSTEMROOT% when they read the value.
                    server.SetValue(string.Empty, @"%SYSTEMROOT%\system32\shell32.dll", RegistryValueKind.ExpandString);
                }
                using (RegistryKey instance = clsid.CreateSubKey("Instance"))
                {
                    // the shell's folder shortcut object
                    instance.SetValue("CLSID", "{0E5AAE11-A475-4c5b-AB00-C66DE400274E}");
                }
                using (RegistryKey bag = clsid.CreateSubKey(@"Instance\InitPropertyBag"))
                {
                    bag.SetValue("Attributes", 0x11, RegistryValueKind.DWord);
                    // A null path is written as an empty string, because RegistryKey.SetValue
                    // throws on a null value.
                    bag.SetValue("TargetFolderPath", localPath ?? string.Empty, RegistryValueKind.ExpandString);
                }
                using (RegistryKey shellFolder = clsid.CreateSubKey("ShellFolder"))
                {
                    shellFolder.SetValue("FolderValueFlags", 0x28, RegistryValueKind.DWord);
                    shellFolder.SetValue("Attributes", unchecked((int)0xF080004D), RegistryValueKind.DWord);
                }
            }

            // Explorer lists only the CLSIDs registered under this NameSpace key, so the CLSID
            // tree alone does not show the entry.
            using (RegistryKey nameSpace = Registry.CurrentUser.CreateSubKey(NameSpaceKey + Clsid))
            {
                nameSpace.SetValue(string.Empty, name);
            }

            using (RegistryKey hide = Registry.CurrentUser.CreateSubKey(HideDesktopIconsKey))
            {
                // A value of 1 under HideDesktopIcons keeps the same CLSID from showing as a
                // desktop icon.
                hide.SetValue(Clsid, 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Points the navigation pane entry at the (moved) sync folder.
        /// </summary>
        public void SetShortcutPath(string localPath)
        {
            using (RegistryKey bag = Registry.CurrentUser.OpenSubKey(ClsidKey + @"\Instance\InitPropertyBag", true))
            {
                // The key is missing when the entry was never registered or
                // DeleteShortcutFromPanel removed it. In that case the full registration runs with
                // the new path instead.
                if (bag == null)
                {
                    CreateShortcutSetRegistory(localPath);
                    return;
                }

                bag.SetValue("TargetFolderPath", localPath ?? string.Empty, RegistryValueKind.ExpandString);
            }
        }

        /// <summary>
        /// Lets the SSO sign-in page (WebBrowser control) run in the current browser engine (IE 11 mode).
        /// </summary>
        public static void SetIEBrowserVersionRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(BrowserEmulationKey))
            {
                // The value name is only the executable's file name, so the emulation setting
                // applies to any program with that name.
                key.SetValue(System.IO.Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName), 11001, RegistryValueKind.DWord);
            }
        }
    }
}
