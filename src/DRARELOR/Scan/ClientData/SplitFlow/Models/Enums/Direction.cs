namespace DRARELOR.Scan.ClientData.SplitFlow.Models.Enums
{
    /// <summary>
    /// 方向
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// 前
        /// </summary>
        Front = 0,
        /// <summary>
        /// 后
        /// </summary>
        After = 1
    }
}
