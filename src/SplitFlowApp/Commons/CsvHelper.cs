/*
 * Writes a list to a CSV file through NewLife's CsvFile. It writes one header row from each public
 * instance property's description, then one row per item with those properties' values in the same
 * order.
 */
using NewLife.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SplitFlowApp.Commons
{
    public class CsvHelper
    {
        #region 导出csv

        public static void ExportCSV<T>(string file, IList<T> data)
        {
            // Create truncates an older file, so nothing of a longer earlier export is left.
            using (var fs = new System.IO.FileStream(file, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
            using (var csv = new CsvFile(fs, true))
            {
                // This is the platform default encoding, not the UTF-8 from DefCfg.
                csv.Encoding = Encoding.Default;
                //写标题行
                var pis = typeof(T).GetProperties(System.Reflection.BindingFlags.Instance | BindingFlags.Public);
                // Headers and every row are built from the same pis array, so each value lands
                // under its own header.
                var headers = pis.Select(e => e.GetDescription(true)).ToList();
                csv.WriteLine(headers);
                foreach (var item in data)
                {
                    //写内容
                    var values = pis.Select(e => e.GetValue(item, null)).ToList();
                    csv.WriteLine(values);
                }
            }
        }

        #endregion
    }
}
