// Stand-in for AForge.NET: texture generators and the textured filter, written from simple_edit's calls.
using System;
using System.Drawing;
using AForge.Imaging.Textures;

namespace AForge.Imaging.Textures
{
    /// <summary>
    /// AForge's ITextureGenerator also has Reset, which picks new random values; this stub
    /// interface has only Generate.
    /// </summary>
    public interface ITextureGenerator
    {
        // A height x width map of values 0..1
        float[,] Generate(int width, int height);
    }

    // Smooth random noise on a lattice, summed over octaves; about -1..1
    internal class Noise
    {
        readonly double[] lattice = new double[256];
        readonly int octaves;

        public Noise(int octaves)
        {
            this.octaves = octaves;
            Random rand = new Random();
            for (int i = 0; i < lattice.Length; i++)
                lattice[i] = rand.NextDouble() * 2 - 1;
        }

        double At(int x, int y)
        {
            return lattice[((x * 57 + y * 131) % 256 + 256) % 256];
        }

        static double Smooth(double a, double b, double t)
        {
            t = t * t * (3 - 2 * t);
            return a + (b - a) * t;
        }

        double Single(double x, double y)
        {
            int ix = (int)System.Math.Floor(x), iy = (int)System.Math.Floor(y);
            double fx = x - ix, fy = y - iy;
            return Smooth(Smooth(At(ix, iy), At(ix + 1, iy), fx), Smooth(At(ix, iy + 1), At(ix + 1, iy + 1), fx), fy);
        }

        public double Value(double x, double y)
        {
            double sum = 0, amplitude = 1, total = 0;
            for (int o = 0; o < octaves; o++)
            {
                sum += Single(x, y) * amplitude;
                total += amplitude;
                x *= 2;
                y *= 2;
                amplitude /= 2;
            }
            return sum / total;
        }
    }

    public abstract class NoiseTexture : ITextureGenerator
    {
        internal abstract double Value(Noise noise, int x, int y, int width, int height);
        internal abstract int Octaves { get; }

        public float[,] Generate(int width, int height)
        {
            // A new random lattice is made on every call in this stub, so two calls give different
            // textures, whereas an AForge generator repeats its texture until Reset is called.
            Noise noise = new Noise(Octaves);
            float[,] texture = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    texture[y, x] = (float)System.Math.Max(0, System.Math.Min(1, Value(noise, x, y, width, height)));
            return texture;
        }
    }

    // Soft clouds
    public class CloudsTexture : NoiseTexture
    {
        internal override int Octaves { get { return 6; } }

        internal override double Value(Noise noise, int x, int y, int width, int height)
        {
            return 0.5 + 0.5 * noise.Value(x / 40.0, y / 40.0);
        }
    }

    // Maze-like ridges where the noise crosses zero
    public class LabyrinthTexture : NoiseTexture
    {
        internal override int Octaves { get { return 1; } }

        internal override double Value(Noise noise, int x, int y, int width, int height)
        {
            return 1 - 4 * System.Math.Abs(noise.Value(x / 6.0, y / 6.0));
        }
    }

    // Diagonal veins bent by the noise
    public class MarbleTexture : NoiseTexture
    {
        internal override int Octaves { get { return 4; } }

        internal override double Value(Noise noise, int x, int y, int width, int height)
        {
            return System.Math.Abs(System.Math.Sin((x + y) / 20.0 + 8 * noise.Value(x / 30.0, y / 30.0)));
        }
    }

    // Threads woven across and down
    public class TextileTexture : NoiseTexture
    {
        internal override int Octaves { get { return 3; } }

        internal override double Value(Noise noise, int x, int y, int width, int height)
        {
            double n = noise.Value(x / 10.0, y / 10.0);
            return (System.Math.Sin(x / 1.5 + n) * System.Math.Sin(y / 1.5 + n) + 1) / 2;
        }
    }

    // Rings round the middle of the image, their radius shaken by the noise
    public class WoodTexture : NoiseTexture
    {
        internal override int Octaves { get { return 3; } }

        internal override double Value(Noise noise, int x, int y, int width, int height)
        {
            double dx = x - width / 2.0, dy = y - height / 2.0;
            return System.Math.Abs(System.Math.Sin(System.Math.Sqrt(dx * dx + dy * dy) / 6 + 2 * noise.Value(x / 25.0, y / 25.0)));
        }
    }
}

namespace AForge.Imaging.Filters
{
    // The filtered image blended with the original through a texture: filtered x t + original x (1 - t)
    public class TexturedFilter : IFilter
    {
        readonly ITextureGenerator generator;
        readonly IFilter filter;

        public TexturedFilter(ITextureGenerator generator, IFilter filter)
        {
            this.generator = generator;
            this.filter = filter;
        }

        public Bitmap Apply(Bitmap image)
        {
            Pixels original = Pixels.From(image);
            Pixels filtered;
            using (Bitmap b = filter.Apply(image))
                filtered = Pixels.From(b);
            float[,] texture = generator.Generate(original.Width, original.Height);
            Pixels dst = new Pixels(original.Width, original.Height);
            for (int y = 0; y < original.Height; y++)
                for (int x = 0; x < original.Width; x++)
                {
                    int i = y * original.Width + x;
                    double t = texture[y, x];
                    dst.R[i] = Pixels.Clamp(filtered.R[i] * t + original.R[i] * (1 - t));
                    dst.G[i] = Pixels.Clamp(filtered.G[i] * t + original.G[i] * (1 - t));
                    dst.B[i] = Pixels.Clamp(filtered.B[i] * t + original.B[i] * (1 - t));
                }
            return dst.ToBitmap();
        }
    }
}
