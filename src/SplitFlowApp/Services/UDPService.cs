/*
 * Links this app to a scanning client on the same machine by exchanging UTF-8 JSON datagrams over
 * UDP on the loopback address. The constructor starts three background loops. One sends
 * "authorize" every 5 s until a valid reply arrives, one sends "ping" every 60 s, and one polls
 * for incoming datagrams and routes them by their "action" field to handlers. Those handlers
 * record a package row, run sorting, and answer through Send. The loops share the static port
 * list, the IsAuthed flag and the interlocked sequence counter. A successful authorize reply
 * narrows the port list to the replying port, so every later send goes only there.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SplitFlowApp.Commons;
using SplitFlowApp.Models;
using SplitFlowApp.Models.Protocol;
using SplitFlowApp.Models.Transfer;
using SplitFlowApp.Services.IService;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;
using DRARELOR.Scan.ClientData.SplitFlow.Services;
using DRARELOR.Scan.ClientData.SplitFlow.Commons;
using DRARELOR.Scan.ClientData.Models.SplitFlow;

namespace SplitFlowApp.Services
{
    /// <summary>
    /// UDP监听及处理
    /// </summary>
    public class UDPService
    {
        /// <summary>
        /// Default port list together with SplitFlowUDPPort2; the constructor replaces both when
        /// the caller passes a non-empty array.
        /// </summary>
        public const int SplitFlowUDPPort = 10501;

        public const int SplitFlowUDPPort2 = 10502;

        public UdpClient SplitFlowClient { get; set; }

        /// <summary>
        /// Used both to encode outgoing JSON in Send and to decode incoming datagrams in Receive,
        /// so both ends must agree on UTF-8.
        /// </summary>
        public Encoding DefEncoding { get; private set; }

        /// <summary>
        /// 是否授权通过
        /// </summary>
        public bool IsAuthed { get; private set; }

        /// <summary>
        /// 授权通过时间
        /// </summary>
        public DateTime AuthedTime { get; private set; }

        /// <summary>
        /// 网点编码
        /// </summary>
        public string SiteCode { get; set; }

        /// <summary>
        /// 执行服务
        /// </summary>
        public IExecService ExecService { get; private set; }

        /// <summary>
        /// 一分四客户端调用编号
        /// </summary>
        private int _sequence;

        /// <summary>
        /// 分拣记录编号
        /// </summary>
        private int _packageNo;

        /// <summary>
        /// 监听端口
        /// </summary>
        private static int[] ports = new int[] { SplitFlowUDPPort, SplitFlowUDPPort2 };

        /// <summary>
        ///
        /// </summary>
        /// <param name="splitFlowClient"></param>
        /// <param name="ports"></param>
        /// <param name="ExecService"></param>
        public UDPService(UdpClient splitFlowClient, int[] ports, IExecService ExecService)
        {
            DefEncoding = Encoding.UTF8;

            // The client must be set before the three loops start, because each loop stops for
            // good as soon as it finds it null.
            SplitFlowClient = splitFlowClient;

            // An empty array keeps the current list; a null array throws here from Enumerable.Any
            // before any loop has started.
            if (ports.Any())
            {
                // The field is static, so this assignment changes the port list seen by every
                // instance, not only this one.
                UDPService.ports = ports;
            }

            this.ExecService = ExecService;

            // These three calls each start a long-running task and return at once. The constructor
            // never waits for authorization, and replies are handled on the listen thread.
            StartAuth();
            StartPing();
            StartListen();
        }

        /// <summary>
        /// 设置认证状态
        /// </summary>
        /// <param name="flag"></param>
        public void SetAuthStatus(bool flag)
        {
            XLogHelper.LogInfo($"设置认证状态：{flag}");
            // Setting false makes AuthTaskRun resume sending authorize requests on its next 1 s
            // check; setting true stops them.
            IsAuthed = flag;
        }

        /// <summary>
        /// 建立Ping定时任务
        /// </summary>
        private void StartPing()
        {
            if (ExecService != null)
            {
                // The status text is cleared before the loop starts; a later UnAuthorize message
                // in ListenTaskRun clears it the same way.
                ExecService.SetStatus("");
            }

            // LongRunning asks for a dedicated thread, because PingTaskRun only returns once
            // SplitFlowClient becomes null.
            Task.Factory.StartNew(PingTaskRun, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// 建立认证任务
        /// </summary>
        private void StartAuth()
        {
            if (ExecService != null)
            {
                ExecService.SetStatus("");
            }

            Task.Factory.StartNew(AuthTaskRun, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// 启动监听
        /// </summary>
        private void StartListen()
        {
            Task.Factory.StartNew(ListenTaskRun, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// 处理认证
        /// </summary>
        /// <param name="remotePoint"></param>
        /// <param name="data"></param>
        private void HandleAuthorize(IPEndPoint remotePoint, string data)
        {
            // A malformed reply throws here or on the next lines; the exception reaches
            // ListenTaskRun, which logs it and pauses 2.5 s, and no Authed callback is made.
            var obj = JsonNetHelper.DeserializeObject<SplitFlowBaseTModel<SplitFlowAuthResponseModel>>(data);

            var AuthResult = new AuthResult();
            AuthResult.Msg = obj.message;

            // A reply is rejected when its code is non-zero, its data is missing or its SiteCode
            // is empty. The reply's own message is passed on with Auth false, and IsAuthed stays
            // false so AuthTaskRun keeps retrying.
            if (obj.code != 0 || obj.data == null || string.IsNullOrEmpty(obj.data.SiteCode))
            {
                AuthResult.Auth = false;
                if (ExecService != null)
                {
                    ExecService.Authed(AuthResult);
                }
                return;
            }

            // Trimmed so that padding such as " ABC " cannot break the prefix check against the
            // configured sort line below.
            this.SiteCode = obj.data.SiteCode?.Trim();

            APPRunInfo.SiteCode = SiteCode;

            AuthResult.SiteCode = SiteCode;

            var schema = SplitFlowCfgModel.Current?.Schema;
            AuthResult.SortLine = schema;

            // The configured sort line must begin with the site code. For example, site "ABC"
            // accepts schema "ABC01" but rejects "XYZ01". An empty schema skips this check.
            if (!string.IsNullOrEmpty(schema) && !schema.StartsWith(SiteCode))
            {
                var Msg = $"配置中的分拣线[{schema}]与当前网点[{SiteCode}]不一致！";
                XLogHelper.LogWarn(Msg);
                AuthResult.Msg = Msg;
                AuthResult.Auth = false;

                if (ExecService != null)
                {
                    ExecService.Authed(AuthResult);
                }
                return;
            }

            // Once this is true, ListenTaskRun ignores any further "authorize" messages, so the
            // first valid reply is the one that counts.
            IsAuthed = true;
            AuthedTime = DateTime.Now;

            //使用端口等于认证端口
            ports = new int[] { remotePoint.Port };

            //认证成功
            AuthResult.Msg = $"认证成功,已选择端口：{remotePoint.Port}";
            // From here on Send targets only remotePoint.Port, the sender's port that Receive
            // filled in, and ListenTaskRun polls only that entry.
            AuthResult.Auth = true;

            if (ExecService != null)
            {
                ExecService.Authed(AuthResult);
            }

            XLogHelper.LogInfo("认证成功：网点编码：" + SiteCode);
        }

        /// <summary>
        /// 处理转运
        /// </summary>
        /// <param name="data"></param>
        private void HandleTranship(string data)
        {
            // Handles an incoming "transsorting" request. It always answers with a "transsorting"
            // reply that echoes the request sequence; code 0 means the sort succeeded and code 1
            // means it failed.
            var transhipModel = JsonNetHelper.DeserializeObject<TranshipModel>(data);

            var tranData = new TranshipTransferResponseModel();

            var obj = new SplitFlowBaseModel2
            {
                code = 0,
                action = "transsorting",
                sequence = transhipModel.sequence,
                data = tranData,
            };

            // A fresh record is built even if validation fails, because UpdateDB is called on it
            // after the try block either way.
            var packageInfo = new SortDBModel();

            try
            {
                // A failed check throws into the catch below, which turns the message into a
                // code-1 reply with result ClientError.
                if (transhipModel == null || transhipModel.data == null)
                {
                    XLogHelper.LogWarn("tranship 方法，协议不能为空！" + data);
                    throw new Exception("协议不能为空");
                }

                string BillId = transhipModel.data.BillId;
                tranData.BillId = BillId;

                var Bill = transhipModel.data.Bill;
                var SortingLine = transhipModel.data.SortingLine;

                var UserCode = transhipModel.data.UserCode;

                var WeightKG = transhipModel.data.WeightKG;

                tranData.Bill = Bill;
                tranData.WeightKG = WeightKG;
                tranData.SortingLine = SortingLine;

                if (string.IsNullOrEmpty(BillId))
                {
                    XLogHelper.LogWarn("tranship 方法，协议的BillId 不能为空！" + data);
                    throw new Exception("协议的BillId 不能为空");
                }

                if (string.IsNullOrEmpty(Bill) || string.IsNullOrEmpty(UserCode) || string.IsNullOrEmpty(SortingLine))
                {
                    XLogHelper.LogWarn("tranship 方法，单号，扫描人，分拣线不能为空！" + Bill + "，" + UserCode + "，" + SortingLine);
                    throw new Exception("协议的单号、扫描人或分拣线不能为空");
                }

                packageInfo.BillCode = Bill;
                packageInfo.WeightKG = WeightKG;
                packageInfo.UserCode = UserCode;
                packageInfo.SortLine = SortingLine;
                packageInfo.SortEnum = SortEnum.Ready;
                packageInfo.Mouth = "";
                packageInfo.CreateTime = DateTime.Now;
                packageInfo.Remark = "";
                // Row numbers come from an interlocked counter, so packages handled at the same
                // moment still get distinct numbers, starting at 1.
                packageInfo.No = Interlocked.Increment(ref _packageNo);
                // The row is shown as Ready before sorting runs; it is updated to OK or Fail once
                // the result is known.
                DataViewService.Add(new SortDBModel[] { packageInfo });

                var paramModel = new SplitFlowParamModel()
                {
                    BillCode = Bill,
                    UserCode = UserCode,
                    WeightKG = WeightKG
                };

                //执行
                if (ExecService != null)
                {
                    ExecService.UDPRecBill(paramModel);
                }

                //执行
                var autoSortParamModel = new AutoSortParamModel(paramModel);
                autoSortParamModel.SortLine = SortingLine;
                // The returned mouth number is stored in both the record and the reply's Layer
                // field, whether sorting succeeded or not.
                RunSortResultModel runSortResultModel = TranshipService.Send(autoSortParamModel);

                packageInfo.Mouth = runSortResultModel.MouthNum;
                tranData.Layer = runSortResultModel.MouthNum;

                if (runSortResultModel.Status)
                {
                    tranData.Status = true;
                }
                else
                {
                    tranData.Status = false;
                    tranData.Message = runSortResultModel.Msg;
                    obj.code = 1;
                    obj.message = runSortResultModel.Msg;
                    // Only a failed sort sets Result, mapping the sorting service's own failure
                    // kind to the reply's enum; on success Result stays at its default.
                    tranData.Result = CommonHelper.GetSortingLineResultEnum(runSortResultModel.SortingCommonEnum);
                }
            }
            catch (Exception ex)
            {
                obj.code = 1;
                obj.message = ex.Message;
                tranData.Result = SortingLineResultEnum.ClientError;
            }

            // The final state follows the reply code: 0 marks the row OK, anything else Fail, with
            // the error message kept as its remark.
            packageInfo.SortEnum = obj.code == 0 ? SortEnum.OK : SortEnum.Fail;
            packageInfo.Remark = obj.message;

            DataViewService.UpdateDB(packageInfo);

            if (ExecService != null)
            {
                ExecService.ProcessResult();
            }

            var Msg = JsonNetHelper.SerializeObject(obj);

            this.Send(Msg);
        }

        /// <summary>
        /// 修改分拣线
        /// </summary>
        /// <param name="baseModel"></param>
        /// <param name="data"></param>
        private void HandleSortMouthChange(SplitFlowBaseModel baseModel, string data)
        {
            XLogHelper.LogInfo("修改分拣线：" + data);

            // A "sorting" message that carries a non-zero code is dropped without any reply.
            if (baseModel.code != 0)
            {
                return;
            }

            var obj = new SplitFlowBaseModel2
            {
                code = 0,
                action = "sorting",
                sequence = baseModel.sequence
            };

            try
            {
                var model = JsonNetHelper.DeserializeObject<ChangePipelineModel>(data);

                if (model == null || model.data == null || string.IsNullOrEmpty(model.data.SortingLine))
                {
                    throw new Exception("分拣线不能为空！");
                }

                string SortLine = model.data.SortingLine;

                // Switches the active sort line; any exception from it, or from the checks above,
                // becomes a code-1 "sorting" reply.
                DRARELORScanService.ChangePipeline(SortLine);

                XLogHelper.LogInfo("接驳站，流水线选择成功！" + SortLine);
            }
            catch (Exception ex)
            {
                obj.code = 1;
                obj.message = ex.Message;

                // A failed reply carries no data, only the code and message.
                obj.data = null;
            }

            var Msg = JsonNetHelper.SerializeObject(obj);

            this.Send(Msg);
        }

        /// <summary>
        /// 获取一分四配置信息
        /// </summary>
        public void GetCloudCfg()
        {
            string Msg = null;
            // The loop body runs once and then hits break; the only way out besides that break is
            // the exception when not authorized, in which case nothing is sent.
            while (true)
            {
                if (!IsAuthed)
                {
                    throw new Exception("一分四插件和客户端未认证成功！");
                }

                var obj = new SplitFlowBaseModel2();
                obj.code = 0;
                obj.action = "getconfig";

                // The request takes a new sequence number. The answer comes back later as a
                // "getconfig" message and goes through HandleGetConfig, not back to this method.
                obj.sequence = this.GetSequence();


                Msg = JsonNetHelper.SerializeObject(obj);

                break;
            }

            Send(Msg);
        }

        /// <summary>
        /// 保存一分四配置信息
        /// </summary>
        public void SaveCloudCfg(SplitFlowCfgModel cfg)
        {
            string Msg = null;
            while (true)
            {
                if (!IsAuthed)
                {
                    throw new Exception("一分四插件和客户端未认证成功！");
                }

                var obj = new SplitFlowBaseStringModel();
                obj.code = 0;
                obj.action = "setconfig";

                obj.sequence = this.GetSequence();
                // The config is serialized on its own first, so the request's data field holds a
                // JSON string nested inside the outer JSON.
                obj.data = JsonNetHelper.SerializeObject(cfg);

                Msg = JsonNetHelper.SerializeObject(obj);

                break;
            }

            // The outcome arrives later as a "setconfig" message, which HandleSetMouths reports to
            // ExecService.
            Send(Msg);
        }

        /// <summary>
        /// 处理获取配置
        /// </summary>
        /// <param name="Msg"></param>
        private void HandleGetConfig(string Msg)
        {
            var model = JsonNetHelper.DeserializeObject<SplitFlowBaseStringModel>(Msg);

            if (ExecService == null)
            {
                return;
            }

            // The whole reply model, including its code and message, is passed to ExecService;
            // nothing here checks whether the request succeeded.
            this.ExecService.GetCfg(model);
        }

        /// <summary>
        /// 处理修改配置
        /// </summary>
        /// <param name="Msg"></param>
        private void HandleSetMouths(string Msg)
        {
            var model = JsonNetHelper.DeserializeObject<SplitFlowBaseStringModel>(Msg);

            if (ExecService == null)
            {
                return;
            }

            // Reduces the reply to a success flag (code 0) and its message for ExecService.
            this.ExecService.SetCfg(model.code == 0, model.message);
        }

        /// <summary>
        /// 处理反馈
        /// </summary>
        /// <param name="Msg"></param>
        private void HandleFeedback(string Msg)
        {
            // Handles an incoming "transfer" request and answers it with a "feedback" message;
            // code 0 means a mouth was announced and code 1 means it failed.
            var obj = new SplitFlowBaseModel2
            {
                action = "feedback",
                code = 0
            };
            var packageInfo = new SortDBModel();

            try
            {
                var obj2 = JsonNetHelper.DeserializeObject<SplitFlowBaseModel3>(Msg);

                // User code and bill number are required; weight and layer may be empty.
                if (obj2 == null || obj2.data == null || string.IsNullOrEmpty(obj2.data.UserCode) || string.IsNullOrEmpty(obj2.data.Bill))
                {
                    XLogHelper.LogError("报文的参数校验失败，不执行一分四动作！" + Msg);
                    throw new Exception("一分四插件执行异常：报文的参数校验失败");
                }

                // The request sequence is copied only after validation, so a reply to an invalid
                // message keeps the reply model's default sequence.
                obj.sequence = obj2.sequence;

                var UserCode = obj2.data.UserCode;
                var BillCode = obj2.data.Bill;
                var WeightKG = obj2.data.WeightKG;

                packageInfo.BillCode = BillCode;
                packageInfo.WeightKG = WeightKG;
                packageInfo.UserCode = UserCode;
                packageInfo.SortEnum = SortEnum.Ready;
                packageInfo.Mouth = "";
                packageInfo.CreateTime = DateTime.Now;
                packageInfo.Remark = "";
                packageInfo.No = Interlocked.Increment(ref _packageNo);
                DataViewService.Add(new SortDBModel[] { packageInfo });

                var paramModel = new SplitFlowParamModel()
                {
                    BillCode = BillCode,
                    UserCode = UserCode,
                    WeightKG = WeightKG
                };

                if (ExecService != null)
                {
                    ExecService.UDPRecBill(paramModel);
                }

                var responseModel = new SplitFlowResponseModel() { Bill = BillCode, Layer = obj2.data.Layer };

                // Config checks come after the row was added and ExecService was told about the
                // bill, so a missing config still leaves a row that is marked Fail below.
                var cfgModel = SplitFlowCfgModel.Current;
                if (cfgModel == null)
                {
                    throw new Exception("请配置一分四！");
                }

                if (string.IsNullOrEmpty(cfgModel.Schema))
                {
                    throw new Exception("请配置分拣线！");
                }

                MouthSourceEnum mouthSource = MouthSourceEnum.FenJianXian;

                // An unknown stored protocol value, for example one that matches no ProtocolEnum
                // member, falls back to PLC.
                var Protocol = (ProtocolEnum)cfgModel.Protocol.ToInt();
                if (!Enum.IsDefined(typeof(ProtocolEnum), Protocol))
                {
                    Protocol = ProtocolEnum.PLC;
                }

                // The mouth source is always FenJianXian here. A non-empty Layer from the client
                // therefore announces that layer directly, and an empty one runs automatic sorting
                // on the configured sort line.
                var result = SayResult(paramModel, mouthSource, Protocol, cfgModel.Schema, obj2.data.Layer);

                packageInfo.SortLine = result.SortLine;
                packageInfo.Mouth = result.MouthNum;
                responseModel.Layer = result.MouthNum;

                // SayResult reports failure as Status false instead of throwing; throwing here
                // sends that failure through the same catch path as the other errors.
                if (!result.Status)
                {
                    throw new Exception(result.Msg);
                }

                //发送成功
                obj.data = responseModel;
                obj.code = 0;
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
                obj.code = 1;
                obj.message = ex.Message;
            }

            packageInfo.SortEnum = obj.code == 0 ? SortEnum.OK : SortEnum.Fail;
            packageInfo.Remark = obj.message;

            DataViewService.UpdateDB(packageInfo);

            if (ExecService != null)
            {
                ExecService.ProcessResult();
            }

            Msg = JsonNetHelper.SerializeObject(obj);

            this.Send(Msg);
        }

        /// <summary>
        /// 说格口
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="mouthSource"></param>
        /// <param name="protocol"></param>
        /// <param name="SortLine"></param>
        /// <param name="Layer">格口由一分四指定时，不介入运单信息逻辑判断，直接说格口</param>
        /// <returns></returns>
        private SplitFlowResultModel SayResult(SplitFlowParamModel obj,
            MouthSourceEnum mouthSource, ProtocolEnum protocol, string SortLine, string Layer)
        {
            // Status starts true, and each path below returns or falls through with its own
            // outcome.
            var result = new SplitFlowResultModel(obj);
            result.Status = true;
            result.MouthSourceEnum = mouthSource;
            result.SortLine = SortLine;
            result.Layer = Layer;


            try
            {
                // When the client names a layer, it is announced as-is through the chosen protocol
                // and the bill details are not checked.
                if (!string.IsNullOrEmpty(Layer))
                {
                    //由一分四指定格口，说格口
                    result.MouthNum = Layer;
                    SayLayerService.RunLayer(protocol, Layer);
                    return result;
                }

                // Reached only for mouth sources other than FenJianXian. It still reports success,
                // but with no mouth number.
                if (mouthSource != MouthSourceEnum.FenJianXian)
                {
                    XLogHelper.LogError($"一分四协议不包含指定格口来源。{mouthSource}");
                    result.Status = true;
                    return result;
                }

                if (string.IsNullOrEmpty(obj.UserCode))
                {
                    throw new Exception("分拣模式下，扫描人不能为空！");
                }

                if (string.IsNullOrEmpty(SortLine))
                {
                    throw new Exception("分拣模式下，分拣线不能为空！");
                }

                var autoSortParamModel = new AutoSortParamModel(obj);
                autoSortParamModel.SortLine = SortLine;

                // The mouth number is copied before the status check, so a failed run still
                // records whatever mouth it returned.
                RunSortResultModel runSortResultModel = AutoSortingService.RunSorting(autoSortParamModel, protocol);

                result.MouthNum = runSortResultModel.MouthNum;

                if (runSortResultModel.Status == false)
                {
                    throw new Exception(runSortResultModel.Msg);
                }

                result.Status = true;
            }
            catch (Exception ex)
            {
                // Every exception thrown in the try, whether from validation, RunLayer or
                // RunSorting, ends up here as Status false with its message; none reaches the
                // caller.
                result.Status = false;
                result.Msg = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// 获取调用编号
        /// </summary>
        /// <returns></returns>
        public int GetSequence()
        {
            // Interlocked gives each caller a distinct value even when the ping, auth and config
            // paths run at the same time. The first value is 1, and past int.MaxValue it wraps to
            // int.MinValue.
            return Interlocked.Increment(ref _sequence);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="Msg"></param>
        private void Send(string Msg)
        {
            // Sends go only to the local machine.
            IPAddress address = IPAddress.Parse("127.0.0.1");
            // A local copy keeps the loop on one array even if HandleAuthorize swaps the static
            // list during the send.
            int[] p = ports;


            for (var i = 0; i < p.Length; i++)
            {
                var port = p[i];
                var IPEndPoint = new IPEndPoint(address, port);

                // The same message goes to every port in the list: both ports before
                // authorization, and only the authorized port after.
                Send(IPEndPoint, Msg);
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="iport"></param>
        /// <param name="Msg"></param>
        private void Send(IPEndPoint iport, string Msg)
        {
            var s = DefEncoding.GetBytes(Msg);
            int n;

            XLogHelper.LogDebug($"开始发送{iport} {Msg}...");

            // Socket errors are not caught here. The ping and auth loops catch them, and for
            // handler replies ListenTaskRun does.
            n = SplitFlowClient.Send(s, s.Length, iport);

            XLogHelper.LogInfo($"S {iport} {n}:{Msg}");
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="iport"></param>
        /// <returns></returns>
        private Tuple<IPEndPoint, string> Receive(IPEndPoint iport)
        {
            // Checking Available first keeps the polling loop from blocking when no datagram is
            // waiting; null means nothing was read.
            if (SplitFlowClient == null || SplitFlowClient.Available < 1)
            {
                return null;
            }

            XLogHelper.LogDebug($"开始接收{iport}...");
            // The endpoint passed in is overwritten with the sender's address, and the returned
            // tuple carries that address, which HandleAuthorize takes the port from.
            Byte[] data = SplitFlowClient.Receive(ref iport);

            // An empty datagram, or one that decodes to an empty string, is treated the same as no
            // data.
            if (!data.Any())
            {
                return null;
            }

            string msg = DefEncoding.GetString(data);
            if (msg.IsNullOrEmpty())
            {
                return null;
            }

            XLogHelper.LogInfo($"R {iport} {msg}");

            return Tuple.Create(iport, msg);
        }

        /// <summary>
        /// 获取应用编码
        /// </summary>
        /// <returns></returns>
        private static string GetApplicationCode()
        {
            // The machine name is sent as the device code in every authorize request, with
            // "SplitFlow" used if it is empty.
            var ApplicationCode = Environment.MachineName;
            if (string.IsNullOrEmpty(ApplicationCode))
            {
                ApplicationCode = "SplitFlow";
            }
            return ApplicationCode;
        }


        /// <summary>
        /// 开始监听
        /// </summary>
        private void ListenTaskRun()
        {
            XLogHelper.LogInfo("开始监听...");

            // Runs until SplitFlowClient is null. Each pass polls once per listed port and handles
            // at most one datagram per poll.
            while (true)
            {
                if (SplitFlowClient == null)
                {
                    return;
                }

                IPAddress IP = IPAddress.Parse("127.0.0.1");

                for (var i = 0; i < ports.Length; i++)
                {
                    try
                    {
                        var port = ports[i];
                        var iport = new IPEndPoint(IP, port);
                        Tuple<IPEndPoint, string> Msg;

                        Msg = this.Receive(iport);

                        if (Msg == null)
                        {
                            // A short sleep when nothing arrived keeps this loop from spinning a
                            // CPU core.
                            Thread.Sleep(10);
                            continue;
                        }

                        var data = Msg.Item2;
                        if (string.IsNullOrEmpty(data))
                        {
                            Thread.Sleep(10);
                            continue;
                        }

                        var obj = JsonNetHelper.DeserializeObject<SplitFlowBaseModel>(data);

                        // An UnAuthorize code from the client clears the flag, so AuthTaskRun
                        // starts sending authorize requests again; the message itself is not
                        // routed to any handler.
                        if (obj.code == SplitFlowCode.UnAuthorize)
                        {
                            if (ExecService != null)
                            {
                                ExecService.SetStatus("");
                            }
                            IsAuthed = false;
                            continue;
                        }

                        switch (obj.action)
                        {
                            case "transfer":
                                // A request with a non-zero code is logged and gets no reply.
                                if (obj.code != 0)
                                {
                                    XLogHelper.LogError("扫描客户端发送：" + data);
                                    continue;
                                }
                                HandleFeedback(data);
                                break;

                            case "transsorting":
                                if (obj.code != 0)
                                {
                                    XLogHelper.LogError("扫描客户端发送：" + data);
                                    continue;
                                }
                                HandleTranship(data);
                                break;

                            case "sorting":
                                HandleSortMouthChange(obj, data);
                                break;

                            case "authorize":
                                // Authorize replies that arrive after success, such as late
                                // answers from the other port, are ignored.
                                if (IsAuthed)
                                {
                                    break;
                                }
                                HandleAuthorize(Msg.Item1, data);
                                break;

                            case "getconfig":
                                HandleGetConfig(data);
                                break;

                            case "setconfig":
                                HandleSetMouths(data);
                                break;

                            case "ping":
                                XLogHelper.LogInfo("接收到ping");
                                break;

                            default:
                                XLogHelper.LogWarn("未识别：" + data);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any handler or parsing failure is logged, then the loop waits 2.5 s
                        // before polling the next port.
                        XLogHelper.LogError(ex);
                        Thread.Sleep(2500);
                    }
                }
            }
        }

        /// <summary>
        /// Ping信息
        /// </summary>
        private void PingTaskRun()
        {
            while (true)
            {
                // The client is checked only here, before the long sleep, so the loop can notice a
                // null client up to 60 s late.
                if (SplitFlowClient == null)
                {
                    break;
                }

                // Sleeping first means the first ping goes out 60 s after start. Pings are sent
                // whether or not authorization has succeeded.
                Thread.Sleep(60000);

                try
                {
                    var SplitFlow = new SplitFlowBaseModel2();
                    SplitFlow.action = "ping";
                    SplitFlow.sequence = GetSequence();
                    SplitFlow.code = 0;
                    XLogHelper.LogInfo("PING信息发送...");

                    var s = JsonNetHelper.SerializeObject(SplitFlow);

                    // A send failure is logged and the loop goes on, so one lost ping does not
                    // stop later ones.
                    Send(s);
                }
                catch (Exception ex)
                {
                    XLogHelper.LogError($"pingTaskRun Err:{ex}");
                }
            }
        }

        /// <summary>
        /// 进行一分四认证
        /// </summary>
        private void AuthTaskRun()
        {
            while (true)
            {
                if (SplitFlowClient == null)
                {
                    break;
                }

                // While authorized, the loop only rechecks the flag each second; an UnAuthorize
                // message or SetAuthStatus(false) restarts the requests.
                if (IsAuthed == true)
                {
                    Thread.Sleep(1000);
                    continue;
                }
                // 给其他程序发送认证
                try
                {
                    var SplitFlow = new SplitFlowBaseModel2();
                    SplitFlow.action = "authorize";
                    SplitFlow.sequence = GetSequence();
                    SplitFlow.code = 0;

                    var data = new SplitFlowAuthModel();
                    SplitFlow.data = data;

                    // Identifies this machine to the client; a reply must carry a site code for
                    // HandleAuthorize to accept it.
                    data.DeviceCode = GetApplicationCode();

                    //格口来源
                    data.MouthSource = "FenJianXian";

                    XLogHelper.LogInfo("认证信息发送...");

                    var s = JsonNetHelper.SerializeObject(SplitFlow);

                    // Before success this goes to every listed port, and whichever port answers
                    // first becomes the only one used.
                    Send(s);
                }
                catch (Exception ex)
                {
                    XLogHelper.LogError($"authTaskRun Err:{ex}");
                }

                // Unanswered requests are repeated every 5 s, each with a new sequence number.
                Thread.Sleep(5000);
            }
        }
    }
}
