namespace SplitFlowApp.Models
{
    /// <summary>
    /// Member names are lowercase, so they print as written when converted to text.
    /// </summary>
    public enum SplitActionTypeEnum
    {
        /// <summary>
        /// 授权
        /// </summary>
        authorize = 1,
        /// <summary>
        /// 分拣
        /// </summary>
        transfer = 2,
        /// <summary>
        /// 反馈
        /// </summary>
        feedback = 3,
        /// <summary>
        /// 上传配置 
        /// </summary>
        setconfig = 4,
        /// <summary>
        /// 获取配置 
        /// </summary>
        getconfig = 5,
        /// <summary>
        /// 心跳 
        /// </summary>
        ping = 6,
        /// <summary>
        /// Continues the numbering; existing values must not shift when adding kinds.
        /// </summary>
        sorting = 7,
        transsorting = 8,
    }
}
