// Stands in for Mono.Android's Android.Graphics bitmaps: decoding, scaling, cropping and
// transforming by a Matrix, and compressing to PNG or JPEG, handed on to System.Drawing (Mono's
// libgdiplus). As on Android, a decode that fails gives null.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object, IDisposable
    {
        internal Bitmap(System.Drawing.Bitmap image)
        {
            Image = image;
        }

        internal System.Drawing.Bitmap Image { get; private set; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var scaled = new System.Drawing.Bitmap(dstWidth, dstHeight);
            using (var graphics = System.Drawing.Graphics.FromImage(scaled))
            {
                graphics.InterpolationMode = filter ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
                graphics.DrawImage(src.Image, new Rectangle(0, 0, dstWidth, dstHeight));
            }

            return new Bitmap(scaled);
        }

        /// <summary>The region (x, y, width, height) of the source, transformed by the matrix; the
        /// region must lie inside the source.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // This range check is the same as Android's, which also throws on a region outside the
            // source.
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Image.Width || y + height > source.Image.Height)
            {
                throw new ArgumentException("The region must lie inside the bitmap");
            }

            var transform = m?.Transform ?? new System.Drawing.Drawing2D.Matrix();
            var corners = new[] { new PointF(0, 0), new PointF(width, 0), new PointF(0, height), new PointF(width, height) };
            transform.TransformPoints(corners);
            var left = corners.Min(p => p.X);
            var top = corners.Min(p => p.Y);
            var result = new System.Drawing.Bitmap(
                Math.Max(1, (int)Math.Round(corners.Max(p => p.X) - left)),
                Math.Max(1, (int)Math.Round(corners.Max(p => p.Y) - top)));
            using (var graphics = System.Drawing.Graphics.FromImage(result))
            {
                graphics.InterpolationMode = filter ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
                graphics.Transform = transform.Clone();
                graphics.TranslateTransform(-left, -top, MatrixOrder.Append);
                graphics.DrawImage(source.Image, new Rectangle(0, 0, width, height), new Rectangle(x, y, width, height), GraphicsUnit.Pixel);
            }

            // A new bitmap is made every time, even for the whole source with no transform;
            // Android may return the immutable source itself in that case.
            return new Bitmap(result);
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format == CompressFormat.Png)
            {
                Image.Save(stream, ImageFormat.Png);
                return true;
            }

            var jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (var parameters = new EncoderParameters(1))
            {
                // A quality outside 0 to 100 is clamped here; Android's compress throws
                // IllegalArgumentException instead.
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, Math.Max(0, Math.Min(100, quality)));
                Image.Save(stream, jpeg, parameters);
            }

            return true;
        }

        public void Recycle()
        {
            Image?.Dispose();
            Image = null;
        }

        public void Dispose()
        {
            Recycle();
        }

        public enum CompressFormat
        {
            Jpeg,
            Png
        }
    }

    public struct AndroidBitmapInfo
    {
        public uint Width { get; internal set; }

        public uint Height { get; internal set; }
    }

    public static class BitmapExtensions
    {
        public static AndroidBitmapInfo GetBitmapInfo(this Bitmap bitmap)
        {
            return new AndroidBitmapInfo { Width = (uint)bitmap.Image.Width, Height = (uint)bitmap.Image.Height };
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal System.Drawing.Drawing2D.Matrix Transform { get; } = new System.Drawing.Drawing2D.Matrix();

        /// <summary>Rotates by the given degrees about the origin, after the matrix's current transform.</summary>
        public bool PostRotate(float degrees)
        {
            Transform.Rotate(degrees, MatrixOrder.Append);
            return true;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            /// <summary>Decodes 1 in n pixels each way (rounded down to a power of two).</summary>
            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            try
            {
                using (var stream = File.OpenRead(pathName))
                {
                    return Decode(stream, opts);
                }
            }
            catch (IOException)
            {
                return null;
            }
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            return Decode(stream, null);
        }

        private static Bitmap Decode(Stream stream, Options opts)
        {
            System.Drawing.Image image;
            try
            {
                var buffer = new MemoryStream();
                stream.CopyTo(buffer);
                buffer.Position = 0;
                image = System.Drawing.Image.FromStream(buffer);
            }
            catch (ArgumentException)
            {
                return null;
            }

            using (image)
            {
                var sample = 1;
                while (opts != null && sample * 2 <= opts.InSampleSize)
                {
                    sample *= 2;
                }

                var width = Math.Max(1, image.Width / sample);
                var height = Math.Max(1, image.Height / sample);
                if (opts != null)
                {
                    // Here the sampled size is reported even under InJustDecodeBounds; Android's
                    // bounds-only decode reports the input image's size without the sampling.
                    opts.OutWidth = width;
                    opts.OutHeight = height;
                    if (opts.InJustDecodeBounds)
                    {
                        return null;
                    }
                }

                return new Bitmap(new System.Drawing.Bitmap(image, width, height));
            }
        }
    }
}
