/*
 * Plain data holder for one selectable option; the service methods below fill only Code and Name
 * and leave the other fields unset.
 */
namespace DRARELOR.Scan.ClientData.SplitFlow.Models
{
    public class ComboboxModel
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string Remark { get; set; }

        /// <summary>
        /// 是否请求上层服务成功
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// 错误消息
        /// </summary>
        public string Msg { get; set; }
    }
}
