/*
 * Static helpers for port numbers held as strings. One checks whether a port number parses to a
 * positive integer. One pads or trims it to two characters for display. One looks a port up in the
 * sorting settings to tell whether it is an exception port. They share no state and can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARELOR.Scan.Model;
using NewLife;

namespace SplitFlowApp.Services
{
    public class MouthNumService
    {
        /// <summary>
        /// 检查是否有斜线格口
        /// </summary>
        /// <param name="mouthNum"></param>
        /// <returns></returns>
        public static bool CheckSlogan(string mouthNum)
        {
            // Text that fails to parse becomes -1, so "3" gives true while "0", "" or "abc" give
            // false.
            return mouthNum.ToInt(-1) >= 1;
        }

        /// <summary>
        /// 构造转单口格号显示
        /// </summary>
        /// <param name="mouthNum"></param>
        /// <returns></returns>
        public static string BuildSlogan(string mouthNum)
        {
            if (mouthNum.Length == 3)
            {
                // A three-character number keeps its last two characters, e.g. "105" becomes "05";
                // two-character input returns unchanged.
                mouthNum = mouthNum.Substring(1, 2);
            }
            else if (mouthNum.Length == 1)
            {
                // "7" becomes "07".
                mouthNum = "0" + mouthNum;
            }
            return mouthNum;
        }

        /// <summary>
        /// 检查格口是否为异常口
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="mouth"></param>
        /// <returns>Item1异常口，Item2异常口描述</returns>
        public static Tuple<bool, string> CheckErrMouth(IList<SortingSettingResult> ls, string mouth)
        {
            if (string.IsNullOrEmpty(mouth) || ls == null || ls.Any() == false)
            {
                return Tuple.Create(false, "");
            }
            //判断条码的是此异常口
            var val = ls.FirstOrDefault(o => o.sortPortCode.EqualIgnoreCase(mouth));
            // Ports are matched ignoring case, and with duplicate entries the first match wins.
            if (val == null || string.IsNullOrEmpty(val.sortCode))
            {
                return Tuple.Create(false, "");
            }
            // A port is an exception port only when its sort code starts with "99"; the port name
            // is returned either way.
            return Tuple.Create(val.sortCode.StartsWith("99"), val.sortPortCodeName);
        }
    }
}
