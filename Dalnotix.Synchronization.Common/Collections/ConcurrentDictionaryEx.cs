using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dalnotix.Synchronization.Common.Collections
{
	/// <summary>
	/// Thread safe dictionary holding one data element per Key. Elements are cloned (when a clone delegate is given) on the way in and out,
	/// so callers never hold a reference into the collection.
	/// </summary>
	/// <typeparam name="K">Type of Key.</typeparam>
	/// <typeparam name="V">Type of data elements.</typeparam>
	public sealed class ConcurrentDictionaryEx<K, V>
	{
		private readonly ConcurrentDictionary<K, V> m_dictionary;
		private readonly Func<V, V>                 m_cloneOpRecord;
		/// <summary>
		/// Guards every compound step, such as lookup-then-clone or filter-then-copy, because
		/// ConcurrentDictionary only makes single calls atomic. IsEmpty reads without it.
		/// </summary>
		private readonly object                     m_cacheAccessLock;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConcurrentDictionaryEx{K, V}"/> class.
		/// </summary>
		/// <param name="cloneOpRecord">A delegate whose implementation identifies how to 'clone' each data element of type 'V'.</param>
		public ConcurrentDictionaryEx(Func<V, V> cloneOpRecord)
		{
			m_cloneOpRecord   = cloneOpRecord;
			m_cacheAccessLock = new object();
			m_dictionary      = new ConcurrentDictionary<K, V>();
		}

		/// <summary>
		/// <c>true</c> if no element is stored.
		/// </summary>
		public bool IsEmpty
		{
			get { return m_dictionary.IsEmpty; }
		}

		/// <summary>
		/// Returns (a clone of) the element stored under the given Key.
		/// </summary>
		/// <param name="key">The Key to look for.</param>
		/// <param name="isElementPresent"><c>true</c> if an element is stored under the Key.</param>
		/// <returns>The element if found; otherwise, <c>default(V)</c>.</returns>
		public V GetElement(K key, out bool isElementPresent)
		{
			lock (m_cacheAccessLock)
			{
				V value;
				isElementPresent = m_dictionary.TryGetValue(key, out value);
				// Callers get a clone when a clone delegate is given, so changing the returned
				// value does not change the stored element.
				return isElementPresent ? clone(value) : default(V);
			}
		}

		/// <summary>
		/// Returns (clones of) all elements.
		/// </summary>
		/// <returns>An array of all elements; <c>null</c> if there are none.</returns>
		public V[] GetAllElements()
		{
			return GetMatchingElements(null);
		}

		/// <summary>
		/// Returns (clones of) the elements that match the given predicate.
		/// </summary>
		/// <param name="match">A predicate that returns true for the wanted elements; <c>null</c> matches all.</param>
		/// <returns>An array of the matching elements; <c>null</c> if there are none.</returns>
		public V[] GetMatchingElements(Predicate<V> match)
		{
			lock (m_cacheAccessLock)
			{
				// A null match selects every element. An empty result becomes null, so callers
				// must test for null rather than for Length 0.
				V[] result = m_dictionary.Values.Where(x => match == null || match(x)).Select(clone).ToArray();
				return result.Length > 0 ? result : null;
			}
		}

		/// <summary>
		/// Adds (a clone of) the element under the given Key, replacing the element stored there.
		/// </summary>
		public bool Add(K key, V dataElement)
		{
			lock (m_cacheAccessLock)
			{
				// The indexer overwrites any element already stored under the key, so this always
				// returns true.
				m_dictionary[key] = clone(dataElement);
				return true;
			}
		}

		/// <summary>
		/// Adds (clones of) the given elements, each under the Key given by <paramref name="keyIdentifier"/>.
		/// </summary>
		public bool Add(V[] dataElements, Func<V, K> keyIdentifier)
		{
			// Each element takes the lock separately through the single-element Add, so other
			// threads can see part of a batch. A null array throws.
			foreach (V dataElement in dataElements)
			{
				Add(keyIdentifier(dataElement), dataElement);
			}

			// This is false only for an empty array, because each single Add returns true.
			return dataElements.Length > 0;
		}

		/// <summary>
		/// Updates the element stored under the given Key with the given <paramref name="updater"/>.
		/// </summary>
		/// <returns><c>true</c> if an element is stored under the Key; otherwise, <c>false</c>.</returns>
		public bool Update(K key, Action<V> updater)
		{
			lock (m_cacheAccessLock)
			{
				V value;
				if (!m_dictionary.TryGetValue(key, out value))
				{
					return false;
				}

				// The updater receives the stored element itself, not a clone, so its changes
				// persist. It runs under the lock, so a slow updater delays every locked call.
				updater(value);
				return true;
			}
		}

		/// <summary>
		/// Updates the elements that match the given predicate with the given <paramref name="updater"/>.
		/// </summary>
		/// <returns><c>true</c> if at least one element matched; otherwise, <c>false</c>.</returns>
		public bool Update(Predicate<V> match, Action<V> updater)
		{
			lock (m_cacheAccessLock)
			{
				// Matches are listed before the updater runs, so the updater never runs while the
				// dictionary is being enumerated.
				List<V> matching = m_dictionary.Values.Where(x => match(x)).ToList();
				matching.ForEach(updater);
				return matching.Count > 0;
			}
		}

		/// <summary>
		/// Removes the element stored under the given Key.
		/// </summary>
		/// <returns><c>true</c> if an element was removed; otherwise, <c>false</c>.</returns>
		public bool Remove(K key)
		{
			lock (m_cacheAccessLock)
			{
				V value;
				return m_dictionary.TryRemove(key, out value);
			}
		}

		/// <summary>
		/// Removes the elements that match the given predicate.
		/// </summary>
		/// <returns><c>true</c> if at least one element was removed; otherwise, <c>false</c>.</returns>
		public bool Remove(Predicate<V> match)
		{
			lock (m_cacheAccessLock)
			{
				// Keys are collected first and removed afterwards, so the dictionary is not
				// changed while it is being enumerated.
				List<K> keys = m_dictionary.Where(x => match(x.Value)).Select(x => x.Key).ToList();
				V value;
				keys.ForEach(x => m_dictionary.TryRemove(x, out value));
				return keys.Count > 0;
			}
		}

		/// <summary>
		/// Removes all elements.
		/// </summary>
		public void Clear()
		{
			lock (m_cacheAccessLock)
			{
				m_dictionary.Clear();
			}
		}

		private V clone(V value)
		{
			// A null value, or a missing clone delegate, passes through unchanged. For example, a
			// null V stays null.
			return (m_cloneOpRecord != null && value != null) ? m_cloneOpRecord(value) : value;
		}
	}
}
