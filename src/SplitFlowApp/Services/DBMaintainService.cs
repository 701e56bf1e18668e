using System;
using System.Linq;
using LiteDB;
using SplitFlowApp.Models;
using NewLife;
using System.IO;

namespace SplitFlowApp.Services
{
    public class DBMaintainService
    {
        /// <summary>
        /// 维护数据库
        /// </summary>
        public static void Maintain()
        {
#if DEBUG
            return;
#endif
            try
            {
                var dbpath = CC.DBName.GetFullPath();
                bool isExists = File.Exists(dbpath);
                XLogHelper.LogInfo(string.Format("开始数据库维护。{0} Exists={1}", dbpath, isExists));
                if (!isExists)
                {
                    return;
                }
                int cou = GetCount();
                XLogHelper.LogInfo(string.Format("数据库cou={0}", cou));
                if (cou == 0)
                {
                    XLogHelper.LogInfo("数据为空，准备移除数据库");
                    File.Delete(dbpath);
                    XLogHelper.LogInfo("数据库移除成功");
                    return;
                }
                //移除超出天数的数据
                int day = 15;
                DateTime oldDate = DateTime.Today.AddDays(-day);
                XLogHelper.LogInfo(string.Format("准备移除超{0}天数据。从{1:yyyy-MM-dd}开始移除", day, oldDate));
                int dbMaintainCount = Remove(oldDate);
                XLogHelper.LogInfo(string.Format("数据库维护成功.removeCou={0}", dbMaintainCount));
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
            }
            finally
            {
                XLogHelper.LogInfo("数据库维护完成");
            }
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public static int GetCount()
        {
            try
            {
                var fileinfo = new FileInfo(CC.DBName.GetFullPath());
                using (var litedb = new LiteDBHelper<SortDBModel>(fileinfo, CC.DocName))
                {
                    return litedb.Doc.Count();
                }
            }
            // A file that can't be opened (locked, no access) passes its error to Maintain, which
            // keeps the file; one whose content can't be read still counts as empty.
            catch (Exception ex) when (!(ex is IOException || ex is UnauthorizedAccessException))
            {
                XLogHelper.LogError(ex);
            }
            return 0;
        }

        /// <summary>
        /// 维护数据库
        /// </summary>
        /// <param name="date">维护时间，小于等于写入</param>
        /// <returns>返回移除条数</returns>
        public static int Remove(DateTime date)
        {
            var fileinfo = new FileInfo(CC.DBName.GetFullPath());
            BsonExpression query = Query.LTE("CreateTime", date);//日期之前都移除
            using (var litedb = new LiteDBHelper<SortDBModel>(fileinfo, CC.DocName))
            {
                return litedb.Doc.DeleteMany(query);
            }
        }
    }
}
