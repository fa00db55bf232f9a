// A minimal PNG encoder (8-bit RGBA, zlib stream via System.IO.Compression) for the signature pad
// stand-in.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SignaturePad.Forms
{
    internal static class Png
    {
        public static byte[] Encode(int width, int height, byte[] rgba)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0); // filter: none
                raw.Write(rgba, y * width * 4, width * 4);
            }
            byte[] data = raw.ToArray();

            var z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x01); // zlib header, no preset dictionary
            using (var d = new DeflateStream(z, CompressionLevel.Optimal, true))
                d.Write(data, 0, data.Length);
            WriteBE(z, Adler32(data));

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)width); WriteBE(ihdr, (uint)height);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5); // 8 bits, RGBA, deflate, no filter set, no interlace
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            WriteBE(s, (uint)body.Length);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            crc = Crc(crc, t); crc = Crc(crc, body);
            WriteBE(s, crc ^ 0xFFFFFFFF);
        }

        static uint Crc(uint crc, byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }

        static uint Adler32(byte[] bytes)
        {
            uint a = 1, b = 0;
            foreach (byte x in bytes)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        static void WriteBE(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }
    }
}
