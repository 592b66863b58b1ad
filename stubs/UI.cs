// Stand-in for the Unity engine's UI: texts that fade, and buttons that the host presses.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        // The alpha that CrossFadeAlpha moves, as the canvas renderer's is in the engine.
        public float alpha = 1f;
        private float fadeFrom;
        private float fadeTo;
        private float fadeTime;
        private float fadeDuration;
        private bool fadeUnscaled;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = this.alpha;
            fadeTo = alpha;
            fadeTime = 0;
            fadeDuration = duration;
            fadeUnscaled = ignoreTimeScale;
            if (duration <= 0)
            {
                this.alpha = alpha;
            }
        }

        private void Update()
        {
            if (fadeTime < fadeDuration)
            {
                fadeTime += fadeUnscaled ? Engine.step : Time.deltaTime;
                this.alpha = fadeFrom + (fadeTo - fadeFrom) * Math.Min(1, fadeTime / fadeDuration);
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Button : MonoBehaviour
    {
        public Action onClick;
    }
}
