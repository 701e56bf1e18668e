/*
 * Supports a WinForms ListView in two ways. AutoResize sets listed columns to fixed pixel widths
 * and shares the width that is left among other columns by percentage. BindData syncs the items
 * with a data list by a string key: it inserts keys not yet present, storing the data object in
 * Tag, then calls RemoveLVItem to drop items whose text matches no key. Items that already exist
 * keep their old Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SplitFlowApp.Commons
{
    public class ListViewHelper
    {
        #region 自动调整LV列宽

        /// <summary>
        /// 对指定的LV控件进行列宽自适应调整
        /// </summary>
        /// <param name="listView1">需要进行自动调整的ListView控件</param>
        /// <param name="fixDic">固定的列宽</param>
        /// <param name="dic">遵循着LV调整列宽的比例</param>
        public static void AutoResize(ListView listView1, Dictionary<int, int> fixDic, Dictionary<int, int> dic)
        {
            fixDic = fixDic ?? new Dictionary<int, int>();
            //注意：LV的Width要在运行后才能确定
            var lvWidth = listView1.Width;

            // This returns before the fixed widths are set, so a narrow list keeps all its current
            // widths.
            if (lvWidth < 200) return;//当LV宽度<200pix时，不进行自动调整，直接退出该方法
            var sum = fixDic.Sum(e => e.Value);

            foreach (var item in fixDic)
            {
                // Keys are column indexes; an index with no column throws.
                listView1.Columns[item.Key].Width = item.Value;
            }
            //留出2.5%的可操作空间
            var left = (int)(lvWidth / 100d * 2.5);
            //计算剩余的空间
            var width = lvWidth - sum - left;
            foreach (var item in dic)
            {
                var col = listView1.Columns[item.Key];
                var p = item.Value;
                // Example: list width 800 and fixed sum 100 give left = (int)(800/100*2.5) = 20
                // and width 680, so an entry of 50 gets 340 px. The percentages are not checked to
                // add up to 100.
                double colWidth = (width * (p / 100.0));
                col.Width = (int)colWidth;
            }
        }

        #endregion

        #region 绑定数据
        /// <summary>
        /// 确保LV的项与数据的条数一致
        /// </summary>
        /// <typeparam name="T">数据泛型</typeparam>
        /// <param name="listView1">指定的LV</param>
        /// <param name="data">指定的数据</param>
        /// <param name="getKeyFunc"></param>
        /// <param name="propDic">列与属性的dic</param>
        public static void BindData<T>(ListView listView1, IList<T> data, Func<T, string> getKeyFunc, Dictionary<int, string> propDic)
        {
            var lv = listView1;
            lv.SuspendLayout();
            for (int i = 0; i < data.Count; i++)
            {
                var item = data[i];
                var key = getKeyFunc(item);
                // Find matches on the item name, which Insert sets to the key, searching top-level
                // items only.
                if (lv.Items.Find(key, false)?.FirstOrDefault() == null)
                {
                    // Inserting at i puts a new item at its data position when earlier keys are
                    // already shown.
                    lv.Items.Insert(i, key, key, null).Tag = item;
                }
            }
            // Removal runs after insertion, so the list ends with exactly the keys present in
            // data.
            RemoveLVItem(lv, data, getKeyFunc);
            lv.ResumeLayout();
        }

        /// <summary>
        /// 移除LV中的项
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lv"></param>
        /// <param name="data"></param>
        public static void RemoveLVItem<T>(ListView lv, IList<T> data, Func<T, string> getKeyFunc)
        {
            // Items are collected first because removing them inside the foreach would change the
            // collection being enumerated.
            List<ListViewItem> deleList = new List<ListViewItem>();
            foreach (ListViewItem vi in lv.Items)
            {
                // This compares against the item text, which is also the key. It scans the whole
                // data list for each item.
                if (data.FirstOrDefault(e => getKeyFunc(e) == vi.Text) == null)
                {
                    deleList.Add(vi);
                }
            }
            foreach (ListViewItem item in deleList)
            {
                lv.Items.Remove(item);
            }
        }
        #endregion
    }
}
