// Stand-in for the ComponentFactory Krypton toolkit, which is not served: only the members that
// 005_DesktopSuite's AddEditDevice dialog uses, each a plain Windows Forms control underneath.
using System.ComponentModel;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteModeManager
    {
        Office2010Silver
    }

    /// <summary>Holds the palette mode; plain WinForms draws with the system colours.</summary>
    public class KryptonManager : Component
    {
        public KryptonManager(IContainer container)
        {
            container.Add(this);
        }

        public PaletteModeManager GlobalPaletteMode { get; set; }
    }

    /// <summary>The text values of a button or label: the control's own Text.</summary>
    public class ContentValues
    {
        private readonly Control m_Owner;

        public ContentValues(Control owner)
        {
            m_Owner = owner;
        }

        public string Text
        {
            get { return m_Owner.Text; }
            set { m_Owner.Text = value; }
        }
    }

    public class KryptonForm : Form
    {
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            Values = new ContentValues(this);
        }

        public ContentValues Values { get; private set; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel()
        {
            Values = new ContentValues(this);
        }

        public ContentValues Values { get; private set; }
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonTextBox : TextBox
    {
    }
}
