using System.Text;

namespace DBUtility
{
    /// <summary>
    /// 汉字拼音首字母(按GB2312一级汉字的拼音顺序)
    /// </summary>
    public class GetChineseSpell
    {
        // 各声母在GB2312中第一个汉字的区位码，最后一项为一级汉字的末尾
        private static readonly int[] areaCode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481, 55290 };
        private const string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// 返回拼音首字母串(大写)，字母数字照抄，其他字符不变
        /// </summary>
        public static string Convert(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            Encoding gb2312 = Encoding.GetEncoding(936);
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // ASCII characters are kept and upper-cased.
                if (c < 0x80)
                {
                    sb.Append(char.ToUpperInvariant(c));
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                // Two GB2312 bytes form the code: 0xB0,0xA1 gives 176*256+161 = 45217. Other
                // lengths give 0, which no range matches.
                int code = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] : 0;
                char initial = c;
                for (int i = 0; i < 26; i++)
                {
                    // i+1 reaches the end entry at index 26. Equal neighbouring entries make empty
                    // ranges, so those letters are never returned. Codes outside all ranges keep
                    // the original character.
                    if (code >= areaCode[i] && code < areaCode[i + 1])
                    {
                        initial = letters[i];
                        break;
                    }
                }
                sb.Append(initial);
            }
            return sb.ToString();
        }
    }
}
