/*
 * MSDS record fields, all strings including Id: name, CAS, title and content.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class MsdsViewModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Cas { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }
    }
}
