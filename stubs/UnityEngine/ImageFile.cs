// Stand-in helpers for Unity (Unity is the host and is not rebuilt): image file sizes, a blank PNG writer, and the CRC-32 the stand-in uses for Animator and Shader ids.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class ImageFile
    {
        // Width and height from a PNG or JPEG header; null for anything else.
        public static (int, int)? Size(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                return (BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            }
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                // Walk the JPEG segments to a start-of-frame marker (C0..CF except C4, C8 and CC).
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        return (BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                    }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            return null;
        }

        private static int BigEndian(byte[] data, int offset, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | data[offset + i];
            }
            return value;
        }

        // An 8-bit RGBA PNG with every pixel transparent black.
        public static byte[] BlankPng(int width, int height)
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] content)
        {
            var typeAndContent = new byte[4 + content.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typeAndContent, 0);
            content.CopyTo(typeAndContent, 4);
            var number = new byte[4];
            WriteBigEndian(number, 0, content.Length);
            png.Write(number);
            png.Write(typeAndContent);
            WriteBigEndian(number, 0, (int)Hash.Crc32(typeAndContent));
            png.Write(number);
        }

        private static void WriteBigEndian(byte[] data, int offset, int value)
        {
            for (int i = 0; i < 4; i++)
            {
                data[offset + i] = (byte)(value >> (24 - 8 * i));
            }
        }
    }

    internal static class Hash
    {
        public static int Of(string name) => (int)Crc32(Encoding.UTF8.GetBytes(name));

        public static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
