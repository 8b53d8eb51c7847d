/*
 * Turns a byte count into a short size text with one decimal and a unit suffix scaled by powers of
 * 1024.
 */
namespace Belrador.Common.Support.Formats
{
    using System;

    public static class FormatFileSize
    {
        public static string BytesToString(long byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            if (byteCount == 0)
            {
                return "0" + suf[0];
            }

            long bytes = Math.Abs(byteCount);
            // Place is the whole power of 1024 at or below the size: 1536 bytes gives a log of
            // about 1.06, place 1, and "1.5KB"; the sign of the input is put back on the result.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            return (Math.Sign(byteCount) * num) + suf[place];
        }
    }
}
