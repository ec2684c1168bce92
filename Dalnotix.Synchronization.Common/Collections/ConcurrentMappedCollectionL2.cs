/*
 * Stores values in a two-level map: an outer concurrent dictionary keyed by K1 whose entries are
 * inner concurrent dictionaries keyed by K2. Optional clone delegates for each key type and for
 * values are applied when entries are stored and when keys or values are handed out, so callers
 * can receive copies instead of the stored instances. Bulk loads from plain nested dictionaries go
 * through copyCollection, which feeds every pair to the single-entry Add. A shared lock object
 * serializes the copying steps and the in-place updater calls, while lookups, removals and outer
 * insertion rely on the concurrent dictionaries themselves. Many read methods return null instead
 * of an empty result when nothing is found.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Dalnotix.Synchronization.Common.Collections
{
    public sealed class ConcurrentMappedCollectionL2<K1, K2, V> 
    {
        /// <summary>
        /// Inner dictionaries are created lazily by Add and are dropped only by Remove(k1) or
        /// Clear; one emptied by Remove(k1, k2) stays, so IsPresent(k1) stays true and RootKeys
        /// still lists its key.
        /// </summary>
        private readonly ConcurrentDictionary<K1, ConcurrentDictionary<K2, V>> m_dictionaryL1;
        /// <summary>
        /// Each clone delegate may be null, in which case keys or values are stored and returned as
        /// the same instances the caller passed in.
        /// </summary>
        private readonly Func<K1, K1> m_cloneOpKey1;
        private readonly Func<K2, K2> m_cloneOpKey2;
        private readonly Func<V, V> m_cloneOpRecord;

        /// <summary>
        /// Guards the clone-and-copy blocks and the updater callbacks; plain TryGetValue, TryRemove
        /// and outer GetOrAdd calls run outside it.
        /// </summary>
        private readonly Object m_cacheAccessLock;

        public ConcurrentMappedCollectionL2(Func<V, V> cloneOpRecord)
            : this(null/* dictionaryL1*/, null, null, cloneOpRecord)
        { }

        /// <summary>
        /// The delegate passed here is used as the K2 clone; K1 keys are stored uncloned.
        /// </summary>
        public ConcurrentMappedCollectionL2(Func<K2, K2> cloneOpDataKey1, Func<V, V> cloneOpRecord)
            : this(null/* dictionaryL1*/, null, cloneOpDataKey1, cloneOpRecord)
        { }

        public ConcurrentMappedCollectionL2(Func<K1, K1> cloneOpKey1, Func<K2, K2> cloneOpKey2, Func<V, V> cloneOpRecord)
            : this(null/* dictionaryL1*/, cloneOpKey1, cloneOpKey2, cloneOpRecord)
        { }

        /// <summary>
        /// Pre-loading goes through Add, so clone delegates apply to the loaded entries and
        /// duplicate K2 keys are logged and skipped rather than throwing.
        /// </summary>
        internal ConcurrentMappedCollectionL2(Dictionary<K1, Dictionary<K2, V>> dictionaryL1, Func<K1, K1> cloneOpKey1, Func<K2, K2> cloneOpKey2, Func<V, V> cloneOpRecord)
        {
            Trace.TraceInformation("Creating ConcurrentMappedCollectionL2 instance [Hash#{0}].", GetHashCode());
            m_cacheAccessLock = new Object();
            m_cloneOpKey1 = cloneOpKey1;
            m_cloneOpKey2 = cloneOpKey2;
            m_cloneOpRecord = cloneOpRecord;
            // Must exist before copyCollection runs, because Add writes straight into it.
            m_dictionaryL1 = new ConcurrentDictionary<K1, ConcurrentDictionary<K2, V>>();
            if (dictionaryL1 != null)
            {
                copyCollection(dictionaryL1, this);
            }
        }

        /// <summary>
        /// A K2 key that already exists under k1 is not overwritten: the call traces an error and
        /// returns, keeping the old value.
        /// </summary>
        public void Add(K1 k1, K2 k2, V dataElement)
        {
            ConcurrentDictionary<K2,V> dictionaryL2;
            if (!m_dictionaryL1.TryGetValue(k1, out dictionaryL2))
            {
                dictionaryL2 = new ConcurrentDictionary<K2, V>();
                // GetOrAdd returns the dictionary another thread may have inserted in the
                // meantime, so the freshly created one is discarded and both threads share one
                // inner map; the K1 clone is applied only when the key is new.
                dictionaryL2 = m_dictionaryL1.GetOrAdd((m_cloneOpKey1 == null) ? k1 : m_cloneOpKey1(k1), dictionaryL2);
            }
            if (dictionaryL2.ContainsKey(k2))
            {
                Trace.TraceError(String.Format("Encountered duplicate value in collection for Key1:{0}, Key2:{1}, Key3:{2}!", k1, k2, dataElement));
                return;
            }
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                // The stored K2 key and value are clones when the delegates are set, so later
                // changes to the caller's objects do not reach the cache.
                dictionaryL2.TryAdd((m_cloneOpKey2 == null) ? k2 : m_cloneOpKey2(k2), (m_cloneOpRecord == null) ? dataElement : m_cloneOpRecord(dataElement));
            }
        }

        /// <summary>
        /// Wraps the pair into a one-entry outer dictionary and merges it without clearing; a null
        /// sourceDictionaryL1 fails with NullReferenceException when copyCollection enumerates its
        /// keys.
        /// </summary>
        public void Add(K1 k1, Dictionary<K2, V> sourceDictionaryL1)
        {
            var dictionary = new Dictionary<K1, Dictionary<K2, V>>();
            dictionary.Add(k1, sourceDictionaryL1);
            Add(dictionary, false);
        }

        /// <summary>
        /// With removeExistingMembers true, a null source still clears the collection before
        /// copyCollection throws ArgumentNullException.
        /// </summary>
        public void Add(Dictionary<K1, Dictionary<K2, V>> sourceDictionaryL1, Boolean removeExistingMembers)
        {
            if (removeExistingMembers)
            {
                Clear();
            }
            copyCollection(sourceDictionaryL1, this);
        }

        /// <summary>
        /// Drops the whole inner dictionary for k1; the result only says whether k1 was present.
        /// </summary>
        public Boolean Remove(K1 k1)
        {
            ConcurrentDictionary<K2, V> dictionaryL2;
            if (!m_dictionaryL1.TryRemove(k1, out dictionaryL2)) 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false with an error trace when either level is missing; the inner dictionary is
        /// kept even when this removes its last entry.
        /// </summary>
        public Boolean Remove(K1 k1, K2 k2) 
        {
            ConcurrentDictionary<K2, V> dictionaryL2 = getCollection(k1);
            if (dictionaryL2 == null)
            {
                Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Remove(): No collection exists for Key1:{0}!", k1));
                return false;
            }
            V removed;
            if (!dictionaryL2.TryRemove(k2, out removed))
            {
                Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Remove(): No collection exists for Key1:{0}, Key2:{1}!", k1, k2));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Evaluates match against a copy from GetDataAsDictionary, so match sees cloned values,
        /// then removes from the live inner dictionary by the copy's keys. Returns false when k1 is
        /// missing or its dictionary is empty, and true even if nothing matched.
        /// </summary>
        public Boolean Remove(K1 k1, Predicate<V> match)
        {
            ConcurrentDictionary<K2, V> dictionaryL2 = getCollection(k1);
            var dictionaryData = GetDataAsDictionary(k1);
            if (dictionaryL2 == null || dictionaryData == null)
            {
                return false;
            }
            foreach (var hashKey in dictionaryData.Keys)
            {
                V dataInBucket = dictionaryData[hashKey];
                if (!match(dataInBucket)) continue;
                V removed;
                // If another thread removed the key after the copy was taken, this returns false
                // at once; keys removed earlier in the loop stay removed and later matches are
                // left in place.
                if (!dictionaryL2.TryRemove(hashKey, out removed))
                {
                    Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Remove(): No collection exists for Key1:{0}", k1));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces by removing then re-adding, so readers running between the two steps see k2 as
        /// absent. The value is cloned but k2 is re-added as given, and the result is false if
        /// another thread added k2 in between.
        /// </summary>
        public Boolean Update(K1 k1, K2 k2, V dataNew)
        {
            ConcurrentDictionary<K2, V> dictionaryL2 = getCollection(k1);
            if (dictionaryL2 == null)
            {
                Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Update(): No collection exists for Key1:{0}!", k1));
                return false;
            }
            V removed;
            if (!dictionaryL2.TryRemove(k2, out removed))
            {
                Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Update(): No collection exists for Key1:{0}, Key2:{1}!", k1, k2));
                return false;
            }
            return dictionaryL2.TryAdd(k2, (m_cloneOpRecord == null) ? dataNew : m_cloneOpRecord(dataNew));
        }

        /// <summary>
        /// The updater receives the stored instance, not a clone, and changes it in place under the
        /// lock; when V is a value type it receives a copy and the stored entry is unchanged.
        /// </summary>
        public Boolean Update(K1 k1, K2 k2, Action<V> updater)
        {
            ConcurrentDictionary<K2, V> dictionaryL2 = getCollection(k1);
            if (dictionaryL2 == null)
            {
                Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Update(): No collection exists for Key1:{0}!", k1));
                return false;
            }
            V tempValue;
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                if (!dictionaryL2.TryGetValue(k2, out tempValue))
                {
                    Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Update(): No collection exists for Key1:{0}, Key2:{1}!", k1, k2));
                    return false;
                }
                updater(tempValue);
            }
            return true;
        }

        /// <summary>
        /// Inner dictionaries are looked up with the keys RootKeys returned, which are clones when
        /// a K1 clone delegate is set, so lookups rely on a clone being equal to its source key.
        /// Returns false only when there are no root keys, otherwise true whether or not anything
        /// matched.
        /// </summary>
        public Boolean Update(Predicate<V> match, Action<V> updater)
        {
            K1[] hashKeys1 = RootKeys;
            if (hashKeys1 == null)
            {
                return false;
            }
            V dataInBucket;
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                foreach (K1 hashKey1 in hashKeys1)
                {
                    ConcurrentDictionary<K2, V> dictionaryL2 = getCollection(hashKey1);
                    if (dictionaryL2 == null)
                    {
                        Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Update(): No collection exists for Key1:{0}!", hashKey1));
                        continue;
                    }
                    foreach (K2 hashKey2 in dictionaryL2.Keys)
                    {
                        // A key can vanish between reading Keys and TryGetValue because removals
                        // do not take the lock; such keys are traced and skipped.
                        if (!dictionaryL2.TryGetValue(hashKey2, out dataInBucket))
                        {
                            Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.Update(): No collection exists for Key1:{0}, Key2:{1}!", hashKey1, hashKey2));
                            continue;
                        }
                        if (match(dataInBucket))
                        {
                            updater(dataInBucket);
                        }
                    }
                }
            }
            return true;
        }

        public void Clear()
        {
            // Does not take the lock, so a concurrent Add may repopulate the map right after it is
            // cleared.
            m_dictionaryL1.Clear();
        }

        public Boolean IsPresent(K1 k1)
        {
            return m_dictionaryL1.ContainsKey(k1);
        }

        public Boolean IsPresent(K1 k1, K2 k2) 
        {
            ConcurrentDictionary<K2, V> dictionaryL2;
            if (!m_dictionaryL1.TryGetValue(k1, out dictionaryL2)) 
            {
                // Unlike IsPresent(k1), a missing k1 here is also traced as an error.
                Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.IsPresent(): No collection exists for Key1:{0}!", k1));
                return false;
            }
            return dictionaryL2.ContainsKey(k2);
        }

        /// <summary>
        /// Returns null rather than an empty array when no K1 key exists, so callers such as
        /// Update(match, updater) and GetDataElements(match) check for null first.
        /// </summary>
        public K1[] RootKeys 
        {
            get 
            {
                List<K1> result = new List<K1>();
                lock (m_cacheAccessLock)
                { // ensuring atomicity while copying the data into the cache
                    var keys = m_dictionaryL1.Keys.ToArray();
                    Array.ForEach(keys, x =>
                    { // creating clones (if clone op is specified)
                        result.Add((m_cloneOpKey1 != null) ? m_cloneOpKey1(x) : x);
                    });                
                }
                if (result.Count != 0) 
                {
                    return result.ToArray();
                }
                return null;
            }
        }

        /// <summary>
        /// Returns null both when k1 is missing and when its inner dictionary is present but empty.
        /// </summary>
        public K2[] GetKeys(K1 k1) 
        {
            ConcurrentDictionary<K2, V> collection;
            if (!m_dictionaryL1.TryGetValue(k1, out collection))
            {
                Trace.TraceError(String.Format("ConcurrentMappedCollectionL2.GetKeys(): No collection exists for Key1:{0}!", k1));
                return null;
            }
            List<K2> result = new List<K2>();
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                var keys = collection.Keys.ToArray();
                Array.ForEach(keys, x =>
                { // creating clones (if clone op is specified)
                    result.Add((m_cloneOpKey2 != null) ? m_cloneOpKey2(x) : x);
                });
            }
            if (result.Count != 0)
            {
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Builds an independent Dictionary with cloned keys and values; returns null for a missing
        /// k1 and for an empty inner dictionary alike.
        /// </summary>
        public Dictionary<K2, V> GetDataAsDictionary(K1 k1)
        {
            ConcurrentDictionary<K2, V> collection = getCollection(k1);
            if (collection == null)
            {
                return null;
            }
            var result = new Dictionary<K2, V>();
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                foreach (KeyValuePair<K2, V> pair in collection)
                {
                    result.Add((m_cloneOpKey2 != null) ? m_cloneOpKey2(pair.Key) : pair.Key, (m_cloneOpRecord != null) ? m_cloneOpRecord(pair.Value) : pair.Value);
                }
            }
            return (result.Count > 0) ? result : null;
        }

        /// <summary>
        /// Returns all the data indicated by K2Keys as a Dictionary.
        /// dataNotPresent parameter is set if the data for hash keys was absent
        /// otherwise it is set to null. If the parameter dataNotPresent is set to null
        /// then it means that all the data is present for the given input hashKeys.
        /// </summary>
        public Dictionary<K2, V> GetDataAsDictionary(K1 k1, IEnumerable<K2> k2Keys, out K2[] dataNotPresent)
        {
            // When k1 has no inner dictionary both the result and dataNotPresent are null.
            // Example: asking for a, b and c when only a and c are stored returns {a, c} and
            // dataNotPresent [b]; if none are stored the result is null while dataNotPresent lists
            // all three.
            dataNotPresent = null;
            ConcurrentDictionary<K2, V> collection = getCollection(k1);
            if (collection == null)
            {
                return null;
            }
            var result = new Dictionary<K2, V>();
            var dataNotFound = new List<K2>();
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                foreach (K2 key2 in k2Keys)
                {
                    V value;
                    if (collection.TryGetValue(key2, out value))
                    {
                        // A K2 key repeated in k2Keys and found makes Dictionary.Add throw
                        // ArgumentException on its second occurrence.
                        result.Add((m_cloneOpKey2 != null) ? m_cloneOpKey2(key2) : key2, (m_cloneOpRecord != null) ? m_cloneOpRecord(value) : value);
                    }
                    else
                    {
                        dataNotFound.Add((m_cloneOpKey2 != null) ? m_cloneOpKey2(key2) : key2);
                    }
                }
            }
            if (dataNotFound.Count() > 0)
            {
                dataNotPresent = dataNotFound.ToArray();
            }
            return (result.Count > 0) ? result : null;
        }

        /// <summary>
        /// Reads through getDataCollection without cloning or locking, so the stored instances
        /// themselves are returned. Distinct runs only when a comparer is given, and an empty
        /// outcome in either branch is null.
        /// </summary>
        public V[] GetAllDataElements(IEqualityComparer<V> comparerIfDistinctDataNeeded)
        {
            var combinedArray = new List<V>();
            V[] tempArray;
            foreach (K1 key1 in m_dictionaryL1.Keys)
            {
                tempArray = getDataCollection(key1);
                if (tempArray != null)
                {
                    combinedArray.AddRange(tempArray);
                }
            }
            if (comparerIfDistinctDataNeeded != null)
            {
                var distinctCol = combinedArray.Distinct(comparerIfDistinctDataNeeded);
                if (distinctCol.Count() <= 0) return null;
                return distinctCol.ToArray();
            }
            if (combinedArray.Count() <= 0) return null;
            return combinedArray.ToArray();
        }

        /// <summary>
        /// default(V) is returned for both a missing k1 and a missing k2, so isDataResent is the
        /// only way to tell a stored default value from absence.
        /// </summary>
        public V GetDataElement(K1 k1, K2 k2, out Boolean isDataResent)
        {
            ConcurrentDictionary<K2, V> collection = getCollection(k1);
            isDataResent = false;
            if (collection == null) 
            {
                return default(V);
            }
            V dataInBucket;
            if (!collection.TryGetValue(k2, out dataInBucket)) 
            {
                return default(V);
            }
            V resultantData;
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                isDataResent = true;
                resultantData = (m_cloneOpRecord != null) ? m_cloneOpRecord(dataInBucket) : dataInBucket; // creating clones (if clone op is specified)
            }
            return resultantData;
        }

        /// <summary>
        /// This call is thread safe
        /// </summary>
        public V[] GetDataElements(K1 k1)
        {
            // Both the read of the value array and the cloning run under the lock; the result is
            // null for a missing or empty k1 and otherwise non-empty.
            List<V> result = new List<V>();
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                V[] temp = getDataCollection(k1);
                if (temp == null) return null;
                Array.ForEach(temp, x =>
                { // creating clones (if clone op is specified)
                    result.Add((m_cloneOpRecord != null) ? m_cloneOpRecord(x) : x);
                });
            }
            return result.ToArray();
        }

        /// <summary>
        /// This call is thread safe
        /// </summary>
        public V[] GetDataElements(K1 k1, Predicate<V> match)
        {
            List<V> result = new List<V>();
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                V[] temp = getDataCollection(k1);
                if (temp != null) Array.ForEach(temp, x =>
                {
                    // A null match accepts every value.
                    if ((match != null && match(x)) || (match == null))
                    {
                        result.Add((m_cloneOpRecord != null) ? m_cloneOpRecord(x) : x); // creating clones (if clone op is specified)
                    }
                });
            }
            if (result.Count <= 0)
            {
                return null;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Quick function to retrieve all data elements in one go
        /// </summary>
        public V[] GetAllDataElements() {
            // An unconstrained K1 cannot take null, so this binds to the Predicate overload and
            // gathers every value from every inner dictionary.
            return GetDataElements(null);
        }

        /// <summary>
        /// Quick function to retrieve selected data elements in one go
        /// </summary>
        public V[] GetDataElements(Predicate<V> match)
        {
            // Each per-key call takes the lock separately, so the result is not one atomic
            // snapshot across keys; it is null only when there are no root keys, otherwise
            // possibly an empty array.
            K1[] hashKeys = RootKeys;
            if (hashKeys == null) return null;
            var result = new List<V>();
            foreach (K1 hashKey in hashKeys)
            {
                V[] temp = GetDataElements(hashKey, match);
                if (temp != null) result.AddRange(temp);
            }
            return result.ToArray();
        }

        public V[] GetDataElements(K1 k1, K2 k2)
        {
            // Returns an empty array when k1 exists but k2 does not, and null when k1 is missing.
            return GetDataElements(k1, new[] { k2 });
        }

        /// <summary>
        /// This call is thread safe
        /// </summary>
        public V[] GetDataElements(K1 k1, IEnumerable<K2> k2Keys)
        {
            // K2 keys that are not stored are skipped silently, and a key repeated in k2Keys
            // yields its value once per occurrence.
            ConcurrentDictionary<K2, V> collection = getCollection(k1);
            if (collection == null) return null;
            var result = new List<V>();
            lock (m_cacheAccessLock)
            { // ensuring atomicity while copying the data into the cache
                foreach (K2 key2 in k2Keys)
                {
                    V value;
                    if (collection.TryGetValue(key2, out value))
                    {
                        result.Add((m_cloneOpRecord != null) ? m_cloneOpRecord(value) : value);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the raw stored values without cloning or tracing; null for a missing k1 and for
        /// an empty inner dictionary.
        /// </summary>
        private V[] getDataCollection(K1 k1)
        {
            ConcurrentDictionary<K2, V> dictionaryL2;
            if (!m_dictionaryL1.TryGetValue(k1, out dictionaryL2))
            {
                return null;
            }
            if (dictionaryL2.Count <= 0)
            { // no value in the collection
                return null;
            }
            return dictionaryL2.Values.ToArray();
        }

        /// <summary>
        /// Traces a warning for a missing k1, so every public method that uses it logs on a miss
        /// before returning its own failure value.
        /// </summary>
        private ConcurrentDictionary<K2, V> getCollection(K1 k1)
        {
            ConcurrentDictionary<K2, V> result;
            if (!m_dictionaryL1.TryGetValue(k1, out result))
            {
                Trace.TraceWarning(String.Format("ConcurrentMappedCollectionL2.getDataCollection(): No collection exists for Key1:{0}!", k1));
                return null;
            }
            return result;
        }

        /// <summary>
        /// Each pair goes through destination.Add, so clone delegates apply and a duplicate K2
        /// under the same K1 is logged and skipped. A null source throws ArgumentNullException
        /// naming sourceDictionaryL1.
        /// </summary>
        private static void copyCollection(Dictionary<K1, Dictionary<K2, V>> source, ConcurrentMappedCollectionL2<K1, K2, V> destination)
        {
            if (source == null)
            {
                Trace.TraceError("Invalid Collection object passed for 'Copy'!");
                throw new ArgumentNullException("sourceDictionaryL1", "Invalid Collection object passed for 'Copy'!");
            }
            foreach (var key1 in source.Keys)
            {
                var dictDataL2 = source[key1];
                foreach (var key2 in dictDataL2.Keys)
                {
                    var dataValue = dictDataL2[key2];
                    destination.Add(key1, key2, dataValue);
                }
            }
        }
    }

}
