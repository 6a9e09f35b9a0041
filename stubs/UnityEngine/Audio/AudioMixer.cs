// Stand-in for UnityEngine.Audio.AudioMixer: takes the exposed parameters the game sets; nothing is heard.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            return true;
        }
    }
}
