/*
 * Gives typed access to the Account resource strings. Each property looks up its key in one lazily
 * created ResourceManager, using the shared Culture.
 */
using System.Globalization;
using System.Resources;

namespace Com.ZenmeTro.M.WebStore.Resources
{
    /// <summary>
    /// Account.resx 的强类型资源类
    /// </summary>
    public class Account
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // This name must match the embedded resource, or lookups throw
                    // MissingManifestResourceException.
                    resourceMan = new ResourceManager("Com.ZenmeTro.M.WebStore.Resources.Account", typeof(Account).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Static and shared by all requests; while it is null, ResourceManager uses the current
        /// thread's UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// A key missing from the resources gives null, not an exception.
        /// </summary>
        public static string Required { get { return ResourceManager.GetString("Required", Culture); } }
        public static string StringLength { get { return ResourceManager.GetString("StringLength", Culture); } }
        public static string InvalidEmail { get { return ResourceManager.GetString("InvalidEmail", Culture); } }
        public static string InquirySuccess { get { return ResourceManager.GetString("InquirySuccess", Culture); } }
        public static string InquiryFalid { get { return ResourceManager.GetString("InquiryFalid", Culture); } }
        public static string RequiredUserName { get { return ResourceManager.GetString("RequiredUserName", Culture); } }
        public static string RequiredPassword { get { return ResourceManager.GetString("RequiredPassword", Culture); } }
    }
}
