using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace NetToolKit
{
    // 字符串操作的相关方法
    public class NetString
    {
        // 字符串转换为byte[]数组，取其8bit
        public static byte[] StringToByteArray(string source)
        {
            byte[] btValue = new byte[source.Length];
            // Gives one byte per char. ASCII encoding replaces characters above 127 with '?'.
            System.Text.Encoding.ASCII.GetBytes(source.ToCharArray(), 0, source.Length, btValue, 0);
            return (btValue);
        }

        // 字符串转换为base64格式的byte[]数组
        public static byte[] String64ToByteArray(string source)
        {
            // Throws FormatException when the input is not valid Base64.
            byte[] btValue = Convert.FromBase64String(source);
            return (btValue);
        }

        // 将byte[]类型的转换为string
        public static string ByteArrayToString(byte[] bytes)
        {
            if (bytes == null)
            {
                return (null);
            }
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // Bytes above 127 decode as '?'.
            return encoding.GetString(bytes);
        }

        // 将byte[]数组转换为string（base64），以方便输出XML文件
        public static string ByteArrayTo64String(byte[] bytes)
        {
            if (bytes == null)
                return null;

            return (Convert.ToBase64String(bytes));
        }

        // 在字符串path结尾增加一个反斜杠
        public static string AppendBackslash(string sPath)
        {
            if (sPath == null || sPath.Length == 0)
            {
                return (sPath);
            }
            if (sPath.EndsWith("\\"))
            {
                return (sPath);
            }
            // Appends exactly one backslash.
            sPath = sPath.PadRight(sPath.Length + 1, '\\');
            return (sPath);
        }

        // 从字符串中获取最后一级的目录名称
        public static string GetLastDirectoryName(string path)
        {
            string strDirName = System.String.Empty;
            string strFullPath;
            try
            {
                // GetFullPath is used only to validate the path. An invalid path returns an empty
                // string. The name itself is taken from the path as given.
                strFullPath = System.IO.Path.GetFullPath(path);
            }
            catch
            {
                return (strDirName);
            }
            if (strFullPath == System.String.Empty)//无法获取该路径的完整路径
            {
                return (strDirName);
            }
            if (path.EndsWith("\\"))
            {
                // Every trailing backslash is removed, so "a\b\\" gives "b".
                path = path.TrimEnd("\\".ToCharArray());
            }
            // If there is no backslash, n is -1 and the whole path is returned.
            int n = path.LastIndexOf("\\", path.Length);
            strDirName = path.Remove(0, n + 1);
            return (strDirName);
        }

        // 将字符串首尾反转
        public static string Reverse(string source)
        {
            char[] tmp = new char[source.Length];
            // Reverses UTF-16 code units, so surrogate pairs come out split.
            for (int i = source.Length - 1, j = 0; i >= 0; i--, j++)
            {
                tmp[j] = source[i];
            }
            return new String(tmp);
        }

        // 是否是浮点数值
        public static bool IsDoubleString(string source)
        {
            try
            {
                double test;
                // A fixed en-US culture makes '.' the decimal point and ',' the group separator,
                // whatever the machine's settings are.
                CultureInfo culture = new CultureInfo("en-US");
                return (double.TryParse(source, NumberStyles.Number, culture, out test));
            }
            catch
            {
                return (false);
            }
        }

        // 是否是浮点数值
        public static bool GetDoubleValue(string source, ref double doubleValue)
        {
            CultureInfo culture = new CultureInfo("en-US");
            return (double.TryParse(source, NumberStyles.Number, culture, out doubleValue));
        }

        // 是否是整数
        public static bool IsIntegerString(string source)
        {
            double test;
            CultureInfo culture = new CultureInfo("en-US");//串时应该以en-US格式
            // A number with a fractional part, such as "1.5", is not an integer.
            return (double.TryParse(source, NumberStyles.Number, culture, out test) && test == Math.Truncate(test));
        }

        // 是否是整数
        public static bool GetIntegerValue(string source, ref int intValue)
        {
            CultureInfo culture = new CultureInfo("en-US");//串时应该以en-US格式
            double doubleValue = 0;
            bool bValue = double.TryParse(source, NumberStyles.Number, culture, out doubleValue)
                && doubleValue > int.MinValue - 1d && doubleValue < int.MaxValue + 1d;
            // The fraction is truncated toward zero. On failure, or outside the int range, the
            // value is 0 and false is returned.
            intValue = bValue ? (int)doubleValue : 0;
            return bValue;
        }

        /// Reads the contents of an open <see cref="MemoryStream">MemoryStream</see> as a <see cref="String">String</see> 
        /// using the <see cref="ASCIIEncoding">ASCII Character Set</see>.
        public static string MemoryStreamToString(System.IO.MemoryStream stream)
        {
            // Check for a null (empty) stream.
            if (stream == null)
            {
                // Return an empty String instead of a null pointer.
                return (string.Empty);
            }

            // Create a System.Text.ASCIIEncoding object.
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            // Reset the location of the Stream's internal pointer.
            stream.Position = 0;

            // Create a System.IO.StreamReader.
            StreamReader r = new StreamReader(stream, encoding);

            // Create a char array for storage of the data 
            // within the MemoryStream.
            char[] chars = new char[stream.Length];

            // Read the data within the MemoryStream into a char array.
            r.Read(chars, 0, (int)stream.Length);

            // Return the array of type char as a String.
            return (new string(chars));
        }
    }
}
