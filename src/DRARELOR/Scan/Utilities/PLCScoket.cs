/*
 * Runs a TCP listener that a PLC connects to, and talks to it with short hex-encoded command
 * frames. Connection binds the listener, waits behind a progress dialog until a connection is
 * pending, accepts it and sends the default timing and speed frame built by DefaultParameters.
 * SendMouthNum and SendSlogan then reuse the one accepted client socket: each sends a frame and
 * reads a two-byte reply that Read_PLCSta turns into text. Both sockets are static fields shared
 * by every method, so Connection must succeed before any send, and Close releases both so that the
 * next Connection starts over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using SplitFlowApp;
using SplitFlowApp.Services;
namespace DRARELOR.Scan.Utilities
{
    public class PLCScoket
    {
        /// <summary>
        /// Prefix of the chute-number frame built in SendMouthNum.
        /// </summary>
        private const string MouthNumCommand = "59";
        /// <summary>
        /// Prefix of the parameter frame, used both by DefaultParameters and by BuildSpeed.
        /// </summary>
        private const string DefaultParamCommand = "53";
        /// <summary>
        /// The listener can outlive the client socket: SendSlogan drops only the client on a
        /// timeout and accepts a new one from this same listener.
        /// </summary>
        private static Socket myListenSocket;
        private static Socket myClientSocket;

        /// <summary>
        /// 建立PLC连接
        /// </summary>
        /// <param name="cfg">连接配置</param>
        /// <returns></returns>

        public static string Connection(SplitFlowCfgModel cfg)
        {
            
            string host = cfg.IP;
            int port =cfg.Port;
            XLogHelper.LogInfo(string.Format("PLC-Connect:{0}:{1}", host, port));
            // When the listener exists but the client was dropped after a timeout, the method goes
            // on to wait and accept again on the existing listener rather than return here.
            if (myListenSocket != null && myClientSocket != null)
                return "PLC连接已建立!";
            try
            {
                if (String.IsNullOrEmpty(host) || port < 1)
                {
                    return "host或port 不能为空！";
                }
                if (myListenSocket == null)
                {
                    // IPAddress.Parse throws on text that is not an IP address; the catch below
                    // closes everything and rethrows to the outer catch, which returns the failure
                    // message.
                    IPEndPoint point = new IPEndPoint(IPAddress.Parse(host), port);
                    //监听的ip地址和端口号 
                    try
                    {
                        //实例化socket  设置网络类型 InterNetwork ipv4类型    套接字类型   TCP协议 
                        myListenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        //绑定监听的ip地址和端口号 
                        myListenSocket.Bind(point);
                        myListenSocket.Listen(0);
                        //开始监听客户连接请求
                    }
                    catch (Exception ex)
                    {
                        XLogHelper.LogError(ex);
                        Close();
                        throw ex;
                    }
                }
                using (FrmProcessNew frmProcess = new FrmProcessNew())
                {
                    // Each Poll waits up to 0.3 s and returns true once the listener is readable,
                    // meaning a connection is pending; setting DialogResult then ends the modal
                    // dialog.
                    frmProcess.Process += delegate (object s, EventArgs e)
                    {
                        //线程等待连接
                        while (!myListenSocket.Poll(300000, SelectMode.SelectRead)) ;
                        frmProcess.DialogResult = DialogResult.OK;
                    };
                    frmProcess.ShowDialog();
                }

                // If the dialog closed without a pending connection, Accept blocks here until one
                // arrives.
                myClientSocket = myListenSocket.Accept();//同步处理	
                XLogHelper.LogInfo(string.Format("ClientSocket:{0}", myClientSocket.RemoteEndPoint));
                
                // The 300 ms receive timeout decides how long SendSlogan waits for a reply before
                // its timeout branch runs.
                myClientSocket.ReceiveTimeout = 300;
                myClientSocket.SendTimeout = 2000;               
                return SendSlogan(ConvertHexStrToByteArray(DefaultParameters(cfg)));
            }
            catch (Exception ex)
            {
                XLogHelper.LogError("PLC建立连接错误:" + ex);
                // Both sockets are freed, so the next Connection listens again and sends the
                // default parameters to the controller that connects.
                Close();
                return "PLC连接建立失败!\n" + ex.Message;
            }

        }
        /// <summary>
        /// 发送落格口命令
        /// </summary>
        /// <param name="mouthNum"></param>
        /// <returns></returns>
        public static string SendMouthNum(string mouthNum)
        {
            if (myClientSocket == null)
                throw new Exception("PLC连接失效请重新建立");
            // The text from BuildSlogan is later split into hex pairs, so together with the "59"
            // prefix it must be an even number of hex digits.
            string data = MouthNumService.BuildSlogan(mouthNum);
            data = MouthNumCommand + data;
            return SendSlogan(ConvertHexStrToByteArray(data));
        }
        /// <summary>
        /// 发送口令
        /// </summary>
        /// <param name="sloganArr">口令</param>
        /// <returns></returns>
        public static string SendSlogan(byte[] sloganArr)
        {
            if (myClientSocket == null)
                throw new Exception("PLC连接失效请重新建立");
            try
            {
                // Receive reads at most two bytes; if either Send or Receive returns 0, the method
                // falls through and returns null.
                if (myClientSocket.Send(sloganArr) > 0)
                {
                    byte[] replyBuffer = new byte[2];
                    if (myClientSocket.Receive(replyBuffer) > 0)
                    {
                        return Read_PLCSta(replyBuffer);
                    }
                }
            }
            catch (Exception e)
            {
                XLogHelper.LogError(e);
                // A timeout is detected by the socket error code (Mono reports it as WouldBlock).
                // In that case the client socket is dropped and the method waits one poll of 3 s
                // for the controller to reconnect to the same listener; if it doesn't, the next
                // send asks for a new connection.
                if (e is SocketException se && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
                {
                    myClientSocket.Close();
                    myClientSocket.Dispose();
                    myClientSocket = null;
                    if (!myListenSocket.Poll(3000000, SelectMode.SelectRead))
                    {
                        XLogHelper.LogInfo("等待PLC连接");
                        return "timeout";
                    }
                    // The command that timed out is not sent again; the caller gets "timeout" even
                    // when a new client is accepted here.
                    myClientSocket = myListenSocket.Accept();
                    XLogHelper.LogInfo(string.Format("ClientSocket_R:{0}", myClientSocket.RemoteEndPoint));
                    
                    myClientSocket.ReceiveTimeout = 300;
                    return "timeout";
                }
                else
                    return e.Message;
            }
            return null;
        }
        /// <summary>
        /// 关闭客户端连接
        /// </summary>	
        /// <returns></returns>
        public static bool Close()
        {
            // With nothing open there is nothing to release, so this counts as success.
            if (myListenSocket == null && myClientSocket == null)
            {
                return true;
            }

            bool isComplete = false;
            try
            {
                if (myListenSocket != null)
                {
                    myListenSocket.Close();
                    myListenSocket.Dispose();
                    myListenSocket = null;
                }
                // If closing the listener throws, execution jumps to the catch, the client socket
                // stays set and the method returns false.
                if (myClientSocket != null)
                {
                    myClientSocket.Close();
                    myClientSocket.Dispose();
                    myClientSocket = null;
                }
                XLogHelper.LogInfo("关闭PLC连接");
                isComplete = true;
            }
            catch (Exception e)
            {
                XLogHelper.LogError("关闭PLC连接异常:" + e);
            }
            return isComplete;
        }

        /// <summary>
        /// 默认参数
        /// </summary>
        /// <param name="cfg">当前实体类</param>
        /// <returns></returns>
        public static string DefaultParameters(SplitFlowCfgModel cfg)
        {
            try
            {
                // The frame lists the three groups in turn, each as delay, run time and speed.
                // With two hex digits per value it is "53" plus 18 digits, 10 bytes in all; empty
                // values become "00".
                string Delay1 = TimeHexToString(cfg.Delay1);
                string RunTime1 = TimeHexToString(cfg.RunTime1);
                string Speed1 = SpeedHexToString(cfg.Speed1);

                string Delay2 = TimeHexToString(cfg.Delay2);
                string RunTime2 = TimeHexToString(cfg.RunTime2);
                string Speed2 = SpeedHexToString(cfg.Speed2);

                string Delay3 = TimeHexToString(cfg.Delay3);
                string RunTime3 = TimeHexToString(cfg.RunTime3);
                string Speed3 = SpeedHexToString(cfg.Speed3);


                return DefaultParamCommand + Delay1 + RunTime1 + Speed1 + Delay2 + RunTime2 + Speed2 + Delay3 + RunTime3 + Speed3;

            }
            catch (Exception ex)
            {
                XLogHelper.LogError("PLC默认命令:" + ex);
                throw;
            }
        }
        /// <summary>
        /// 时间配置转变为16进制
        /// </summary>
        /// <param name="DelayTimeString"></param>
        /// <returns></returns>
        private static string TimeHexToString(string DelayTimeString)
        {
            if (string.IsNullOrWhiteSpace(DelayTimeString))
            {
                return "00";
            }
            // Times are sent in 10 ms units and the division truncates. For example, "250" becomes
            // 25, which is "19". Values of 2560 or more give three hex digits, which lengthens the
            // frame. Non-numeric text throws; DefaultParameters logs it and passes it on.
            var iTime = Convert.ToInt32(DelayTimeString) / 10;
            string cDHex = iTime.ToString("X");
            if (cDHex.Length == 1)
            {
                cDHex = "0"+ cDHex;
            }
            return cDHex;
        }

        /// <summary>
        /// 速度配置转变为16进制
        /// </summary>
        /// <param name="SpeedString"></param>
        /// <returns></returns>
        private static string SpeedHexToString(string SpeedString)
        {
            if (string.IsNullOrWhiteSpace(SpeedString))
            {
                return "00";
            }
            // Speeds are divided by 6, truncating. For example, "600" gives 100, which is "64".
            // Values of 1536 or more give three hex digits, and non-numeric text throws.
            var dSpeed = Convert.ToInt32(SpeedString) / 6;
            SpeedString = dSpeed.ToString("X");
            if (SpeedString.Length == 1)
            {
                SpeedString = "0"+ SpeedString;
            }
            return SpeedString;
        }
        
        /// <summary>        
        /// 把16进制字符串转换成字节数组        
        /// </summary>        
        /// <param name="hexStr">16进制字符串</param>        
        /// <returns>字节数组</returns>        
        public static byte[] ConvertHexStrToByteArray(string hexStr)
        {
            // Characters are grouped in pairs by index, so "5919" becomes "59" and "19", and then
            // the bytes 0x59 and 0x19. An empty string gives an empty array. An odd length throws
            // IndexOutOfRangeException when the last character is placed.
            string[] hexPairs = new string[hexStr.Length / 2];
            for (int i = 0; i < hexStr.Length; i++)
            {
                hexPairs[i / 2] += hexStr[i];
            }
            byte[] bytes = new byte[hexPairs.Length];
            for (int i = 0; i < hexPairs.Length; i++)
            {
                // Convert.ToByte with base 16 accepts upper- or lower-case digits and throws
                // FormatException on any other character.
                bytes[i] = Convert.ToByte(hexPairs[i], 16);
            }
            return bytes;
        }

        /// <summary>
        /// 读取PLC状态
        /// </summary>
        /// <param name="by">PLC返回字节流</param>
        /// <returns></returns>
        private static string Read_PLCSta(byte[] by)
        {
            // SendSlogan always passes its two-byte buffer, which is returned here as the ASCII
            // characters of both bytes.
            if (by.Length == 2)
            {
                return Encoding.ASCII.GetString(by);//返回指令
            }
            string OutPs = string.Empty;
            // The "x" format gives lower-case hex without padding.
            string sh = by[0].ToString("x");
            switch (sh)
            {
                case "B8":
                    OutPs = "格口号不存在!";
                    break;
                case "B0":
                    OutPs = "过温";
                    break;
                case "B6":
                    OutPs = "过载";
                    break;
                case "B1":
                    OutPs = "过流保护";
                    break;
                case "2":
                    OutPs = "霍尔错误";
                    break;
                case "B3":
                    OutPs = "动作指令前无参数";
                    break;
                case "B4":
                    OutPs = "参数之前无动作指令";
                    break;
                case "B5":
                    OutPs = "通讯中断";
                    break;
                case "B7":
                    OutPs = "0";
                    break;
                default:
                    break;
            }
            return OutPs;
        }

        /// <summary>
        /// 速度配置解析
        /// </summary>
        /// <param name="Builder"></param>
        /// <returns></returns>
        public static string BuildSpeed(List<SpeedBuilder> Builder)
        {
            string result = string.Empty;
            // Unlike DefaultParameters, values are grouped by kind: every delay, then every run
            // time, then every speed, as unpadded lower-case hex separated by spaces.
            for (int i = 0; i < Builder.Count; i++)
            {
                result = result + (Builder[i].DelayTime / 10).ToString("x") + " ";
            }
            for (int j = 0; j < Builder.Count; j++)
            {
                result = result + (Builder[j].RunTime / 10).ToString("x") + " ";
            }
            for (int k = 0; k < Builder.Count; k++)
            {
                // For example, one entry with DelayTime 250, RunTime 1000 and RunSpeed 600 gives
                // "19 64 64", and the method returns "53 19 64 64". An empty list returns "53 "
                // with a trailing space.
                result = result + (Builder[k].RunSpeed / 6).ToString("x") + " ";
            }
            result = result.TrimEnd(' ');
            return DefaultParamCommand + " " + result;
        }

    }
}
