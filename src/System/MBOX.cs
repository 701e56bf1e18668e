/*
 * Static helpers around the WinForms MessageBox. Each one logs the message through XTrace with an
 * "MBOX:" prefix and then shows an information dialog. Show hands its logging and display to
 * ShowIcon. ShowTop passes the service-notification option. ShowForBasicData appends a fixed
 * support line to the text.
 */
using NewLife.Log;
using System.Windows;
using System.Windows.Forms;

namespace System
{
    public class MBOX
    {
        public static DialogResult Show(string msg , string title="提示信息", bool hasCancelBtn=false)
        {
            // With hasCancelBtn the dialog offers OK and Cancel, so callers should check for
            // DialogResult.Cancel; otherwise only OK is shown.
            MessageBoxButtons btn = hasCancelBtn ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;

            return MBOX.ShowIcon(msg, title, btn, MessageBoxIcon.Information);
        }

        public static DialogResult ShowTop(string msg, string title = "提示信息", bool hasCancelBtn = false)
        {
            /**
             * https://docs.microsoft.com/zh-cn/dotnet/api/system.windows.forms.messageboxoptions?view=net-6.0
             * MessageBox.ServiceNotification 由于在服务通知时显示消息，该窗口不接收输入焦点。
             * MessageBox.ServiceNotification 支持在Winform窗口总在最顶部MessageBox.ServiceNotification 
             * */
            MessageBoxButtons btn = hasCancelBtn ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            XTrace.WriteLine("MBOX:" + msg);

            return MessageBox.Show(msg, title, btn, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

        }
        public static DialogResult ShowIcon(string msg,string title= "提示信息", MessageBoxButtons btns = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            XTrace.WriteLine("MBOX:" + msg);
            return MessageBox.Show(msg, title,btns,icon);
        }


        public static DialogResult ShowForBasicData(string msg, string title = "提示信息", bool hasCancelBtn = false)
        {
            MessageBoxButtons btn = hasCancelBtn ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            XTrace.WriteLine("MBOX:" + msg);

            // The support line is appended after logging, so the log holds only the caller's text
            // while the user sees both.
            msg += "\n如果无法解决，请至示例服务台下工单咨询，紧急情况请拨打000-00000000咨询";

            return MessageBox.Show(msg, title,btn, MessageBoxIcon.Information);
        }
    }
}
