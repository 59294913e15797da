// Stand-in for AForge.NET: filters that read each pixel's neighbourhood, written from simple_edit's calls.
// Pixels past the edge read as the nearest edge pixel.
using System;
using System.Collections.Generic;

namespace AForge.Imaging.Filters
{
    // Weighted sum of the neighbourhood divided by divisor (the kernel's sum when not given)
    public class Convolution : BaseFilter
    {
        int[,] kernel;
        int divisor;

        /// <summary>
        /// This stub accepts a kernel of any shape, unlike AForge, whose Convolution throws unless
        /// the kernel is square with an odd size.
        /// </summary>
        public Convolution(int[,] kernel)
        {
            Kernel = kernel;
        }

        public Convolution(int[,] kernel, int divisor)
        {
            this.kernel = kernel;
            // A zero divisor becomes 1 in this stub, unlike AForge, which throws an
            // ArgumentException for it.
            this.divisor = divisor == 0 ? 1 : divisor;
        }

        public int[,] Kernel
        {
            get { return kernel; }
            set
            {
                kernel = value;
                divisor = 0;
                foreach (int k in value)
                    divisor += k;
                if (divisor == 0)
                    divisor = 1;
            }
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            int kh = kernel.GetLength(0), kw = kernel.GetLength(1);
            byte[][] from = src.Channels, to = dst.Channels;
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                    for (int c = 0; c < 3; c++)
                    {
                        double sum = 0;
                        for (int i = 0; i < kh; i++)
                            for (int j = 0; j < kw; j++)
                                sum += kernel[i, j] * from[c][src.Index(x + j - kw / 2, y + i - kh / 2)];
                        to[c][y * src.Width + x] = Pixels.Clamp(sum / divisor);
                    }
            return dst;
        }
    }

