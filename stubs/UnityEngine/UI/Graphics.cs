// Stand-in for the Unity engine: the UI graphics (Graphic, Text, Image, RawImage), mesh effects
// and the GraphicRaycaster. They hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }

    /// <summary>The line layout of a Text, estimated from its characters and rect width.</summary>
    public class TextGenerator
    {
        public int lineCount;
        public int characterCount;
        public int characterCountVisible { get { return characterCount; } }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        Color colorValue = Color.white;
        bool raycastTargetValue = true;

        public virtual Color color { get { return colorValue; } set { colorValue = value; } }
        public virtual bool raycastTarget { get { return raycastTargetValue; } set { raycastTargetValue = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return gameObject.GetComponentInParent<Canvas>(); } }
        /// <summary>
        /// Empty here, unlike Unity, where this marks layout, vertices and material for a rebuild.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Text : MaskableGraphic
    {
        string textValue = "";
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public bool supportRichText = true;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;

        public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }

        static readonly Regex richTags = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        string[] Lines()
        {
            string s = supportRichText ? richTags.Replace(textValue, "") : textValue;
            return s.Split('\n');
        }

        // Full-width (CJK) characters take the font size, others half of it.
        float Width(string line)
        {
            float w = 0f;
            foreach (char c in line) w += c >= '\u2e80' ? fontSize : fontSize * 0.5f;
            return w;
        }

        float WrapWidth
        {
            get
            {
                RectTransform rt = rectTransform;
                return horizontalOverflow == HorizontalWrapMode.Wrap && rt != null ? rt.rect.width : 0f;
            }
        }

        /// <summary>The width the text needs on one line: its widest line.</summary>
        public virtual float preferredWidth
        {
            get { float w = 0f; foreach (string l in Lines()) w = Math.Max(w, Width(l)); return w; }
        }
        public virtual float preferredHeight { get { return cachedTextGenerator.lineCount * fontSize * lineSpacing; } }

        /// <summary>Lines and characters of the current text; a line wider than the rect wraps.</summary>
        public TextGenerator cachedTextGenerator
        {
            get
            {
                var gen = new TextGenerator();
                if (textValue.Length == 0) return gen;
                float wrap = WrapWidth;
                foreach (string l in Lines())
                {
                    float w = Width(l);
                    // Unity wraps by the font's glyphs at word breaks, but this stub splits by
                    // estimated width alone: at fontSize 14, twenty half-width characters measure
                    // 140, so a 100-wide rect counts Ceiling(1.4) = 2 lines.
                    gen.lineCount += wrap > 0f && w > wrap ? (int)Math.Ceiling(w / wrap) : 1;
                    gen.characterCount += l.Length + 1;
                }
                gen.characterCount--;
                return gen;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        Sprite spriteValue;
        Sprite overrideValue;
        float fillAmountValue = 1f;

        public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }
        public Sprite overrideSprite { get { return overrideValue != null ? overrideValue : spriteValue; } set { overrideValue = value; } }
        public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            RectTransform rt = rectTransform;
            if (s == null || rt == null || s.rect.width <= 0f || s.rect.height <= 0f) return;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        Texture textureValue;
        public Texture texture { get { return textureValue; } set { textureValue = value; } }
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class VertexHelper : IDisposable
    {
        /// <summary>
        /// Always 0 in this stub, unlike Unity, where these count the vertices and indices added to
        /// the helper.
        /// </summary>
        public int currentVertCount { get { return 0; } }
        public int currentIndexCount { get { return 0; } }
        public void Clear() { }
        public void Dispose() { }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    public class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic { get { Graphic[] g = GetComponents<Graphic>(); return g.Length > 0 ? g[0] : null; } }
        public virtual void ModifyMesh(VertexHelper vh) { }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public bool ignoreReversedGraphics = true;
    }
}
