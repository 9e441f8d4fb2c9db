/*
 * Holds a list of synonym strings, which stays null until assigned.
 */
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    public class SynonymViewModel
    {
        public IList<string> Synonyms { get; set; }
    }
}
