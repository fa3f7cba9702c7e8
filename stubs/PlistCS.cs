// Stand-in for PlistCS, a plist reader that no registry serves: it hands on to NuGet's plist-cil.
using System.Text;
using Claunia.PropertyList;

namespace PlistCS
{
    public static class Plist
    {
        /// <summary>Parses a plist held in a string; a dict root gives Dictionary&lt;string, object&gt;.</summary>
        public static object readPlistSource(string source) => PropertyListParser.Parse(Encoding.UTF8.GetBytes(source)).ToObject();
    }
}
