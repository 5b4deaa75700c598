// Stand-in for TextMesh Pro (TMPro): TMP_TextInfo with its character, line and link records, laid out in fixed-size
// character boxes (fontSize*0.5 wide, fontSize*1.2 high) from the rect's top-left, words wrapped at the rect width,
// all on one page; rich-text tags are not characters. TMP_TextUtilities: the link hash and hit tests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        public int lineNumber, pageNumber;
        public bool isVisible;
        public Vector3 bottomLeft, topLeft, topRight, bottomRight;
        public float ascender, descender;
    }

    public struct TMP_LineInfo
    {
        public int characterCount, firstCharacterIndex, lastCharacterIndex, firstVisibleCharacterIndex, lastVisibleCharacterIndex;
        public float ascender, descender;
    }

    public struct TMP_LinkInfo
    {
        public int hashCode, linkTextfirstCharacterIndex, linkTextLength;
        internal string id, linkText;
        public string GetLinkID() => id;
        public string GetLinkText() => linkText;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount, lineCount, linkCount;
        public TMP_CharacterInfo[] characterInfo;
        public TMP_LineInfo[] lineInfo;   // one spare entry past lineCount, as TMP's arrays are larger than the count
        public TMP_LinkInfo[] linkInfo;   // exactly linkCount long

        static readonly HashSet<string> Tags = new HashSet<string>(("b i u s color size link mark font align alpha cspace indent line-height "
            + "line-indent lowercase uppercase allcaps smallcaps margin mspace nobr noparse pos rotate sprite style sub sup voffset width br page").Split(' '));

        internal static TMP_TextInfo Layout(TMP_Text t)
        {
            var chars = new List<TMP_CharacterInfo>();
            var links = new List<TMP_LinkInfo>();
            string s = t.text;
            for (int i = 0; i < s.Length; i++)
            {
                int end = s[i] == '<' ? s.IndexOf('>', i) : -1;
                string body = end < 0 ? null : s.Substring(i + 1, end - i - 1);
                bool closing = body != null && body.StartsWith("/");
                if (closing) body = body.Substring(1);
                int cut = body == null ? -1 : body.IndexOfAny(new[] { '=', ' ' });
                string name = body == null ? null : (cut < 0 ? body : body.Substring(0, cut)).ToLowerInvariant();
                if (name == null || !(Tags.Contains(name) || name.StartsWith("#")))
                {
                    chars.Add(new TMP_CharacterInfo { character = s[i] });
                    continue;
                }
                if (name == "br") chars.Add(new TMP_CharacterInfo { character = '\n' });
                if (name == "link")
                {
                    CloseLink(links, chars);
                    if (!closing)
                    {
                        int from = i + 2 + cut, to = end;
                        if (cut >= 0 && body[cut] == '=' && to > from + 1 && (s[from] == '"' || s[from] == '\'') && s[to - 1] == s[from]) { from++; to--; }
                        string id = cut < 0 ? "" : s.Substring(from, to - from);
                        links.Add(new TMP_LinkInfo { id = id, hashCode = TMP_TextUtilities.GetSimpleHashCode(id), linkTextfirstCharacterIndex = chars.Count, linkTextLength = -1 });
                    }
                }
                i = end;
            }
            CloseLink(links, chars);

            var ca = chars.ToArray();
            var r = t.rectTransform != null ? t.rectTransform.rect : default;
            float w = t.CharWidth, h = t.CharHeight, step = t.LineStep;
            // Every character box is fontSize*0.5 wide, unlike TMP, which measures each glyph's
            // own advance. At fontSize 36 (18 wide) in a rect 100 wide, maxCols is
            // (int)(100.01/18) = 5, so the sixth character of an unbroken word starts a new line.
            int maxCols = t.enableWordWrapping && w > 0 ? Math.Max(1, (int)((r.width + 0.01f) / w)) : int.MaxValue;
            int line = 0, col = 0;
            for (int k = 0; k < ca.Length; k++)
            {
                ref var c = ref ca[k];
                bool white = char.IsWhiteSpace(c.character);
                if (!white && col > 0 && char.IsWhiteSpace(ca[k - 1].character))
                {
                    int e = k;
                    while (e < ca.Length && !char.IsWhiteSpace(ca[e].character)) e++;
                    if (col + e - k > maxCols) { line++; col = 0; }
                }
                if (!white && col >= maxCols) { line++; col = 0; }
                float y = r.yMax - line * step, x = r.xMin + col * w;
                c.lineNumber = line; c.isVisible = !white;
                c.ascender = y; c.descender = y - h;
                c.topLeft = new Vector3(x, y); c.topRight = new Vector3(x + w, y);
                c.bottomLeft = new Vector3(x, y - h); c.bottomRight = new Vector3(x + w, y - h);
                if (c.character == '\n') { line++; col = 0; } else col++;
            }

            int lineCount = ca.Length == 0 ? 0 : ca[ca.Length - 1].lineNumber + 1;
            var lines = new TMP_LineInfo[lineCount + 1];
            for (int k = 0; k < ca.Length; k++)
            {
                ref var li = ref lines[ca[k].lineNumber];
                if (li.characterCount++ == 0)
                {
                    li.firstCharacterIndex = k; li.firstVisibleCharacterIndex = li.lastVisibleCharacterIndex = -1;
                    li.ascender = ca[k].ascender; li.descender = ca[k].descender;
                }
                li.lastCharacterIndex = k;
                if (ca[k].isVisible) { if (li.firstVisibleCharacterIndex < 0) li.firstVisibleCharacterIndex = k; li.lastVisibleCharacterIndex = k; }
            }
            for (int l = 0; l < lineCount; l++)
                if (lines[l].firstVisibleCharacterIndex < 0) { lines[l].firstVisibleCharacterIndex = lines[l].firstCharacterIndex; lines[l].lastVisibleCharacterIndex = lines[l].lastCharacterIndex; }

            return new TMP_TextInfo { textComponent = t, characterInfo = ca, characterCount = ca.Length, lineInfo = lines, lineCount = lineCount,
                linkInfo = links.ToArray(), linkCount = links.Count };
        }

        static void CloseLink(List<TMP_LinkInfo> links, List<TMP_CharacterInfo> chars)
        {
            int n = links.Count - 1;
            if (n < 0 || links[n].linkTextLength >= 0) return;
            var l = links[n];
            l.linkTextLength = chars.Count - l.linkTextfirstCharacterIndex;
            var text = new char[l.linkTextLength];
            for (int k = 0; k < text.Length; k++) text[k] = chars[l.linkTextfirstCharacterIndex + k].character;
            l.linkText = new string(text);
            links[n] = l;
        }
    }

    public static class TMP_TextUtilities
    {
        // The link hash TMP stores in TMP_LinkInfo.hashCode (TextDataChunk.IdHash must equal it).
        public static int GetSimpleHashCode(string s)
        {
            int h = 0;
            foreach (char c in s) h = ((h << 5) + h) ^ c;
            return h;
        }

        // True if m lies in the rectangle a-b-c-d (a to b one side, b to c the next).
        public static bool PointIntersectRectangle(Vector3 m, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            Vector3 ab = b - a, bc = c - b;
            float u = Dot(ab, m - a), v = Dot(bc, m - b);
            return 0 <= u && u <= Dot(ab, ab) && 0 <= v && v <= Dot(bc, bc);
        }
        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        // As RectTransformUtility here: screen points are world points (overlay canvas at scale 1), on the transform's plane.
        public static bool ScreenPointToWorldPointInRectangle(Transform transform, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The camera is not used, and the result is true for every point; Unity projects the
            // point through the camera and gives false when the ray misses the rectangle's plane.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, transform.position.z);
            return true;
        }
    }
}
