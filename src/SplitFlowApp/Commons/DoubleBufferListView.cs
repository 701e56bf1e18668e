/*
 * Turns double buffering on or off for a given ListView by setting Control's non-public
 * DoubleBuffered property through reflection.
 */
using System.Reflection;
using System.Windows.Forms;

namespace SplitFlowApp.Commons
{
    /// <summary>
    /// ListView双缓冲，减少刷新闪烁
    /// </summary>
    public static class DoubleBufferListView
    {
        /// <summary>
        /// 设置ListView的双缓冲
        /// </summary>
        /// <param name="lv"></param>
        /// <param name="flag"></param>
        public static void DoubleBufferedListView(ListView lv, bool flag)
        {
            // DoubleBuffered is protected on Control, so reflection is the only way to set it from
            // outside; the flag applies to this one list view instance.
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lv, flag, null);
        }
    }
}
