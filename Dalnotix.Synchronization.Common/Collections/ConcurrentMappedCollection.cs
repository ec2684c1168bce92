using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Dalnotix.Synchronization.Common.Collections
{
	/// <summary>
	/// Thread safe mapped collection structure for storing  keyable data. The caller must specify the Key types during construction.
	/// </summary>
	/// <typeparam name="K">Type of Key.</typeparam>
	/// <typeparam name="V">Type of data elements stored in the inner-most collections.</typeparam>
	public sealed class ConcurrentMappedCollection<K, V>
	{
		/// <summary>
		/// Each key maps to a plain List&lt;V&gt;. List is not thread safe, so reads and changes of
		/// a list are done while holding m_cacheAccessLock.
		/// </summary>
		private readonly ConcurrentDictionary<K, List<V>> m_dictionary;
		private readonly Func<K, K>                       m_cloneOpKey;
		private readonly Func<V, V>                       m_cloneOpRecord;
		private readonly object                           m_cacheAccessLock;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrentMappedCollection{K, V}"/> class.
		/// </summary>
		/// <param name="cloneOpRecord">A delegate whose implementation identifies how to 'clone' each data element of type 'V'.</param>
		public ConcurrentMappedCollection(Func<V, V> cloneOpRecord) : this(null, null, cloneOpRecord) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrentMappedCollection{K, V}"/> class.
		/// </summary>
		/// <param name="cloneOpDataKey">A delegate whose implementation identifies how to 'clone' each key.</param>
		/// <param name="cloneOpRecord">A delegate whose implementation identifies how to 'clone' each data element of type 'V'.</param>
		public ConcurrentMappedCollection(Func<K, K> cloneOpDataKey, Func<V, V> cloneOpRecord) : this(null, cloneOpDataKey, cloneOpRecord) { }

		/// <summary>
		/// Creates a new instance initializing with the given <paramref name="cloneOpKey"/> and <paramref name="cloneOpRecord"/> delegates.
		/// In addition, if a <paramref name="dictionary"/> is passed, it will be copied to the newly created collection.
		/// </summary>
		/// <param name="cloneOpKey">A delegate whose implementation identifies how to 'clone' each key.</param>
		/// <param name="cloneOpRecord">A delegate whose implementation identifies how to 'clone' each data element of type 'V'.</param>
		private ConcurrentMappedCollection(Dictionary<K, List<V>> dictionary, Func<K, K> cloneOpKey, Func<V, V> cloneOpRecord)
		{
			// The hash code is logged so separate instances can be told apart in the trace output.
			Trace.TraceInformation("Creating ConcurrentMappedCollection instance [Hash#{0}].", this.GetHashCode());
			m_cacheAccessLock = new object();
			m_cloneOpKey      = cloneOpKey;
			m_cloneOpRecord   = cloneOpRecord;
			m_dictionary      = new ConcurrentDictionary<K, List<V>>();

			// The copy goes through Add, so records are cloned when cloneOpRecord is given.
			if (dictionary != null)
			{
				copyCollection(dictionary, this);
			}
		}

		#region Lookup and Query operations

		/// <summary>
		/// Checks if any data is stored under the given key.
		/// </summary>
		/// <param name="k1">The Key to look for.</param>
		/// <returns><c>true</c> if the given Key has an entry in the collection; otherwise, <c>false.</c></returns>
		public bool IsPresent(K k1)
		{
			// This is true even for a key whose list is empty. Removing records never removes the
			// key; only Remove(K) or Clear does.
			return m_dictionary.ContainsKey(k1);
		}

		/// <summary>
		/// Checks if any data record under the given root Key matches the <paramref name="match"/> predicate.
		/// </summary>
		/// <param name="match">A predicate that returns true if the matching data element is found.</param>
		/// <returns><c>true</c> if a record matches the give criteria; otherwise, <c>false.</c></returns>
		/// <remarks>Note: Though public method name is specified as 'root Key', it actually looks for the given predicate in all the available Keys.</remarks>
		public bool HasMatchingRecord(Predicate<V> match)
		{
			// This clones every matching record in every key just to learn whether one exists.
			V[] matchingData = GetDataElements(match);
			return (matchingData != null);
		}


		/// <summary>
		/// Checks if there is any data record is stored under the given collection level.
		/// </summary>
		/// <returns><c>true</c> if no records are found in any collection; otherwise, <c>false.</c></returns>
		public bool IsEmpty
		{
			get
			{
				// A key with an empty list does not count. The result is true when no key exists
				// or when every list is empty.
				K[] rootKey = RootKeys;
				if (rootKey == null)
				{
					return true;
				}

				foreach (K key in rootKey)
				{
					List<V> allData;
					if (m_dictionary.TryGetValue(key, out allData))
					{
						lock (m_cacheAccessLock)
						{
							if (allData.Count > 0)
							{
								return false;
							}
						}
					}
				}

				return true;
			}
		}


		/// <summary>
		/// Gets all root level Keys present in the collection.
		/// </summary>
		/// <returns>An array containing the root level Keys.</returns>
		public K[] RootKeys
		{
			get
			{
				var result = new List<K>();

				lock (m_cacheAccessLock)
				{
					var keys = m_dictionary.Keys.ToArray();
					// The key snapshot is taken under the lock, and each key is cloned when
					// m_cloneOpKey is given.
					Array.ForEach(keys, x => result.Add(m_cloneOpKey != null ? m_cloneOpKey(x) : x));
				}

				// This returns null rather than an empty array when there are no keys, and callers
				// test for that.
				if (result.Count == 0)
				{
					return null;
				}

				return result.ToArray();
			}
		}


		/// <summary>
		/// Returns all data records for the given Key.
		/// </summary>
		/// <param name="key">The Key to use for finding matching records.</param>
		public V[] GetDataElements(K key)
		{
			return GetDataElements(key, null);
		}


		/// <summary>
		/// Returns the first data record for the given Key.
		/// </summary>
		/// <param name="key">The Key to use for finding matching records.</param>
		/// <param name="isElementPresent">if set to <c>true</c>, at least one matching record is found and returned. In that case, the return value (of this method) will be the first matching result.</param>
		/// <returns>An instance of the first data record found under the given Key; otherwise, <c>default(V)</c>.</returns>
		public V GetFirstDataElement(K key, out bool isElementPresent)
		{
			// The result is null when the key is absent and empty when its list is empty. Both
			// cases give false.
			V[] allData = GetDataElements(key);

			//output
			isElementPresent = (allData != null) && (allData.Length > 0);

			if (!isElementPresent)
			{
				return default(V);
			}
			else
			{
				return allData[0];
			}
		}


		/// <summary>
		/// Returns the first matching data record for the given Key.
		/// </summary>
		/// <param name="key">The Key to use for finding matching records.</param>
		/// <param name="match">A predicate that returns true if the matching data element is found.</param>
		/// <param name="isElementPresent">if set to <c>true</c>, at least one matching record is found and returned. In that case, the return value (of this method) will be the first matching result.</param>
		/// <returns>An instance of the first matching data record found under the given Key; otherwise, <c>default(V)</c>.</returns>
		public V GetFirstMatchingDataElement(K key, Predicate<V> match, out bool isElementPresent)
		{
			V[] allData = GetDataElements(key);

			//output
			isElementPresent = false;

			if ((allData == null) || (allData.Length <= 0))
			{
				return default(V);
			}

			// The match runs on the clones returned above. Array.FindIndex throws on a null match.
			int matchIdx = Array.FindIndex(allData, match);

			//output
			isElementPresent = (matchIdx >= 0);

			if (!isElementPresent)
			{
				return default(V);
			}
			else
			{
				return allData[matchIdx];
			}
		}


		/// <summary>
		/// Returns the first matching data record out of all Keys present in this collection.
		/// </summary>
		/// <param name="match">A predicate that returns true if the matching data element is found.</param>
		/// <returns>An instance of the first matching data record found out of all Keys present in this collection; otherwise, <c>default(V)</c>.</returns>
		public V GetFirstMatchingDataElement(Predicate<V> match)
		{
			K[] rootKey = RootKeys;
			if (rootKey == null)
			{
				return default(V);
			}

			// Keys come from a dictionary snapshot, so "first" follows ConcurrentDictionary
			// enumeration order, not insertion order.
			foreach (K key in rootKey)
			{
				bool isElementPresent;
				V    matchingItem = GetFirstMatchingDataElement(key, match, out isElementPresent);
				if (isElementPresent)
				{
					return matchingItem;
				}
			}

			return default(V);
		}


		/// <summary>
		/// Gets all data elements in collection, regardless of the keys.
		/// </summary>
		/// <returns>An array of all the data present in 'this' collection.</returns>
		public V[] GetAllDataElements()
		{
			// Null cannot convert to an unconstrained K, so this call binds to the Predicate
			// overload, where null means "match all".
			return GetDataElements(null);
		}


		/// <summary>
		/// Gets all data elements out of all Keys in 'this' collection, that match the given predicate.
		/// </summary>
		/// <param name="match">A Predicate that returns <c>true</c> for the matching records and item is added to the results.</param>
		/// <returns>An array containing all the matching data elements, if found; otherwise, <c>null</c>.</returns>
		/// <remarks>Note: This method is different than overload <see cref="GetDataElements(K,Predicate{V})"/> as that version specifically looks for matching records under the given Key.</remarks>
		public V[] GetDataElements(Predicate<V> match)
		{
			// Each key is read under its own lock, so the combined result is not one snapshot
			// across keys.
			K[] rootKey = RootKeys;
			if (rootKey == null)
			{
				return null;
			}

			var allMatchingData = new List<V>();

			foreach (K key in rootKey)
			{
				V[] matchingData = null;

				if (match != null)
				{
					// Predicate specified - make optimum use of it
					matchingData = GetDataElements(key, match);

				}
				else
				{
					// No Predicate 
					matchingData = GetDataElements(key);
				}

				if ((matchingData != null) && (matchingData.Length > 0))
				{
					allMatchingData.AddRange(matchingData);
				}
			}

			// This returns null, not an empty array, when nothing matched in any key.
			return allMatchingData.Count > 0 ? allMatchingData.ToArray() : null;
		}


		/// <summary>
		/// Gets all data elements in the specified collection for the given <paramref name="key">root level Key</paramref> that matches the given <paramref name="match">predicate</paramref> .
		/// </summary>
		/// <param name="key">The collection where data are stored.</param>
		/// <param name="match">A Predicate that returns <c>true</c> for the matching records and item is added to the results. Using <c>null</c> will return all records.</param>
		/// <returns>An array containing all the matching data elements, if found; otherwise, <c>null</c>.</returns>
		public V[] GetDataElements(K key, Predicate<V> match)
		{
			lock (m_cacheAccessLock)
			{
				List<V> originalList = getCollection(key, false);
				if (originalList == null)
				{
					return null;
				}

				var result = new List<V>();
				originalList.ForEach(x =>
				{
					// A null match takes every record. Each record is cloned when cloneOpRecord is
					// given.
					if (((match != null) && (match(x) == true)) || (match == null))
					{
						result.Add(m_cloneOpRecord != null ? m_cloneOpRecord(x) : x);
					}
				});

				// A present key with no matches gives an empty array here. The cross-key overload
				// gives null in that case.
				return result.ToArray();
			}
		}

		#endregion

		#region Collection manipulation

		/// <summary>
		/// Adds a new data record under the given Key.
		/// </summary>
		/// <param name="key">The Key to add this record under.</param>
		/// <param name="dataElement">The record to insert.</param>
		/// <returns><c>true</c> if the addition succeeds; otherwise, <c>false</c>.</returns>
		public bool Add(K key, V dataElement)
		{
			// The list is fetched or created before the lock is taken. getCollection returns null
			// only when the key can be neither added nor found.
			List<V> targetCollection = getCollection(key, true);

			if (targetCollection == null)
			{
				return false;
			}

			lock (m_cacheAccessLock)
			{
				// Make a deep copy of the record if clone operation is available; otherwise do a shallow copy (i.e reference is added)
				targetCollection.Add(m_cloneOpRecord == null ? dataElement : m_cloneOpRecord(dataElement));
				return true;
			}
		}


		/// <summary>
		/// Adds a set of new data elements under the their respective keys.
		/// </summary>
		/// <param name="dataElements">The set of data elements to add.</param>
		/// <param name="keyIdentifier">A delegate to use for identifying the root Key for each data element in the given set.</param>
		/// <returns><c>true</c> if at least one addition succeeds; otherwise, <c>false</c>.</returns>
		public bool Add(V[] dataElements, Func<V, K> keyIdentifier)
		{
			int successCount = 0;

			foreach (V record in dataElements)
			{
				// keyIdentifier is called once per record. A null array throws. The result is true
				// if any single add succeeded.
				if (Add(keyIdentifier(record), record))
				{
					successCount++;
				}
			}

			return (successCount > 0);
		}


		/// <summary>
		/// Adds a new set of records as a linear list under the given Key.
		/// </summary>
		/// <param name="key">The Key to add this record under.</param>
		/// <param name="collectionToCopy">The set of records to add.</param>
		/// <returns><c>true</c> if the addition is successfull; otherwise, <c>false</c>.</returns>
		public bool Add(K key, IEnumerable<V> collectionToCopy)
		{
			List<V> targetCollection = getCollection(key, true);

			if (targetCollection == null)
			{
				return false;
			}

			lock (m_cacheAccessLock)
			{
				// An empty collectionToCopy still creates the key with an empty list and returns
				// true.
				foreach (V record in collectionToCopy)
				{
					// Make a deep copy of the record if clone operation is available; otherwise do a shallow copy (i.e reference is added)
					targetCollection.Add(m_cloneOpRecord == null ? record : m_cloneOpRecord(record));
				}

				return true;
			}
		}


		/// <summary>
		/// Removes the element(s) having <paramref name="key"/> key from the collection.
		/// </summary>
		/// <param name="key">The Key to identify the element to be removed.</param>
		/// <returns><c>true</c> if the specified Key exists in the member list - hence removed; otherwise, <c>false</c>.</returns>
		public bool Remove(K key)
		{
			List<V> outputValue;

			// This drops the key and its whole list. A missing key is logged as an error and
			// returns false.
			if (!m_dictionary.TryRemove(key, out outputValue))
			{
				// Specified Key is not found!
				Trace.TraceError("ConcurrentMappedCollection.Remove(): No collection exists for Key:{0}!", key);
				return false;
			}

			return true;
		}


		/// <summary>
		/// Removes the data records under all Keys that match the specified criteria defined by the given <paramref name="match">Predicate.</paramref>
		/// </summary>
		/// <param name="match">A delegate that returns true if the data matches the desired criteria.</param>
		/// <param name="removeOnlyThe1stMatchingRec"><c>true</c> if only the first matching element is to be removed; otherwise, <c>false</c> to remove all matching records.</param>
		/// <returns><c>true</c> if at least one record is found that matches the removal criteria; otherwise, <c>false</c>.</returns>
		public bool Remove(Predicate<V> match, bool removeOnlyThe1stMatchingRec)
		{
			// This counts keys, not records. With removeOnlyThe1stMatchingRec, at most one record
			// is removed per key.
			K[] rootKey = RootKeys;

			if (rootKey == null)
			{
				Trace.TraceError("ConcurrentMappedCollection.Remove(): No data present!");
				return false;
			}

			int cumulativeRemovalCount = 0;
			foreach (K key in rootKey)
			{
				if (Remove(key, match, removeOnlyThe1stMatchingRec))
				{
					cumulativeRemovalCount++;
				}
			}
			return (cumulativeRemovalCount > 0);
		}


		/// <summary>
		/// Removes the element(s) given <paramref name="key">root level Key </paramref> that matches the given predicate.
		/// </summary>
		/// <param name="key">The Key to identify the element to be removed.</param>
		/// <param name="match">The matching predicate to identify the element within the collection specified by the given <paramref name="key" />.</param>
		/// <param name="removeOnlyThe1stMatchingRec"><c>true</c> if only the first matching element is to be removed; otherwise, <c>false</c> to remove all matching records.</param>
		/// <returns><c>true</c> if at least one record under the given <paramref name="key"/> root level Key is found; otherwise, <c>false</c>.</returns>
		public bool Remove(K key, Predicate<V> match, bool removeOnlyThe1stMatchingRec)
		{
			List<V> theCollection = getCollection(key, false);

			if (theCollection == null)
			{
				Trace.TraceError("ConcurrentMappedCollection.Update(): No collection exists for Key:{0}!", key);
				return false;
			}

			lock (m_cacheAccessLock)
			{
				// FindAll never returns null and throws on a null match. Matches are listed first
				// so the loop does not enumerate the list it is shrinking.
				List<V> subCollection = theCollection.FindAll(match);
				if ((subCollection == null) || (subCollection.Count <= 0))
				{
					return false;
				}

				foreach (V removalRecord in subCollection)
				{
					// List.Remove compares with V's Equals and removes the first equal item in the
					// list.
					if (theCollection.Remove(removalRecord))
					{
						if (removeOnlyThe1stMatchingRec)
						{
							return true;
						}
					}
				}

				// The result is true once any record matched, even if none was actually removed.
				return true;
			}
		}


		/// <summary>
		/// Updates the collection (for the given <paramref name="key"/> - second level Key) using the given <paramref name="updater"/> to the data records that satisfy the condition identified by the given <paramref name="match"/> predicate.
		/// </summary>
		/// <param name="key">The collection to update.</param>
		/// <param name="match">A predicate that returns true if the desiired data is matched.</param>
		/// <param name="updater">The Action to perform for updating the matching data.</param>
		/// <param name="updateOnlyThe1stMatchingRec">true if only the first matching element is to be updated; otherwise, <c>false</c> to update all matching records.</param>
		public bool Update(K key, Predicate<V> match, Action<V> updater, bool updateOnlyThe1stMatchingRec)
		{
			List<V> theCollection = getCollection(key, false);

			if (theCollection == null)
			{
				Trace.TraceError("ConcurrentMappedCollection.Update(): No collection exists for Key:{0}!", key);
				return false;
			}

			lock (m_cacheAccessLock)
			{
				// The updater acts on the stored records, not clones, so its changes persist.
				List<V> subCollection = theCollection.FindAll(match);
				if ((subCollection == null) || (subCollection.Count <= 0))
				{
					return false;
				}

				//update all matching records
				foreach (V matchingRec in subCollection)
				{
					updater(matchingRec);
					// Only the first match under this key is updated; other keys are handled by
					// their own calls.
					if (updateOnlyThe1stMatchingRec)
					{
						return true;
					}
				}

				return true;
			}
		}


		/// <summary>
		/// Updates the collection using the given <paramref name="updater"/> to the data records that satisfy the condition identified by the given <paramref name="match"/> predicate.
		/// </summary>
		/// <param name="match">A predicate that returns true if the desiired data is matched.</param>
		/// <param name="updater">The Action to perform for updating the matching data.</param>
		/// <param name="updateOnlyThe1stMatchingRec"><c>true</c> if only the first matching element under each collection level is to be updated; otherwise, <c>false</c> to update all matching records under each level.</param>
		public bool Update(Predicate<V> match, Action<V> updater, bool updateOnlyThe1stMatchingRec)
		{
			K[] rootKey = RootKeys;
			if (rootKey == null)
			{
				return false;
			}

			int cumulativeUpdateCount = 0;
			foreach (K key in rootKey)
			{
				// This counts keys that had at least one match, not records updated.
				if (Update(key, match, updater, updateOnlyThe1stMatchingRec))
				{
					cumulativeUpdateCount++;
				}
			}

			return (cumulativeUpdateCount > 0);
		}


		/// <summary>
		/// Updates all records within the collection with the given <paramref name="updater"/> delegate. This operation can be used for updating all member data in existing collection with an external constant value.
		/// </summary>
		/// <param name="keyIdentifier">A delegate to indentify the Key for each data record within the collection.</param>
		/// <param name="updater">The Action to perform for updating all data alements in the collection.</param>
		public bool UpdateAll(Func<V, K> keyIdentifier, Action<V> updater)
		{
			// This works on copies: the updater changes the clones, then the collection is cleared
			// and refilled from them.
			V[] allData = GetAllDataElements();

			if ((allData == null) || (allData.Length <= 0))
			{
				return false;
			}

			lock (m_cacheAccessLock)
			{
				var updatedData = new List<KeyValuePair<K, V>>();
				foreach (V dataElement in allData)
				{
					try
					{
						// Any exception returns before Clear, so stored data is left as it was.
						updater(dataElement);
						// The key is computed after the update, so a record can move to a
						// different key.
						updatedData.Add(new KeyValuePair<K, V>(keyIdentifier(dataElement), dataElement));
					}
					catch (Exception ex)
					{
						Trace.TraceWarning("Failed to bulk-update all records within:{0}:Hash#:{1}! Exception:{2}", this.GetType(), this.GetHashCode(), ex.Message);
						return false;
					}
				}

				// Clear and Add run inside this lock. Monitor is reentrant, so Add can take the
				// lock again on the same thread. Keys whose lists were empty are not recreated.
				Clear();
				foreach (KeyValuePair<K, V> updatedRecord in updatedData)
				{
					Add(updatedRecord.Key, updatedRecord.Value);
				}

				return true;
			}
		}


		/// <summary>
		/// Clears the entire collection of all Keys and data.
		/// </summary>
		public void Clear()
		{
			// This takes no lock; ConcurrentDictionary.Clear is atomic by itself.
			m_dictionary.Clear();
		}


		/// <summary>
		/// Gets the collection that's tethered to the given Key and optionally creates a new one if <paramref name="createIfNotPresent"/> is set to <c>true</c>.
		/// </summary>
		/// <param name="key">The Key.</param>
		/// <param name="createIfNotPresent"><c>true</c> if a new collection is to be created in case the given Key does not already exists; otherwise, <c>false</c>.</param>
		/// <returns>An instance of the collection if already exists or created.</returns>
		private List<V> getCollection(K key, bool createIfNotPresent)
		{
			List<V> outputValue;

			if (!m_dictionary.TryGetValue(key, out outputValue))
			{
				if (createIfNotPresent)
				{
					outputValue = new List<V>();
					// TryAdd fails if another thread added the key first; the fallback then uses
					// that thread's list. The key is stored as a clone when m_cloneOpKey is given.
					if (!m_dictionary.TryAdd(m_cloneOpKey == null ? key : m_cloneOpKey(key), outputValue) && !m_dictionary.TryGetValue(key, out outputValue))
					{
						Trace.TraceError("ConcurrentMappedCollection.getCollection(): Failed to add collection for Key:{0}!", key);
						return null;
					}

					return outputValue;
				}
				else
				{
					return null;
				}
			}

			return outputValue;
		}


		/// <summary>
		/// Copies the entire contents of one collection into another.
		/// </summary>
		/// <param name="source">The source collection.</param>
		/// <param name="destination">The destination collection.</param>
		/// <exception cref="ArgumentNullException"></exception>
		private static void copyCollection(Dictionary<K, List<V>> source, ConcurrentMappedCollection<K, V> destination)
		{
			if (source == null)
			{
				Trace.TraceError("Invalid Collection object passed for 'Copy'!");
				throw new ArgumentNullException("sourceDictionaryL1", "Invalid Collection object passed for 'Copy'!");
			}

			foreach (K key in source.Keys)
			{
				// Whole lists go through Add(K, IEnumerable<V>), so each record is cloned when
				// cloneOpRecord is given.
				destination.Add(key, source[key]);
			}
		}

		#endregion
	}
}
