// Stand-in for Unity's assets and media components: they hold their values; nothing is drawn or
// played.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public float pixelsPerUnit = 100f;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here isPlaying stays true until Stop, even past the clip's length, while in Unity it
        /// turns false once a clip that does not loop has finished.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        public void Play(string stateName) { }
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
    }

    public struct AnimatorStateInfo
    {
    }

    public class ScriptableObject : Object
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public bool legacy;
    }

    /// <summary>
    /// Its clips come from the scene; none is here, so GetClip gives null.
    /// </summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationClip GetClip(string name) { return null; }
        public bool Play() { return clip != null; }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName;
        public int sortingOrder;
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Named by a using directive only.
    /// </summary>
    public static class Assert
    {
    }
}
