/*
 * Reads the upgrade plan XML beside the application and compares each Patch's AppVersion with the
 * 'DbVersion' setting of the application database. It returns only the newer patches, with their
 * DML texts, in ascending version order. Every patch is compared with that single recorded
 * version, whatever its DbName, and a missing plan gives an empty array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// Finds the patches of the database upgrade plan (Management.DatabaseUpgradeXMLFilePath, beside the application)
    /// that the databases have not had yet. The plan reads:
    /// &lt;DatabaseUpgradePlan&gt;&lt;Patch AppVersion="x.y.z.w" DbName="file.db"&gt;&lt;DML&gt;statement&lt;/DML&gt;...&lt;/Patch&gt;...&lt;/DatabaseUpgradePlan&gt;
    /// </summary>
    public class DatabasePatchIdentifier
    {
        /// <summary>
        /// The patches newer than the database version recorded as 'DbVersion', oldest first.
        /// </summary>
        public DatabasePatch[] IdentifyApplicablePatch()
        {
            string planPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Management.DatabaseUpgradeXMLFilePath);
            // When the plan file is absent the method logs at Info level and returns an empty
            // array, not null, so callers can loop without a null check.
            if (!File.Exists(planPath))
            {
                Log.WriteLog(string.Format("No database upgrade plan found at {0}", planPath), Severity.Info);
                return new DatabasePatch[0];
            }

            Settings dbVersionSetting = new DataBaseIO(Metadata.ApplicationDB).ApplicationSettingsRepository.GetByKey("DbVersion");
            Version dbVersion;
            if (dbVersionSetting == null || !Version.TryParse(dbVersionSetting.Value, out dbVersion))
            {
                dbVersion = new Version(0, 0);
            }

            var patches = new List<DatabasePatch>();
            XPathNodeIterator patchNodes = new XPathDocument(planPath).CreateNavigator().Select("/DatabaseUpgradePlan/Patch");
            while (patchNodes.MoveNext())
            {
                // Version.Parse throws when AppVersion is missing or malformed, which ends the
                // whole read instead of skipping that one patch.
                var patch = new DatabasePatch
                {
                    AppVersion = Version.Parse(patchNodes.Current.GetAttribute("AppVersion", string.Empty)),
                    DbName = patchNodes.Current.GetAttribute("DbName", string.Empty)
                };
                if (patch.AppVersion <= dbVersion)
                    continue;

                XPathNodeIterator dmlNodes = patchNodes.Current.Select("DML");
                while (dmlNodes.MoveNext())
                {
                    patch.DMLs.Add(dmlNodes.Current.Value);
                }
                patches.Add(patch);
            }
            // OrderBy is stable, so patches of equal version keep the order they have in the file.
            return patches.OrderBy(x => x.AppVersion).ToArray();
        }
    }
}
