// Stand-in for Unity's UI components (UnityEngine.UI) that the game's scripts call. Not Unity:
// nothing is drawn; a Button's click is what the host calls when a player presses it.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float alpha = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
