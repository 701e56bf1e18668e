/*
 * Converts an API response into a sorting-level result by copying its status and message and
 * mapping the API error kind onto the sorting enum. Both mapping constructors follow the same
 * steps and differ only in the response's payload type. Neither copies the payload into Data.
 */
using SplitFlowApp.Models.Api;
using System.Collections.Generic;

namespace SplitFlowApp.Models
{
    public class SortingCommonResponse
    {
        public bool Status { get; set; }

        public string Msg { get; set; }

        public SortingCommonEnum StatusEnum { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public object Data { get; set; }

        public SortingCommonResponse()
        {

        }
        public SortingCommonResponse(ApiResponseModel<List<string>> res)
        {
            this.Status = res.Status;
            this.Msg = res.Msg;
            // Any ApiErrEnum value other than ClientRequest or Interface leaves StatusEnum at the
            // enum's default (zero) value.
            if (res.ApiErrEnum == ApiErrEnum.ClientRequest)
            {
                this.StatusEnum = SortingCommonEnum.ClientRequest;
            }
            else if (res.ApiErrEnum == ApiErrEnum.Interface)
            {
                this.StatusEnum = SortingCommonEnum.Interface;
            }
        }
        /// <summary>
        /// Keep these mapping branches in step with the list-payload constructor above.
        /// </summary>
        public SortingCommonResponse(ApiResponseModel<string> res)
        {
            this.Status = res.Status;
            this.Msg = res.Msg;
            if (res.ApiErrEnum == ApiErrEnum.ClientRequest)
            {
                this.StatusEnum = SortingCommonEnum.ClientRequest;
            }
            else if (res.ApiErrEnum == ApiErrEnum.Interface)
            {
                this.StatusEnum = SortingCommonEnum.Interface;
            }
        }
    }
}
