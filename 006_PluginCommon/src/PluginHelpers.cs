/*
 * Looks up tool strip items by Name, ignoring case, and returns the item, its typed form or its
 * position. All three public methods share one linear search.
 */
using System.Windows.Forms;

namespace PluginCommon
{
    public class PluginHelpers
    {
        /// <summary>
        /// Scans in order and stops at the first match, so among duplicates the earliest wins. A
        /// miss returns null with index -1. For example, "File" in [Edit, file, View] returns the
        /// second item with index 1.
        /// </summary>
        private static ToolStripItem LocateToolStripItem(ToolStripItemCollection items, string name, out int index)
        {
            ToolStripItem foundItem = null;
            int currindex = 0;
            string lowerName;

            foreach (ToolStripItem item in items)
            {
                lowerName = item.Name.ToLower();

                if (lowerName.Equals(name.ToLower()))
                {
                    foundItem = item;
                    break;
                }

                currindex++;
            }

            if (foundItem == null)
            {
                index = -1;
            }

            else
            {
                index = currindex;
            }

            return foundItem;
        }

        public static ToolStripMenuItem FindToolStripMenuItemByName(ToolStripItemCollection items, string name)
        {
            int index;

            // The as cast yields null when the matching item is some other kind of item.
            return LocateToolStripItem(items, name, out index) as ToolStripMenuItem;
        }

        public static ToolStripSeparator FindToolStripSeperator(ToolStripItemCollection items, string name)
        {
            int index;

            return LocateToolStripItem(items, name, out index) as ToolStripSeparator;
        }

        public static int FindToolStripItemIndex(ToolStripItemCollection items, string name)
        {
            int index = -1;

            LocateToolStripItem(items, name, out index);

            return index;
        }
    }
}
