/*
 * Stores one row per file or folder path in the CurrentUpdatingBucket table, holding a folder
 * flag, the last event time and an event count. Create checks ContainsItem first and falls back to
 * Update, so each path keeps a single row. Lookups and deletes by numeric id throw
 * NotSupportedException, and every other operation is keyed by path, which is quoted with
 * Utility.ReplaceSingleQuote.
 */
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    public class UpdateBucketRepository : IUpdateBucketRepository
    {
        private readonly DBbase _syncdb;
        public UpdateBucketRepository(DBbase syncdb)
        {
            this._syncdb = syncdb;
        }

        public UpdateBucket GetById(long id)
        {
            throw new System.NotSupportedException();
        }


        public int Create(UpdateBucket item)
        {
            // An existing path turns the call into Update, and the updated-row count is returned.
            if (ContainsItem(item.FileItemPath))
            {
              return  Update(item);
            }
           // IsFolder is written as the text '1' or '0', and the event time is written through
           // ToSqlLiteDateTimeString.
           return _syncdb.ExecuteNonQuery(
                string.Format(
                    "insert into CurrentUpdatingBucket(FileItemPath,IsFolder,LastEventTime,EventCount) values('{0}','{1}','{2}',{3})",
                    Utility.ReplaceSingleQuote(item.FileItemPath), item.IsFolder?"1":"0", item.LastEventTime.ToSqlLiteDateTimeString(), item.EventCount));
        }

        /// <summary>
        /// The path is the match key. EventCount is replaced with the item's value, not
        /// incremented.
        /// </summary>
        public int Update(UpdateBucket item)
        {
            return
                _syncdb.ExecuteNonQuery(
                    string.Format(
                        "update CurrentUpdatingBucket set LastEventTime='{0}', EventCount={1}, IsFolder='{2}' where FileItemPath='{3}'",
                        item.LastEventTime.ToSqlLiteDateTimeString(), item.EventCount, item.IsFolder?"1":"0",
                        Utility.ReplaceSingleQuote(item.FileItemPath)));
        }

        public int Delete(long id)
        {
            throw new System.NotSupportedException();
        }


       

        public bool ContainsItem(string path)
        {
            // SingleOrDefault returns null when the path is absent, which makes the result false.
            return _syncdb.GetData<UpdateBucket>(string.Format("select * from CurrentUpdatingBucket where FileItemPath='{0}'", Utility.ReplaceSingleQuote(path))).SingleOrDefault() != null;
        }

        public int Delete(string path)
        {
            return
                _syncdb.ExecuteNonQuery(
                    string.Format("delete from CurrentUpdatingBucket where FileItemPath='{0}'",
                        Utility.ReplaceSingleQuote(path)));
        }

        /// <summary>
        /// This is the same path test as ContainsItem, but it uses Any, so several rows sharing the
        /// path still give true.
        /// </summary>
        public bool IsPathExisting(string path)
        {
            return _syncdb.GetData<UpdateBucket>(string.Format("select * from currentupdatingbucket where fileitempath='{0}'", Utility.ReplaceSingleQuote(path))).Any();
        }


        /// <summary>
        /// GetFolderItems and GetFileItems split the bucket by the IsFolder flag, 1 for folders and
        /// 0 for files.
        /// </summary>
        public IEnumerable<UpdateBucket> GetFolderItems()
        {
            return _syncdb.GetData<UpdateBucket>("select * from CurrentUpdatingBucket where isfolder=1");
        }

        public IEnumerable<UpdateBucket> GetFileItems()
        {
            return _syncdb.GetData<UpdateBucket>("select * from CurrentUpdatingBucket where isfolder=0");
        }
    }
}
