// Stand-in for TextMesh Pro's text components: text, colour and font settings are kept; the width is characters times font size; nothing is drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Left = 513,
        Center = 514,
    }

    public enum HorizontalAlignmentOptions
    {
        Left = 1,
        Right = 4,
    }

    public enum VerticalAlignmentOptions
    {
        Middle = 512,
        Bottom = 1024,
    }

    /// <summary>Only named by an alias in the project.</summary>
    public enum FontWeight
    {
    }

    [System.Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Underline = 4,
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex _linkTag = new Regex("<link=\"?([^\">]*)\"?>", RegexOptions.Singleline);
        static Material _defaultFontMaterial;

        string _text = "";
        Material _fontMaterial;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public float alpha
        {
            get => color.a;
            set
            {
                var c = color;
                c.a = value;
                color = c;
            }
        }

        public float fontSize { get; set; } = 36f;
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;
        public bool enableAutoSizing { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public float characterSpacing { get; set; }
        public bool enableWordWrapping { get; set; } = true;

        /// <summary>The horizontal part of the alignment (its low bits).</summary>
        public HorizontalAlignmentOptions horizontalAlignment
        {
            get => (HorizontalAlignmentOptions)((int)alignment & 0xFF);
            set => alignment = (TextAlignmentOptions)((int)value | ((int)alignment & 0xFF00));
        }

        /// <summary>The vertical part of the alignment (its high bits).</summary>
        public VerticalAlignmentOptions verticalAlignment
        {
            get => (VerticalAlignmentOptions)((int)alignment & 0xFF00);
            set => alignment = (TextAlignmentOptions)((int)value | ((int)alignment & 0xFF));
        }

        /// <summary>This text's own copy of the font material, made on first use.</summary>
        public virtual Material fontMaterial
        {
            get
            {
                if (_fontMaterial == null)
                {
                    var shared = _defaultFontMaterial ?? (_defaultFontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field")));
                    _fontMaterial = new Material(shared);
                }
                return _fontMaterial;
            }
            set => _fontMaterial = value;
        }

        public Color32 faceColor
        {
            get => fontMaterial.GetColor(ShaderUtilities.ID_FaceColor);
            set => fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, value);
        }

        public Color32 outlineColor
        {
            get => fontMaterial.GetColor(ShaderUtilities.ID_OutlineColor);
            set => fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, value);
        }

        public float outlineWidth
        {
            get => fontMaterial.GetFloat(ShaderUtilities.ID_OutlineWidth);
            set => fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, value);
        }

        /// <summary>Each character is a font size wide; the widest line counts.</summary>
        public float preferredWidth
        {
            get
            {
                var widest = 0;
                foreach (var line in _text.Split('\n'))
                {
                    widest = Mathf.Max(widest, line.Length);
                }
                return widest * fontSize;
            }
        }

        /// <summary>The links the text holds (its &lt;link="id"&gt; tags).</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                var links = new List<TMP_LinkInfo>();
                foreach (Match m in _linkTag.Matches(_text))
                {
                    links.Add(new TMP_LinkInfo(m.Groups[1].Value));
                }
                return new TMP_TextInfo { linkInfo = links.ToArray() };
            }
        }

        /// <summary>There is no mesh here: nothing to update.</summary>
        public void ForceMeshUpdate()
        {
        }

        /// <summary>There is no mesh here: nothing to upload.</summary>
        public void UpdateVertexData()
        {
        }

        /// <summary>A copy made by Instantiate gets its own copy of the material.</summary>
        internal override void OnCopied()
        {
            if (_fontMaterial != null)
            {
                _fontMaterial = new Material(_fontMaterial);
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public struct TMP_LinkInfo
    {
        readonly string _id;

        internal TMP_LinkInfo(string id)
        {
            _id = id;
        }

        public string GetLinkID() => _id;
    }

    public static class TMP_TextUtilities
    {
        /// <summary>No glyphs are laid out here, so no link is under any point.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => -1;
    }
}
