/*
 * Carries search options to IDocument.OnSearch. By default the search ignores case, wraps around
 * and runs upward, and SearchText starts null.
 */
using System;

namespace PluginCommon
{
    public class FindEventArgs : EventArgs
    {
        public bool MatchCase { get; set; }  
        public bool WrapSearch { get; set; } 
        public string SearchText { get; set; } 
        public bool SearchUp { get; set; }

        public FindEventArgs()
        {
            MatchCase = false;
            WrapSearch = true;
            SearchUp = true;
        }
    }
}
