/*
 * Latest reading, kept in the static TEMPer.vsensor and rewritten on every read; TempMax, TempMin
 * and TempAvg cover the current window's reads, and Dew is derived from Temperature and HUM.
 */
namespace HUM232U.ClassModle
{
    /// <summary>
    /// 当前读数
    /// </summary>
    public class CVSensor
    {
        public double Temperature { get; set; }
        public double HUM { get; set; }
        public double OutTemp { get; set; }
        public double OutHUM { get; set; }
        public double TempMax { get; set; }
        public double TempMin { get; set; }
        public double TempAvg { get; set; }
        public double Dew { get; set; }
        public string Time { get; set; }
    }
}
