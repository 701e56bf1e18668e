namespace DRARELOR.Scan.Model
{
    /// <summary>
    /// Unset fields keep these defaults: one scan, tray "1", one layer, weight zero.
    /// </summary>
    public class SortingDataItem
    {
        public string piPeline = "";//分拣线

        public string billCode { get; set; }//运单号

        public long? turnNumber = 1;//扫描次数s

        public string requestTime { get; set; }//请求时间

        public double weight; //重量

        public  string incomeClerk = "";//揽件员

        public string scanMan { get; set; }//扫描人

        public string trayCode = "1";//托盘号

        public string infocamareCode = "";//信息区

        public string supplyCode = "";//集包地代码

        public long layers = 1;//层数
    }
}
