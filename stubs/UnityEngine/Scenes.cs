// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement) and AudioMixer
// (UnityEngine.Audio): a scene loads at the end of the frame from the builder the start program
// registered; the mixer keeps its exposed floats.
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of this frame; a scene that is not registered is refused.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (!floats.TryGetValue(name, out float old) || old != value) Engine.Print("mixer " + name + " = " + value);
            floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}
