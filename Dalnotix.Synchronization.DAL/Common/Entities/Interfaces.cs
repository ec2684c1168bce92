using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    /// <summary>
    /// These are const strings, so their values are copied into every calling assembly at compile
    /// time. Changing a value requires rebuilding those callers. Any setting already stored under
    /// the old key will not be found with the new one.
    /// </summary>
    public static class ApplicationSettingsKeys
    {
        ///candidate implemented currently
        public  const string RestrictedCharsInFileName = "restrictedchar";

        ///candidate implemented currently
        public const string RestrictedFileExtensions = "restrictedext";
    }

    ///<summary>
    ///Abstract abilities of regular databse repository and database specific settings repository.
    ///External optional usage may be: for migrating the database from one version to another.
    ///</summary>
    public interface IApplicationSettingsRepository : IRepository<Settings>
    {
        /// <summary>
        /// Fetch the Settings object from the database with the corresponding id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        new Settings GetById(long id);

        /// <summary>
        /// Persist a Settings object in the database
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        new int Create(Settings item);

        /// <summary>
        /// Update a Settings object which must have an Id which exists in the database table. 
        /// Other values including Key and Data be updated accordingly in the database table.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        new int Update(Settings item);

        /// <summary>
        /// Delete the Settings object from the database which corresponds to the input Id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        new int Delete(long id);

        /// <summary>
        /// Delete only the data value from the database which corresponds to the input Key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool DeleteByKey(string key);

        /// <summary>
        /// Fetch the Settings object from the database with the corresponding key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Settings GetByKey(string key);

        /// <summary>
        /// To get all available keys this index operator needs to be used.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        string this[string key] { get; }

        /// <summary>
        /// Add a key and its corresponding value to the database. 
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        bool Add(string key, string data);

        /// <summary>
        /// A bulk add operation will add keys and data in the dictionary to the database.
        /// </summary>
        /// <param name="settings"></param>
        void Add(IDictionary<string, string> settings);

        /// <summary>
        /// Update a specidic key with input value on database
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newData"></param>
        /// <returns></returns>
        bool Update(string key, string newData);

        /// <summary>
        /// Delete both key and its corresponding value from the database
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool Delete(string key);

        /// <summary>
        /// Delete all key, value pairs
        /// </summary>
        /// <returns></returns>
        int DeleteAll();
        
        /// <summary>
        /// Delete the cache containing all key value pairs
        /// </summary>
        void Clear();

        /// <summary>
        /// Get all keys in database
        /// </summary>
        string[] Keys { get; }

        /// <summary>
        /// Get AutoUpdateURL
        /// </summary>
        /// <returns></returns>
        string GetAutoUpdateUrl();

        /// <summary>
        /// Set AutoUpdateURL
        /// </summary>
        /// <returns></returns>
        bool SetAutoUpdateUrl(string AutoUpdateUrl);

        ///<summary>
        ///Get the UserSelectedList string from the database
        ///</summary>
        ///<returns></returns>
        string GetUserSelectedList();

        ///<summary>
        ///Set the UserSelectedList string in the database
        ///</summary>
        ///<returns></returns>
        bool SetUserSelectedList(string UserSelectedList);

		/// <summary>
		/// Unlike the other preference getters here, which return strings, this returns a long.
		/// </summary>
		long GetUserUploadPreference();

		/// <summary>
		/// Counterpart of GetUserUploadPreference and takes the same long type, despite the
		/// parameter's name.
		/// </summary>
		bool SetUserUploadPreference(long UserSelectedList);

    }
}
