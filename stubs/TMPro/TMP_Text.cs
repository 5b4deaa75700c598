// Stand-in for TextMesh Pro (TMPro): text components whose textInfo is computed from the text by a fixed-size layout; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Left = 513, Center = 514 }
    public enum FontStyles { Normal = 0 }
    public enum TextOverflowModes { Overflow = 0, Page = 5 }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_Text : Graphic, ILayoutElement
    {
        string m_text = "";
        [NonSerialized] TMP_TextInfo m_textInfo;
        [NonSerialized] object m_layoutKey;

        public virtual string text { get => m_text; set { m_text = value ?? ""; SetLayoutDirty(); } }
        public void SetText(string sourceText) => text = sourceText;
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36;
        public float lineSpacing { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool enableWordWrapping { get; set; } = true;
        public bool enableKerning { get; set; } = true;
        // Nothing sets these: texts overflow their rect, all on the first page, every character and line visible.
        public TextOverflowModes overflowMode => TextOverflowModes.Overflow;
        public int pageToDisplay => 1;
        public int maxVisibleCharacters => 99999;
        public int maxVisibleLines => 99999;

        // Laid out again whenever it is read after the text, its settings or the rect size changed.
        public TMP_TextInfo textInfo
        {
            get
            {
                object key = (m_text, rectTransform != null ? rectTransform.rect : default, fontSize, lineSpacing, enableWordWrapping);
                if (m_textInfo == null || !key.Equals(m_layoutKey)) { m_textInfo = TMP_TextInfo.Layout(this); m_layoutKey = key; }
                return m_textInfo;
            }
        }
        public void ForceMeshUpdate() { m_layoutKey = null; _ = textInfo; }
        // As layout element (the UI layout asks texts for these): wrapped lines at the current width; the longest unwrapped line.
        public float preferredHeight => textInfo.lineCount * LineStep;
        public float preferredWidth
        {
            get
            {
                int max = 0, run = 0;
                foreach (var c in textInfo.characterInfo) max = Math.Max(max, run = c.character == '\n' ? 0 : run + 1);
                return max * CharWidth;
            }
        }

        internal float CharWidth => fontSize * 0.5f;
        internal float CharHeight => fontSize * 1.2f;
        internal float LineStep => CharHeight + lineSpacing * 0.01f * fontSize;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";
        public Graphic placeholder { get; set; }
    }
}
