// Stand-in for UnityEngine.UI.Text: keeps its string and font settings; the `show` command prints the string.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;
        private Font _font;
        private FontStyle _fontStyle = FontStyle.Normal;
        private int _fontSize = 14;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }

        public FontStyle fontStyle
        {
            get { return _fontStyle; }
            set { _fontStyle = value; }
        }

        // No glyph metrics here: a narrow character counts half the font size, a wide (CJK) one the full size.
        public virtual float preferredWidth
        {
            get
            {
                float width = 0f;
                foreach (char c in _text)
                {
                    width += c < 0x1100 ? _fontSize * 0.5f : _fontSize;
                }
                return width;
            }
        }

        internal override string ShowText
        {
            get { return _text; }
        }
    }
}
