/*
 * Contract for a document that a plugin adds through AddNewDocument. It covers new, open, save and
 * print hooks, copy, highlight, navigation, row-height reset and search, plus the UserControl the
 * host displays.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

namespace PluginCommon
{
    public interface IDocument
    {
        string UniqueDocumentName { get; set; }
        string TextTab { get; set; }
        
        bool OnNew(out string file);
        bool OnOpen(string file);
        bool OnSave();
        bool OnSaveAs(string file);
        bool OnPrint(PrintDocument Document);
        void Copy();
        void Highlight();
        void Unhighlight();
        void NavPrev();
        void NavNext();
        void ResetRowHeight();
        void OnSearch(FindEventArgs args);

        UserControl GetDocumentControl();
    }
}
