/*
 * Plain data classes with no behaviour beyond constructor defaults, covering pipeline status, sort
 * port settings and pushed sort results. The three envelope classes share the statusCode, message
 * and status strings and differ only in what result holds: a list of line entries, a list of sort
 * settings, or a single string. Nothing here validates values or links one class to another.
 */
using System.Collections.Generic;

namespace DRARELOR.Scan.Model
{
    public class PipelineStatusItem
    {
        /// <summary>
        /// Only status gets a default ("start"); pipeline and switchTime stay null until set.
        /// </summary>
        public PipelineStatusItem()
        {
            status = "start";
        }
        public string pipeline { get; set; }
        public string switchTime { get; set; }
        /// <summary>
        /// status is a public field, not a property like the two members above it.
        /// </summary>
        public string status;
    }
    public class ResultSortingMouthResponse
    {
        public ResultSortingMouthResponse()
        { }
        public string message { get; set; }
        public List<MouthResult> result { get; set; }
        public string status { get; set; }
        public string statusCode { get; set; }
    }

    public class MouthResult
    {
        public MouthResult()
        { }
        public string lineCode { get; set; }
        public string lineName { get; set; }
    }
    //SortingSettingModel
    public class SortingSettingModel
    {
        public SortingSettingModel()
        {
        }
        public string statusCode { get; set; }
        public string message { get; set; }
        public string status { get; set; }
        public List<SortingSettingResult> result { get; set; }
    }
    public class SortingSettingResult
    {
        public SortingSettingResult()
        {
        }
        public string pipeline { get; set; }
        public string sortCode { get; set; }
        public string sortPortCode { get; set; }
        public string sortPortCodeName { get; set; }
    }
    //ResultsPipelineStatus
    public class ResultsPipelineStatusResponse
    {
        public ResultsPipelineStatusResponse()
        {
        }
        public string statusCode { get; set; }
        public string message { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Unlike the other envelopes, result here is a single string rather than a list.
        /// </summary>
        public string result { get; set; }
    }

    public class ResultsPushDataItem
    {
        /// <summary>
        /// Sets defaults for the field members only: traycode "1", layers and turnNumber 1, and the
        /// three code fields empty strings. The auto-properties such as billCode and sortTime stay
        /// null.
        /// </summary>
        public ResultsPushDataItem()
        {
            this.traycode = "1";
            this.packageCode = "";
            this.layers = 1;
            this.turnNumber = 1;
            this.supplyCode = "";
            this.endcamareCode = "";
            this.endsortcamCode = "";
            
        }
        public string billCode { get; set; }
        public string pipeline { get; set; }
        public string sortTime { get; set; }
        public string sortPortCode { get; set; }
        public string sortSource { get; set; }
        public string scanUser { get; set; }
        public string sortCode { get; set; }
        public string traycode;
        public string packageCode;
        public int layers;
        //周转次数
        public int turnNumber;
        public string endsortcamCode;
        public string endcamareCode;
        public string supplyCode;
    }
    public class ResultsPushResponse
    {
        /// <summary>
        /// Has no defaults, so every property is null until assigned.
        /// </summary>
        public ResultsPushResponse() { }
        public string billCode { get; set; }
        public string lineCode { get; set; }
        public string trayCode { get; set; }
        public string packageCode { get; set; }
        public string interfCode { get; set; }
        public string sortCode { get; set; }
    }

}
