/*
 * Built by TEMPer.ReadSensor from report entries such as D1=41.5,40,-5; Data stays as raw text,
 * and a missing limit becomes 0.
 */
namespace HUM232U.ClassModle
{
    /// <summary>
    /// 探头：编号（D1..D3）、数据和上下限
    /// </summary>
    public class CSensor
    {
        public string Index { get; set; }
        public string Data { get; set; }
        public double Upper { get; set; }
        public double Lower { get; set; }
    }
}
