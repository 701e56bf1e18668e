/*
 * Starts the app only when no other instance holds the named mutex. It then runs database
 * maintenance and index creation, hooks global exception handlers, and shows the settings form.
 * Exceptions on the UI thread are logged and reported to the user. Other unhandled exceptions are
 * logged as errors and their message is shown.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using SplitFlowApp.Services;
using System.Runtime.CompilerServices;
namespace SplitFlowApp
{
    internal static class Program
    {
        /// <summary>
        /// Kept in a static field so the owned mutex stays reachable for the whole run.
        /// </summary>
        static Mutex mutex;

        [STAThread]
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Main()
        {
            // Requests initial ownership, so if another process already owns the name, WaitOne(0)
            // returns false at once.
            mutex = new Mutex(true, "SplitFlowApp_{0A98F94E-4AE3-47AE-047E-2E44B4E08F27}");
            if (!mutex.WaitOne(0, false))
            {
                MessageBox.Show(
                    "程序已经在运行中，不能重复打开！", "分单流向处理程序", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                Application.Exit();
                return;
            }

            // 数据库维护 启动前先执行一遍
            DBMaintainService.Maintain();
            DataViewService.CreateIndex();
            // 添加全局异常处理
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            DRARELOR.Scan.ClientData.Implement.UPSProvider.NorrarelUpsHelper.文件初期化();
            Application.Run(new DRARELOR.Scan.ClientData.SplitFlow.Frm.FrmSplitFlowSetting());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            var ex = e.Exception;
            XLogHelper.LogInfo("需关注的异常\r\n" + ex);

            // 如果有内部异常，使用内部异常
            if (ex != null && ex is AggregateException agEx && agEx.InnerException != null)
            {
                ex = agEx.InnerException;
            }

            MessageBox.Show(
                (ex != null ? ex.Message : "发生未知异常") + "\r\n\r\n程序可能处于不稳定状态，建议保存数据并重启应用程序。",
                "线程异常 - 分单流向处理程序",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
            );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may not be an Exception, and then nothing is logged or shown.
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                XLogHelper.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
