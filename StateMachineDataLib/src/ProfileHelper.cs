/*
 * Turns a saved profile JSON string into a ProfileV1, choosing the parser by the profile's version
 * number, and can format MD5 digests as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;
using MiniJsonLib;
using UtilsLib;

namespace StateMachineDataLib {
    public static class ProfileHelper {
        public const int ProfileVersion = 1;

        /// <summary>
        /// Only version 1, the current ProfileVersion, is understood; any other number throws
        /// ImpossibleCaseException.
        /// </summary>
        public static ProfileV1 Deserialize(string json, int version) {
            switch (version) {
                case 1:
                    return json.Deserialize<ProfileV1>(MiniJsonHelper.ConvertType<ProfileV1>);
                default:
                    throw new ImpossibleCaseException();
            }
        }

        // Function to Generate a MD5 Hash
        private static string Md5(string data) {
            byte[] input = Encoding.UTF8.GetBytes(data);

            var md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(input);
            var result = string.Empty;
            foreach (byte b in hash) {
                // Each byte becomes two digits, high half first: 0x3C splits into 3 and 12 and is
                // written "3c".
                int a = b / 16;
                int ost = b % 16;
                result += ToHex(a);
                result += ToHex(ost);
            }
            return result;
        }

        /// <summary>
        /// Maps 0..15 to a lowercase hex digit: 3 gives '3', and 11 gives 'a' + 1 = 'b'.
        /// </summary>
        private static char ToHex(int value) {
            if (value >= 10) {
                return (char) ('a' + (value - 10));
            }
            return (char) ('0' + value);
        }
    }
}
