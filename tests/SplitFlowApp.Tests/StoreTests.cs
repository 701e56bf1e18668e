/*
 * Exercises the stored side of the app: the in-memory list of recent records, the splitflow.xdb
 * history and its queries, CSV export, the start-up upkeep that trims the database, the daily log
 * file, and the saved JSON settings. These tests share static services and real files on disk.
 * Each test therefore picks unique bill codes or file names and deletes what it creates, so that
 * reruns and the other tests stay unaffected.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DRARELOR.Scan.ClientData.Implement.UPSProvider;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Services;
using SplitFlowApp.Commons;
using SplitFlowApp.Models;
using SplitFlowApp.Services;
using Xunit;

namespace SplitFlowApp.Tests
{
    /// <summary>
    /// History (splitflow.xdb), its upkeep at start-up, and the stored settings.
    /// </summary>
    public class StoreTests
    {
        /// <summary>
        /// Builds a record in the Ready state with an empty chute. Callers then change the state,
        /// chute or remark as a test needs.
        /// </summary>
        static SortDBModel Record(string bill, DateTime time)
        {
            return new SortDBModel { BillCode = bill, CreateTime = time, SortEnum = SortEnum.Ready, Mouth = "" };
        }

        [Fact]
        public void MemoryListIsNewestFirstAndTrimmedPast2000()
        {
            // 2001 records is one more than the 2000 the list may hold, so adding them triggers
            // the trim.
            var bulk = Enumerable.Range(0, 2001).Select(i => Record("M" + i, DateTime.Now)).ToArray();
            DataViewService.Add(bulk);
            var last = Record("M-last", DateTime.Now);
            DataViewService.Add(last);

            var shown = DataViewService.GetDataFromMemory(int.MaxValue);
            // After 2002 additions only 102 remain. The newest comes first, so the last single
            // record leads, followed by the last record of the bulk.
            Assert.Equal(102, shown.Count);
            Assert.Same(last, shown[0]);
            Assert.Same(bulk[2000], shown[1]);
            // The argument caps how many records come back; int.MaxValue means no cap.
            Assert.Equal(2, DataViewService.GetDataFromMemory(2).Count);
        }

        [Fact]
        public void RecordsAreAddedUpdatedAndFoundByTimeRangeOrBillCode()
        {
            // The fixed past date keeps these records away from the upkeep test's age cut-off and
            // from records made today.
            var day = new DateTime(2012, 3, 4, 10, 0, 0);
            var first = Record("H-" + Guid.NewGuid().ToString("N"), day);
            var nextDay = Record("H-" + Guid.NewGuid().ToString("N"), day.AddDays(1));
            DataViewService.AddDB(first, nextDay);
            // The same record again is refused; the history stays.
            DataViewService.AddDB(first);

            // UpdateDB writes the new state and chute onto the stored record, which the time query
            // below reads back.
            first.SortEnum = SortEnum.OK;
            first.Mouth = "3";
            DataViewService.UpdateDB(first);

            // A range from midnight to 23:59:59 of the same day finds only the first record; the
            // other one lies a day later.
            var byTime = DataViewService.GetDataFromDB(day.Date, day.Date.AddDays(1).AddSeconds(-1), "", int.MaxValue);
            var found = Assert.Single(byTime);
            Assert.Equal(first.BillCode, found.BillCode);
            Assert.Equal(SortEnum.OK, found.SortEnum);
            Assert.Equal("3", found.Mouth);

            // MinValue on both ends drops the time filter, so the bill code alone finds the
            // record.
            var byBill = DataViewService.GetDataFromDB(DateTime.MinValue, DateTime.MinValue, nextDay.BillCode, int.MaxValue);
            Assert.Equal(day.AddDays(1), Assert.Single(byBill).CreateTime);

            // A bill code together with a range that does not contain its record finds nothing, so
            // both filters must hold.
            Assert.Empty(DataViewService.GetDataFromDB(day.Date, day.Date.AddDays(1), nextDay.BillCode, int.MaxValue));
            // With no range and no bill code the query gives nothing, not the whole history.
            Assert.Empty(DataViewService.GetDataFromDB(DateTime.MinValue, DateTime.MinValue, "", int.MaxValue));
        }

        [Fact]
        public void ExportWritesDescribedColumnsAndReplacesAnOlderFile()
        {
            var file = Path.Combine(Path.GetTempPath(), "history-" + Guid.NewGuid().ToString("N") + ".csv");
            var done = Record("E1", new DateTime(2012, 3, 4, 10, 0, 0));
            done.SortEnum = SortEnum.OK;
            done.Mouth = "7";
            done.Remark = "";
            var rows = new[] { done, Record("E2", DateTime.Now), Record("E3", DateTime.Now) };

            CsvHelper.ExportCSV(file, rows.Select(m => new SortDBExportModel(m)).ToList());
            // The second export overwrites the first file instead of appending, leaving a header
            // and one row.
            CsvHelper.ExportCSV(file, rows.Take(1).Select(m => new SortDBExportModel(m)).ToList());

            var lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(2, lines.Length);
            Assert.Equal("单号,接收时间,状态,格口,内容", lines[0]);
            // The time is written as yyyy-MM-dd HH:mm:ss. The state is written as text, not as its
            // enum name, and the empty remark ends the row.
            Assert.StartsWith("E1,2012-03-04 10:00:00,成功,7,", lines[1]);
        }

        [Fact]
        public void UpkeepRemovesOldRecordsAndAnEmptyDatabase()
        {
            // 16 days old falls past the upkeep's cut-off while 14 days old stays inside it, so
            // the cut-off lies between them.
            var old = Record("OLD-" + Guid.NewGuid().ToString("N"), DateTime.Today.AddDays(-16));
            var recent = Record("NEW-" + Guid.NewGuid().ToString("N"), DateTime.Today.AddDays(-14));
            DataViewService.AddDB(old, recent);

            DBMaintainService.Maintain();

            Assert.Empty(DataViewService.GetDataFromDB(DateTime.MinValue, DateTime.MinValue, old.BillCode, int.MaxValue));
            Assert.Single(DataViewService.GetDataFromDB(DateTime.MinValue, DateTime.MinValue, recent.BillCode, int.MaxValue));

            // A file that another holder keeps locked is not an empty one.
            using (new FileStream(DataViewService.DBFile.FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                DBMaintainService.Maintain();
            }
            Assert.Single(DataViewService.GetDataFromDB(DateTime.MinValue, DateTime.MinValue, recent.BillCode, int.MaxValue));

            // Deleting the file and having CreateIndex recreate it leaves an existing but empty
            // database.
            File.Delete(DataViewService.DBFile.FullName);
            DataViewService.CreateIndex();
            Assert.True(File.Exists(DataViewService.DBFile.FullName));

            DBMaintainService.Maintain();

            // An empty database is removed at upkeep, unlike the locked one above.
            Assert.False(File.Exists(DataViewService.DBFile.FullName));
        }

        [Fact]
        public void LogLinesWaitWhileTheDayFileIsBusy()
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string busy = "busy-" + Guid.NewGuid().ToString("N"), after = "after-" + Guid.NewGuid().ToString("N");

            FileStream hold = null;
            // The exception filter retries the exclusive open up to 100 times, 50 ms apart. A
            // failure after that is no longer caught and fails the test.
            for (int i = 0; hold == null; i++)
            {
                try
                {
                    hold = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (i < 100)
                {
                    Thread.Sleep(50);
                }
            }
            using (hold)
            {
                // The line is logged while the day's file is held exclusively; the half-second
                // wait keeps the file busy while that write is attempted.
                XLogHelper.LogInfo(busy);
                Thread.Sleep(500);
            }
            XLogHelper.LogInfo(after);

            string text = "";
            // The reader polls up to 50 times, 100 ms apart, opening with FileShare.ReadWrite so
            // that it does not block the logger.
            for (int i = 0; i < 50 && !text.Contains(after); i++)
            {
                Thread.Sleep(100);
                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    text = reader.ReadToEnd();
                }
            }
            // Both lines must reach the file, so the one logged while the file was busy was held
            // back and written later, not dropped.
            Assert.Contains(busy, text);
            Assert.Contains(after, text);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedAtStartUp()
        {
            SplitFlowCfgService.Delete();
            // Get returns null once the settings file is gone.
            Assert.Null(SplitFlowCfgService.Get());

            SplitFlowCfgService.Save(new SplitFlowCfgModel { Schema = "S01L1", Protocol = "10", IP = "127.0.0.1", Port = 2000, Speed3 = "600" });
            Assert.True(File.Exists("Config/SplitFlow.json".GetFullPath()));

            // The start-up method loads the saved file into SplitFlowCfgModel.Current, which the
            // checks below read.
            NorrarelUpsHelper.文件初期化();

            var current = SplitFlowCfgModel.Current;
            Assert.Equal("S01L1", current.Schema);
            Assert.Equal(2000, current.Port);
            Assert.Equal("600", current.Speed3);
            // The settings file is removed again so that later runs start without it.
            SplitFlowCfgService.Delete();
        }
    }
}
