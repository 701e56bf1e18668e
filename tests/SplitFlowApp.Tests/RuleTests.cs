/*
 * Checks the pure rules under sorting and the PLC link: which chute texts are valid and how they
 * are shown, how the exception chute is found in a sorting plan, how parameter and speed frames
 * are laid out, and how API errors map to sorting kinds and line results. The assembly attribute
 * below turns off parallel test runs for the whole assembly, so tests that share static state or
 * files never overlap.
 */
using System;
using System.Collections.Generic;
using DRARELOR.Scan.ClientData.SplitFlow.Commons;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.Model;
using DRARELOR.Scan.Utilities;
using SplitFlowApp.Models;
using SplitFlowApp.Models.Api;
using SplitFlowApp.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SplitFlowApp.Tests
{
    /// <summary>
    /// The chute and frame rules that sorting and the PLC jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ChuteCheckAcceptsOnlyNumbersFromOne()
        {
            // Only digit text of one or more passes: "0" and any text with a letter are rejected.
            Assert.True(MouthNumService.CheckSlogan("1"));
            Assert.False(MouthNumService.CheckSlogan("0"));
            Assert.False(MouthNumService.CheckSlogan("A01"));
        }

        [Fact]
        public void ChuteIsShownAsTwoDigits()
        {
            // The last two digits are kept, so "105" shows as "05", and one digit is zero-padded,
            // so "7" shows as "07".
            Assert.Equal("05", MouthNumService.BuildSlogan("105"));
            Assert.Equal("07", MouthNumService.BuildSlogan("7"));
            Assert.Equal("12", MouthNumService.BuildSlogan("12"));
        }

        [Fact]
        public void ExceptionChuteIsOneWhoseSortCodeStartsWith99()
        {
            // Only the first entry's sort code starts with "99", which is what marks an exception
            // chute.
            var plan = new List<SortingSettingResult>
            {
                new SortingSettingResult { sortPortCode = "A3", sortCode = "9901", sortPortCodeName = "异常口" },
                new SortingSettingResult { sortPortCode = "4", sortCode = "0571", sortPortCodeName = "杭州" },
            };

            // The chute code matches without regard to case, so "a3" finds "A3"; the tuple pairs
            // the exception flag with the chute's name.
            Assert.Equal(Tuple.Create(true, "异常口"), MouthNumService.CheckErrMouth(plan, "a3"));
            Assert.Equal(Tuple.Create(false, "杭州"), MouthNumService.CheckErrMouth(plan, "4"));
            // A chute missing from the plan, or a null plan, gives false rather than throwing.
            Assert.False(MouthNumService.CheckErrMouth(plan, "8").Item1);
            Assert.False(MouthNumService.CheckErrMouth(null, "A3").Item1);
        }

        [Fact]
        public void DefaultParameterFrameHoldsThreeGroupsInHex()
        {
            // Unset delay, run time and speed fields become zero bytes in the frame.
            var cfg = new SplitFlowCfgModel { Delay1 = "250", RunTime1 = "100", Speed1 = "600", Delay3 = "2550" };

            var frame = PLCScoket.DefaultParameters(cfg);

            // After the leading 0x53 come three groups of delay, run time and speed. The expected
            // bytes put 250 as 0x19 (25) and 2550 as 0xFF (255), so 2550 is the largest delay that
            // fits one byte.
            Assert.Equal("53190A64000000FF0000", frame);
            Assert.Equal(new byte[] { 0x53, 0x19, 0x0A, 0x64, 0, 0, 0, 0xFF, 0, 0 }, PLCScoket.ConvertHexStrToByteArray(frame));
        }

        [Fact]
        public void DefaultParameterFrameRefusesTextThatIsNoNumber()
        {
            // A value that is no number throws FormatException instead of being sent as zero.
            Assert.Throws<FormatException>(() => PLCScoket.DefaultParameters(new SplitFlowCfgModel { Speed2 = "fast" }));
        }

        [Fact]
        public void SpeedTextListsDelaysThenRunTimesThenSpeeds()
        {
            var builders = new List<SpeedBuilder>
            {
                new SpeedBuilder { DelayTime = 250, RunTime = 100, RunSpeed = 600 },
                new SpeedBuilder { DelayTime = 100, RunTime = 200, RunSpeed = 60 },
            };

            // The text starts with 53, then every builder's delay, then every run time, then every
            // speed, in lower-case hex without leading zeros. Here the delays 250 and 100 give "19
            // a", the run times 100 and 200 give "a 14", and the speeds 600 and 60 give "64 a".
            Assert.Equal("53 19 a a 14 64 a", PLCScoket.BuildSpeed(builders));
        }

        [Fact]
        public void OriginalChuteCommandIsPlusChuteAndOneLineEnd()
        {
            // Line breaks inside the chute text are removed, so "1\r\n2" becomes "12", and exactly
            // one CRLF ends the command.
            Assert.Equal("+12\r\n", OriginalMouthService.BuildSlogan("1\r\n2"));
        }

        [Fact]
        public void ApiErrorsMapToSortingKindsAndLineResults()
        {
            Assert.Equal(SortingCommonEnum.Interface, CommonHelper.GetSortingCommonEnum(ApiErrEnum.Interface));
            Assert.Equal(SortingCommonEnum.ClientRequest, CommonHelper.GetSortingCommonEnum(ApiErrEnum.ClientRequest));
            // An undefined value, 0 here, falls back to ClientRequest.
            Assert.Equal(SortingCommonEnum.ClientRequest, CommonHelper.GetSortingCommonEnum(0));

            Assert.Equal(SortingLineResultEnum.ServerError, CommonHelper.GetSortingLineResultEnum(SortingCommonEnum.Interface));
            Assert.Equal(SortingLineResultEnum.ClientError, CommonHelper.GetSortingLineResultEnum(SortingCommonEnum.ClientRequest));
            Assert.Equal(SortingLineResultEnum.Warn, CommonHelper.GetSortingLineResultEnum(SortingCommonEnum.ErrMouth));
            // An undefined sorting kind likewise ends as ClientError.
            Assert.Equal(SortingLineResultEnum.ClientError, CommonHelper.GetSortingLineResultEnum(0));
        }

        [Fact]
        public void InnerExceptionIsTheFirstOneThatIsNoAggregate()
        {
            var inner = new InvalidOperationException("PLC");
            var nested = new AggregateException(new AggregateException(inner));

            // Nested aggregates are unwrapped until the first exception that is not an
            // AggregateException.
            Assert.Same(inner, nested.GetInnerException());
            Assert.Same(inner, inner.GetInnerException());
            var empty = new AggregateException();
            // An aggregate with no inner exception comes back as itself.
            Assert.Same(empty, empty.GetInnerException());
        }

        [Fact]
        public void MouthSourceCodeGivesTheEnumName()
        {
            // The code's number selects the enum member, whose name is returned as text.
            Assert.Equal("FenJianXian", CommonHelper.GetMouthSource("20"));
            Assert.Equal("", CommonHelper.GetMouthSource(""));
            // An empty code or one that names no member gives an empty string.
            Assert.Equal("", CommonHelper.GetMouthSource("-1"));
        }
    }
}
