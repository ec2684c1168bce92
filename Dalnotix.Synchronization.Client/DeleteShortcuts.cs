using System;
using System.Diagnostics;
using Dalnotix.Synchronization.Common;
using Microsoft.Win32;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// Removes what CreateShortcut registers (on uninstall, logout and when an older build is replaced).
    /// </summary>
    public class DeleteShortcuts
    {
        /// <summary>
        /// Removes the sync folder's entry from the Explorer navigation pane.
        /// </summary>
        public void DeleteShortcutFromPanel()
        {
            // With false, missing keys are ignored, so this can run repeatedly or before anything
            // was registered.
            Registry.CurrentUser.DeleteSubKeyTree(CreateShortcut.ClsidKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(CreateShortcut.NameSpaceKey + CreateShortcut.Clsid, false);
            using (RegistryKey hide = Registry.CurrentUser.OpenSubKey(CreateShortcut.HideDesktopIconsKey, true))
            {
                if (hide != null)
                {
                    // false: an absent value is not an error.
                    hide.DeleteValue(CreateShortcut.Clsid, false);
                }
            }
        }

        /// <summary>
        /// Removes the shortcut to the sync folder that older builds put in the user's Favorites (Links).
        /// </summary>
        public void DeleteOldShortcutFromFavourites()
        {
            string links = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Links");
            string shortcut = System.IO.Path.Combine(links, Management.ApplicationNameSyncDirectory + ".lnk");
            // Also guards against a missing Links folder, which would make File.Delete throw.
            if (System.IO.File.Exists(shortcut))
            {
                System.IO.File.Delete(shortcut);
            }
        }

        /// <summary>
        /// After logout the navigation pane entry no longer opens the old sync folder.
        /// </summary>
        public void SetShortcutPathEmpty(string localPath)
        {
            using (RegistryKey bag = Registry.CurrentUser.OpenSubKey(CreateShortcut.ClsidKey + @"\Instance\InitPropertyBag", true))
            {
                // The path is cleared only while the entry still points at this folder, compared
                // case-insensitively. A missing or non-string value reads as null and is left
                // alone.
                if (bag != null && string.Equals(bag.GetValue("TargetFolderPath") as string, localPath, StringComparison.OrdinalIgnoreCase))
                {
                    bag.SetValue("TargetFolderPath", string.Empty, RegistryValueKind.ExpandString);
                }
            }
        }

        /// <summary>
        /// Keyed by the current executable's file name, so a value written under another name
        /// stays.
        /// </summary>
        public static void DeleteIEBrowserVersionRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CreateShortcut.BrowserEmulationKey, true))
            {
                if (key != null)
                {
                    key.DeleteValue(System.IO.Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName), false);
                }
            }
        }
    }
}
