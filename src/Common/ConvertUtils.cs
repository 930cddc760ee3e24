using System;
using System.Linq;
using System.Reflection;

namespace BusinessLogic.Common
{
    /// <summary>
    /// Bytes Object's helper methids for Converting byte array
    /// </summary>
    public static class ConvertUtils
    {
        /// <summary>
        /// Parse Method Name in Value Types and String
        /// </summary>
        public const string PARSE_METHOD_NAME = "Parse";

        /// <summary>
        /// Convert HexString to byte array
        /// </summary>
        /// <param name="hexStr">Hex String</param>
        /// <param name="byteLength">convert byte array length</param>
        /// <returns>fixd length byte array</returns>
        public static byte[] HexStrToBytes(string hexStr, int byteLength)
        {
            // Null or empty input gives an all-zero array of byteLength; with byteLength 0 that is
            // an empty array.
            if (String.IsNullOrEmpty(hexStr))
            {
                return new byte[byteLength];
            }

            // if input byteLength = 0 , calucrate byte array size from hex string.
            if (byteLength == 0)
            {
                // Odd lengths round up, e.g. "ABC" gives 2 bytes and is padded to "0ABC" before
                // parsing.
                byteLength = hexStr.Length / 2 + hexStr.Length % 2;
            }

            byte[] returnBytes = new byte[byteLength];
            // Left padding with '0' keeps the value right-aligned; a string longer than
            // byteLength*2 is not padded, and only its leading byteLength*2 characters are read.
            hexStr = hexStr.PadLeft(returnBytes.Length * 2, '0');
            for (int i = 0; i < returnBytes.Length; i++)
            {
                // Throws FormatException on any non-hex pair.
                returnBytes[i] = Convert.ToByte(hexStr.Substring(i * 2, 2), 16);
            }
            return returnBytes;
        }

        /// <summary>
        /// Convert bytes to hex string
        /// </summary>
        /// <param name="bytes">bytes</param>
        /// <returns>hex string</returns>
        public static string BytesToHexStr(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return String.Empty;
            }
            // Uppercase without separators, e.g. {0x0A, 0xFF} gives "0AFF".
            return BitConverter.ToString(bytes).Replace("-", String.Empty);
        }

        /// <summary>
        /// Parse objcet by value type.
        /// </summary>
        /// <param name="type">PropertyInfo.PropertyType</param>
        /// <param name="value">convert value</param>
        /// <returns>Converted Object </returns>
        public static object ParseByType(Type type, string value)
        {
            // Empty return default Value.
            if (String.IsNullOrEmpty(value))
            {
                // Empty text yields the type's default, e.g. 0 for int and null for strings or
                // classes.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            object retval = null;
            // Enum Parse
            if (type.IsEnum)
            {
                // For an enum, the lookup below finds no Parse(string), so this result is kept; a
                // numeric string such as "2" is accepted, which matches how Write stores enums.
                retval = Enum.Parse(type, value);
            }

            // if String Type  Return value
            if (type == typeof(String))
            {
                retval = value;
            }
            else
            {
                // if value.Value String has "Parse" static method, convert value via this method.
                var method = type.GetMethod(PARSE_METHOD_NAME, new Type[] { typeof(String)});
                if (method != null)
                {
                    // A type without a public static Parse(string) falls through and returns null.
                    retval = method.Invoke(null, new string[] { value });
                }
            }

            return retval;
        }

        /// <summary>
        /// Convert BCD BYTE TO DEC INT
        /// </summary>
        /// <param name="bcdByte"></param>
        /// <returns></returns>
        public static int BcdToDecimal(byte bcdByte)
        {
            // Reads each nibble as a decimal digit, e.g. 0x42 gives 42; nibbles above 9 are not
            // rejected.
            return bcdByte/ 0x10 * 10 + bcdByte % 0x10;
        }

        /// <summary>
        /// Convert DEC INT TO BCD BYTE
        /// </summary>
        /// <param name="dec"></param>
        /// <returns></returns>
        public static byte DecimalToBCD(int  dec)
        {
            // Keeps only the last two decimal digits, e.g. 1234 gives 0x34.
            return (byte)(dec % 100 / 10 * 0x10 + dec % 10);
        }

        public static bool IsFixedWith0xFF(byte[] bytes, int startIndex, int length)
        {
            for (int i = startIndex; i < startIndex + length;i++ )
            {
                if (bytes[i] != 0xFF)
                {
                    return false;
                }
            }
            return true;
        }

        public static void FixWith0xFF(byte[] bytes, int startIndex, int length)
        {
            for (int i = startIndex; i < startIndex + length; i++)
            {
                bytes[i] = 0xFF;
            }
        }
    }
}
