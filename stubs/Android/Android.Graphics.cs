// Stands in for Mono.Android's Android.Graphics: Color, and Bitmap/BitmapFactory for PNG images
// (decoded from a PNG byte array and compressed back to PNG, which keeps the same image bytes).
using System;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color Black => new Color(0, 0, 0);
    }

    public class Bitmap
    {
        public enum CompressFormat
        {
            Png
        }

        readonly byte[] png;

        internal Bitmap(byte[] png)
        {
            this.png = png;
            // The IHDR chunk right after the signature holds width and height, big-endian.
            Width = ReadInt(16);
            Height = ReadInt(20);
        }

        public int Width { get; }
        public int Height { get; }

        int ReadInt(int at) => (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];

        // PNG is lossless, so quality does not apply.
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(png, 0, png.Length);
            return true;
        }
    }

    public static class BitmapFactory
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        // Null when the bytes are not an image it can decode, as on Android.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (length < 24)
                return null;
            for (var i = 0; i < Signature.Length; i++)
                if (data[offset + i] != Signature[i])
                    return null;
            var png = new byte[length];
            Array.Copy(data, offset, png, 0, length);
            return new Bitmap(png);
        }
    }
}
