// Stand-in of the Unity engine: the UI components that src/ uses, and the button bindings that a
// scene file would hold (a component, a method name, an optional int, bool or string).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
        public int fontSize = 14;

        /// <summary>
        /// Only fontSize and extents are set here, while Unity's Text also fills the settings from
        /// its font, alignment and other properties.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { fontSize = fontSize, generationExtents = extents };
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Scrollbar : Component
    {
        public float value;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Unity's Button gives its target graphic as an Image here, not a lookup of the Image on
        /// its own object.
        /// </summary>
        public Image image => GetComponent<Image>();

        public class ButtonClickedEvent
        {
            readonly List<(Component target, string method, object argument)> calls = new List<(Component, string, object)>();

            public void AddPersistentListener(Component target, string method, object argument = null)
            {
                calls.Add((target, method, argument));
            }

            public void Invoke()
            {
                foreach (var (target, method, argument) in calls.ToList())
                {
                    object[] args = argument == null ? Array.Empty<object>() : new[] { argument };
                    target.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(target, args);
                }
            }

            internal ButtonClickedEvent Copy(Func<Component, Component> map)
            {
                var copy = new ButtonClickedEvent();
                foreach (var (target, method, argument) in calls) copy.AddPersistentListener(map(target), method, argument);
                return copy;
            }
        }
    }
}
