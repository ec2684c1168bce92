using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Dalnotix.Synchronization.Common.Collections
{
	/// <summary>
	/// Thread safe 3-level mapped collection structure for storing keyable data. The caller must specify the Key types (K1, K2 & K3) of each collection level during construction.
	/// </summary>
	/// <typeparam name="K1">Type of Key to use for identifying the root level collections.</typeparam>
	/// <typeparam name="K2">Type of Key to use for identifying the intermediate level collections.</typeparam>
	/// <typeparam name="K3">Type of Key to use for identifying the individual data elements in the last level collections.</typeparam>
	/// <typeparam name="V">Type of data elements stored in the inner-most collections.</typeparam>
	public sealed class ConcurrentMappedCollectionL3<K1, K2, K3, V>
	{
		private readonly ConcurrentDictionary<K1, ConcurrentMappedCollectionL2<K2, K3, V>> m_dictionaryL1;
		/// <summary>
		/// This lock is taken only in RootKeys; the other members rely on the concurrent dictionary
		/// alone.
		/// </summary>
		private readonly object                                                            m_cacheAccessLock;
		/// <summary>
		/// m_cloneOpKey1 may be null, in which case root keys are stored and returned as given. The
		/// other three delegates are handed to each new level2 collection.
		/// </summary>
		private readonly Func<K1, K1>                                                      m_cloneOpKey1;
		private readonly Func<K2, K2>                                                      m_cloneOpKey2;
		private readonly Func<K3, K3>                                                      m_cloneOpKey3;
		private readonly Func<V, V>                                                        m_cloneOpRecord;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrentMappedCollectionL3{K1, K2, K3, V}"/> class.
		/// </summary>
		/// <param name="cloneOpData">A delegate whose implementation identifies how to 'clone' each data element of type 'V'.</param>
		public ConcurrentMappedCollectionL3(Func<V, V> cloneOpData) : this(null, null, null, null, cloneOpData) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrentMappedCollectionL3{K1, K2, K3, V}"/> class.
		/// </summary>
		/// <param name="cloneOpDataKey3">A delegate whose implementation identifies how to 'clone' each Key3 under each element of type 'V'.</param>
		/// <param name="cloneOpData">A delegate whose implementation identifies how to 'clone' each data element of type 'V'.</param>
		public ConcurrentMappedCollectionL3(Func<K3, K3> cloneOpDataKey3, Func<V, V> cloneOpData) : this(null, null, null, cloneOpDataKey3, cloneOpData) { }

		/// <summary>
		/// Creates a new instance initializing with the given <paramref name="cloneOpKey1"/>, <paramref name="cloneOpKey2"/>, <paramref name="cloneOpKey3"/> and <paramref name="cloneOpData"/> delegates.
		/// In addition, if a <paramref name="dictionaryL1"/> is passed, it will be copied to the newly created collection.
		/// </summary>
		/// <param name="cloneOpKey1">A delegate whose implementation identifies how to 'clone' each Key1.</param>
		/// <param name="cloneOpKey2">A delegate whose implementation identifies how to 'clone' each Key2 under each Key1.</param>
		/// <param name="cloneOpKey3">A delegate whose implementation identifies how to 'clone' each Key3 under each Key2.</param>
		/// <param name="cloneOpData">A delegate whose implementation identifies how to 'clone' each data element of type 'V'.</param>
		public ConcurrentMappedCollectionL3(Dictionary<K1, Dictionary<K2, Dictionary<K3, V>>> dictionaryL1, Func<K1, K1> cloneOpKey1, Func<K2, K2> cloneOpKey2, Func<K3, K3> cloneOpKey3, Func<V, V> cloneOpData)
		{
			Trace.TraceInformation("Creating ConcurrentMappedCollectionL3 instance [Hash#{0}].", GetHashCode());
			m_cacheAccessLock = new object();
			m_cloneOpKey1     = cloneOpKey1;
			m_cloneOpKey2     = cloneOpKey2;
			m_cloneOpKey3     = cloneOpKey3;
			m_cloneOpRecord   = cloneOpData;
			// The delegates and the dictionary must be assigned before copyCollection runs,
			// because it fills this instance through Add, which reads them.
			m_dictionaryL1    = new ConcurrentDictionary<K1, ConcurrentMappedCollectionL2<K2, K3, V>>();

			// A null source here just yields an empty collection, because copyCollection itself
			// throws on null.
			if (dictionaryL1 != null)
			{
				copyCollection(dictionaryL1, this);
			}
		}


		/// <summary>
		/// Adds the given data in the collection.
		/// </summary>
		/// <param name="k1">The root level Key</param>
		/// <param name="k2">The intermediate level Key.</param>
		/// <param name="k3">The Key to assign for the data record (element).</param>
		/// <param name="dataElement">The actual data record to be stored.</param>
		public void Add(K1 k1, K2 k2, K3 k3, V dataElement)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> collection;

			if (!m_dictionaryL1.TryGetValue(k1, out collection))
			{
				collection = new ConcurrentMappedCollectionL2<K2, K3, V>(m_cloneOpKey2, m_cloneOpKey3, m_cloneOpRecord);
				// Another thread may insert the same k1 between the TryGetValue miss and this
				// call. GetOrAdd then returns the collection already stored and drops the one
				// built above, so the data always lands in the instance kept in the dictionary.
				// The key is cloned only when a new root entry is attempted; lookups everywhere
				// use the caller's key as given.
				collection = m_dictionaryL1.GetOrAdd(m_cloneOpKey1 == null ? k1 : m_cloneOpKey1(k1), collection);
			}

			collection.Add(k2, k3, dataElement);
		}


		/// <summary>
		/// Copies the data from the given <paramref name="sourceDictionaryL1"/> into the existing collection.
		/// </summary>
		/// <param name="sourceDictionaryL1">The source collection to copy from.</param>
		/// <param name="removeExistingMembers">If <c>true</c>, the existing collection will be cleared before adding in the new members.</param>
		public void Add(Dictionary<K1, Dictionary<K2, Dictionary<K3, V>>> sourceDictionaryL1, bool removeExistingMembers)
		{
			// Clearing happens before the copy begins. With removeExistingMembers true and a null
			// source, the existing members are already gone when copyCollection throws.
			if (removeExistingMembers)
			{
				Clear();
			}

			// Copying goes through Add one element at a time, so it is not atomic. Other threads
			// may read a partly filled collection while it runs.
			copyCollection(sourceDictionaryL1, this);
		}


		/// <summary>
		/// Removes the element(s) having <paramref name="k1"/> key from the collection.
		/// </summary>
		/// <param name="k1">The Key to identify the element to be removed.</param>
		/// <returns><c>true</c> if the specified Key exists in the member list - hence removed; otherwise, <c>false</c>.</returns>
		public bool Remove(K1 k1)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> outputValue;

			// This drops the whole level2 collection for k1, with every k2 and k3 beneath it.
			if (!m_dictionaryL1.TryRemove(k1, out outputValue))
			{
				// Specified Key is not found!
				return false;
			}

			return true;
		}


		/// <summary>
		/// Removes the element(s) having <paramref name="k2"/> key from the collection.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The Key to identify the element to be removed.</param>
		/// <returns><c>true</c> if the specified Key exists in the member list - hence removed; otherwise, <c>false</c>.</returns>
		public bool Remove(K1 k1, K2 k2)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection = getCollection(k1);

			// A missing k1 is logged as an error and reported as false, the same result as a
			// missing k2 inside an existing branch.
			if (targetCollection == null)
			{
				Trace.TraceError("ConcurrentMappedCollectionL3..Remove(): No collection exists for Key1:{0}!", k1);
				return false;
			}

			// Removing below k1 never removes the k1 entry itself, even when its last k2 goes.
			// IsPresent(k1) can therefore still be true for a branch that holds no data.
			return targetCollection.Remove(k2);
		}


		/// <summary>
		/// Removes the element(s) for the given <paramref name="k1"/> key from the collection that also satisfies the given <paramref name="match"/> criterion.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The Key to identify the element to be removed.</param>
		/// <param name="match">A predicate that returns true if the desiired data is matched.</param>
		/// <returns><c>true</c> if the specified Key exists in the member list - hence removed; otherwise, <c>false</c>.</returns>
		public bool Remove(K1 k1, K2 k2, Predicate<V> match)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection = getCollection(k1);

			if (targetCollection == null)
			{
				Trace.TraceError("ConcurrentMappedCollectionL3..Remove(): No collection exists for Key1:{0}!", k1);
				return false;
			}

			return targetCollection.Remove(k2, match);
		}


		/// <summary>
		/// Removes the element(s) having <paramref name="k3"/> key from the collection.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The level2 Key</param>
		/// <param name="k3">The Key to identify the element to be removed.</param>
		/// <returns><c>true</c> if the specified Key exists in the member list - hence removed; otherwise, <c>false</c>.</returns>
		public bool Remove(K1 k1, K2 k2, K3 k3)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection = getCollection(k1);

			if (targetCollection == null)
			{
				Trace.TraceError("ConcurrentMappedCollectionL3.Remove(): No collection exists for Key1:{0}!", k1);
				return false;
			}

			return targetCollection.Remove(k2, k3);
		}


		/// <summary>
		/// Replaces the data that was previously stored under the specified Key with the passed data.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The level2 Key</param>
		/// <param name="k3">The level3 Key</param>
		/// <param name="dataNew">The data to store in place of the old one. Note that the Key must already have some data present.</param>
		/// <returns><c>true</c> if the existing element was found and updated successfully; otherwise, <c>false</c>.</returns>
		public bool Update(K1 k1, K2 k2, K3 k3, V dataNew)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection = getCollection(k1);

			if (targetCollection == null)
			{
				Trace.TraceError("ConcurrentMappedCollectionL3.Update(): No collection exists for Key1:{0}!", k1);
				return false;
			}

			return targetCollection.Update(k2, k3, dataNew);
		}


		/// <summary>
		/// Updates the collection using the given <paramref name="updater"/> to the data records that satisfy the condition identified by the given <paramref name="match"/> predicate.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="match">A predicate that returns true if the desiired data is matched.</param>
		/// <param name="updater">The Action to perform for updating the matching data.</param>
		public bool Update(K1 k1, Predicate<V> match, Action<V> updater)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection = getCollection(k1);

			// False here means k1 is missing. Otherwise the result is whatever the level2
			// collection reports for the match and update.
			if (targetCollection == null)
			{
				Trace.TraceError("ConcurrentMappedCollectionL3.Update(): No collection exists for Key1:{0}!", k1);
				return false;
			}

			return targetCollection.Update(match, updater);
		}


		/// <summary>
		/// Clears the entire collection of all root-level Keys and associated data.
		/// </summary>
		public void Clear()
		{
			m_dictionaryL1.Clear();
		}


		/// <summary>
		/// Checks if any data records are stored in the collection under the specified <paramref name="k1">Root level Key.</paramref>
		/// </summary>
		/// <param name="k1">The level1 Key to look for.</param>
		/// <returns><c>true</c> if the given Key has an entry in the collection; otherwise, <c>false.</c></returns>
		public bool IsPresent(K1 k1)
		{
			// True means only that a root entry exists. It may hold no data after removals at
			// lower levels.
			return m_dictionaryL1.ContainsKey(k1);
		}


		/// <summary>
		/// Checks if any data records are stored in the collection under the specified <paramref name="k2">level2 Key.</paramref>
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The second-level Key to look for.</param>
		/// <returns><c>true</c> if the given Key has an entry in the collection; otherwise, <c>false.</c></returns>
		public bool IsPresent(K1 k1, K2 k2)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection;

			if (!m_dictionaryL1.TryGetValue(k1, out targetCollection))
			{
				return false;
			}

			return targetCollection.IsPresent(k2);
		}


		/// <summary>
		/// Checks if any data records are stored in the collection under the specified <paramref name="k3">level3 Key.</paramref>
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The level2 Key</param>
		/// <param name="k3">The third-level Key to look for.</param>
		/// <returns><c>true</c> if the given Key has an entry in the collection; otherwise, <c>false.</c></returns>
		public bool IsPresent(K1 k1, K2 k2, K3 k3)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection;

			if (!m_dictionaryL1.TryGetValue(k1, out targetCollection))
			{
				return false;
			}

			return targetCollection.IsPresent(k2, k3);
		}


		/// <summary>
		/// Gets all root level Keys present in the collection.
		/// </summary>
		/// <returns>An array containing the root level Keys.</returns>
		public K1[] RootKeys
		{
			get
			{
				var result = new List<K1>();

				lock (m_cacheAccessLock)
				{
					var keys = m_dictionaryL1.Keys.ToArray();
					// The keys are snapshotted with ToArray under the lock. When a key1 clone
					// delegate is set, callers receive the clones rather than the stored key
					// instances.
					Array.ForEach(keys, x => result.Add(m_cloneOpKey1 != null ? m_cloneOpKey1(x) : x));
				}

				// An empty collection yields null, not an empty array, so callers must check for
				// null before using the result.
				if (result.Count == 0)
				{
					return null;
				}

				return result.ToArray();
			}
		}


		/// <summary>
		/// Gets all keys stored in the specified intermediate collection level.
		/// </summary>
		/// <param name="k1">The level1 Key to look for.</param>
		/// <returns>An array containing all keys within the specified collection, if exists; otherwise, <c>null.</c></returns>
		public K2[] GetKeys(K1 k1)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> level2Collection;
			// A missing k1 is logged as a warning and returns null, the same value an empty level2
			// collection returns from RootKeys.
			if (!m_dictionaryL1.TryGetValue(k1, out level2Collection))
			{
				Trace.TraceWarning("ConcurrentMappedCollectionL3..GetKeys(): No collection exists for Key1:{0}!", k1);
				return null;
			}

			return level2Collection.RootKeys;
		}


		/// <summary>
		/// Gets the data boxed at the given Key.
		/// </summary>
		/// <param name="k1">The level1 Key to look for.</param>
		/// <param name="k2">The level2 Key to look for.</param>
		/// <param name="k3">The level3 Key to look for.</param>
		/// <param name="isDataResent">On exit, if <paramref name="k3"/> is found, this parameter will indicate if the stored data was 'Resent' by the publisher or not. <br/>Note that a result of <c>default(V)</c> does not necessarily imply the data does not exist, as the data itself can be legitimately this 'special' value.<br/> In that regard, the use of this output parameter helps indicate the actual 'presence' of the Key itself within the collection, regardless of the data.</param>
		/// <returns>The data associated with the given Key and Level1 and Level2 Keys if the lookup succeeds, otherwise <c>default(V).</c></returns>
		/// <remarks>Note that a result of <c>default(V)</c> does not necessarily imply the data does not exist, as the data itself can be legitimately this 'special' value. <br/>The caller can use the output parameter <paramref name="isDataResent"/> to check on the actual 'presence' of the Key itself within the collection, regardless of the data.</remarks>
		public V GetDataElement(K1 k1, K2 k2, K3 k3, out bool isDataResent)
		{
			// Reset first so the out value is false on the early return when k1 is missing.
			isDataResent = false;
			ConcurrentMappedCollectionL2<K2, K3, V> targetCollection;

			if (!m_dictionaryL1.TryGetValue(k1, out targetCollection))
			{
				// A default(V) returned here cannot be told apart from a stored default value by
				// the return value alone.
				return default(V);
			}

			return targetCollection.GetDataElement(k2, k3, out isDataResent);
		}


		/// <summary>
		/// Gets all data elements in the specified intermediate level collection that matches the given predicate.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The level2 where data are stored</param>
		/// <param name="match">The match predicate.</param>
		/// <returns>An array containing all the matching data elements.</returns>
		public V[] GetMatchingDataElements(K1 k1, K2 k2, Predicate<V> match)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> level2Collection;
			if (!m_dictionaryL1.TryGetValue(k1, out level2Collection))
			{
				return null;
			}

			V[] allData = level2Collection.GetDataElements(k2, match);

			// A null and a zero-length result from the level2 collection both come back as null,
			// so callers see one form for "nothing matched".
			return (allData != null) && (allData.Length > 0) ? allData : null;
		}


		/// <summary>
		/// Gets all data elements in the specified intermediate level collection that matches the given predicate.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="match">The match predicate.</param>
		/// <returns>An array containing all the matching data elements.</returns>
		public V[] GetMatchingDataElements(K1 k1, Predicate<V> match)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> level2Collection;
			if (!m_dictionaryL1.TryGetValue(k1, out level2Collection))
			{
				return null;
			}

			V[] allData = level2Collection.GetDataElements(match);

			// Same normalization as above: an empty match set is returned as null.
			return (allData != null) && (allData.Length > 0) ? allData : null;
		}


		/// <summary>
		/// Gets all data elements in collection, regardless of the keys.
		/// </summary>
		/// <param name="comparerIfDistinctDataNeeded">If distinct data items are needed for a given Key, an implemeting of IEqualityComparer is required.</param>
		/// <returns>An array of all the data present in 'this' collection.</returns>
		public V[] GetAllDataElements(IEqualityComparer<V> comparerIfDistinctDataNeeded)
		{
			var allDataList = new List<V>();

			foreach (KeyValuePair<K1, ConcurrentMappedCollectionL2<K2, K3, V>> entryL1 in m_dictionaryL1)
			{
				ConcurrentMappedCollectionL2<K2, K3, V> level2Collection = entryL1.Value;
				V[]                                     level2Data       = level2Collection.GetAllDataElements(comparerIfDistinctDataNeeded);

				if (level2Data != null)
				{
					allDataList.AddRange(level2Data);
				}
			}

			// The comparer is also passed down, but that removes duplicates only within each root
			// key, so the same item under two root keys survives that step. For example, if "a"
			// and "b" each hold one equal item, the list has 2 entries and Distinct here reduces
			// them to 1.
			if (comparerIfDistinctDataNeeded != null)
			{
				IEnumerable<V> distinctData = allDataList.Distinct(comparerIfDistinctDataNeeded);

				return distinctData.Count() > 0 ? distinctData.ToArray() : null;
			}
			else
			{
				// As with the distinct branch, no data at all gives null rather than an empty
				// array.
				return allDataList.Count() > 0 ? allDataList.ToArray() : null;
			}
		}


		/// <summary>
		/// Gets all data elements in the specified intermediate level collection.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="comparerIfDistinctDataNeeded">If distinct data items are needed for a given Key, an implemeting of IEqualityComparer is required.</param>
		/// <returns>An array containing the desired data.</returns>
		public V[] GetDataElements(K1 k1, IEqualityComparer<V> comparerIfDistinctDataNeeded)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> level2Collection;
			if (!m_dictionaryL1.TryGetValue(k1, out level2Collection))
			{
				return null;
			}

			return level2Collection.GetAllDataElements(comparerIfDistinctDataNeeded);
		}


		/// <summary>
		/// Gets all data elements in the specified intermediate level collection.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <returns>An array containing the desired data.</returns>
		public V[] GetDataElements(K1 k1)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> level2Collection;
			if (!m_dictionaryL1.TryGetValue(k1, out level2Collection))
			{
				return null;
			}

			return level2Collection.GetAllDataElements();
		}


		/// <summary>
		/// Gets all data elements in the specified intermediate level collection.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The level2 key to look data under.</param>
		/// <returns>An array containing all the data elements under the given collection level.</returns>
		public V[] GetDataElements(K1 k1, K2 k2)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> level2Collection;
			if (!m_dictionaryL1.TryGetValue(k1, out level2Collection))
			{
				return null;
			}

			return level2Collection.GetDataElements(k2);
		}


		/// <summary>
		/// Gets all data elements in the specified intermediate level collection.
		/// </summary>
		/// <param name="k1">The level1 Key</param>
		/// <param name="k2">The level2 key to look data under.</param>
		/// <returns>An dictionary containing all the data under the level3 Keys within the given collection level.</returns>
		public Dictionary<K3, V> GetDataAsDictionary(K1 k1, K2 k2)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> level2Collection;
			if (!m_dictionaryL1.TryGetValue(k1, out level2Collection))
			{
				return null;
			}

			return level2Collection.GetDataAsDictionary(k2);
		}


		/// <summary>
		/// Copies the entire contents of one collection (like the name suggests!) into another.
		/// </summary>
		/// <param name="source">The source collection.</param>
		/// <param name="destination">The destination collection.</param>
		/// <exception cref="ArgumentNullException"></exception>
		private static void copyCollection(Dictionary<K1, Dictionary<K2, Dictionary<K3, V>>> source, ConcurrentMappedCollectionL3<K1, K2, K3, V> destination)
		{
			if (source == null)
			{
				Trace.TraceError("Invalid Collection object passed for 'Copy'!");
				// The parameter name matches the public Add overload's argument, which is the only
				// caller that can pass null here.
				throw new ArgumentNullException("sourceDictionaryL1", "Invalid Collection object passed for 'Copy'!");
			}

			// Inner dictionaries must not be null; a null one throws when its Keys are read. Each
			// element goes through Add, so a new root key is cloned by the key1 delegate on
			// insert.
			foreach (K1 key1 in source.Keys)
			{
				Dictionary<K2, Dictionary<K3, V>> level2Dictionary = source[key1];

				foreach (K2 key2 in level2Dictionary.Keys)
				{
					Dictionary<K3, V> level3Dictionary = level2Dictionary[key2];

					foreach (K3 key3 in level3Dictionary.Keys)
					{
						destination.Add(key1, key2, key3, level3Dictionary[key3]);
					}
				}
			}
		}


		/// <summary>
		/// Gets the collection stored under the given Key, if exists.
		/// </summary>
		/// <param name="k1">The level1 Key.</param>
		/// <returns>An instance of the intermediate collection, if exists; otherwise <c>null</c>.</returns>
		private ConcurrentMappedCollectionL2<K2, K3, V> getCollection(K1 k1)
		{
			ConcurrentMappedCollectionL2<K2, K3, V> outputValue;

			// Look for the specified Key within the collection.
			if (!m_dictionaryL1.TryGetValue(k1, out outputValue))
			{
				// Specified Key is not found!
				return null;
			}

			return outputValue;
		}
	}
}
