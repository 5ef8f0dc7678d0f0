// Stand-in for UnityEngine.UI.InputField: keeps the text typed into it; the `show` command prints it.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        internal override string ShowText
        {
            get { return _text; }
        }
    }
}
