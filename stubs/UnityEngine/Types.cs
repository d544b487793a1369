// Stand-in of the Unity engine: value types, sprites and sounds (blank named placeholders), the
// animator, text layout and JsonUtility (on System.Text.Json), written from what src/ calls.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Rect
    {
        public Vector2 size;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>A note sounds from Play until Stop or until its clip's length has passed.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        double startTime;
        bool playing;

        public bool isPlaying => playing && clip != null && Player.time < startTime + clip.length;

        public void Play()
        {
            startTime = Player.time;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>SetBool starts the clip; when its length has passed the end state is entered and
    /// its behaviours are told.</summary>
    public class Animator : Component
    {
        public float length;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public void SetBool(string name, bool value)
        {
            Player.Schedule(this, name, length, 0, () => behaviours.ForEach(b => b.OnStateEnter(this, new AnimatorStateInfo(), 0)));
        }
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public Vector2 generationExtents;
    }

    /// <summary>A plain stand-in of font layout: a CJK character is a full font size wide, any
    /// other half of it.</summary>
    public class TextGenerator
    {
        public int characterCountVisible;

        public bool Populate(string str, TextGenerationSettings settings)
        {
            float width = 0;
            characterCountVisible = 0;
            foreach (char c in str)
            {
                width += c >= 0x2E80 ? settings.fontSize : settings.fontSize / 2f;
                if (width > settings.generationExtents.x) break;
                characterCountVisible++;
            }
            return true;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class WWWForm
    {
    }
}
