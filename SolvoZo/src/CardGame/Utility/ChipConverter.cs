/*
 * Formats chip counts for display, either shortened with a K/M/B/T suffix or grouped with a dot
 * every three digits. All Money extension overloads route into the shortened form.
 */
using System;
using System.Text;

namespace CardGame.Utility {
    public static class ChipConverter {
        /// <summary>
        /// The index into this array is the number of times the value was divided by 1000; index 0
        /// adds no suffix.
        /// </summary>
        public static string[] NumberAliasEN = new string[] { string.Empty, "K", "M", "B","T" };

        public static string Money(this long value) {
            return Chip2TextConverted(value);
        }

        public static string Money(this string value) {
            return Chip2TextConverted(value);
        }

        public static string Money(this int value) {
            return Chip2TextConverted(value);
        }

        public static string Money(this float value) {
            // The float is cast to long, which drops the fraction before formatting.
            return Chip2TextConverted((long)value);
        }

        public static string Chip2TextConverted(this string chipNum) {
            double num;
            if (double.TryParse(chipNum, out num)) {
                int cnt = 0;
                // Worked example: 1234567 divides twice to 1.234567, rounds to 1.2 and returns
                // "1.2 M". The loop stops at T, so larger values keep growing in front of that
                // suffix.
                while (num >= 1000 && cnt < NumberAliasEN.Length - 1) {
                    num /= 1000;
                    cnt++;
                }
                num = System.Math.Round(num, 1);
                return num + " " + NumberAliasEN[cnt];
            }
            // Text that does not parse as a number yields "0".
            return "0";
        }

        public static string Chip2TextUnConverted(string chipNum) {
            var sb = new StringBuilder();
            int len = chipNum.Length;
            // i counts the digits still to come after the current one, so a dot follows whenever
            // that count is a nonzero multiple of three; "1234567" becomes "1.234.567".
            for (int i = len - 1; i > -1; i--) {
                sb.Append(chipNum[len - 1 - i]);
                if (i != 0 && i % 3 == 0) sb.Append(".");
            }
            return sb.ToString();
        }

        public static string Chip2TextUnConverted(long chipNum) {
            return Chip2TextUnConverted(chipNum.ToString());
        }

        public static string Chip2TextConverted(this long chipNum) {
            return Chip2TextConverted(chipNum.ToString());
        }
    }
}
