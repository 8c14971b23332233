// Stand-in of the Unity engine: audio classes. Nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
