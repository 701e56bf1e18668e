/*
 * Opens a LiteDB database file and exposes one typed collection of it, plus a repository over the
 * same database. The constructor must create DB first because Doc and Rep are both built from it.
 * Disposing the helper closes that shared database, after which Doc and Rep cannot be used. The
 * static ToStr turns BSON query results into readable text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using LiteDB;

namespace System
{
    /// <summary>
    /// 内嵌NoSQL数据库helper
    /// </summary>
    public partial class LiteDBHelper<T> : IDisposable
    {
        /// <summary>单据或集合名称</summary>
        public string DocName { get; private set; }

        /// <summary>
        /// 整库
        /// </summary>
        public LiteDatabase DB { get; private set; }
        /// <summary>
        /// 单据或集合
        /// </summary>
        public ILiteCollection<T> Doc { get; private set; }
        public LiteRepository Rep { get; private set; }

        /// <summary>
        /// 打开数据库文件中的指定集合
        /// </summary>
        /// <param name="dbFile"></param>
        /// <param name="docName"></param>
        public LiteDBHelper(FileInfo dbFile, string docName)
        {
            DocName = docName;
            DB = new LiteDatabase(dbFile.FullName);
            Doc = DB.GetCollection<T>(docName);
            // The repository wraps the same LiteDatabase instance as Doc, so both work against one
            // open file.
            Rep = new LiteRepository(DB);
        }

        /// <summary>
        /// 使用文件初始化
        /// </summary>
        /// <param name="dbFileName"></param>
        /// <param name="DocName"></param>
        /// <returns></returns>
        public static LiteDBHelper<T> CreateByFile(string dbFileName, string DocName)
        {
            return new LiteDBHelper<T>(new FileInfo(dbFileName), DocName);
        }

        public void Dispose()
        {
            DB?.Dispose();
        }

        /// <summary>
        /// Strings are added unquoted, numbers as their raw value, and any other value as LiteDB
        /// JSON. Items are then joined by a comma and newline: for example, "a", 5, {x:1} gives a,
        /// 5 and {"x":1} on separate lines. Empty input gives an empty string.
        /// </summary>
        public static string ToStr(IEnumerable<BsonValue> results)
        {
            List<string> strs = new List<string>();
            foreach (var item in results)
            {
                if (item.IsString)
                {
                    strs.Add(item.AsString);
                }
                else
                {
                    if (item.IsNumber)
                        strs.Add(item.RawValue + "");
                    else
                    {
                        var json = LiteDB.JsonSerializer.Serialize(item);
                        strs.Add(json);

                    }

                }
            }
            return string.Join(",\n", strs);
        }
    }
}
