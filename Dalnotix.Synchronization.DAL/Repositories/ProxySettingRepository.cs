/*
 * Keeps one proxy setting as an encrypted JSON file in the database folder, and ignores every id
 * argument. GetById returns the decrypted setting, or null when no file exists. Create and Update
 * rewrite the whole file and pass the new values to EventManager. Delete removes the file and
 * passes empty values. Writes and deletes return 1 on success, or 0 after logging the exception.
 */
using System;

using Alphaleonis.Win32.Filesystem;

using Newtonsoft.Json;

using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;

using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    public class ProxySettingRepository : IProxySettingRepository
    {
        /// <summary>
        /// Every method shares this one path, so at most one setting is stored.
        /// </summary>
        private readonly string proxyPath =
            Path.Combine(Metadata.DatabaseFolder, @"proxy.config");

        public ProxySetting GetById(long id)
        {
            if (!File.Exists(this.proxyPath))
            {
                return null;
            }

            // Decrypts before deserializing, the reverse of Create's serialize-then-encrypt order.
            return JsonConvert.DeserializeObject<ProxySetting>(Cryptography.Decrypt(File.ReadAllText(this.proxyPath), Management.PassKey));
        }

        public int Create(ProxySetting item)
        {
            try
            {
                if (File.Exists(this.proxyPath))
                {
                    File.Delete(this.proxyPath);
                }

                File.WriteAllText(this.proxyPath, Cryptography.Encrypt(JsonConvert.SerializeObject(item), Management.PassKey));

                EventManager.ProxySettingsChanged(this, item.UseDefault, item.ProxyType, item.ProxyServer, item.ProxyPort, item.ProxyBypassLocal, item.ProxyUsername, item.ProxyPassword, item.ProxyDomain);

                return 1;
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex);

                // Removes any file left from a failed write.
                File.Delete(this.proxyPath);

                return 0;
            }
        }

        public int Update(ProxySetting item)
        {
            // The file is replaced whole, so updating is the same as creating.
            return Create(item);
        }


        public int Delete(long id)
        {
            try
            {
                if (File.Exists(this.proxyPath))
                {
                    File.Delete(this.proxyPath);
                }

                // Reports the cleared state with null and false values, even when no file existed.
                EventManager.ProxySettingsChanged(null, false, null, null, null, false, null, null, null);

                return 1;
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex);

                return 0;
            }
        }
    }
}
