// Stand-in for the Unity engine's UI: images, texts and sprites.
using System;

namespace UnityEngine.UI
{
    public class Sprite : Object
    {
    }

    public class Image : Behaviour
    {
        private float _fillAmount = 1;
        public Sprite sprite;

        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
