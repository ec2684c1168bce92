using System;
using System.Configuration;
using Dalnotix.Synchronization.Common;

namespace Dalnotix.Synchronization.Helpers
{
    /// <summary>
    /// Encrypts the appSettings of the program's config (DPAPI) when the installer starts it with /EncryptConfig.
    /// </summary>
    public static class ConfigEncryptionHelper
    {
        private const string EncryptArgument = "/EncryptConfig";

        /// <returns>true when the program was started only to encrypt its config (it then stops)</returns>
        public static bool Encrypt(string[] args)
        {
            // Only the first argument is checked, case-insensitively. Any other start returns
            // false and the program runs normally.
            if (args == null || args.Length == 0 || !string.Equals(args[0], EncryptArgument, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                ConfigurationSection section = config.GetSection("appSettings");
                // A section that is already protected is left as it is, so a second run does not
                // encrypt it again.
                if (section != null && !section.SectionInformation.IsProtected)
                {
                    section.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    // Needed so Save writes the section even though its values did not change.
                    section.SectionInformation.ForceSave = true;
                    config.Save(ConfigurationSaveMode.Modified);
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged. The method still returns true, so the program stops
                // either way.
                Log.WriteLog("Unable to encrypt the config: " + ex, Severity.Error);
            }

            return true;
        }
    }
}
