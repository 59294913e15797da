// Stand-in for AForge.NET (AForge and AForge.Math.Random): no registry here serves the real library.
// Only the members simple_edit calls, written from its callers.
namespace AForge
{
    public struct IntRange
    {
        public int Min, Max;

        public IntRange(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public bool IsInside(int x)
        {
            return x >= Min && x <= Max;
        }
    }

    public struct DoubleRange
    {
        public double Min, Max;

        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }
}

namespace AForge.Math.Random
{
    public interface IRandomNumberGenerator
    {
        float Next();
    }

    // Uniform random numbers in [Min, Max)
    public class UniformGenerator : IRandomNumberGenerator
    {
        readonly DoubleRange range;
        readonly System.Random rand = new System.Random();

        public UniformGenerator(DoubleRange range)
        {
            this.range = range;
        }

        public float Next()
        {
            return (float)(range.Min + rand.NextDouble() * (range.Max - range.Min));
        }
    }
}

// Namespaces simple_edit imports but takes nothing from: each needs a type to exist.
namespace AForge.Imaging { internal static class Unused { } }
namespace AForge.Imaging.ColorReduction { internal static class Unused { } }
namespace AForge.Imaging.Formats { internal static class Unused { } }
namespace AForge.Imaging.ComplexFilters { internal static class Unused { } }
namespace AForge.Math { internal static class Unused { } }
namespace AForge.Math.Geometry { internal static class Unused { } }
namespace AForge.Vision.Motion { internal static class Unused { } }
