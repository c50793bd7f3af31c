// Stand-in for Unity's UI package (not rebuilt): the widgets hold what the scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        float fill = 1f;
        public Sprite sprite, overrideSprite;
        public Color color = Color.white;
        public Material material = new Material();

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Slider : Component
    {
        public float value;
    }
}
