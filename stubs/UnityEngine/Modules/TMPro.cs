// Stand-in for the Unity engine: TextMeshPro texts, input field and dropdown as state holders. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        string content = "";

        public virtual string text { get { return content; } set { content = value ?? ""; } }

        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        string content = "";

        public string text { get { return content; } set { content = value ?? ""; } }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        int val;
        List<OptionData> opts = new List<OptionData>();

        public List<OptionData> options { get { return opts; } set { opts = value ?? new List<OptionData>(); this.value = val; } }

        // Kept within the options, as Unity does (not clamped while there are none).
        public int value
        {
            get { return val; }
            set { val = opts.Count == 0 ? value : System.Math.Clamp(value, 0, opts.Count - 1); }
        }

        public void AddOptions(List<string> optionTexts)
        {
            foreach (string t in optionTexts) opts.Add(new OptionData(t));
        }
    }
}
