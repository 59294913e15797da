// Stand-in for AForge.NET: dithering to black and white from the image's intensity, written from simple_edit's calls.
namespace AForge.Imaging.Filters
{
    // A pixel turns white where its intensity passes the matrix's threshold at its place
    public abstract class MatrixDithering : BaseFilter
    {
        readonly byte[,] matrix;

        internal MatrixDithering(byte[,] matrix)
        {
            this.matrix = matrix;
        }

        /// <summary>
        /// This stub takes an image of any format and dithers its intensity, unlike AForge, whose
        /// dithering filters accept only 8 bpp grayscale images and throw for colour ones.
        /// </summary>
        internal override Pixels Process(Pixels src)
        {
            Pixels dst = new Pixels(src.Width, src.Height);
            int n = matrix.GetLength(0);
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                {
                    int i = y * src.Width + x;
                    dst.R[i] = dst.G[i] = dst.B[i] = src.Intensity(i) > matrix[y % n, x % n] ? (byte)255 : (byte)0;
                }
            return dst;
        }
    }

    public class BayerDithering : MatrixDithering
    {
        public BayerDithering() : base(new byte[,] { { 8, 136, 40, 168 }, { 200, 72, 232, 104 }, { 56, 184, 24, 152 }, { 248, 120, 216, 88 } })
        {
        }
    }

    // A clustered-dot matrix
    public class OrderedDithering : MatrixDithering
    {
        public OrderedDithering() : base(new byte[,] { { 200, 88, 104, 216 }, { 72, 8, 24, 120 }, { 184, 56, 40, 136 }, { 248, 168, 152, 232 } })
        {
        }
    }

    // Each pixel's rounding error spread to the pixels not yet visited: weights[0, 0] is the pixel's right
    // neighbour, the other rows the rows below, centred on the pixel's column
    public abstract class ErrorDiffusionDithering : BaseFilter
    {
        readonly int[][] weights;
        readonly int divisor;

        internal ErrorDiffusionDithering(int divisor, params int[][] weights)
        {
            this.divisor = divisor;
            this.weights = weights;
        }

        /// <summary>
        /// Colour input is likewise reduced through its intensity in this stub, where AForge's
        /// error diffusion filters accept only 8 bpp grayscale images.
        /// </summary>
        internal override Pixels Process(Pixels src)
        {
            int w = src.Width, h = src.Height;
            double[] level = new double[w * h];
            for (int i = 0; i < level.Length; i++)
                level[i] = src.Intensity(i);
            Pixels dst = new Pixels(w, h);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = y * w + x;
                    byte v = level[i] >= 128 ? (byte)255 : (byte)0;
                    dst.R[i] = dst.G[i] = dst.B[i] = v;
                    double error = level[i] - v;
                    for (int k = 0; k < weights[0].Length; k++)
                        if (x + 1 + k < w)
                            level[i + 1 + k] += error * weights[0][k] / divisor;
                    for (int row = 1; row < weights.Length && y + row < h; row++)
                        for (int k = 0; k < weights[row].Length; k++)
                        {
                            int px = x + k - weights[row].Length / 2;
                            if (px >= 0 && px < w)
                                level[i + row * w + k - weights[row].Length / 2] += error * weights[row][k] / divisor;
                        }
                }
            return dst;
        }
    }

    public class FloydSteinbergDithering : ErrorDiffusionDithering
    {
        public FloydSteinbergDithering() : base(16, new[] { 7 }, new[] { 3, 5, 1 })
        {
        }
    }

    public class BurkesDithering : ErrorDiffusionDithering
    {
        public BurkesDithering() : base(32, new[] { 8, 4 }, new[] { 2, 4, 8, 4, 2 })
        {
        }
    }

    public class JarvisJudiceNinkeDithering : ErrorDiffusionDithering
    {
        public JarvisJudiceNinkeDithering() : base(48, new[] { 7, 5 }, new[] { 3, 5, 7, 5, 3 }, new[] { 1, 3, 5, 3, 1 })
        {
        }
    }

    public class SierraDithering : ErrorDiffusionDithering
    {
        public SierraDithering() : base(32, new[] { 5, 3 }, new[] { 2, 4, 5, 4, 2 }, new[] { 2, 3, 2 })
        {
        }
    }

    public class StuckiDithering : ErrorDiffusionDithering
    {
        public StuckiDithering() : base(42, new[] { 8, 4 }, new[] { 2, 4, 8, 4, 2 }, new[] { 1, 2, 4, 2, 1 })
        {
        }
    }
}
