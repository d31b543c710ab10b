// Stand-in for Unity's UI (UnityEngine.UI): Text, whose new values the screen stand-in prints, and
// Image with its colour, sprite and fill.
using UnityStub;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        string value = "";

        public string text
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                if (gameObject.inScene && !Engine.loading) Engine.Print("text " + gameObject.name + ": " + Engine.Flat(value));
            }
        }
    }
}
