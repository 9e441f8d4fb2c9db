// Stand-in for System.Web.Optimization (Microsoft.AspNet.Web.Optimization, not served with its
// dependencies): bundles are kept as lists of files and rendered as plain tags, one per file,
// without minifying or joining them.
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace System.Web.Optimization
{
    public class Bundle
    {
        public Bundle(string virtualPath)
        {
            this.Path = virtualPath;
            this.Files = new List<string>();
        }

        public string Path { get; private set; }

        public List<string> Files { get; private set; }

        public Bundle Include(params string[] virtualPaths)
        {
            // Paths are stored exactly as given; the {version} and * wildcards, which
            // System.Web.Optimization expands against files on disk, are not expanded here.
            this.Files.AddRange(virtualPaths);
            return this;
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath)
        {
        }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath)
        {
        }
    }

    public class BundleCollection : List<Bundle>
    {
        public IEnumerable<string> Resolve(string virtualPath)
        {
            Bundle bundle = this.FirstOrDefault(b => string.Equals(b.Path, virtualPath, StringComparison.OrdinalIgnoreCase));
            return (bundle == null ? new List<string> { virtualPath } : bundle.Files).Select(VirtualPathUtility.ToAbsolute);
        }
    }

    public static class BundleTable
    {
        private static readonly BundleCollection _bundles = new BundleCollection();

        public static BundleCollection Bundles
        {
            get { return _bundles; }
        }
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths)
        {
            return new HtmlString(string.Concat(paths.SelectMany(BundleTable.Bundles.Resolve).Select(f => "<script src=\"" + f + "\"></script>\n")));
        }
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths)
        {
            return new HtmlString(string.Concat(paths.SelectMany(BundleTable.Bundles.Resolve).Select(f => "<link href=\"" + f + "\" rel=\"stylesheet\"/>\n")));
        }
    }
}
