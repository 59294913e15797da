/*
 * Each property reads the embedded PNG "Resources.<name>.png" from this assembly into a new Bitmap
 * on every access, so nothing is cached and each caller gets its own image.
 */
using System.Drawing;

//The Toolbar's Images, Embedded From src/Resources (Blank Placeholders: The Art Is Missing)
class Resource1
{
    static Bitmap Load(string name)
    {
        // A name with no matching embedded resource gives a null stream, and the Bitmap
        // constructor then throws.
        return new Bitmap(typeof(Resource1).Assembly.GetManifestResourceStream("Resources." + name + ".png"));
    }

    internal static Bitmap _new { get { return Load("new"); } }
    internal static Bitmap save { get { return Load("save"); } }
    internal static Bitmap refresh { get { return Load("refresh"); } }
    internal static Bitmap cursor { get { return Load("cursor"); } }
    internal static Bitmap pencil { get { return Load("pencil"); } }
    internal static Bitmap brush { get { return Load("brush"); } }
    internal static Bitmap filler { get { return Load("filler"); } }
    internal static Bitmap erasor { get { return Load("erasor"); } }
    internal static Bitmap rect { get { return Load("rect"); } }
    internal static Bitmap free { get { return Load("free"); } }
}
