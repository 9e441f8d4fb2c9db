/*
 * Replaces all MVC view engines at application pre-start with a Razor engine that maps each
 * requested view path to the real path on disk. It does this by matching every path segment
 * without regard to case. FileExists, CreateView and CreatePartialView all go through Resolve.
 * Resolve caches each result, misses included, for the life of the application, so the disk is
 * walked once per distinct path.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Start;

[assembly: PreApplicationStartMethod(typeof(CaseInsensitiveViewEngine), "Register")]

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// Routes name controllers in any case ("contact", "Home"); on a case-sensitive file system
    /// this engine finds each view file whatever the case of its path.
    /// </summary>
    public class CaseInsensitiveViewEngine : RazorViewEngine
    {
        /// <summary>
        /// Maps a requested virtual path to its resolved path, or to null when nothing matched. A
        /// file added after a miss stays unseen until restart.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _paths = new ConcurrentDictionary<string, string>();

        public static void Register()
        {
            // Clearing first leaves this engine as the only one registered.
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new CaseInsensitiveViewEngine());
        }

        private static string Resolve(string virtualPath)
        {
            return _paths.GetOrAdd(virtualPath, vp =>
            {
                string dir = HostingEnvironment.MapPath("~/");
                string found = "~";
                // For example, "~/views/HOME/index.cshtml" matches the entries Views, Home and
                // Index.cshtml in turn and yields "~/Views/Home/Index.cshtml". If two entries
                // differ only in case, the first one enumerated wins.
                foreach (string segment in vp.TrimStart('~', '/').Split('/'))
                {
                    // A segment after a file rather than a directory finds no entry, so the walk
                    // ends with null.
                    string entry = Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir).Select(Path.GetFileName)
                        .FirstOrDefault(n => string.Equals(n, segment, StringComparison.OrdinalIgnoreCase)) : null;
                    if (entry == null)
                    {
                        return null;
                    }
                    dir = Path.Combine(dir, entry);
                    found += "/" + entry;
                }
                return found;
            });
        }

        protected override bool FileExists(ControllerContext controllerContext, string virtualPath)
        {
            return Resolve(virtualPath) != null;
        }

        protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
        {
            return base.CreateView(controllerContext, Resolve(viewPath), string.IsNullOrEmpty(masterPath) ? masterPath : Resolve(masterPath));
        }

        protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
        {
            return base.CreatePartialView(controllerContext, Resolve(partialPath));
        }
    }
}
