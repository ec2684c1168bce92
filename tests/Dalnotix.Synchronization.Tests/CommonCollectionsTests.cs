/*
 * Unit tests for the three in-memory caches. Each cache is built with a copy-constructor delegate
 * and then driven through add, read, update and remove. Several tests change a passed-in or
 * returned object and then read the cache again, so a stored record must never share an instance
 * with the caller. Lookups that match nothing are expected to return null rather than an empty
 * array. The bool-returning calls report whether any record was touched.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Models;
using Xunit;

namespace Dalnotix.Synchronization.Tests
{
    /// <summary>
    /// The in-memory caches of the DAL: jobs per container (ConcurrentMappedCollection), documents and folders
    /// per container (L2), notifications per status and container (L3). Records are cloned on the way in and out.
    /// </summary>
    public class CommonCollectionsTests
    {
        /// <summary>
        /// Builds an unsaved Job. Status is cast to long because the model stores it as a long, so
        /// assertions compare against (long)JobStatus values.
        /// </summary>
        private static Job job(long id, long containerId, JobStatus status)
        {
            return new Job { JobId = id, ContainerId = containerId, Status = (long)status };
        }

        [Fact]
        public void MappedCollection_ClonesOnAddAndRead()
        {
            // The delegate is the copy constructor, used to clone records as they enter and leave
            // the cache. Without it, the mutations below would reach the stored record.
            var cache = new ConcurrentMappedCollection<long, Job>(x => new Job(x));
            var added = job(1, 10, JobStatus.Pending);
            cache.Add(10, added);

            // Changing the caller's object after Add must leave the cached copy Pending.
            added.Status = (long)JobStatus.Failed;
            bool found;
            Job read = cache.GetFirstDataElement(10, out found);
            // This changes only the returned clone, so the second read in the assert still sees
            // Pending.
            read.Status = (long)JobStatus.Success;

            Assert.True(found);
            Assert.Equal((long)JobStatus.Pending, cache.GetFirstDataElement(10, out found).Status);
        }

        [Fact]
        public void MappedCollection_UpdatesAndRemovesOnlyMatchingRecords()
        {
            var cache = new ConcurrentMappedCollection<long, Job>(x => new Job(x));
            // The key selector files jobs 1 to 3 under container 10 and job 4 under container 20.
            cache.Add(new[] { job(1, 10, JobStatus.Pending), job(2, 10, JobStatus.Pending), job(3, 10, JobStatus.Failed), job(4, 20, JobStatus.Failed) }, x => x.ContainerId);

            // first matching only, under one key
            Assert.True(cache.Update(10, x => x.Status == (long)JobStatus.Pending, x => x.Status = (long)JobStatus.Processing, true));
            // Two jobs under key 10 were Pending, but the true flag stops after the first match,
            // so exactly one is now Processing.
            Assert.Single(cache.GetDataElements(10, x => x.Status == (long)JobStatus.Processing));

            // RetryFailedJobs: every failed job of every container back to pending
            Assert.True(cache.Update(x => x.Status == (long)JobStatus.ErrorRetriable, x => x.Status = (long)JobStatus.Pending, false));
            Assert.Null(cache.GetDataElements(x => x.Status == (long)JobStatus.Failed));

            // Removes job 1 from key 10 only. Jobs 2 and 3 stay, and they are sorted before
            // comparing because the order within a key is not part of the check.
            Assert.True(cache.Remove(10, x => x.JobId == 1, false));
            Assert.Equal(new long[] { 2, 3 }, cache.GetDataElements(10).Select(x => x.JobId).OrderBy(x => x));
            // A key that was never added gives false rather than an exception.
            Assert.False(cache.Remove(30, x => true, false));

            // The key-less Remove scans every key. Removing container 20's job leaves key 10's
            // jobs, so the cache is not yet empty.
            Assert.True(cache.Remove(x => x.ContainerId == 20, false));
            Assert.False(cache.IsEmpty);
            Assert.True(cache.Remove(x => true, false));
            Assert.True(cache.IsEmpty);
        }

        [Fact]
        public void MappedCollection_FindsFirstMatchAcrossKeys()
        {
            var cache = new ConcurrentMappedCollection<long, Job>(x => new Job(x));
            cache.Add(10, job(1, 10, JobStatus.Success));
            cache.Add(20, job(2, 20, JobStatus.Pending));

            bool found;
            // Key 10 holds only a Success job, so the keyed search returns null and sets found to
            // false.
            Assert.Null(cache.GetFirstMatchingDataElement(10, x => x.Status == (long)JobStatus.Pending, out found));
            Assert.False(found);
            // The key-less overload searches all keys and finds job 2 under key 20.
            Assert.Equal(2, cache.GetFirstMatchingDataElement(x => x.Status == (long)JobStatus.Pending).JobId);
            Assert.True(cache.HasMatchingRecord(x => x.JobId == 1));
            Assert.False(cache.HasMatchingRecord(x => x.JobId == 3));
        }

        [Fact]
        public void L2_KeepsFirstOfDuplicateKeyAndClonesOnUpdate()
        {
            var cache = new ConcurrentMappedCollectionL2<long, long, Folder>(x => new Folder(x));
            cache.Add(10, 1, new Folder { FolderId = 1, FolderName = "first" });
            // A second Add under the same pair of keys is ignored, so the name stays "first".
            cache.Add(10, 1, new Folder { FolderId = 1, FolderName = "second" });

            bool found;
            Assert.Equal("first", cache.GetDataElement(10, 1, out found).FolderName);

            var replacement = new Folder { FolderId = 1, FolderName = "renamed" };
            // Update stores a clone of replacement. Later changes to replacement or to a read copy
            // leave "renamed" in place.
            Assert.True(cache.Update(10, 1, replacement));
            replacement.FolderName = "changed after update";
            cache.GetDataElement(10, 1, out found).FolderName = "changed after read";
            Assert.Equal("renamed", cache.GetDataElement(10, 1, out found).FolderName);

            // The action overload edits the stored record and reports true.
            Assert.True(cache.Update(10, 1, x => x.SelectionState = 2));
            Assert.Equal(2, cache.GetDataElement(10, 1, out found).SelectionState);
            // Returns false when the inner key (folder 2) or the outer key (container 20) is
            // absent.
            Assert.False(cache.Update(10, 2, x => x.SelectionState = 2));
            Assert.False(cache.Update(20, 1, replacement));
        }

        [Fact]
        public void L2_MatchesRemovesAndReportsMissingKeys()
        {
            var cache = new ConcurrentMappedCollectionL2<long, long, Document>(x => new Document(x));
            cache.Add(10, new Dictionary<long, Document>
            {
                { 1, new Document { DocumentId = 1, FolderId = 5 } },
                { 2, new Document { DocumentId = 2, FolderId = 5 } },
                { 3, new Document { DocumentId = 3, FolderId = 6 } },
            });

            // Documents 1 and 2 are in folder 5, so two match. Folder 7 matches none, and the
            // result is null, not empty.
            Assert.Equal(2, cache.GetDataElements(10, x => x.FolderId == 5).Length);
            Assert.Null(cache.GetDataElements(10, x => x.FolderId == 7));

            // Removes both folder-5 documents in one call, leaving only document 3.
            Assert.True(cache.Remove(10, x => x.FolderId == 5));
            Assert.Equal(new long[] { 3 }, cache.GetDataElements(10).Select(x => x.DocumentId));

            long[] missing;
            // Asked for ids 1 and 3 after 1 was removed, the dictionary holds 3 and the out array
            // lists 1 as missing.
            Dictionary<long, Document> present = cache.GetDataAsDictionary(10, new long[] { 1, 3 }, out missing);
            Assert.Equal(new long[] { 3 }, present.Keys);
            Assert.Equal(new long[] { 1 }, missing);
        }

        [Fact]
        public void L3_AddsMatchesUpdatesAndRemovesUnderEachLevel()
        {
            // Three-level cache keyed by notification status, then container, then notification
            // id.
            var cache = new ConcurrentMappedCollectionL3<NotificationStatus, long, long, Notification>(x => new Notification(x));
            cache.Add(NotificationStatus.Failed, 10, 1, new Notification { NotificationId = 1, RetryCount = 0 });
            cache.Add(NotificationStatus.Failed, 20, 2, new Notification { NotificationId = 2, RetryCount = 3 });
            cache.Add(NotificationStatus.Conflict, 10, 3, new Notification { NotificationId = 3 });

            Assert.True(cache.IsPresent(NotificationStatus.Retried, 20, 2));
            Assert.False(cache.IsPresent(NotificationStatus.Success, 10));
            // The status-only overload gathers matches from both containers 10 and 20.
            Assert.Equal(new long[] { 1, 2 }, cache.GetMatchingDataElements(NotificationStatus.Failed, x => true).Select(x => x.NotificationId).OrderBy(x => x));
            // Container 10's only Failed notification has RetryCount 0, so nothing matches and
            // null comes back.
            Assert.Null(cache.GetMatchingDataElements(NotificationStatus.Failed, 10, x => x.RetryCount > 0));

            bool found;
            // Sets 9 only on the returned clone. The stored notification keeps RetryCount 0.
            cache.GetDataElement(NotificationStatus.Failed, 10, 1, out found).RetryCount = 9;
            Assert.True(found);
            // Increments each Failed record that passes the predicate. Notification 1 goes from 0
            // to 1, while notification 2 is expected to stay at 3, so 3 must fail the
            // Job.MAX_RETRY_COUNT test.
            Assert.True(cache.Update(NotificationStatus.Failed, x => x.RetryCount < Job.MAX_RETRY_COUNT, x => x.RetryCount++));
            Assert.Equal(1, cache.GetDataElement(NotificationStatus.Failed, 10, 1, out found).RetryCount);
            Assert.Equal(3, cache.GetDataElement(NotificationStatus.Failed, 20, 2, out found).RetryCount);

            // The first removal finds notification 1. The second finds nothing and reports false.
            Assert.True(cache.Remove(NotificationStatus.Failed, 10, 1));
            Assert.False(cache.Remove(NotificationStatus.Failed, 10, 1));
            Assert.Equal(2, cache.GetAllDataElements(null).Length);
            Assert.True(cache.Remove(NotificationStatus.Conflicted));
            Assert.Equal(new long[] { 2 }, cache.GetAllDataElements(null).Select(x => x.NotificationId));
        }
    }
}
