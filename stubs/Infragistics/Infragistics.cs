// Stand-in for the Infragistics WinForms controls the forms use (no Infragistics package is
// served here). Built on plain WinForms controls: only the members the forms call, each shown on
// screen through the WinForms property it stands for.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum UIElementBorderStyle { Default, None, Solid }

    public enum ImageBackgroundStyle { Default, Centered, Stretched, Tiled }

    public enum HAlign { Default, Left, Center, Right }

    public class FontData
    {
        public string ItalicAsString { get; set; }
    }

    /// <summary>How a control draws: font, text alignment and background image.</summary>
    public class Appearance
    {
        private readonly FontData fontData = new FontData();

        public FontData FontData { get { return fontData; } }
        public string TextHAlignAsString { get; set; }
        public string TextVAlignAsString { get; set; }
        public Image ImageBackground { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public HAlign ImageHAlign { get; set; }

        /// <summary>The text alignment these strings name, as WinForms' ContentAlignment.</summary>
        internal ContentAlignment TextAlign
        {
            get
            {
                string v = TextVAlignAsString == "Middle" || TextVAlignAsString == "Bottom" ? TextVAlignAsString : "Top";
                string h = TextHAlignAsString == "Center" || TextHAlignAsString == "Right" ? TextHAlignAsString : "Left";
                return (ContentAlignment)Enum.Parse(typeof(ContentAlignment), v + h);
            }
        }

        internal Font ApplyTo(Font font)
        {
            return string.Equals(FontData.ItalicAsString, "True", StringComparison.OrdinalIgnoreCase)
                ? new Font(font, font.Style | FontStyle.Italic) : font;
        }
    }
}

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
    }

    public class UltraLabel : Label
    {
        public new UIElementBorderStyle BorderStyle
        {
            set { base.BorderStyle = value == UIElementBorderStyle.Solid ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.None; }
        }

        public ContentAlignment HorizontalAlign
        {
            set { TextAlign = value; }
        }

        public Color BackColorInternal
        {
            set { BackColor = value; }
        }

        public Appearance Appearance
        {
            set
            {
                // Only the italic flag and the text alignment are taken from the appearance here;
                // ImageBackground, ImageBackgroundStyle and ImageHAlign are ignored, unlike
                // Infragistics, which draws the background image of a label's appearance.
                Font = value.ApplyTo(Font);
                TextAlign = value.TextAlign;
            }
        }
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    public enum ScrollBarViewStyle { Default, Office2007 }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    public class ScrollBarLook
    {
        public Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle ViewStyle { get; set; }
    }

    /// <summary>Shows its parsed text as plain label text.</summary>
    public class UltraFormattedTextEditor : Label
    {
        private readonly ScrollBarLook scrollBarLook = new ScrollBarLook();

        public string ParsedText
        {
            get { return Text; }
            set { Text = value; }
        }

        public ScrollBarLook ScrollBarLook { get { return scrollBarLook; } }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraPictureBox : PictureBox
    {
        public new object Image
        {
            get { return base.Image; }
            set { base.Image = (Image)value; }
        }

        public Color BorderShadowColor { get; set; }
    }
}
