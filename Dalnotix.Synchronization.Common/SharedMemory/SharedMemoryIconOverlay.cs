/*
 * Lets a client process and a serving process trade icon-overlay questions and answers through one
 * named memory-mapped file guarded by one named mutex. The mapping is split into a binary header,
 * a questions segment and an answers segment. The header records whether the server is serving,
 * the byte sizes of the two segments and request counters. A client appends a question with
 * GetAnswer, polls the answers segment until its answer appears, then removes that answer. The
 * server calls AnswerAllQuestions to answer every pending question, merge the results with answers
 * still waiting to be collected, and empty the questions segment. Public members take the mutex
 * once and pass false to the helpers they call, since the mutex is already held.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using System.Threading;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
    internal sealed class SharedMemoryIconOverlay : SharedMemoryBase
    {
        #region Constructors

        /// <summary>
        /// Uses an answer and question lifetime of 3000 ms, which replaces the 4000 ms field
        /// initializer.
        /// </summary>
        internal SharedMemoryIconOverlay(MemoryMappedFileAccess accessType) : this(accessType, 3000) { }

        /// <summary>
        /// Age in milliseconds after which questions and answers are dropped when read back. The
        /// constructor always overwrites it.
        /// </summary>
        readonly long _answerExpiryInMS = 4 * 1000; //4s

        public SharedMemoryIconOverlay(MemoryMappedFileAccess accessType, long answerExpiryInMS)
            : base(_memoryMappedFileName, _mutexIdentifier, _totalCapacityInBytes, accessType)
        {
            this._answerExpiryInMS = answerExpiryInMS;
        }

        /// <summary>
        /// Lays out the three segments one after another from the start of the mapping. Each entry
        /// is (offset, capacity). With H as SharedDataHeader.SizeInBytes and 102400 / 4 = 25600,
        /// the header is (0, H), the questions segment is (H, 25600) and the answers segment is (H
        /// + 25600, 25600).
        /// </summary>
        static SharedMemoryIconOverlay()
        {
            var segmentSizes = new[]{
                                SharedDataHeader.SizeInBytes, 
                                (long)(_totalCapacityInBytes / 4), 
                                (long)(_totalCapacityInBytes / 4) 
            };
            _offsetsOfSegments = new KeyValuePair<long, long>[segmentSizes.Length];
            long offset = 0;

            // Each offset is the previous offset plus the previous segment's size, so the segments
            // never overlap. The order of segmentSizes must match the numeric values of
            // SegmentType.
            for (int s = 0; s < segmentSizes.Length; s++)
            {
                offset = offset + (s == 0 ? 0 : segmentSizes[s - 1]);
                _offsetsOfSegments[s] = new KeyValuePair<long, long>(offset, segmentSizes[s]);
            }
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// Returns a view limited to one segment's offset and capacity, sharing the class mutex. It
        /// returns null when not ready, so every caller checks IsReady first.
        /// </summary>
        private MemoryMappedViewReader getReader(SegmentType segmentType)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return null;
            }
            var offsetAndCapacity = getOffsetAndCapacity(segmentType);
            return new MemoryMappedViewReader(
                _mmf,
                MemoryMappedFileAccess.ReadWrite,
                _mutex,
                offsetAndCapacity.Key,
                offsetAndCapacity.Value);
        }

        /// <summary>
        /// The getter takes the mutex for a single header read. The setter writes a fresh,
        /// all-default header when given null, which also resets both segment sizes and the
        /// counters.
        /// </summary>
        internal SharedDataHeader Header
        {
            get
            {
                return getHeader(true);
            }
            set
            {
                if (!IsReady)
                {
                    Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                    return;
                }
                var h = value;
                if (h == null)
                    h = new SharedDataHeader();
                setHeader(h, true);
            }
        }

        /// <summary>
        /// The getter reads the header and the questions under one mutex hold, so the size it uses
        /// matches the bytes it reads. A size of zero or below means the segment is empty and
        /// yields null.
        /// </summary>
        internal IOvlQuestion[] Questions
        {
            get
            {
                if (!IsReady)
                {
                    Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                    return null;
                }
                using (var syncLock = new SyncLock(true, _mutex))
                {
                    var useLock = false;
                    var header = getHeader(useLock);
                    if (header == null || header.SegmentSizeQuestions <= 0) return null;
                    var qs = getQuestions(useLock, header.SegmentSizeQuestions);
                    return qs;
                }
            }
            // Null empties the segment by recording size 0. If the write fails, setQuestions
            // returns -1, which is stored as the size and is also read back as empty.
            set
            {
                if (!IsReady)
                {
                    Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                    return;
                }
                using (var syncLock = new SyncLock(true, _mutex))
                {
                    long segmentSize = 0;
                    var useLock = false;
                    var qs = value;
                    if (qs != null)
                        segmentSize = setQuestions(qs, useLock);
                    var header = getHeader(useLock);
                    if (header == null)
                        header = new SharedDataHeader();
                    header.SegmentSizeQuestions = segmentSize;
                    setHeader(header, useLock);
                }
            }
        }

        /// <summary>
        /// Same pattern as Questions, applied to the answers segment. Expired answers are already
        /// filtered out of the result.
        /// </summary>
        internal IOvlAnswer[] Answers
        {
            get
            {
                if (!IsReady)
                {
                    Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                    return null;
                }
                using (var syncLock = new SyncLock(true, _mutex))
                {
                    var useLock=false;
                    var header = getHeader(useLock);
                    if (header == null || header.SegmentSizeAnswers <= 0) return null;
                    var qs = getAnswers(useLock,header.SegmentSizeAnswers);
                    return qs;
                }
            }
            // Writes the answers first, then records their byte count in the header. A null value
            // or a failed write leaves a size of 0 or below, which readers treat as no answers.
            set
            {
                if (!IsReady)
                {
                    Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                    return;
                }
                using (var syncLock = new SyncLock(true, _mutex))
                {
                    long segmentSize = 0;
                    var useLock = false;
                    var answers = value;
                    if (answers != null)
                        segmentSize = setAnswers(answers, useLock);
                    var header = getHeader(false);
                    if (header == null)
                        header = new SharedDataHeader();
                    header.SegmentSizeAnswers = segmentSize;
                    setHeader(header, useLock);
                }
            }
        }

        /// <summary>
        /// returns the percent(%) of successful requests made and the total count of requests made
        /// </summary>
        public KeyValuePair<float, long> GetOpMetrics()
        {
            var header = this.Header;
            if (header == null || header.CountOfAllRequests <= 0)
                return new KeyValuePair<float, long>(0, 0);
            var percent = (float)(100 * ((double)header.CountOfSuccessfulRequests / header.CountOfAllRequests));
            return new KeyValuePair<float, long>(percent, header.CountOfAllRequests);
        }

        /// <summary>
        /// Marks the server as not serving and discards all pending questions and answers. The
        /// request counters are kept. After this, addQuestion refuses new questions until
        /// AnswerAllQuestions sets the flag again.
        /// </summary>
        public void Stop()
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return;
            }
            using (var syncLock = new SyncLock(true, _mutex))
            {
                var useLock = false;
                var header = getHeader(useLock);
                if (header == null)
                    return;
                header.IsServerReady = 0;
                header.SegmentSizeAnswers = 0;
                header.SegmentSizeQuestions = 0;
                setHeader(header, useLock);
            }
        }

        /// <summary>
        /// Server side of the exchange, holding the mutex for the whole pass. It reports false only
        /// when the shared memory is not ready. An empty questions segment still returns true after
        /// marking the server ready.
        /// </summary>
        public bool AnswerAllQuestions(Func<IOvlQuestion, IconOvlStatus> resultCalculator, int timeOutInMS)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return false;
            }
            using (var syncLock = new SyncLock(true, _mutex, timeOutInMS))
            {
                var useLock = false;
                var header = getHeader(useLock);
                if (header == null)
                    return true;
                // Setting this flag is what lets clients' addQuestion succeed, so it must be
                // written even when there is nothing to answer.
                if (header.IsServerReady <= 0)
                {
                    header.IsServerReady = 1;
                    setHeader(header, useLock);
                }
                if (header.SegmentSizeQuestions <= 0)
                    return true;
                var qs = getQuestions(useLock, header.SegmentSizeQuestions);
                if (qs == null)
                    return true;
                // The new answers are merged with answers still waiting to be collected by their
                // clients, so one pass does not erase another client's pending reply.
                var answers = calculateAnswersCombiningWithExistingOnes(header.SegmentSizeAnswers, qs, resultCalculator);
                // Reset first so a null merge result leaves the answers segment recorded as empty
                // rather than at its old size.
                header.SegmentSizeAnswers = 0;
                if (answers != null)
                {
                    header.SegmentSizeAnswers = setAnswers(answers, useLock);
                }
                // Every question read in this pass has now been answered, so the questions segment
                // is emptied.
                header.SegmentSizeQuestions = 0;
                setHeader(header, useLock);
            }
            return true;
        }

        /// <summary>
        /// Client round trip: queue the question, poll up to timeOutInMS for a matching answer,
        /// then delete that answer. Deleting it keeps the segment from filling and is where the
        /// success counter is incremented. Null means the question was refused or timed out.
        /// </summary>
        public IOvlAnswer GetAnswer(IOvlQuestion q, int timeOutInMS)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return null;
            }
            ////adding the question
            var success = addQuestion(q);
            if (!success)
            {
                Trace.TraceError("Failed to add IOvlQuestion object:{0}!", q);
                return null;
            }
            ///polling for answer
            var ans = pollAndExtractAnswer(q, timeOutInMS);
            if (ans != null)
            {
                ///remove it so next request could be processed
                if (!removeAnswer(q, false))
                    Trace.TraceWarning("Unable to remove answer from Shared Memory!");
            }
            return ans;
        }

        /// <summary>
        /// Numeric values index _offsetsOfSegments, so their order must stay header, questions,
        /// answers.
        /// </summary>
        public enum SegmentType
        {
            Header = 0,
            Questions = 1,
            Answers = 2
        }

        /// <summary>
        /// Rewrites the whole questions segment as the old questions plus the new one, under one
        /// mutex hold. Old questions past their lifetime are dropped by getQuestions during the
        /// rewrite. It fails when the header says the server is not serving.
        /// </summary>
        private bool addQuestion(IOvlQuestion question)
        {
            using (var syncLock = new SyncLock(true, _mutex))
            {
                long segmentSize = 0;
                var useLock = false;
                var qs = new List<IOvlQuestion>();
                var header = getHeader(useLock);
                if (header != null && header.IsServerReady <= 0)
                {
                    if (header.IsServerReady <= 0)
                        Trace.TraceWarning("Server stopped serving requests!");
                    return false;
                }
                ///if there are already some questions
                if (header.SegmentSizeQuestions > 0)
                {
                    ///add all old questions
                    var oqs = getQuestions(useLock, header.SegmentSizeQuestions);
                    if (oqs != null && oqs.Length > 0)
                        qs.AddRange(oqs);
                }
                ///add new question
                qs.Add(question);
                segmentSize = setQuestions(qs.ToArray(), useLock);
                // The header is read again after the questions are written, and only its questions
                // size and request count are changed before it is written back.
                header = getHeader(useLock);
                if (header == null)
                    header = new SharedDataHeader();
                // Counts every accepted question. GetOpMetrics compares this against the answers
                // actually collected.
                header.CountOfAllRequests++;
                header.SegmentSizeQuestions = segmentSize;
                setHeader(header, useLock);
                return true;
            }
        }

        /// <summary>
        /// Reads countOfBytesToRead bytes from the questions segment and parses them. Expired
        /// questions are dropped, and null is returned when none are left. A size of 0, a negative
        /// size, or a size larger than the segment capacity is rejected before reading.
        /// </summary>
        IOvlQuestion[] getQuestions(bool useLock, long countOfBytesToRead)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return null;
            }
            if (!isWithinSegmentCapacity(SegmentType.Questions, countOfBytesToRead))
                return null;
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                using (var reader = this.getReader(SegmentType.Questions))
                {
                    IOvlQuestion[] qsFromSharedMemory;
                    if (reader.ReadData(false, countOfBytesToRead, out qsFromSharedMemory, this.deserializeQuestions))
                    {
                        if (qsFromSharedMemory != null && qsFromSharedMemory.Length > 0)
                            qsFromSharedMemory = filterOutExpiredQuestion(qsFromSharedMemory);
                        return qsFromSharedMemory;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the byte count written, including the terminator, which callers store as the
        /// segment size. It returns -1 on failure.
        /// </summary>
        long setQuestions(IOvlQuestion[] qs, bool useLock)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return -1;
            }
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                using (var reader = this.getReader(SegmentType.Questions))
                {
                    return reader.WriteData(false, qs, this.serializeQuestions);
                }
            }
        }

        /// <summary>
        /// Mirror of getQuestions for the answers segment, dropping answers older than
        /// _answerExpiryInMS.
        /// </summary>
        IOvlAnswer[] getAnswers(bool useLock, long countOfBytesToRead)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return null;
            }
            if (!isWithinSegmentCapacity(SegmentType.Answers, countOfBytesToRead))
                return null;
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                using (var reader = this.getReader(SegmentType.Answers))
                {
                    IOvlAnswer[] answersFromSharedMemory;
                    if (reader.ReadData(false, countOfBytesToRead, out answersFromSharedMemory, this.deserializeAnswers))
                    {
                        if (answersFromSharedMemory != null && answersFromSharedMemory.Length > 0)
                            answersFromSharedMemory = filterOutExpiredAnswers(answersFromSharedMemory);
                        return answersFromSharedMemory;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The returned byte count, including the terminator, becomes header.SegmentSizeAnswers.
        /// </summary>
        long setAnswers(IOvlAnswer[] answers, bool useLock)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return -1;
            }
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                using (var reader = this.getReader(SegmentType.Answers))
                {
                    return reader.WriteData(false, answers, this.serializeAnswers);
                }
            }
        }

        /// <summary>
        /// Sleeps 100 ms before each check, so even a timeout of 0 performs one check after that
        /// first sleep. Each check reads Answers, which takes the mutex on its own, so the server
        /// can write between polls.
        /// </summary>
        IOvlAnswer pollAndExtractAnswer(IOvlQuestion q, int timeOutInMS)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            do
            {
                Thread.Sleep(_durationBeforeStartingPollingForAnswerInMS);
                var answers = this.Answers;
                if (answers != null && answers.Length > 0)
                {
                    // Answers are matched to the question by process id, thread id, timestamp and
                    // path, so two identical paths from different threads or moments are kept
                    // apart.
                    var indexOfAnswer = Array.FindIndex(answers, x => isEqual(x, q));
                    if (indexOfAnswer >= 0)
                        return answers[indexOfAnswer];
                }
            } while (stopWatch.Elapsed.TotalMilliseconds < timeOutInMS);
            Trace.TraceWarning("Timeout [{0}ms] occured while waiting for Answer to Question:{1}.",
                timeOutInMS,
                q);
            return null;
        }

        /// <summary>
        /// Rewrites the questions segment without the first matching question. It records size 0
        /// when none remain, rather than writing an empty list, because the serializer rejects an
        /// empty array.
        /// </summary>
        bool removeQuestion(IOvlQuestion q, bool useLock)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return false;
            }
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                var useSharedMemoryLock = false;
                var header = getHeader(useSharedMemoryLock);
                if (header == null)
                {
                    Trace.TraceError("Unable to read from Shared Memory - Header Info not present!!");
                    return false;
                }
                if (header.SegmentSizeQuestions <= 0)
                {
                    Trace.TraceError("Unable to find Question for removal!");
                    return false;
                }
                var questionArray = getQuestions(useSharedMemoryLock, header.SegmentSizeQuestions);
                if (questionArray == null || questionArray.Length <= 0)
                {
                    Trace.TraceError("Unable to find Question for removal!");
                    return false;
                }
                var questionList = new List<IOvlQuestion>(questionArray);
                var index = questionList.FindIndex(x => isEqual(x, q));
                if (index >= 0)
                    questionList.RemoveAt(index);
                else
                    return false;
                header.SegmentSizeQuestions = 0;
                if (questionList.Count > 0)
                    header.SegmentSizeQuestions = setQuestions(questionList.ToArray(), useSharedMemoryLock);
                setHeader(header, useSharedMemoryLock);
            }
            return true;
        }

        /// <summary>
        /// Same rewrite scheme as removeQuestion for answers. A successful removal is the only
        /// place CountOfSuccessfulRequests grows. Returning false when nothing matches leaves the
        /// header untouched.
        /// </summary>
        bool removeAnswer(IOvlQuestion q, bool useLock)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return false;
            }
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                var useSharedMemoryLock = false;
                var header = getHeader(useSharedMemoryLock);
                if (header == null)
                {
                    Trace.TraceError("Unable to read from Shared Memory - Header Info not present!!");
                    return false;
                }
                if (header.SegmentSizeAnswers <= 0)
                {
                    return false;
                }
                var answerArray = getAnswers(useSharedMemoryLock, header.SegmentSizeAnswers);
                if (answerArray == null || answerArray.Length <= 0)
                {
                    Trace.TraceError("Unable to find answer for removal!");
                    return false;
                }
                var answerList = new List<IOvlAnswer>(answerArray);
                var index = answerList.FindIndex(x => isEqual(x, q));
                if (index >= 0)
                {
                    answerList.RemoveAt(index);
                    ////calculating stats
                    header.CountOfSuccessfulRequests++;
                }
                else
                    return false;
                header.SegmentSizeAnswers = 0;
                if (answerList.Count > 0)
                    header.SegmentSizeAnswers = setAnswers(answerList.ToArray(), useSharedMemoryLock);
                setHeader(header, useSharedMemoryLock);
            }
            return true;
        }

        /// <summary>
        /// Answers every question, then unions them with the stored answers. The fresh answers go
        /// into the set first, and a HashSet keeps its existing element on a union, so where the
        /// comparer finds a duplicate, the fresh answer wins over the stored one.
        /// </summary>
        private IOvlAnswer[] calculateAnswersCombiningWithExistingOnes(long segmentSizeAnswers, IOvlQuestion[] qs, Func<IOvlQuestion, IconOvlStatus> resultCalculator)
        {
            if (qs == null)
                return null;
            var useLock = false; //since already taken care at function level
            var currentAnswers = Array.ConvertAll(qs, x => answerQuestion(x, resultCalculator));
            if (currentAnswers == null || currentAnswers.Length <= 0)
                return null;
            var isu = new HashSet<IOvlAnswer>(new ISharedMemoryDataComparer());
            isu.UnionWith(currentAnswers);
            if (segmentSizeAnswers > 0)
            {
                var answersFromSharedMemory = getAnswers(useLock, segmentSizeAnswers);
                if (answersFromSharedMemory != null)
                    isu.UnionWith(answersFromSharedMemory);
            }
            if (isu.Count <= 0)
                return null;
            return isu.ToArray();
        }

        private IOvlAnswer[] filterOutExpiredAnswers(IOvlAnswer[] a)
        {
            if (a == null || a.Length <= 0)
                return null;
            // hasExpired compares against timestamps in ticks. For example, a 3000 ms limit drops
            // an answer whose TimeStamp is more than 30,000,000 ticks behind DateTime.Now.
            var filteredCollection = a.Where(x => !hasExpired(x.TimeStamp, _answerExpiryInMS));
            // An all-expired array becomes null, so callers see it the same way as an empty
            // segment.
            if (filteredCollection.Count() > 0)
                return filteredCollection.ToArray();
            return null;
        }

        private IOvlQuestion[] filterOutExpiredQuestion(IOvlQuestion[] qs)
        {
            if (qs == null || qs.Length <= 0)
                return null;
            // Questions are aged with the same limit as answers.
            var filteredCollection = qs.Where(x => !hasExpired(x.TimeStamp, _answerExpiryInMS));
            if (filteredCollection.Count() > 0)
                return filteredCollection.ToArray();
            return null;
        }

        static bool hasExpired(long timestamp, long thresholdInMs)
        {
            // The timestamp is taken as DateTime ticks of local time, at 100 ns each. The elapsed
            // ticks are turned into a TimeSpan to get milliseconds.
            var elapsedTimeAfterExpiry = new TimeSpan(DateTime.Now.Ticks - timestamp);
            return elapsedTimeAfterExpiry.TotalMilliseconds > thresholdInMs;
        }

        /// <summary>
        /// A throwing calculator still produces an answer with status Undefined. The client then
        /// gets a reply instead of waiting for its timeout.
        /// </summary>
        IOvlAnswer answerQuestion(IOvlQuestion question, Func<IOvlQuestion, IconOvlStatus> resultCalculator)
        {
            var status = IconOvlStatus.Undefined;
            try
            {
                status = resultCalculator(question);
            }
            catch (Exception e)
            {
                Trace.TraceError("Failed to determine state of Icon Overlay for:{0}!Exception Caught:{1}",
                    question.FileAbsolutePath, e.Message);
                Trace.TraceError(e.StackTrace);
            }
            var answer = new IOvlAnswer(question, status);
            return answer;
        }

        /// <summary>
        /// The header has a fixed size, so it is always read as exactly
        /// SharedDataHeader.SizeInBytes bytes. A failed read returns null.
        /// </summary>
        SharedDataHeader getHeader(bool useLock)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return null;
            }
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                using (var reader = this.getReader(SegmentType.Header))
                {
                    SharedDataHeader h;
                    if (reader.ReadData(false, SharedDataHeader.SizeInBytes, out h, this.deserializeHeader))
                        return h;
                }
            }
            return null;
        }

        long setHeader(SharedDataHeader h, bool useLock)
        {
            if (!IsReady)
            {
                Trace.TraceWarning("Unable to read from Shared Memory - may be due to unable to initialize sync. objects!");
                return -1;
            }
            using (var syncLock = new SyncLock(useLock, _mutex))
            {
                using (var reader = this.getReader(SegmentType.Header))
                {
                    return reader.WriteData(false, h, this.serializeHeader);
                }
            }
        }

        #region Serialization/De-Serialization

        /// <summary>
        /// Questions are stored as text, one serialized question per line. A serialized question
        /// containing a newline would be read back as two entries. An empty array is refused with
        /// -1, so callers record an empty segment as size 0 instead.
        /// </summary>
        long serializeQuestions(MemoryMappedViewStream s,IOvlQuestion[] qs, long segmentCapacity)
        {
            if (qs.Length <= 0)
            {
                Trace.TraceError("Invalid # of Questions sent for serialization!");
                return -1;
            }
            var strArray = qs.Select(x => x.Serialize()).ToArray();
            var serializedStringData = string.Join(_lineSeparator, strArray);
            return serializeStringData(s, serializedStringData, segmentCapacity);
        }

        long serializeAnswers(MemoryMappedViewStream s,IOvlAnswer[] answers, long segmentCapacity)
        {
            if (answers.Length <= 0)
            {
                Trace.TraceError("Invalid # of answers sent for serialization!");
                return -1;
            }
            var strArray = answers.Select(x => x.Serialize()).ToArray();
            var serializedStringData = string.Join(_lineSeparator, strArray);
            return serializeStringData(s, serializedStringData, segmentCapacity);
        }

        /// <summary>
        /// Writes five values in the exact order that deserializeHeader reads back as five Int64
        /// values. Changing either order corrupts every field after the change.
        /// </summary>
        long serializeHeader(MemoryMappedViewStream s,SharedDataHeader h, long segmentCapacity)
        {
            if (segmentCapacity < 24)
            {
                Trace.TraceError("Segment size is not enough to write header info!");
                return -1;
            }
            using (var bw = new BinaryWriter(s, Encoding.UTF8))
            {
                bw.Write(h.IsServerReady);
                bw.Write(h.SegmentSizeQuestions);
                bw.Write(h.SegmentSizeAnswers);
                bw.Write(h.CountOfAllRequests);
                bw.Write(h.CountOfSuccessfulRequests);
                // The stream position after the writes is reported as the number of bytes written.
                return bw.BaseStream.Position;
            }
        }

        /// <summary>
        /// The length check includes the appended 0 terminator. With a 25600-byte segment, at most
        /// 25598 text bytes fit, because 25599 text bytes plus the terminator reach 25600 and are
        /// rejected by the &gt;= test.
        /// </summary>
        long serializeStringData(MemoryMappedViewStream s,string serializedStringData, long segmentCapacity)
        {
            var qBytes = convertToBytes(serializedStringData);
            if (qBytes.Length >= segmentCapacity)
            {
                Trace.TraceError(
                    "Unable to write to Shared Memory due to insufficient capacity [Required:{0}; Capacity:{1}]!",
                    qBytes.Length, segmentCapacity);
                return -1;
            }
            using (var bw = new BinaryWriter(s, Encoding.UTF8))
            {
                bw.Write(qBytes, 0, qBytes.Length);
                // The returned length counts the terminator, so readers read it too and
                // convertToString cuts the text there.
                return qBytes.Length;
            }
        }

        /// <summary>
        /// The byte count is ignored, since the header layout is fixed at five Int64 fields.
        /// </summary>
        SharedDataHeader deserializeHeader(MemoryMappedViewStream s,long countOfBytesToRead)
        {
            var h = new SharedDataHeader();
            using (var br = new BinaryReader(s, Encoding.UTF8))
            {
                h.IsServerReady = br.ReadInt64();
                h.SegmentSizeQuestions = br.ReadInt64();
                h.SegmentSizeAnswers = br.ReadInt64();
                h.CountOfAllRequests = br.ReadInt64();
                h.CountOfSuccessfulRequests = br.ReadInt64();
            }
            return h;
        }

        /// <summary>
        /// Splits the text on newlines and skips empty lines. One bad line makes the whole batch
        /// null, and no lines also gives null.
        /// </summary>
        IOvlQuestion[] deserializeQuestions(MemoryMappedViewStream s,long countOfBytesToRead)
        {
            var qBytes = readBytes(s, countOfBytesToRead);
            var qString = convertToString(qBytes);
            var qStrings = qString.Split(_lineSeparator.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            var qs = new List<IOvlQuestion>();
            foreach (var q in qStrings)
            {
                var qObj = new IOvlQuestion();
                if (!qObj.Deserialize(q))
                {
                    Trace.TraceError("Failed to De-serialize IOvlQuestion object from string:{0}!", q);
                    return null;
                }
                qs.Add(qObj);
            }
            return qs.Count == 0 ? null : qs.ToArray();
        }

        /// <summary>
        /// Same all-or-nothing parse as deserializeQuestions, applied to answers.
        /// </summary>
        IOvlAnswer[] deserializeAnswers(MemoryMappedViewStream va, long countOfBytesToRead)
        {
            var ansBytes = readBytes(va, countOfBytesToRead);
            var ansString = convertToString(ansBytes);
            var ansStrings = ansString.Split(_lineSeparator.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            var anss = new List<IOvlAnswer>();
            foreach (var ans in ansStrings)
            {
                var ansObj = new IOvlAnswer();
                if (!ansObj.Deserialize(ans))
                {
                    Trace.TraceError("Failed to De-serialize IOvlAnswer object from string:{0}!", ans);
                    return null;
                }
                anss.Add(ansObj);
            }
            return anss.Count == 0 ? null : anss.ToArray();
        }

        /// <summary>
        /// Reads the bytes one at a time. BinaryReader.ReadByte throws at end of stream, so a count
        /// past the view's end ends in an exception rather than a short array.
        /// </summary>
        private byte[] readBytes(MemoryMappedViewStream s, long countOfBytesToRead)
        {
            var bytes = new byte[countOfBytesToRead];
            using (var br = new BinaryReader(s, Encoding.UTF8))
            {
                for (long i = 0; i < countOfBytesToRead; i++)
                {
                    var b = br.ReadByte();
                    bytes[i] = b;
                }
                return bytes;
            }
        }

        /// <summary>
        /// The trailing 0 marks the end of the text, so any stale bytes after it in the segment are
        /// never parsed.
        /// </summary>
        static byte[] convertToBytes(string str)
        {
            var b = Encoding.UTF8.GetBytes(str);
            var newList = new List<byte>(b);
            newList.Add(0); //terminator
            return newList.ToArray();
        }

        static string convertToString(byte[] bytes)
        {
            var s = Encoding.UTF8.GetString(bytes);
            return trimConsideringNullCharacter(s);
        }

        /// <summary>
        /// Keeps only the text before the first NUL. For example, "a\nb\0xyz" becomes "a\nb".
        /// </summary>
        private static string trimConsideringNullCharacter(string s)
        {
            var indexOfTerminationChar = s.IndexOf('\0');
            if (indexOfTerminationChar < 0) return s;
            return s.Substring(0, indexOfTerminationChar);
        }
        #endregion

        private KeyValuePair<long, long> getOffsetAndCapacity(SegmentType segmentType)
        {
            return _offsetsOfSegments[((int)segmentType)];
        }

        /// <summary>
        /// Accepts sizes from 1 up to the segment capacity. Zero, negative or oversized values
        /// recorded in the header are logged and treated as unreadable.
        /// </summary>
        private bool isWithinSegmentCapacity(SegmentType segmentType, long countOfBytesToRead)
        {
            var capacity = getOffsetAndCapacity(segmentType).Value;
            if (countOfBytesToRead > 0 && countOfBytesToRead <= capacity)
                return true;
            Trace.TraceError("Invalid size [{0}] of {1} segment in Shared Memory [Capacity:{2}]!",
                countOfBytesToRead, segmentType, capacity);
            return false;
        }

        /// <summary>
        /// The path is compared ignoring case, while process id, thread id and timestamp must match
        /// exactly.
        /// </summary>
        private static bool isEqual(IOvlQuestion q1, IOvlQuestion q2)
        {
            return  q1.ProcessId == q2.ProcessId &&
                    q1.ThreadId == q2.ThreadId &&
                    q1.TimeStamp == q2.TimeStamp &&
                    string.Compare(q1.FileAbsolutePath, q2.FileAbsolutePath, true) == 0;
        }
        #endregion

        protected override void doCleanup()
        {
            base.doCleanup();
        }

        #region Private Member(s)

        /// <summary>
        /// Capacity of the mapping passed to the base class. The two data segments each take a
        /// quarter of it.
        /// </summary>
        const long _totalCapacityInBytes = (100 * 1024);//102400 = 100K

        /// <summary>
        /// Delay before each answer check in pollAndExtractAnswer, which also sets the smallest
        /// possible wait for an answer.
        /// </summary>
        const int _durationBeforeStartingPollingForAnswerInMS = 100;
        /// <summary>
        /// Separates serialized records inside the questions and answers segments.
        /// </summary>
        const string _lineSeparator = "\n";
        /// <summary>
        /// Every process must use these same names to open the same mapping and mutex.
        /// </summary>
        const string _memoryMappedFileName = "_^_^M^E^M^O^R^Y^_^M^A^P^P^E^D^_^F^I^L^E^_^N^A^M^E^_^F^F^S^_^S^H^E^L^L^_^E^X^T^_^L^O^C^K^_^PWC";
        const string _mutexIdentifier = "_^F^F^S^_^S^H^E^L^L^_^E^X^T^_^L^O^C^K^_^PWC";
        /// <summary>
        /// Indexed by SegmentType as (offset, capacity) and filled once by the static constructor.
        /// </summary>
        static KeyValuePair<long, long>[] _offsetsOfSegments;
        #endregion
    }
}
