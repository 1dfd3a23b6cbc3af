/*
 * Program-wide shared state, plus lenient number parsing for sensor report values.
 */
using HUM232U.ClassModle;
using System.Globalization;

namespace HUM232U
{
    public static class PubMethod
    {
        public static CDevice dev = new CDevice();

        /// <summary>
        /// 设备带 D1-D3 探头时为 true（S1010v7）
        /// </summary>
        public static bool isVersionFlag = false;

        /// <summary>
        /// Parses with the invariant culture, so "18.2" reads the same under any locale. Null,
        /// empty or unparseable text such as "1,5" gives 0.
        /// </summary>
        public static double getDouble(string data)
        {
            double value;
            return double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
