// Stand-in for AForge.NET: colour and tone filters, written from simple_edit's calls.
using System;
using System.Drawing;

namespace AForge.Imaging.Filters
{
    public class Grayscale : PointFilter
    {
        readonly double redWeight, greenWeight, blueWeight;

        public Grayscale(double redWeight, double greenWeight, double blueWeight)
        {
            this.redWeight = redWeight;
            this.greenWeight = greenWeight;
            this.blueWeight = blueWeight;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            // AForge's Grayscale returns an 8 bpp grayscale image, but this stub writes the
            // weighted value into all three colour channels.
            r = g = b = Pixels.Clamp(redWeight * r + greenWeight * g + blueWeight * b);
        }
    }

    public class Sepia : PointFilter
    {
        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            double y = 0.299 * r + 0.587 * g + 0.114 * b;
            r = Pixels.Clamp(y + 40);
            g = Pixels.Clamp(y + 15);
            b = Pixels.Clamp(y - 25);
        }
    }

    public class Invert : PointFilter
    {
        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            r = (byte)(255 - r);
            g = (byte)(255 - g);
            b = (byte)(255 - b);
        }
    }

    // Red goes to green, green to blue, blue to red
    public class RotateChannels : PointFilter
    {
        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            byte red = r;
            r = b;
            b = g;
            g = red;
        }
    }

    // A gray image of one channel, numbered as the callers do: 2 red, 1 green, 0 blue, 3 alpha
    public class ExtractChannel : PointFilter, IFilter
    {
        readonly short channel;

        public ExtractChannel() : this(2)
        {
        }

        public ExtractChannel(short channel)
        {
            this.channel = channel;
        }

        // Alpha (3) is only in images that have it
        public new Bitmap Apply(Bitmap image)
        {
            if (channel != 3)
                return base.Apply(image);
            if (!Image.IsAlphaPixelFormat(image.PixelFormat))
                throw new ArgumentException("Can not extract alpha channel from an image without one");
            Pixels p = new Pixels(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                    p.R[y * image.Width + x] = p.G[y * image.Width + x] = p.B[y * image.Width + x] = image.GetPixel(x, y).A;
            return p.ToBitmap();
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            byte v = channel == 2 ? r : channel == 1 ? g : b;
            r = g = b = v;
        }
    }

    // Adds adjust (a share of the full range, -1..1) to every channel
    public class BrightnessCorrection : PointFilter
    {
        readonly double adjust;

        public BrightnessCorrection(double adjust)
        {
            this.adjust = adjust;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            r = Pixels.Clamp(r + adjust * 255);
            g = Pixels.Clamp(g + adjust * 255);
            b = Pixels.Clamp(b + adjust * 255);
        }
    }

    // Scales each channel's distance from the middle gray by factor
    public class ContrastCorrection : PointFilter
    {
        readonly double factor;

        public ContrastCorrection(double factor)
        {
            this.factor = factor;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            r = Pixels.Clamp((r - 128) * factor + 128);
            g = Pixels.Clamp((g - 128) * factor + 128);
            b = Pixels.Clamp((b - 128) * factor + 128);
        }
    }

    public class GammaCorrection : PointFilter
    {
        readonly byte[] table = new byte[256];

        public GammaCorrection(double gamma)
        {
            for (int i = 0; i < 256; i++)
                table[i] = Pixels.Clamp(255 * System.Math.Pow(i / 255.0, 1 / gamma));
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            r = table[r];
            g = table[g];
            b = table[b];
        }
    }

    public class ColorRemapping : PointFilter
    {
        readonly byte[] redMap, greenMap, blueMap;

        public ColorRemapping(byte[] redMap, byte[] greenMap, byte[] blueMap)
        {
            this.redMap = redMap;
            this.greenMap = greenMap;
            this.blueMap = blueMap;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            r = redMap[r];
            g = greenMap[g];
            b = blueMap[b];
        }
    }

    // Hue, saturation and lightness of a pixel, for the two filters below
    internal struct Hsl
    {
        public double H, S, L;

        public Hsl(byte r, byte g, byte b)
        {
            double rf = r / 255.0, gf = g / 255.0, bf = b / 255.0;
            double max = System.Math.Max(rf, System.Math.Max(gf, bf)), min = System.Math.Min(rf, System.Math.Min(gf, bf));
            L = (max + min) / 2;
            H = S = 0;
            if (max == min)
                return;
            double d = max - min;
            S = L > 0.5 ? d / (2 - max - min) : d / (max + min);
            if (max == rf)
                H = 60 * (((gf - bf) / d + 6) % 6);
            else if (max == gf)
                H = 60 * ((bf - rf) / d + 2);
            else
                H = 60 * ((rf - gf) / d + 4);
        }

        public void ToRgb(out byte r, out byte g, out byte b)
        {
            double c = (1 - System.Math.Abs(2 * L - 1)) * S;
            double x = c * (1 - System.Math.Abs(H / 60 % 2 - 1));
            double m = L - c / 2;
            double rf, gf, bf;
            if (H < 60) { rf = c; gf = x; bf = 0; }
            else if (H < 120) { rf = x; gf = c; bf = 0; }
            else if (H < 180) { rf = 0; gf = c; bf = x; }
            else if (H < 240) { rf = 0; gf = x; bf = c; }
            else if (H < 300) { rf = x; gf = 0; bf = c; }
            else { rf = c; gf = 0; bf = x; }
            r = Pixels.Clamp((rf + m) * 255);
            g = Pixels.Clamp((gf + m) * 255);
            b = Pixels.Clamp((bf + m) * 255);
        }
    }

    // Scales every pixel's saturation by 1 + adjust
    public class SaturationCorrection : PointFilter
    {
        readonly double adjust;

        public SaturationCorrection(double adjust)
        {
            this.adjust = adjust;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            Hsl hsl = new Hsl(r, g, b);
            hsl.S = System.Math.Max(0, System.Math.Min(1, hsl.S * (1 + adjust)));
            hsl.ToRgb(out r, out g, out b);
        }
    }

    // Gives every pixel the same hue (0..359 degrees)
    public class HueModifier : PointFilter
    {
        readonly int hue;

        public HueModifier() : this(0)
        {
        }

        public HueModifier(int hue)
        {
            this.hue = System.Math.Max(0, System.Math.Min(359, hue));
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            Hsl hsl = new Hsl(r, g, b);
            hsl.H = hue;
            hsl.ToRgb(out r, out g, out b);
        }
    }

    // Each channel's values mapped into 64-wide bands, filled with the band's minimum, maximum or average
    public class SimplePosterization : PointFilter
    {
        public enum PosterizationFillingType
        {
            Min,
            Max,
            Average
        }

        readonly PosterizationFillingType fillingType;

        public SimplePosterization() : this(PosterizationFillingType.Average)
        {
        }

        public SimplePosterization(PosterizationFillingType fillingType)
        {
            this.fillingType = fillingType;
        }

        byte Band(byte v)
        {
            // The band width is fixed at 64 here, unlike AForge, where the posterization interval
            // is a settable property.
            int min = v / 64 * 64, max = min + 63;
            return (byte)(fillingType == PosterizationFillingType.Min ? min : fillingType == PosterizationFillingType.Max ? max : (min + max) / 2);
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            r = Band(r);
            g = Band(g);
            b = Band(b);
        }
    }

    // Keeps each channel's values inside its range, sets the others to 0
    public class ChannelFiltering : PointFilter
    {
        readonly IntRange red, green, blue;

        public ChannelFiltering(IntRange red, IntRange green, IntRange blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            // A value outside its range always becomes 0 here, unlike AForge, where each channel's
            // fill value and whether to fill inside or outside the range can be set.
            r = red.IsInside(r) ? r : (byte)0;
            g = green.IsInside(g) ? g : (byte)0;
            b = blue.IsInside(b) ? b : (byte)0;
        }
    }

    // Keeps the pixels whose three channels lie inside their ranges, turns the rest black
    public class ColorFiltering : PointFilter
    {
        readonly IntRange red, green, blue;

        public ColorFiltering(IntRange red, IntRange green, IntRange blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            // Pixels outside the ranges always turn black here, unlike AForge, which has a
            // settable fill colour and can fill inside the ranges instead.
            if (!(red.IsInside(r) && green.IsInside(g) && blue.IsInside(b)))
                r = g = b = 0;
        }
    }

    // Each channel's histogram spread evenly over 0..255
    public class HistogramEqualization : BaseFilter
    {
        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            byte[][] from = src.Channels, to = dst.Channels;
            for (int c = 0; c < 3; c++)
            {
                int[] cdf = new int[256];
                foreach (byte v in from[c])
                    cdf[v]++;
                for (int i = 1; i < 256; i++)
                    cdf[i] += cdf[i - 1];
                int n = from[c].Length, low = 0;
                while (cdf[low] == 0)
                    low++;
                for (int i = 0; i < n; i++)
                {
                    byte v = from[c][i];
                    to[c][i] = n == cdf[low] ? v : Pixels.Clamp(255.0 * (cdf[v] - cdf[low]) / (n - cdf[low]));
                }
            }
            return dst;
        }
    }

    // Each channel's range stretched to 0..255
    public class ContrastStretch : BaseFilter
    {
        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            byte[][] from = src.Channels, to = dst.Channels;
            for (int c = 0; c < 3; c++)
            {
                byte min = 255, max = 0;
                foreach (byte v in from[c])
                {
                    min = System.Math.Min(min, v);
                    max = System.Math.Max(max, v);
                }
                for (int i = 0; i < from[c].Length; i++)
                    to[c][i] = max == min ? from[c][i] : Pixels.Clamp(255.0 * (from[c][i] - min) / (max - min));
            }
            return dst;
        }
    }
}
