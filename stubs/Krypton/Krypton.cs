// Stand-in for the Krypton Toolkit: only the members the program calls, built on the
// Windows Forms controls so that text really shows and aligns.
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public class KryptonForm : Form
    {
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel()
        {
            AutoSize = true;
            Values = new ContentValues(this);
            StateCommon = new PaletteContent(this);
        }

        public ContentValues Values { get; private set; }

        public PaletteContent StateCommon { get; private set; }
    }

    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            Values = new ContentValues(this);
        }

        public ContentValues Values { get; private set; }
    }

    public enum PaletteRelativeAlign
    {
        Near,
        Far
    }

    /// <summary>The text a control shows; it is the control's own Text.</summary>
    public class ContentValues
    {
        private readonly Control owner;

        internal ContentValues(Control owner)
        {
            this.owner = owner;
        }

        public string Text
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }
    }

    public class PaletteContent
    {
        internal PaletteContent(Label owner)
        {
            LongText = new PaletteText(owner);
        }

        public PaletteText LongText { get; private set; }
    }

    /// <summary>Horizontal and vertical alignment of a label's text.</summary>
    public class PaletteText
    {
        private readonly Label owner;
        private PaletteRelativeAlign textH;
        private PaletteRelativeAlign textV;

        internal PaletteText(Label owner)
        {
            this.owner = owner;
        }

        public PaletteRelativeAlign TextH
        {
            get { return textH; }
            set { textH = value; Align(); }
        }

        public PaletteRelativeAlign TextV
        {
            get { return textV; }
            set { textV = value; Align(); }
        }

        // ContentAlignment's values are the column (left 1, right 4) times the row (top 1, bottom 256).
        private void Align()
        {
            int h = textH == PaletteRelativeAlign.Far ? 4 : 1;
            int v = textV == PaletteRelativeAlign.Far ? 256 : 1;
            owner.TextAlign = (ContentAlignment)(h * v);
        }
    }
}