    // 3x3 average
    public class Mean : Convolution
    {
        public Mean() : base(new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } })
        {
        }
    }

    public class Blur : Convolution
    {
        public Blur() : base(new int[,] { { 1, 2, 3, 2, 1 }, { 2, 4, 6, 4, 2 }, { 3, 6, 9, 6, 3 }, { 2, 4, 6, 4, 2 }, { 1, 2, 3, 2, 1 } })
        {
        }
    }

    public class Sharpen : Convolution
    {
        public Sharpen() : base(new int[,] { { 0, -1, 0 }, { -1, 5, -1 }, { 0, -1, 0 } })
        {
        }
    }

    public class GaussianBlur : Convolution
    {
        public GaussianBlur(double sigma) : this(sigma, 5)
        {
        }

        /// <summary>
        /// Sigma and size get only lower bounds in this stub; AForge also caps them, sigma at 5 and
        /// size at 21.
        /// </summary>
        public GaussianBlur(double sigma, int size) : base(Weights(System.Math.Max(0.5, sigma), System.Math.Max(3, size | 1)))
        {
        }

        static int[,] Weights(double sigma, int size)
        {
            int[,] k = new int[size, size];
            for (int i = 0; i < size; i++)
                for (int j = 0; j < size; j++)
                {
                    double dx = j - size / 2, dy = i - size / 2;
                    k[i, j] = (int)System.Math.Round(1000 * System.Math.Exp(-(dx * dx + dy * dy) / (2 * sigma * sigma)));
                }
            return k;
        }
    }

    // Per channel median of a size x size square (odd, at least 3)
    public class Median : BaseFilter
    {
        readonly int size;

        public Median(int size)
        {
            // Sizes above 25 are kept in this stub, unlike AForge, which caps the median square at
            // 25.
            this.size = System.Math.Max(3, size | 1);
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            byte[][] from = src.Channels, to = dst.Channels;
            byte[] values = new byte[size * size];
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                    for (int c = 0; c < 3; c++)
                    {
                        int n = 0;
                        for (int i = -size / 2; i <= size / 2; i++)
                            for (int j = -size / 2; j <= size / 2; j++)
                                values[n++] = from[c][src.Index(x + j, y + i)];
                        Array.Sort(values);
                        to[c][y * src.Width + x] = values[n / 2];
                    }
            return dst;
        }
    }

    // Smoothing that weighs each neighbour less the stronger the gradient at it, so edges stay
    public class AdaptiveSmoothing : BaseFilter
    {
        readonly double factor;

        public AdaptiveSmoothing(double factor)
        {
            this.factor = System.Math.Max(0.1, factor);
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            byte[][] from = src.Channels, to = dst.Channels;
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                    for (int c = 0; c < 3; c++)
                    {
                        double sum = 0, weights = 0;
                        for (int i = -1; i <= 1; i++)
                            for (int j = -1; j <= 1; j++)
                            {
                                int px = x + j, py = y + i;
                                double gx = from[c][src.Index(px + 1, py)] - from[c][src.Index(px - 1, py)];
                                double gy = from[c][src.Index(px, py + 1)] - from[c][src.Index(px, py - 1)];
                                double w = System.Math.Exp(-(gx * gx + gy * gy) / (2 * factor * factor));
                                sum += w * from[c][src.Index(px, py)];
                                weights += w;
                            }
                        to[c][y * src.Width + x] = weights > 0 ? Pixels.Clamp(sum / weights) : from[c][y * src.Width + x];
                    }
            return dst;
        }
    }

    // Each channel kept inside the range of its eight neighbours
    public class ConservativeSmoothing : BaseFilter
    {
        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            byte[][] from = src.Channels, to = dst.Channels;
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                    for (int c = 0; c < 3; c++)
                    {
                        byte min = 255, max = 0;
                        for (int i = -1; i <= 1; i++)
                            for (int j = -1; j <= 1; j++)
                                if (i != 0 || j != 0)
                                {
                                    byte v = from[c][src.Index(x + j, y + i)];
                                    min = System.Math.Min(min, v);
                                    max = System.Math.Max(max, v);
                                }
                        byte own = from[c][y * src.Width + x];
                        to[c][y * src.Width + x] = own < min ? min : (own > max ? max : own);
                    }
            return dst;
        }
    }

    // Each pixel takes the average colour of the most frequent intensity around it
    public class OilPainting : BaseFilter
    {
        readonly int brushSize;

        public OilPainting() : this(5)
        {
        }

        public OilPainting(int brushSize)
        {
            this.brushSize = System.Math.Max(3, System.Math.Min(21, brushSize | 1));
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            int[] count = new int[256], r = new int[256], g = new int[256], b = new int[256];
            int half = brushSize / 2;
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                {
                    Array.Clear(count, 0, 256);
                    Array.Clear(r, 0, 256);
                    Array.Clear(g, 0, 256);
                    Array.Clear(b, 0, 256);
                    int best = 0;
                    for (int i = -half; i <= half; i++)
                        for (int j = -half; j <= half; j++)
                        {
                            int k = src.Index(x + j, y + i), v = (int)src.Intensity(k);
                            count[v]++;
                            r[v] += src.R[k];
                            g[v] += src.G[k];
                            b[v] += src.B[k];
                            if (count[v] > count[best])
                                best = v;
                        }
                    int o = y * src.Width + x;
                    dst.R[o] = (byte)(r[best] / count[best]);
                    dst.G[o] = (byte)(g[best] / count[best]);
                    dst.B[o] = (byte)(b[best] / count[best]);
                }
            return dst;
        }
    }

    // Each pixel taken from a random place within radius
    public class Jitter : BaseFilter
    {
        readonly int radius;
        readonly Random rand = new Random();

        public Jitter() : this(2)
        {
        }

        public Jitter(int radius)
        {
            // Radii above 10 are kept in this stub, unlike AForge, which caps the jitter radius at
            // 10.
            this.radius = System.Math.Max(1, radius);
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                {
                    int k = src.Index(x + rand.Next(-radius, radius + 1), y + rand.Next(-radius, radius + 1)), o = y * src.Width + x;
                    dst.R[o] = src.R[k];
                    dst.G[o] = src.G[k];
                    dst.B[o] = src.B[k];
                }
            return dst;
        }
    }

    // Blocks of width x height, each brought into [2, 32], filled with their average colour
    public class Pixellate : BaseFilter
    {
        readonly int width, height;

        public Pixellate() : this(8)
        {
        }

        public Pixellate(int size) : this(size, size)
        {
        }

        public Pixellate(int width, int height)
        {
            this.width = System.Math.Min(32, System.Math.Max(2, width));
            this.height = System.Math.Min(32, System.Math.Max(2, height));
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            byte[][] from = src.Channels, to = dst.Channels;
            for (int by = 0; by < src.Height; by += height)
                for (int bx = 0; bx < src.Width; bx += width)
                {
                    int ey = System.Math.Min(by + height, src.Height), ex = System.Math.Min(bx + width, src.Width);
                    for (int c = 0; c < 3; c++)
                    {
                        long sum = 0;
                        for (int y = by; y < ey; y++)
                            for (int x = bx; x < ex; x++)
                                sum += from[c][y * src.Width + x];
                        byte avg = (byte)(sum / ((ey - by) * (ex - bx)));
                        for (int y = by; y < ey; y++)
                            for (int x = bx; x < ex; x++)
                                to[c][y * src.Width + x] = avg;
                    }
                }
            return dst;
        }
    }

    // The morphological closing (3x3 dilation, then erosion) less the image
    public class BottomHat : BaseFilter
    {
        static Pixels Extreme(Pixels src, bool max)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            byte[][] from = src.Channels, to = dst.Channels;
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                    for (int c = 0; c < 3; c++)
                    {
                        byte v = max ? (byte)0 : (byte)255;
                        for (int i = -1; i <= 1; i++)
                            for (int j = -1; j <= 1; j++)
                            {
                                byte n = from[c][src.Index(x + j, y + i)];
                                v = max ? System.Math.Max(v, n) : System.Math.Min(v, n);
                            }
                        to[c][y * src.Width + x] = v;
                    }
            return dst;
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels closed = Extreme(Extreme(src, true), false);
            byte[][] from = src.Channels, to = closed.Channels;
            for (int c = 0; c < 3; c++)
                for (int i = 0; i < from[c].Length; i++)
                    to[c][i] = (byte)(to[c][i] - from[c][i]);
            return closed;
        }
    }

    // The bright shapes of the thresholded image thinned to lines one pixel wide:
    // the middle of every run of shape pixels, along the rows and along the columns
    public class SimpleSkeletonization : BaseFilter
    {
        /// <summary>
        /// This stub takes any image and treats intensity of at least 128 as shape, unlike AForge,
        /// which accepts only 8 bpp grayscale images for this filter.
        /// </summary>
        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            Mark(src, dst, src.Height, src.Width, (line, k) => line * src.Width + k);
            Mark(src, dst, src.Width, src.Height, (line, k) => k * src.Width + line);
            return dst;
        }

        static void Mark(Pixels src, Pixels dst, int lines, int length, Func<int, int, int> index)
        {
            for (int line = 0; line < lines; line++)
            {
                int start = -1;
                for (int k = 0; k <= length; k++)
                {
                    bool shape = k < length && src.Intensity(index(line, k)) >= 128;
                    if (shape && start < 0)
                        start = k;
                    else if (!shape && start >= 0)
                    {
                        int middle = index(line, (start + k - 1) / 2);
                        dst.R[middle] = dst.G[middle] = dst.B[middle] = 255;
                        start = -1;
                    }
                }
            }
        }
    }

    // mirrorX flips left and right, mirrorY top and bottom
    public class Mirror : BaseFilter
    {
        readonly bool mirrorY, mirrorX;

        public Mirror(bool mirrorY, bool mirrorX)
        {
            this.mirrorY = mirrorY;
            this.mirrorX = mirrorX;
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                {
                    int k = src.Index(mirrorX ? src.Width - 1 - x : x, mirrorY ? src.Height - 1 - y : y), o = y * src.Width + x;
                    dst.R[o] = src.R[k];
                    dst.G[o] = src.G[k];
                    dst.B[o] = src.B[k];
                }
            return dst;
        }
    }

    // Each channel shifted by the generator's numbers
    public class AdditiveNoise : PointFilter
    {
        readonly AForge.Math.Random.IRandomNumberGenerator generator;

        public AdditiveNoise(AForge.Math.Random.IRandomNumberGenerator generator)
        {
            this.generator = generator;
        }

        internal override void Map(ref byte r, ref byte g, ref byte b)
        {
            r = Pixels.Clamp(r + generator.Next());
            g = Pixels.Clamp(g + generator.Next());
            b = Pixels.Clamp(b + generator.Next());
        }
    }

    // A percent of the pixels set to black or white
    public class SaltAndPepperNoise : BaseFilter
    {
        readonly double percent;
        readonly Random rand = new Random();

        public SaltAndPepperNoise() : this(10)
        {
        }

        public SaltAndPepperNoise(double percent)
        {
            this.percent = System.Math.Max(0, System.Math.Min(100, percent));
        }

        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            Array.Copy(src.R, dst.R, src.R.Length);
            Array.Copy(src.G, dst.G, src.G.Length);
            Array.Copy(src.B, dst.B, src.B.Length);
            int n = (int)(src.R.Length * percent / 100);
            for (int i = 0; i < n; i++)
            {
                int k = rand.Next(src.R.Length);
                dst.R[k] = dst.G[k] = dst.B[k] = rand.Next(2) == 0 ? (byte)0 : (byte)255;
            }
            return dst;
        }
    }
}
