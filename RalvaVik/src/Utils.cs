using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RalvaVik
{
    static class Utils
    {
        private static readonly Stack<BinaryWriter> WriterPool = new Stack<BinaryWriter>();

        /// <summary>
        /// The process bitness decides which HECI wrapper library can be loaded.
        /// </summary>
        public static bool is64Bit()
        {
            return Environment.Is64BitProcess;
        }

        /// <summary>
        /// An empty writer over a MemoryStream, taken from the pool when one is free.
        /// </summary>
        public static BinaryWriter GetBinaryWriter()
        {
            lock (WriterPool)
            {
                if (WriterPool.Count > 0) { return WriterPool.Pop(); }
            }
            return new BinaryWriter(new MemoryStream());
        }

        public static void RecycleBinaryWriter(BinaryWriter writer)
        {
            writer.Flush();
            writer.BaseStream.SetLength(0);
            lock (WriterPool)
            {
                WriterPool.Push(writer);
            }
        }

        /// <summary>
        /// Hex digits with a space after every groupSize bytes, e.g. "0A0B 0C0D" for a group of 2.
        /// </summary>
        public static string BytesToHex(byte[] bytes, int groupSize)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i > 0 && i % groupSize == 0) { text.Append(' '); }
                text.Append(bytes[i].ToString("X2"));
            }
            return text.ToString();
        }

        /// <summary>
        /// As BytesToHex, 16 bytes to a line.
        /// </summary>
        public static string BytesToHexReadable(byte[] bytes, int groupSize)
        {
            StringBuilder text = new StringBuilder();
            for (int line = 0; line < bytes.Length; line += 16)
            {
                byte[] part = new byte[Math.Min(16, bytes.Length - line)];
                Array.Copy(bytes, line, part, 0, part.Length);
                text.AppendLine(BytesToHex(part, groupSize));
            }
            return text.ToString();
        }
    }
}
