namespace SplitFlowApp.Models.Transfer
{
    /// <summary>
    /// 授权响应模型
    /// </summary>
    public class SplitFlowAuthResponseModel 
    {
        /// <summary>
        /// 设备唯一码
        /// </summary>
        public string DeviceCode { get; set; }

        /// <summary>
        /// 设备授权码
        /// </summary>
        public string UserCode { get; set; }

        /// <summary>
        /// 所属网点
        /// </summary>
        public string SiteCode { get; set; }
    }


    /// <summary>
    /// 授权请求模型
    /// </summary>
    public class SplitFlowAuthModel
    {
        /// <summary>
        /// 设备唯一码
        /// </summary>
        public string DeviceCode { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        public string MouthSource { get; set; }
    }

    /// <summary>
    /// Wraps a sort submission in the base envelope; the lowercase data name is kept as the member
    /// name in the serialized form.
    /// </summary>
    public class SplitFlowBaseModel3 : SplitFlowBaseModel
    {
        public SplitFlowRequestModel data { get; set; }
    }

    /// <summary>
    /// 提交分拣请求参数模型
    /// </summary>
    public class SplitFlowRequestModel 
    {
        /// <summary>
        /// 员工代码
        /// </summary>
        public string UserCode { get; set; }

        public string Bill { get; set; }
        /// <summary>
        /// Weight travels as text, so any number format or unit check happens wherever this value
        /// is built or read.
        /// </summary>
        public string WeightKG { get; set; }
        public string Layer { get; set; }

        /// <summary>
        /// 分拣设备标识
        /// </summary>
        public string DeviceKey { get; set; }
        /// <summary>
        /// 所属网点
        /// </summary>
        public string SiteCode { get; set; }
        /// <summary>
        /// 所属网点
        /// </summary>
        public int SiteID { get; set; }
    }



    /// <summary>
    /// 分拣结果
    /// </summary>
    public class SplitFlowResponseModel 
    {
        /// <summary>
        /// Echoes the waybill and layer of the submission, so a response can be matched back to the
        /// parcel it answers.
        /// </summary>
        public string Bill { get; set; }
        public string Layer { get; set; }
        public string Message { get; set; }
    }
}
