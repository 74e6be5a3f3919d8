// Stand-in for the engine's legacy Text: the text is kept; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string _text = "";

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }
    }
}
