// Stand-in for the Unity engine's UI: a text keeps its string, an image the alpha it fades to.
namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }

    public class Image : Component {
        public float alpha = 1;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
    }
}
