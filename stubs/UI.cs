// Stand-in for UnityEngine.UI, UnityEngine.Events and TextMesh Pro (TMPro): the UI components
// keep their text, picture, colour and state, and a Button's onClick is a UnityEvent that the
// player invokes on a click.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Listeners added with AddListener are carried over to the clone here; Unity's Instantiate
        /// copies only persistent listeners set in the editor.
        /// </summary>
        internal override void AfterClone()
        {
            var copy = new ButtonClickedEvent();
            copy.listeners.AddRange(onClick.listeners);
            onClick = copy;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public class OptionData
        {
            public string text { get; set; }
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get; set; }

        internal override void AfterClone() => options = new List<OptionData>(options);
    }
}
