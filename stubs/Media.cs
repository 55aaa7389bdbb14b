// Stand-in for the Unity engine: sprites, animators, sounds and UI texts, with no rendering or audio
// device; what they would show or play is kept to be read back, and sounds are written as lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A named blank placeholder for the art.
    /// </summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// The state last played.
        /// </summary>
        public string state { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) => Player.Out.WriteLine("♪ " + clip.name);
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1;

        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color;
        float fadeTarget, fadeSpeed;
        bool fadeUnscaled;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>
        /// Moves the alpha to the target over that many seconds as frames run.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeTarget = alpha;
            fadeSpeed = Math.Abs(alpha - canvasRenderer.GetAlpha()) / duration;
            fadeUnscaled = ignoreTimeScale;
        }

        internal override void EndOfFrame()
        {
            float alpha = canvasRenderer.GetAlpha(), step = fadeSpeed * (fadeUnscaled ? Player.Step : Time.deltaTime);
            canvasRenderer.SetAlpha(alpha < fadeTarget ? Math.Min(alpha + step, fadeTarget) : Math.Max(alpha - step, fadeTarget));
        }
    }
}
