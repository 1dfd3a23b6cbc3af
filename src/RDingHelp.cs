using System.Text.RegularExpressions;

namespace HUM232U
{
    public class RDingHelp
    {
        /// <summary>
        /// 设备状态：3 内外探头；7 D1、D2、D3；8 D1、D2；9 D1、D3；10 仅D1。
        /// </summary>
        public static int state = 0;

        /// <summary>
        /// 检查是否为 name@domain 形式的邮箱地址
        /// </summary>
        public bool validAtSym(string text)
        {
            return Regex.IsMatch(text, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
        }
    }
}
