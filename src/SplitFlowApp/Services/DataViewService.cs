/*
 * Keeps sort records in two places: a bounded in-memory queue that feeds the screen and a LiteDB
 * collection in DBFile that holds history. Add trims and fills the queue under Locker, then
 * inserts into the database outside the lock. Recent items are read from a queue snapshot and
 * older ones through a filtered database query. Each database call opens and disposes its own
 * helper, and AddDB, UpdateDB and GetDataFromDB log errors instead of throwing.
 */
using LiteDB;
using Newtonsoft.Json;
using SplitFlowApp.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SplitFlowApp.Services
{
    /// <summary>
    /// 数据服务
    /// </summary>
    public class DataViewService
    {
        /// <summary>
        /// 数据库文件
        /// </summary>
        public static FileInfo DBFile = new FileInfo(CC.DBName.GetFullPath());

        /// <summary>
        /// 缓存队列
        /// </summary>
        private static ConcurrentQueue<SortDBModel> Cache;

        /// <summary>
        /// 缓存锁
        /// </summary>
        private static object Locker;

        /// <summary>
        /// static构造函数
        /// </summary>
        static DataViewService()
        {
            // Add trims and fills this shared queue under Locker, while GetDataFromMemory reads a
            // snapshot without the lock.
            Cache = new ConcurrentQueue<SortDBModel>();

            Locker = new object();
        }

        /// <summary>
        /// 创建索引
        /// </summary>
        public static void CreateIndex()
        {
            // Non-unique indexes on the two fields that GetDataFromDB filters on.
            using (var doc = new LiteDBHelper<SortDBModel>(DBFile, CC.DocName))
            {
                doc.Doc.EnsureIndex("BillCode", false);

                doc.Doc.EnsureIndex("CreateTime", false);
            }
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="arr"></param>
        public static void Add(params SortDBModel[] arr)
        {
            // Serializes trim-and-append so concurrent Add calls cannot interleave their counts.
            lock (Locker)
            {
                #region 处理缓存

                //超过2000条时，只保留最近的101条
                if (Cache.Count > 2000)
                {
                    // The count is checked before the batch is added, so the queue can exceed 2000
                    // by the batch size; e.g. at 2001 entries, 1900 are dequeued and the 101
                    // newest remain before arr is appended.
                    int len = Cache.Count - 101;
                    for (int i = 0; i < len; i++)
                    {
                        Cache.TryDequeue(out SortDBModel ov);
                    }
                }

                foreach (var db in arr)
                {
                    Cache.Enqueue(db);
                }
                #endregion
            }

            // The insert runs after the lock is released, so a slow write does not block other
            // callers.
            AddDB(arr);
        }

        /// <summary>
        /// 这些信息将在界面展示
        /// </summary>
        /// <returns></returns>
        public static IList<SortDBModel> GetDataFromMemory(int limit)
        {
            SortDBModel[] arr = Cache.ToArray();

            int count = arr.Length;

            // Takes the last len entries and walks them backwards so the newest comes first; e.g.
            // 5 cached with limit 3 gives indexes 4, 3, 2. A limit of zero or less yields an empty
            // list because start then exceeds end.
            int len = count > limit ? limit : count;

            int start = arr.Length - len;
            int end = count - 1;

            List<SortDBModel> data = new List<SortDBModel>();

            for (int i = end; i >= start; i--)
            {
                data.Add(arr[i]);
            }

            return data;
        }

        /// <summary>
        /// 写入数据库
        /// </summary>
        /// <param name="arr"></param>
        public static void AddDB(params SortDBModel[] arr)
        {
            try
            {
                using (var doc = new LiteDBHelper<SortDBModel>(DBFile, CC.DocName))
                {
                    // A failed insert is only logged, so the cached copy added by Add stays on
                    // screen anyway.
                    doc.Doc.Insert(arr);
                }
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
            }
        }

        public static void UpdateDB(SortDBModel m)
        {
            try
            {
                using (var doc = new LiteDBHelper<SortDBModel>(DBFile, CC.DocName))
                {
                    doc.Doc.Update(m);
                }
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public static IList<SortDBModel> GetDataFromDB(DateTime start, DateTime end, string billCode,int limit)
        {
            try
            {
                var querys = new List<BsonExpression>();

                // With no bill code and no usable start date the method returns an empty list
                // rather than the whole collection.
                if (!billCode.IsNullOrEmpty())
                {
                    querys.Add(Query.EQ("BillCode", billCode));
                }

                //时间筛选
                if (start.Year > 2001)
                {
                    // A start year of 2001 or earlier, such as default(DateTime), means no date
                    // filter; Between includes both ends.
                    querys.Add(Query.Between("CreateTime", start, end));
                }

                if (!querys.Any())
                    return new List<SortDBModel>();

                BsonExpression result = null;

                // A single condition is used as is, and two are combined with And so both must
                // match.
                if (querys.Count == 1)
                {
                    result = querys[0];
                }
                else
                {
                    result = Query.And(querys.ToArray());
                }

                using (var doc = new LiteDBHelper<SortDBModel>(DBFile, CC.DocName))
                {
                    // int.MaxValue means no limit, so Limit is skipped; both branches sort by
                    // CreateTime ascending.
                    if (limit == int.MaxValue)
                        return doc.Doc.Query().Where(result).OrderBy(x => x.CreateTime).ToList();

                    return doc.Doc.Query().Where(result).OrderBy(x => x.CreateTime).Limit(limit).ToList();
                }
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
            }

            // Reached only after an exception, so callers cannot tell a failed query from one with
            // no matches.
            return new List<SortDBModel>();
        }

        /// <summary>
        /// 删除DB文件
        /// </summary>
        public static void DeleteDBFile()
        {
            if (!DBFile.Exists)
                return;

            XLogHelper.LogInfo("准备删除DB：" + DBFile.FullName);

            try
            {
                // Delete failures, such as the file being open, are swallowed; only the attempt is
                // logged.
                DBFile.Delete();
            }
            catch { }
        }
    }
}
