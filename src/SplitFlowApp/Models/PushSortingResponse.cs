/*
 * Carries the response returned for a drop-to-chute request as three strings: message, status and
 * status code.
 */
namespace SplitFlowApp.Models
{
    /// <summary>
    /// 落格返回参数
    /// </summary>
    public class PushSortingResponse
    {
        public string message { get; set; }
        public string status { get; set; }
        public string statusCode { get; set; }
    }
}
