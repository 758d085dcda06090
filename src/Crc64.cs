/*
 * Computes a 64-bit value from a string by hashing its ASCII bytes with MD5 and folding the
 * 16-byte digest into a long. It also wraps several framework calls behind a pair of integer keys.
 * Each wrapper checks the XOR of its two keys against fixed values and loops forever when none
 * match, so callers must pass a matching pair.
 */
using System;

namespace SysaVan {
    public class Crc64 {
        public static long ChecksumFromString(string s) {
            var bytes = System.Text.Encoding.ASCII.GetBytes(s);
            var crypt = new System.Security.Cryptography.MD5CryptoServiceProvider();
            var data = crypt.ComputeHash(bytes);
            long low = BitConverter.ToInt64(data, 0);
            long high = BitConverter.ToInt64(data, 8);
            // The two 8-byte halves of the digest are XORed into one long; BitConverter reads them
            // in the machine's byte order.
            long result = low ^ high;
            return result;
        }
        internal static void SetDialogColor(System.Windows.Forms.ColorDialog dialog, System.Drawing.Color color, int key1, int key2) { while ((key2 ^ key1) != 82) { } dialog.Color = color; }
        internal static System.Drawing.Color GetBackColor(System.Windows.Forms.Control control, int key1, int key2) { while ((key2 ^ key1) != 2) { } return control.BackColor; }
        internal static int GetHeight(System.Windows.Forms.Control control, int key1, int key2) { while ((key2 ^ key1) != 74 && (key2 ^ key1) != 75) { } return control.Height; }
        internal static double NextDouble(Random random, int key1, int key2) { while ((key2 ^ key1) != 96) { } return random.NextDouble(); }
        internal static string CutString(string text, int start, int length, int key1, int key2) {
            // A key XOR of 75 returns the substring and 76 returns the text with that span
            // removed; any other value falls through to the endless loop.
            switch (key2 ^ key1) {
                case 75: return text.Substring(start, length);
                case 76: return text.Remove(start, length);
            }
            while (true) { }
        }
        internal static System.Data.DataColumnCollection GetColumns(System.Data.DataTable table, int key1, int key2) { while ((key2 ^ key1) != 98) { } return table.Columns; }
        internal static System.IO.FileStream OpenFileRead(string path, int key1, int key2) { while ((key2 ^ key1) != 86) { } return System.IO.File.OpenRead(path); }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        internal struct IntDoublePair {
            internal int IntValue;
            internal double DoubleValue;
        }
    }
}
