/*
 * Helpers for error handling and status mapping. GetInnerException unwraps nested
 * AggregateException layers to reach the real error. GetMouthSource turns a numeric text code into
 * the name of a MouthSourceEnum member. GetSortingCommonEnum and GetSortingLineResultEnum can be
 * chained to turn an ApiErrEnum into a SortingCommonEnum and then into a SortingLineResultEnum.
 */
using System;
using SplitFlowApp.Models;
using SplitFlowApp.Models.Api;

namespace DRARELOR.Scan.ClientData.SplitFlow.Commons
{
    /// <summary>
    /// 公共操作类
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// 返回内部的异常信息
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static Exception GetInnerException(this Exception ex)
        {
            Exception result;
            // Anything that is not an AggregateException is returned unchanged. For example, an
            // IOException comes back as itself.
            AggregateException aggregateException = ex as AggregateException;
            if (aggregateException == null)
            {
                result = ex;
            }
            else if (aggregateException.InnerException == null)
            {
                // An aggregate with no inner exception has nothing to unwrap, so the aggregate
                // itself is the result.
                result = aggregateException;
            }
            else
            {
                AggregateException aggregateException2 = aggregateException.InnerException as AggregateException;
                if (aggregateException2 == null)
                {
                    result = aggregateException.InnerException;
                }
                else
                {
                    // Nested aggregates are unwrapped by recursion until a non-aggregate inner
                    // exception is reached. For example, Aggregate(Aggregate(IOException)) yields
                    // the IOException.
                    result = GetInnerException(aggregateException2);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取口岸类型
        /// </summary>
        /// <param name="msrc"></param>
        /// <returns></returns>
        public static string GetMouthSource(string msrc)
        {
            string result;
            // Null and empty input both give an empty string, without being parsed.
            if (string.IsNullOrEmpty(msrc))
            {
                result = "";
            }
            else
            {
                int num = msrc.ToInt(0);
                if (num < 0)
                {
                    // Negative codes give an empty string instead of an enum name.
                    return "";
                }
                Models.Enums.MouthSourceEnum mouthSourceEnum = (Models.Enums.MouthSourceEnum)num;
                // Enum.ToString returns the member name if the value is defined. Otherwise it
                // returns the digits, so "99" with no member 99 gives "99".
                result = mouthSourceEnum.ToString();
            }
            return result;
        }

        public static SortingCommonEnum GetSortingCommonEnum(ApiErrEnum apiErr)
        {
            SortingCommonEnum result;
            switch (apiErr)
            {
                case ApiErrEnum.ClientRequest:
                    {
                        result = SortingCommonEnum.ClientRequest;
                        break;
                    }
                case ApiErrEnum.Interface:
                    {
                        result = SortingCommonEnum.Interface;
                        break;
                    }
                // Any ApiErrEnum value other than Interface is treated as a client request error.
                default:
                    {
                        result = SortingCommonEnum.ClientRequest;
                        break;
                    }
            }
            return result;
        }

        public static SortingLineResultEnum GetSortingLineResultEnum(SortingCommonEnum sortingCommonEnum)
        {
            SortingLineResultEnum result;
            if (sortingCommonEnum == SortingCommonEnum.ClientRequest)
            {
                result = SortingLineResultEnum.ClientError;
            }
            else
            {
                if (sortingCommonEnum == SortingCommonEnum.Interface)
                {
                    result = SortingLineResultEnum.ServerError;
                }
                else
                {
                    // ErrMouth is the only input that maps to Warn. Any other value not matched
                    // above falls back to ClientError.
                    if (sortingCommonEnum == SortingCommonEnum.ErrMouth)
                    {
                        result = SortingLineResultEnum.Warn;
                    }
                    else
                    {
                        result = SortingLineResultEnum.ClientError;
                    }
                }
            }
            return result;
        }
    }
}
