namespace SplitFlowApp.Models.Transfer
{
    /// <summary>
    /// 流向信息
    /// </summary>
    public class SortingLineChangedDetail
    {
        /// <summary>
        /// 路由线
        /// </summary>
        public string SortingLine { get; set; }
    }
}
