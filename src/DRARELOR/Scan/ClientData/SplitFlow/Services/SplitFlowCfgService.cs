/*
 * Stores the split-flow settings as one JSON file, Config/SplitFlow.json, whose full path comes
 * from GetFullPath. Get reads and deserializes the file, Save serializes and overwrites it, and
 * Delete removes it. Get and Save call EnsureStructure first so the Config folder exists. No
 * method throws: each one writes errors to XTrace and carries on, so callers only ever see a null
 * from Get and nothing from Save or Delete.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using XLog = System.XLogHelper;
using XJson = System.JsonNetHelper;
using NewLife.Log;
using SplitFlowApp.Services;

namespace DRARELOR.Scan.ClientData.SplitFlow.Services
{
    public class SplitFlowCfgService
    {
        #region 常量
        /// <summary>
        /// 结果文件名
        /// </summary>
        const string ResultFileName = "Config/SplitFlow.json";

        #endregion

        #region 公共方法
        /// <summary>
        /// 获取存储数据，为空时返回null
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SplitFlowCfgModel Get()
        {
            try
            {
                EnsureStructure();
                var localResultFile = ResultFileName.GetFullPath();
                // Get returns null when the file is missing, empty or unreadable, and when
                // deserializing it fails. Callers must treat null as "no saved settings".
                if (new FileInfo(localResultFile).Exists)
                {
                    string jsonStr = File.ReadAllText(localResultFile);
                    if (!String.IsNullOrEmpty(jsonStr))
                    {
                        return XJson.DeserializeObject<SplitFlowCfgModel>(jsonStr);
                    }
                }
            }
            catch (Exception ex)
            {
                XTrace.WriteException(ex);
            }
            return null;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="cfg"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Save(SplitFlowCfgModel cfg)
        {
            try
            {
                EnsureStructure();
                string cfgStr = XJson.SerializeObject(cfg);
                var file = ResultFileName.GetFullPath();
                // WriteAllText replaces the whole file, so the object passed in must hold every
                // setting to be kept.
                File.WriteAllText(file, cfgStr);
            }
            catch (Exception ex)
            {
                XTrace.WriteException(ex);
            }
        }

        /// <summary>
        /// 数据删除
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Delete()
        {
            try
            {
                // Delete does not call EnsureStructure. Without a Config folder the file does not
                // exist, so nothing is done.
                var resultFile = ResultFileName.GetFullPath();
                if (File.Exists(resultFile))
                {
                    File.Delete(resultFile);
                }
            }
            catch (Exception ex)
            {
                XTrace.WriteException(ex);
            }
        }

        #endregion
        #region 私有方法
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EnsureStructure()
        {
            // The folder name matches the directory part of ResultFileName, so Save can write the
            // file once this folder exists.
            var createSDir = "Config".GetFullPath();
            if (!Directory.Exists(createSDir))
            {
                Directory.CreateDirectory(createSDir);
            }
        }
        #endregion
    }
}
