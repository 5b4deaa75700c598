/*
 * Turns XML-tagged text fragments into typed text contents, then attaches those contents, along
 * with image and drop-slot paragraphs, to the Unity UI objects of a document. ParseXmlTextContents
 * wraps the fragment in a root element through GetXmlDoc. It then sends each top-level node, by
 * its lowercased tag, to a TextContent subtype, reading attributes by position through the
 * Read…XmlAttribute extensions. PopulateTextAndImages walks a paragraph list: text paragraphs are
 * written into existing TextMeshPro components or newly created ones, and images and slots are
 * looked up by name under the document object. Anything that cannot be matched goes into one
 * container, created on first need and shared by ref among the populate methods, placed below the
 * lowest existing child. The other helpers build the components for links, data chunks,
 * timestamps, podcasts and drop slots, and handle file names and PNG saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Orwell.Applications;
using Orwell.Documents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains methods to parse XML Texts and create/populate GameObjects from TextContents.
/// </summary>
public static class FileImportTools
{
    // xml tags
    private const string LINK_TAG_TOKEN = "l";

    /// <summary>
    /// Element names are lowercased before they are compared with these tokens, so a tag written as
    /// &lt;L&gt; or &lt;I&gt; is handled the same as &lt;l&gt; or &lt;i&gt;.
    /// </summary>
    public const string IMAGE_TAG_TOKEN = "i";

    public const string SLOT_TAG_TOKEN = "s";

    private const string DATACHUNK_TAG_TOKEN = "d";

    private const string EMPTY_LINE_TOKEN = "el";

    public const string VARIABLE_TAG_TOKEN = "v";

    public const string CHANGEABLE_TAG_TOKEN = "c";

    private const string TIME_TAG_TOKEN = "t";

    private const string PODCAST_TEXT_TAG_TOKEN = "p";

    public static string DATACHUNK_TOKEN_LONG = "data";

    /// <summary>
    /// Parse an string into a list of text contents. The text is parsed trough a xml-string-parser. All attributes can be read.
    /// They are saved to differentiate between links, images and variables.
    /// </summary>
    /// <returns>list of text contents</returns>
    public static List<TextContent> ParseXmlTextContents(string s)
    {
        // The result is null only when the XML cannot be parsed. An empty or null input becomes
        // "<root></root>" and gives an empty list.
        List<TextContent> textContents = new List<TextContent>();

        // Every & is escaped before parsing so a bare ampersand in prose does not break the XML.
        // For example, an input "&amp;" becomes "&amp;amp;", parses to the text "&amp;", and
        // UnescapeAmpersand then turns it into "&".
        string escapedString = EscapeAmpersand(s);
        // Whitespace is preserved so the spaces between tags come back as whitespace nodes and
        // become simple text contents instead of being dropped.
        XmlDocument doc = GetXmlDoc(escapedString, true);
        if (doc == null)
        {
            return null;
        }

        // Only the direct children of the wrapper root are visited. Nested elements are read
        // through InnerText, which flattens their text; the variable tag is the one exception.
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            string txt;
            TextContent txtContent = null;
            // Node types not listed below, such as CDATA sections or processing instructions,
            // leave txtContent null and reach only the warning after the switch.
            switch (node.NodeType)
            {
                case XmlNodeType.Text:
                case XmlNodeType.Comment:
                case XmlNodeType.Whitespace:
                    txt = UnescapeAmpersand(node.InnerText);
                    txtContent = new TextContentSimple(txt);
                    break;
                case XmlNodeType.Element:
                    string attKey = null;
                    string attVal = null;
                    // Attributes are read by position, not by name. An element without attributes
                    // leaves attKey and attVal null and logs a warning.
                    node.ReadFirstXmlAttribute(ref attKey, ref attVal);
                    string nodeName = node.Name.ToLower();

                    if (nodeName == TIME_TAG_TOKEN) //a timestamp
                    {
                        txt = UnescapeAmpersand(node.InnerText);
                        string att2Key = null;
                        string att2Val = null;
                        node.ReadSecondXmlAttribute(ref att2Key, ref att2Val);
                        // For a timestamp, the attribute named "id" supplies the id, and the other
                        // attribute supplies the reference value, whichever order they appear in.
                        // Without attributes both stay null.
                        string refVal = attKey?.ToLower() == "id" ? attVal : att2Val;
                        string id = attKey?.ToLower() == "id" ? att2Val : attVal;
                        txtContent = new TextContentTimeStamp(txt, refVal, id);
                    }
                    else if (nodeName == PODCAST_TEXT_TAG_TOKEN) //a podcast text (either transcript or subtitle)
                    {
                        txt = UnescapeAmpersand(node.InnerText);
                        string att2Key = null;
                        string att2Val = null;
                        node.ReadSecondXmlAttribute(ref att2Key, ref att2Val);
                        // Only the first two attributes are searched, and names must match
                        // exactly, case included. A missing "target" or "element" attribute gives
                        // null.
                        string target = GetValueFromKey("target", attKey, att2Key, null, attVal, att2Val, null);
                        string elem = GetValueFromKey("element", attKey, att2Key, null, attVal, att2Val, null);
                        TextContentGeneric.TextType type = TextContentGeneric.GetTextType(elem);
                        txtContent = new TextContentGeneric(type, txt, "target", target, "element", elem);
                        Debug.LogErrorFormat("found a PODCAST_TEXT_TAG_TOKEN with type: '{0}', content: '{1}'", type, txtContent.GetText());
                    }
                    else if (nodeName == LINK_TAG_TOKEN) //a link
                    {
                        txt = UnescapeAmpersand(node.InnerText);
                        // The first attribute's value is taken whatever the attribute is called.
                        // For example, <l doc="x">Read</l> gives the text "Read" and the value
                        // "x".
                        txtContent = new TextContentClickable(txt, attVal);
                    }
                    else if (nodeName == DATACHUNK_TAG_TOKEN) //a data chunk
                    {
                        txt = UnescapeAmpersand(node.InnerText);
                        // As with links, only the first attribute's value is used, under any
                        // attribute name, and nested markup is flattened into one text.
                        txtContent = new TextContentDraggable(txt, attVal);
                    }
                    else if (nodeName == IMAGE_TAG_TOKEN) //an image
                    {

                    }
                    else if (nodeName == VARIABLE_TAG_TOKEN)
                    {
                        TextContentDraggable tcd = null;
                        // SelectSingleNode with a bare name picks the first direct child element
                        // with exactly that name. A nested data chunk must therefore be written as
                        // lowercase "d", even though the outer tag match ignores case.
                        XmlNode dataNode = node.SelectSingleNode(DATACHUNK_TAG_TOKEN);
                        if (dataNode != null)
                        {
                            string tcdAttKey = null;
                            string tcdAttVal = null;
                            dataNode.ReadFirstXmlAttribute(ref tcdAttKey, ref tcdAttVal);
                            txt = UnescapeAmpersand(dataNode.InnerText);
                            // The inner draggable takes its value from the first attribute of the
                            // nested "d" element, not from the variable's own attributes.
                            tcd = new TextContentDraggable(txt, tcdAttVal);
                        }
                        // The variable's text is the InnerText of the whole element, so it
                        // includes the nested chunk's text. For <v name="x">a <d id="1">b</d></v>,
                        // the variable gets "a b" with key "name" and value "x", while the inner
                        // draggable holds "b" with value "1".
                        txt = UnescapeAmpersand(node.InnerText);
                        txtContent = new TextContentVariable(txt, attKey, attVal, tcd);
                    }
                    else if (nodeName == CHANGEABLE_TAG_TOKEN)
                    {
                        txt = UnescapeAmpersand(node.InnerText);
                        txtContent = new TextContentChangeable(txt, attVal, attVal);
                        Debug.LogError("found a CHANGEABLE_TAG_TOKEN content: " + txtContent.GetText());
                    }
                    else
                    {
                        Debug.LogWarning("Unknown Tag '" + node.Name + "'.");
                    }
                    break;
            }
            // An image tag or an unknown tag gives no content, only the warning.
            if (txtContent != null)
            {
                textContents.Add(txtContent);
            }
            else
            {
                Debug.LogWarning("There was an error reading the file.");
            }
        }

        return textContents;
    }

    private static string EscapeAmpersand(string s)
    {
        // Null passes through as null. GetXmlDoc then appends nothing, so the parser sees an empty
        // root.
        if (s == null) return null;
        return s.Replace("&", "&amp;");
    }

    private static string UnescapeAmpersand(string s)
    {
        // Only the literal sequence "&amp;" is replaced. Other entity text that survived parsing,
        // such as "&lt;" from an input "&lt;", stays as written.
        return s.Replace("&amp;", "&");
    }

    private static string GetValueFromKey(string key, string attKey1, string attKey2, string attKey3, string attVal1, string attVal2, string attVal3)
    {
        // Slots are tried in order with case-sensitive equality, and null is returned when none
        // matches. A null search key would match the first slot whose key is also null.
        if (attKey1 == key)
            return attVal1;
        if (attKey2 == key)
            return attVal2;
        if (attKey3 == key)
            return attVal3;
        return null;
    }

    /// <summary>
    /// see ReadSecondXmlAttribute
    /// </summary>
    public static void ReadFirstXmlAttribute(this XmlNode node, ref string attKey, ref string attValue)
    {
        // The ref values stay untouched unless an attribute exists, which is why callers preset
        // them to null. LocalName drops any namespace prefix. Element nodes always carry an
        // attribute collection, so an element without attributes ends up at the warning.
        if (node.Attributes != null)
        {
            if (node.Attributes.Count >= 1)
            {
                attKey = node.Attributes[0].LocalName;
                attValue = node.Attributes[0].Value;
            }
            else
            {
                Debug.LogWarning("There are no attributes in a node (at least one are expected).");
            }
        }
    }

    /// <summary>
    /// Reads an XML node and fills in the key and value of the second attribute in the xml.
    /// </summary>
    public static void ReadSecondXmlAttribute(this XmlNode node, ref string attKey, ref string attValue)
    {
        // Unlike the first-attribute reader, a missing second attribute is silent and leaves the
        // ref values as they were.
        if (node.Attributes != null && node.Attributes.Count >= 2)
        {
            attKey = node.Attributes[1].LocalName;
            attValue = node.Attributes[1].Value;
        }
    }

    /// <summary>
    /// Reads an XML node and fills in the key and value of the third attribute in the xml.
    /// </summary>
    public static void ReadThirdXmlAttribute(this XmlNode node, ref string attKey, ref string attValue)
    {
        // Like the second-attribute reader, fewer than three attributes leaves the ref values
        // unchanged without logging.
        if (node.Attributes != null && node.Attributes.Count >= 3)
        {
            attKey = node.Attributes[2].LocalName;
            attValue = node.Attributes[2].Value;
        }
    }

    /// <summary>
    /// Takes a string converts it into an XmlDocument. The whitespace preservation is a useful option.
    /// </summary>
    public static XmlDocument GetXmlDoc(string s, bool preserveWhiteSpace)
    {
        // The fragment is wrapped in one <root> element because it may hold several top-level
        // nodes and bare text, which an XML document cannot have at its top level.
        StringBuilder sb = new StringBuilder("<?xml version='1.0'?>");
        sb.Append("<root>");
        sb.Append(s);
        sb.Append("</root>");
        XmlDocument doc = new XmlDocument { PreserveWhitespace = preserveWhiteSpace };
        try
        {
            // Malformed input is logged together with the unwrapped fragment, and null is returned
            // instead of an exception. Only XmlException is caught here.
            doc.LoadXml(sb.ToString());
        }
        catch (XmlException e)
        {
            Debug.LogError("Error reading xml: '" + s + "'. Did you forget to escape illegal characters (like '<', '>', '&') or is a clsoing-tag missing? Error: " + e.ToString());
            return null;
        }
        return doc;
    }

    private static void AddChunkIdsToObjectName(GameObject go, TextParagraph tp)
    {
        string chunkIds = tp.GetChunkIdsConcatenated();
        if (!string.IsNullOrEmpty(chunkIds))
        {
            go.name = go.name + " (chunks: '" + chunkIds + "')";
        }
    }

    private static void AddLinkIdsToObjectName(GameObject go, TextParagraph tp)
    {
        string linkIds = tp.GetLinkIds();
        if (!string.IsNullOrEmpty(linkIds))
        {
            go.name = go.name + " (links: " + linkIds + ")";
        }
    }

    public static float GetSmallestYInChildren(Transform t)
    {
        // The canvas update is forced first so that layout-driven sizes and TextMeshPro preferred
        // heights match the current content before any bottom edge is measured.
        Canvas.ForceUpdateCanvases();
        float localPosY = 0.0f;
        float smallestY = 0.0f;
        // GetDescendants walks the whole subtree. Objects inactive by activeSelf are skipped, but
        // their active descendants are still measured.
        foreach (GameObject child in GetDescendants(t.gameObject))
        {
            if (child.activeSelf && child.transform is RectTransform)
            {
                // The bottom edge is the local y minus the part of the height below the pivot. For
                // example, y -100, height 40 and pivot.y 0.5 give -120.
                localPosY = child.transform.localPosition.y - (child.transform as RectTransform).sizeDelta.y * (child.transform as RectTransform).pivot.y;
                TextMeshProUGUI tmp = child.GetComponent<TextMeshProUGUI>();
                if (tmp != null)
                {
                    // For a TextMeshPro object the preferred height replaces the rect height. For
                    // example, localPosition.y -100, preferredHeight 50 and pivot.y 1 give -150.
                    localPosY = child.transform.localPosition.y - tmp.preferredHeight * (child.transform as RectTransform).pivot.y;
                }
                else
                {
                    localPosY = child.transform.localPosition.y - (child.transform as RectTransform).sizeDelta.y * (child.transform as RectTransform).pivot.y;
                }

                // smallestY starts at 0, so the result is never above 0. It is 0 when no active
                // RectTransform descendant reaches below the origin.
                if (localPosY < smallestY)
                {
                    smallestY = localPosY;
                }
            }
        }
        return smallestY;
    }

    /// <summary>
    /// create a sort of paragraphs-container. everything is put into this. Its main reason to exist is to have a start y position for
    /// mutliple paragraphs (single paragraphs use their definition of line distances)
    /// </summary>
    public static GameObject CreateElementContainer(string goName, GameObject parent, Vector3 localPosition, float width)
    {
        // The prefab comes from the shared ContentImportPrefabs instance. SetParent keeps world
        // position by default, so the size and local position are set afterwards. The container
        // starts with height 0, and with width 0 when the caller has no reference text.
        GameObject container = GameObject.Instantiate(ContentImportPrefabs.Instance._dummyElementContainer);
        container.name = goName;
        container.transform.SetParent(parent.transform);
        RectTransform rt = container.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(width, 0);
        rt.localPosition = localPosition;
        return container;
    }


    public static GameObject CreateGameObject(string name, GameObject parentGO)
    {
        GameObject go = new GameObject(name);
        // A null parent skips parenting, so the object stays at the scene root.
        if (parentGO != null)
        {
            UnityQuery.GameObjects.SetParent(go, parentGO);
        }
        return go;
    }

    private static void AddVerticalFloatLayoutTools(GameObject go)
    {
        // Components are added only when missing, so repeated calls on one object do not duplicate
        // them. The vertical fit mode is still set every time, including on a fitter that was
        // already there.
        RepositionSiblingsOnChange rsoc = go.GetComponent<RepositionSiblingsOnChange>();
        ContentSizeFitter csf = go.GetComponent<ContentSizeFitter>();
        if (rsoc == null)
        {
            go.AddComponent<RepositionSiblingsOnChange>();
        }
        if (csf == null)
        {
            csf = go.AddComponent<ContentSizeFitter>();
        }
        csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
    }

    private static GameObject CreateDefaultTextTMP(GameObject parentGO, TextMeshProUGUI referenceText)
    {
        // Without a reference text the prefab's own styling is kept. With one, only the listed
        // style properties are copied; size, position and text are not.
        GameObject go = GameObject.Instantiate(ContentImportPrefabs.Instance._dummyTextTMPImportPrefab);
        go.transform.SetParent(parentGO.transform);

        if (referenceText != null)
        {
            TextMeshProUGUI gotext = go.GetComponent<TextMeshProUGUI>();
            gotext.fontSize = referenceText.fontSize;
            gotext.fontStyle = referenceText.fontStyle;
            gotext.lineSpacing = referenceText.lineSpacing;
            gotext.color = referenceText.color;
            gotext.font = referenceText.font;
            gotext.alignment = referenceText.alignment;
            gotext.enableWordWrapping = referenceText.enableWordWrapping;
            gotext.enableKerning = referenceText.enableKerning;
        }

        return go;
    }

    private static void AddChangeableTexts(TextMeshProUGUI textComponent, List<TextContent> textContents) {
        // Each changeable content adds its own ChangeableText component to the same object, so a
        // paragraph with two changeables carries two such components.
        for (int i = 0; i < textContents.Count; i++)
        {
            TextContent tc = textContents[i];
            if (tc is TextContentChangeable)
            {
                TextContentChangeable tcc = tc as TextContentChangeable;
                ChangeableText changeableText = textComponent.gameObject.AddComponent<ChangeableText>();
                changeableText.Id = tcc._attributeKey;

                string content = tcc.GetRawText();
                // The span is found by the first occurrence of the raw text in the whole field.
                // For example, "world" in "Hello world" gives StartIndex 6 and Length 5. When the
                // same words appear earlier, that earlier span is taken. A span that cannot be
                // found stores -1 after the error is logged.
                int index = textComponent.text.IndexOf(content);
                if (index == -1)
                {
                    Debug.LogErrorFormat("AddChangeableTexts: can't find text '{0}' within the text '{1}'", content, textComponent.text);
                }
                changeableText.StartIndex = index;
                changeableText.Length = content.Length;
                changeableText.TextField = textComponent;

                // Each changeable is also registered with the Cosmos instance; the timestamps
                // below are not registered there.
                Cosmos.GetInstance().Add(changeableText);
            }   
        }
    }


    private static void AddTimeStamps(TextMeshProUGUI textComponent, List<TextContent> textContents)
    {
        for (int i = 0; i < textContents.Count; i++)
        {
            TextContent tc = textContents[i];
            if (tc is TextContentTimeStamp)
            {
                TextContentTimeStamp tcs = tc as TextContentTimeStamp;
                RelativeTimestamp timestamp = textComponent.gameObject.AddComponent<RelativeTimestamp>();
                // The minutes and id come from the parsed timestamp content. The span is then
                // located with the same first-occurrence lookup used for changeables.
                timestamp.MinutesAgo = tcs.MinutesAgo;
                timestamp.Id = tcs.Id;

                string content = tcs.GetRawText();
                int index = textComponent.text.IndexOf(content);
                if (index == -1)
                {
                    Debug.LogErrorFormat("AddTimeStamps: can't find text '{0}' within the text '{1}'", content, textComponent.text);
                }
                timestamp.StampStartIndex = index;
                timestamp.StampLength = content.Length;
                timestamp.TextField = textComponent;

            }
        }
    }


    private static void AddPodcastTexts(TextMeshProUGUI textComponent, List<TextContent> textContents)
    {
        for (int i = 0; i < textContents.Count; i++)
        {
            TextContent tc = textContents[i];
            // A transcript only adds a component carrying the raw text and Val1 of the content.
            // The text object stays where it is in the hierarchy.
            if (tc is TextContentGeneric && (tc as TextContentGeneric).Type == TextContentGeneric.TextType.PodcastTranscript)
            {
                TextContentGeneric tcs = tc as TextContentGeneric;
                PodcastTranscript transcript = textComponent.gameObject.AddComponent<PodcastTranscript>();
                transcript.Text = tcs.GetRawText();
                transcript.PodcastId = tcs.Val1;
            }
            else if (tc is TextContentGeneric && (tc as TextContentGeneric).Type == TextContentGeneric.TextType.PodcastSubtitles)
            {
                // Subtitles are rebuilt as mask, then Y Offset, then text. The mask copies the
                // text's size, but its top-left corner is raised 7 units above the text's
                // position. The Y Offset lowers everything by the same 7, so the text keeps its
                // place while the mask's lower edge ends 7 units higher and clips that strip.
                int pixelsClippedAtBottom = 7;
                GameObject mask = new GameObject("Subtitle Mask");
                // Assigning transform.parent keeps world position, so the mask is positioned
                // explicitly afterwards.
                mask.transform.parent = textComponent.transform.parent;
                mask.transform.localScale = Vector3.one;
                RectTransform maskRT = mask.AddComponent<RectTransform>();
                mask.AddComponent<RectMask2D>();
                //attention: has to be on top left, because of the subtitle logic
                maskRT.pivot = new Vector2(0f, 1f);
                maskRT.anchorMin = new Vector2(0f, 1f);
                maskRT.anchorMax = new Vector2(0f, 1f);
                maskRT.position = new Vector2(textComponent.transform.position.x, textComponent.transform.position.y + pixelsClippedAtBottom);
                maskRT.sizeDelta = (textComponent.transform as RectTransform).sizeDelta;

                GameObject yOffsetGO = new GameObject("Y Offset");
                yOffsetGO.transform.parent = mask.transform;
                yOffsetGO.transform.localScale = Vector3.one;
                yOffsetGO.transform.localPosition = new Vector3(0f, -pixelsClippedAtBottom, 0f);

                // SetParent keeps the text's world position, so its local position is then zeroed
                // to put it exactly at the Y Offset origin.
                textComponent.gameObject.transform.SetParent(yOffsetGO.transform);
                textComponent.transform.localPosition = Vector3.zero;
                PodcastSubtitles subtitle = textComponent.gameObject.AddComponent<PodcastSubtitles>();
                RectTransform subsRT = subtitle.transform as RectTransform;
                subsRT.sizeDelta = new Vector2(subsRT.sizeDelta.x, 5000f); // make this infinite long. The mask will hide all not visible ones
            }
        }
    }

    private static void AddDataChunksAndLinksToTextButtonsTMP(GameObject go, List<TextContent> textContents)
    {
        // Links are handled in a first pass over the contents and data chunks in a second, so all
        // TextLink components are added before any chunk components.
        for (int i = 0; i < textContents.Count; i++)
        {
            TextContent tc = textContents[i];
            if (tc is TextContentClickable)
            {
                TextContentClickable tcc = tc as TextContentClickable;
                // While the object is inactive, a newly added TextLink's Awake and OnEnable are
                // deferred until reactivation, so they run after both link fields have been
                // assigned.
                go.SetActive(false);
                TextLink link = go.AddComponent<TextLink>();
                link._documentLinkId = tcc._documentLinkId;
                link._linkHash = tcc._documentLinkId;
                go.SetActive(true);

                // Raycast targeting is switched on so the text receives pointer events for the
                // link.
                Graphic graph = go.GetComponent<TextMeshProUGUI>();
                graph.raycastTarget = true;
            }
        }

        for (int i = 0; i < textContents.Count; i++)
        {
            TextContent tc = textContents[i];
            bool isVar = tc is TextContentVariable;
            // Both a plain draggable and a variable carrying an inner draggable count as chunks.
            // Each one adds its own TextDataChunk and ChunkBoxDrawing, so several chunks in one
            // paragraph give several component pairs.
            if (tc is TextContentDraggable || (isVar && (tc as TextContentVariable)._innerTextContentDraggable != null))
            {
                TextContentDraggable tcd = isVar ? (tc as TextContentVariable)._innerTextContentDraggable : tc as TextContentDraggable;

                TextDataChunk tdc = go.AddComponent<TextDataChunk>();
                tdc.Id = tcd.DataChunkId;
                // The parsed content keeps a reference to the component created for it, linking
                // the content model to the scene object.
                tcd.DataChunk = tdc;

                ChunkBoxDrawing cbd = go.AddComponent<ChunkBoxDrawing>();
                cbd._chunkId = tdc.Id;

                Graphic graph = go.GetComponent<TextMeshProUGUI>();
                graph.raycastTarget = true;
                cbd.DrawChunkBoxes();

                tdc.Initialize();
            }
        }
    }

    private static TextMeshProUGUI CreateTextWithEventsTMP(Text oldText, string text)
    {
        GameObject go = oldText.gameObject;
        GameObject defGo = GameObject.Instantiate(go);
        GameObject.DestroyImmediate(oldText);

        Text defText = defGo.GetComponent<Text>();

        TextMeshProUGUI newText = go.AddComponent<TextMeshProUGUI>();
        newText.text = text;
        newText.fontSize = defText.fontSize;
        newText.color = defText.color;
        newText.fontSize = defText.fontSize;
        newText.enableWordWrapping = true;
        newText.lineSpacing = defText.lineSpacing;
        GameObject.DestroyImmediate(defGo);
        return newText;
    }

    /// <summary>
    /// Depth-first pre-order: each child is yielded before its own descendants. Evaluation is lazy,
    /// so the hierarchy is read while the caller iterates.
    /// </summary>
    public static IEnumerable<GameObject> GetDescendants(this GameObject gameObject)
    {
        foreach (var child in GetChildren(gameObject))
        {
            yield return child;
            foreach (var descendant in GetDescendants(child))
                yield return descendant;
        }
    }

    public static IEnumerable<GameObject> GetChildren(this GameObject gameObject)
    {
        // Enumerating a Transform yields only its direct children, in sibling order.
        return gameObject.transform.Cast<Transform>().Select(child => child.gameObject);
    }

    #region populate

    /// <summary>
    /// Takes a bunch of parsed text/image/slot paragraphs and populates texts in a gameObject.
    /// Ideally images and slots were always delivered outside of the text contents in the right order to keep easy import stucture.
    /// This however does not always work in the case of image in the middle of text. Thus p paragraphs are sometimes returned despite there being
    /// text contents and an image. Because of this there are two different logics. If no textcontent is found, default text go are made, if textcontents are
    /// available only one gameobject is populated if possible. Additional ones are made only if needed. All texts are verticall flowed (see AddVerticalFloatLayoutTools)
    /// </summary>
    /// <param name="paragraphsWithImages">list of text contents.</param>
    /// <param name="addFlowLayout">controls if a verticall float layout should be added.</param>
    /// <param name="documentGo">parent gameobject containing the parapgraphs.</param>
    /// <param name="useImageDummies">should dummies be created if a image is not found?</param>
    public static void PopulateTextAndImages(List<IInteractiveElement> paragraphsWithImages, GameObject documentGo, bool addFlowLayout,
        bool useImageDummies = true, string seperatorBetweenTextContents = "", bool createChunksAndLinks = true)
    {
        // Inactive texts are included. They are used from the end of the array: with found texts
        // [a, b, c], text paragraphs get c, b, then a, and a fourth paragraph gets a newly created
        // text.
        TextMeshProUGUI[] existingTmp = documentGo.GetComponentsInChildren<TextMeshProUGUI>(true);
        int totalAmountTmp = existingTmp.Length;

        // Created on first need and passed by ref to the image and slot methods, so every
        // unmatched element of this call lands in the same container.
        GameObject additionalObjectsContainer = null;
        TextMeshProUGUI lastReferenceText = null;
        TextMeshProUGUI tmp = null;

        // i counts only text paragraphs, so images and slots placed between them do not use up
        // existing text components.
        int i = 0;
        for (int j = 0; j < paragraphsWithImages.Count; j++)
        {
            IInteractiveElement p = paragraphsWithImages[j];
            if (p is ImageParagraph)
            {
                PopulateImageContent(p as ImageParagraph, documentGo, ref additionalObjectsContainer, addFlowLayout, useImageDummies, createChunksAndLinks);
            }
            else if (p is DropSlotParagraph)
            {
                PopulateDropSlotContent(p as DropSlotParagraph, documentGo, ref additionalObjectsContainer, addFlowLayout, useImageDummies);
            }
            else if (p is TextParagraph)
            {
                if (i < totalAmountTmp)
                {
                    tmp = existingTmp[totalAmountTmp - i - 1];
                }
                else
                {
                    if (additionalObjectsContainer == null)
                    {
                        // The overflow container starts at the lowest bottom edge among the
                        // existing descendants, with the previous text's x and width. Without a
                        // previous text it sits at x 0 with width 0.
                        float y = GetSmallestYInChildren(documentGo.transform);
                        Vector3 localPosition = Vector3.zero;
                        float width = 0.0f;
                        if (lastReferenceText != null)
                        {
                            RectTransform rt = lastReferenceText.transform as RectTransform;
                            localPosition = new Vector3(lastReferenceText.transform.localPosition.x, y, 0);
                            width = rt.sizeDelta.x;
                        }

                        additionalObjectsContainer = CreateElementContainer("no txt_ label found", documentGo, localPosition, width);
                    }
                    // The new text copies its style from the previously populated paragraph's
                    // text, if there was one.
                    GameObject go = CreateDefaultTextTMP(additionalObjectsContainer, lastReferenceText);
                    tmp = go.GetComponentsInChildren<TextMeshProUGUI>(true)[0];
                }
                // The populated text becomes the style and position reference for any text created
                // later.
                lastReferenceText = PopulateTextContent(p as TextParagraph, documentGo, tmp, addFlowLayout, seperatorBetweenTextContents, createChunksAndLinks);
                ++i;
            }
        }
    }

    /// <summary>
    /// Populates a dropSlot
    /// </summary>
    public static void PopulateDropSlotContent(DropSlotParagraph slot, GameObject websiteGO, ref GameObject additionalObjectsContainer, bool addFlowLayout, bool useDummies)
    {
        // Transform.Find with a plain name searches direct children only. The slot must be an
        // immediate child named by its id, and its optional error label must be named "txt_error_"
        // plus that id.
        Transform slotTransform = websiteGO.transform.Find(slot.DropSlotId);
        Transform errorLabel = websiteGO.transform.Find("txt_error_" + slot.DropSlotId);
        // The style reference is the first active TextMeshPro found under the document's parent,
        // which can lie outside websiteGO itself. Without one, the fallback is black, size 40 and
        // no font.
        TextMeshProUGUI referenceText = websiteGO.transform.parent.GetComponentInChildren<TextMeshProUGUI>();

        Color drawColor;
        TMP_FontAsset font = null;
        float fontSize;
        if (referenceText != null)
        {
            drawColor = referenceText.color;
            font = referenceText.font;
            fontSize = referenceText.fontSize;
        }
        else
        {
            Debug.LogError("No reference drop text found.");
            drawColor = Color.black;
            fontSize = 40f;
        }

        GameObject slotObject;
        if (slotTransform != null)
        {
            slotObject = slotTransform.gameObject;
        }
        else if (useDummies)
        {
            Debug.LogWarning("couldn't find drop slot, creating one with the name: " + slot.DropSlotId);
            if (additionalObjectsContainer == null)
            {
                // A dummy slot's container starts 120 units below the lowest existing bottom edge,
                // at x 0 and with the full reader width. It is shared with later images and texts
                // through the ref parameter.
                float y = GetSmallestYInChildren(websiteGO.transform) - 120.0f; // default margin for upper text
                additionalObjectsContainer = CreateElementContainer("no txt_ label found", websiteGO, new Vector3(0, y, 0), READER_UI_DIMENSION_X);
            }
            slotObject = CreateDummyImage(slot.DropSlotId, additionalObjectsContainer);
        }
        else
        {
            // When the slot is not found and dummies are off, nothing is created or changed.
            return;
        }

        AddDropSlot(slotObject, font, fontSize, drawColor, errorLabel, slot.DropSlotId);

        if (addFlowLayout)
        {
            AddVerticalFloatLayoutTools(slotObject);
        }
    }

    /// <summary>
    /// Populates am image
    /// </summary>
    public static void PopulateImageContent(ImageParagraph image, GameObject websiteGO, ref GameObject additionalObjectsContainer, bool addFlowLayout, bool useDummies, bool createChunksAndLinks)
    {
        // As with slots, only direct children of websiteGO are searched for the image id.
        Transform imageTransform = websiteGO.transform.Find(image.ImageId);
        GameObject imgObj;
        if (imageTransform != null)
        {
            imgObj = imageTransform.gameObject;
        }
        else if (useDummies)
        {
            Debug.LogWarning("couldn't find image, creating one with the name: " + image.ImageId);
            if (additionalObjectsContainer == null)
            {
                float y = GetSmallestYInChildren(websiteGO.transform) - 120.0f; // default margin for upper text
                additionalObjectsContainer = CreateElementContainer("no txt_ label found", websiteGO, new Vector3(0, y, 0), READER_UI_DIMENSION_X);
            }
            imgObj = CreateDummyImage(image.ImageId, additionalObjectsContainer);
        }
        else
        {
            return;
        }

        // Dragging, links and podcast controls are all gated by createChunksAndLinks. The player
        // avatar check below is not, so it applies even when chunks and links are off.
        if (createChunksAndLinks && image.CanBeDragged())
        {
            MakeImageDraggable(imgObj, image);
        }
        if (createChunksAndLinks && image.CanBeClicked())
        {
            AddLinkToImage(imgObj, image.LinkTargetDocumentId);
        }
        if (createChunksAndLinks && image.IsPodcastPlayButton())
        {
            AddPodcastPlayButton(imgObj, image.PodcastId);
        }
        if (createChunksAndLinks && image.IsPodcastStopButton())
        {
            AddPodcastStopButton(imgObj, image.PodcastId);
        }
        if (createChunksAndLinks && image.IsPodcastSpectrumImage())
        {
            AddPodcastSpectrum(imgObj, image.PodcastId);
        }
        // The id is lowercased before comparison with the lowercase constant, so
        // "Image_Char_Player" also matches.
        if (image.ImageId.ToLower() == CHAR_PLAYER_IMAGE_ID)
        {
            // Adding is skipped when an avatar already exists, so populating the same object twice
            // keeps a single PlayerAvatar.
            if (imgObj.GetComponent<PlayerAvatar>() == null)
            {
                imgObj.AddComponent<PlayerAvatar>();
            }
            else
            {
                Debug.LogWarning("Skipped adding a PlayerAvatar component, because there already is such.");
            }
            
        }
        if (addFlowLayout)
        {
            AddVerticalFloatLayoutTools(imgObj);
        }
    }

    private static readonly string CHAR_PLAYER_IMAGE_ID = "image_char_player";

    private static GameObject CreateDummyImage(string imageId, GameObject parent)
    {
        GameObject go = GameObject.Instantiate(ContentImportPrefabs.Instance._dummyImagePrefab);
        go.transform.SetParent(parent.transform);
        // The id is added to the prefab clone's name so dummies can be told apart in the
        // hierarchy.
        go.name = go.name + " '" + imageId + "'";

        return go;
    }

    #endregion

    #region draggables

    private static void MakeImageDraggable(GameObject go, ImageParagraph imageParagraph)
    {
        // The chunk id is assigned before Initialize runs. At least one Image must exist on the
        // object or its children, because the first one is read by index.
        ImageDataChunk idc = go.AddComponent<ImageDataChunk>();
        go.name = go.name + " (chunk: '" + imageParagraph.DataChunkId + "')";
        idc.Id = imageParagraph.DataChunkId;

        idc.Initialize();
        Image graph = go.GetComponentsInChildren<Image>(true)[0];
        graph.raycastTarget = true;
    }

    #endregion

    #region links

    private static void AddLinkToImage(GameObject child, string documentId)
    {
        // A null target leaves the image unchanged, with no button, outline or raycast change.
        if (documentId == null) return;

        DocumentImageButtonLink imageButton = child.AddComponent<DocumentImageButtonLink>();
        imageButton._documentLinkId = documentId;

        // The outline marks the image as clickable, using the same color as text links and an
        // 8-unit offset.
        Outline outline = child.AddComponent<Outline>();
        outline.effectColor = TextLink.LINK_COLOR;
        outline.effectDistance = new Vector2(8, 8);

        Graphic graph = child.GetComponentsInChildren<Image>(true)[0];
        graph.raycastTarget = true;
    }

    #endregion

    #region podcast

    private static void AddPodcastPlayButton(GameObject child, string podcastId)
    {
        // GetComponentInParent checks the object itself and then its ancestors. Without a
        // Document, nothing is added and only an error is logged.
        Orwell.Documents.Document doc = child.GetComponentInParent<Orwell.Documents.Document>();
        if (doc != null)
        {
            PodcastPlayButton playB = child.AddComponent<PodcastPlayButton>();
            playB.PodcastId = podcastId;
            // Resources.Load returns null when no clip exists at "VoiceOver/" plus the id. The
            // button is still created and registered in that case.
            playB._musicClip = Resources.Load<AudioClip>("VoiceOver/" + podcastId);
            doc.RegisterPodcastPlayButton(podcastId, playB);

            Graphic graph = child.GetComponentsInChildren<Image>(true)[0];
            graph.raycastTarget = true;
        }
        else
        {
            Debug.LogErrorFormat("You are trying to add a podcast ('{0}') to a document but no document in the parents of gameobject '{1}' found.", podcastId, child.name);
        }
    }

    private static void AddPodcastStopButton(GameObject child, string podcastId)
    {
        Orwell.Documents.Document doc = child.GetComponentInParent<Orwell.Documents.Document>();
        if (doc != null)
        {
            PodcastStopButton stopB = child.AddComponent<PodcastStopButton>();
            stopB.PodcastId = podcastId;
            // The stop button is registered with the same document under the same podcast id as
            // its play button.
            doc.RegisterPodcastStopButton(podcastId, stopB);

            Graphic graph = child.GetComponentsInChildren<Image>(true)[0];
            graph.raycastTarget = true;
        }
        else
        {
            Debug.LogErrorFormat("You are trying to add a podcast ('{0}') to a document but no document in the parents of gameobject '{1}' found.", podcastId, child.name);
        }
    }

    private static void AddPodcastSpectrum(GameObject child, string podcastId)
    {
        Image img = child.GetComponent<Image>();
        if (img != null)
        {
            // The visualizer becomes a sibling at the image's local position. Taking the image's
            // sibling index moves the image one place later, so the UI draws the image over the
            // visualizer.
            GameObject go = GameObject.Instantiate(ContentImportPrefabsIgnorance.Instance.SoundSpectrumVisualizer, child.transform.parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = child.transform.localPosition;
            go.transform.SetSiblingIndex(child.transform.GetSiblingIndex());

            SpectrumVisualizer vis = go.GetComponentInChildren<SpectrumVisualizer>();
            RectTransform rt = img.transform as RectTransform;
            float h = rt.sizeDelta.y;
            // The bar height limit and the visualizer's rect follow the image's size. For example,
            // a 300×80 image gives 80-unit bars in a 300×80 area.
            vis.MaximumBarSize = h;

            RectTransform visRT = vis.transform as RectTransform;
            visRT.sizeDelta = new Vector2(rt.sizeDelta.x, h);

            // When the image has a sprite, every Image inside the visualizer, inactive ones
            // included, is set to white.
            if (img.sprite != null)
            {
                Color c = Color.white;
                Image[] children = vis.transform.GetComponentsInChildren<Image>(true);
                for (int i = 0; i < children.Length; i++)
                {
                    children[i].color = c;
                }
            }

        }
        else
        {
            Debug.LogErrorFormat("You are trying to add a podcast spectrum but there is no image set. Id: '{0}'", podcastId);
        }
    }

    #endregion

    #region drop slots

    /// <summary>
    /// Width given to the overflow container when dummy images or slots have to be created.
    /// </summary>
    public static readonly float READER_UI_DIMENSION_X = 1289f;

    private static void AddDropSlot(GameObject go, TMP_FontAsset font, float fontSize, Color fontColor, Transform errorLabel, string dropSlotId)
    {
        // An existing DocumentUpdateDrop is reused. The name suffix is added only when the
        // component is newly created, so populating again does not stack suffixes.
        DocumentUpdateDrop drop = go.GetComponent<DocumentUpdateDrop>();
        if (drop == null)
        {
            drop = go.AddComponent<DocumentUpdateDrop>();
            go.name = go.name + " (drop slot: '" + dropSlotId + "')";
        }
        drop._dropId = dropSlotId;
        // Unity's bool conversion on the Transform gives null for a missing or destroyed label.
        drop.ErrorLabelObject = errorLabel ? errorLabel.gameObject : null;
        drop._updateTextLabel = CreateUpdateTextTypingLabel(go.transform as RectTransform, font, fontSize, fontColor, drop.ErrorLabelObject);
        // SetDocument runs after the id, error label and typing label are assigned.
        drop.SetDocument();

        Image graph = go.GetComponentsInChildren<Image>(true)[0];
        // Only the alpha is changed to 0.7; the slot keeps its own RGB color.
        graph.color = new Color(graph.color.r, graph.color.g, graph.color.b, 0.7f);
        graph.raycastTarget = true;

        CreateSlotCircleLoadingImage(drop);
        // The outline takes the slot's sibling index, which moves the slot one place later, so the
        // slot draws over the larger outline and only a border shows.
        CreateSlotPurpleOutline(drop, go.transform.GetSiblingIndex());
    }

    private static TextMeshProUGUI CreateUpdateTextTypingLabel(RectTransform slot, TMP_FontAsset font, float fontSize, Color typingTextFontColor, GameObject errorLabel)
    {
        GameObject go = new GameObject("UpdateTextTypingLabel");
        UnityQuery.GameObjects.SetParent(go, slot);
        go.transform.localScale = Vector2.one;
        go.transform.localPosition = Vector3.zero;

        TextMeshProUGUI tmp = go.AddComponent<TextMeshProUGUI>();
        RectTransform rt = tmp.transform as RectTransform;
        if (errorLabel != null)
        {
            // With an error label, the typing label takes its world position and pivot, and its
            // height is 1.4 times the label's. For example, a 400×50 label gives a 400×70 typing
            // label.
            RectTransform errorRT = errorLabel.transform as RectTransform;
            rt.sizeDelta = new Vector2(errorRT.sizeDelta.x, errorRT.sizeDelta.y * 1.4f);
            rt.pivot = errorRT.pivot;
            rt.position = errorRT.position;
            tmp.alignment = TextAlignmentOptions.TopLeft;
        }
        else
        {
            // Without an error label, the size is derived from the slot. For example, a 600×100
            // slot gives 600 − 26·5 = 470 by 0.8·100 = 80, and the label is shifted 26 units left.
            int xSizeDirectlyAtSlotEdge = 26;
            rt.sizeDelta = new Vector2(
                slot.sizeDelta.x - xSizeDirectlyAtSlotEdge * 5,
                slot.sizeDelta.y * 0.8f);
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - xSizeDirectlyAtSlotEdge, rt.anchoredPosition.y);
            tmp.alignment = TextAlignmentOptions.Left;
        }

        tmp.lineSpacing = 500;
        // The font may be null when the slot had no reference text; the color and size then come
        // from the fallback.
        tmp.font = font;
        tmp.fontSize = fontSize;
        tmp.color = typingTextFontColor;

        return tmp;
    }

    static readonly Color UPDATE_DROP_OUTLINE_COLOR = new Color(175.0f/255.0f, 85.0f/255.0f, 185.0f/255.0f);
    static readonly float UPDATE_DROP_OUTLINE_WIDTH = 4;

    private static void CreateSlotPurpleOutline(DocumentUpdateDrop drop, int siblingIndex)
    {
        GameObject outlineGameObject = new GameObject("Slot Purple Outline");
        Image img = outlineGameObject.AddComponent<Image>();
        img.color = UPDATE_DROP_OUTLINE_COLOR;
        img.raycastTarget = false;

        RectTransform dropRT = drop.transform as RectTransform;
        RectTransform outlineRT = outlineGameObject.transform as RectTransform;

        outlineRT.SetParent(dropRT.parent);
        outlineRT.SetSiblingIndex(siblingIndex);
        outlineRT.localScale = Vector2.one;
        outlineRT.pivot = new Vector2(0.0f, 1.0f);
        // The outline is anchored at its top-left corner and pushed out 4 units left and up from
        // the slot's position. Its size grows by 4 on each side, so a 300×50 slot gets a 308×58
        // outline.
        outlineRT.localPosition = new Vector3(
            dropRT.localPosition.x - UPDATE_DROP_OUTLINE_WIDTH,
            dropRT.localPosition.y + UPDATE_DROP_OUTLINE_WIDTH,
            0.0f);
        outlineRT.sizeDelta = new Vector2(
            dropRT.sizeDelta.x + UPDATE_DROP_OUTLINE_WIDTH * 2,
            dropRT.sizeDelta.y + UPDATE_DROP_OUTLINE_WIDTH * 2);
    }

    private static void CreateSlotCircleLoadingImage(DocumentUpdateDrop drop)
    {
        // create image gameobject
        GameObject dscImgGO = new GameObject("Slot Circle Loading Image");
        dscImgGO.layer = 10;
        Image drawingImage = dscImgGO.AddComponent<Image>();
        drawingImage.raycastTarget = false;
        drawingImage.sprite = ContentImportPrefabsIgnorance.Instance.DropSlotLoadingCircle;
        // Native size gives the image its sprite's pixel size. Anchored at the slot's right middle
        // and moved left by its own width, the circle's center sits one width inside the right
        // edge.
        drawingImage.SetNativeSize();

        // setting parent and position
        dscImgGO.transform.SetParent(drop.transform);
        RectTransform rt = dscImgGO.transform as RectTransform;
        rt.localScale = Vector3.one;
        rt.anchorMin = new Vector2(1, 0.5f);
        rt.anchorMax = new Vector2(1, 0.5f);
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.anchoredPosition = new Vector3(-rt.sizeDelta.x, 0, 0);

        // adding animation
        DropSlotCircleAnimation dsca = dscImgGO.AddComponent<DropSlotCircleAnimation>();
        // The drop keeps a reference to the animation, and the image starts disabled until the
        // animation shows it.
        drop.LoadingAnimation = dsca;
        dsca._image = drawingImage;

        // set inactive by default
        drawingImage.enabled = false;
    }

    #endregion

    /// <summary>
    /// Populates the textcontents that are supposed to appear ondrop
    /// </summary>
    private static TextMeshProUGUI PopulateTextContent(TextParagraph paragraph, GameObject parent, TextMeshProUGUI text, bool addFlowLayout, string seperatorBetweenTextContents, bool createChunksAndLinks = true)
    {
        // The text component is filled and gets its interactive components before any layout work.
        TextMeshProUGUI newTextComponent = PopulateTextComponent(paragraph, text, createChunksAndLinks);
        if (addFlowLayout)
        {
            // A fitter is added only for the duration of one forced layout pass.
            // AddVerticalFloatLayoutTools finds the first fitter on the object, which is this one
            // when none existed before, instead of adding another.
            ContentSizeFitter fitter = text.gameObject.AddComponent<ContentSizeFitter>();
            fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

            AddVerticalFloatLayoutTools(text.gameObject);
            // building the whole layout!

            Canvas.ForceUpdateCanvases();
            // Once the fitter is destroyed, the height computed during the forced update stays
            // fixed.
            GameObject.DestroyImmediate(fitter);
        }
        return newTextComponent;
    }

    private static TextMeshProUGUI PopulateTextComponent(TextParagraph paragraph, TextMeshProUGUI textComponent, bool createChunksAndLinks)
    {
        // The paragraph text replaces whatever the component showed before, including any
        // placeholder text.
        textComponent.text = paragraph.Text;

        if (createChunksAndLinks)
        {
            if (paragraph.CanBeInteractedWith())
            {
                // ForceMeshUpdate regenerates TextMeshPro's text data right away, so character
                // information matches the new text before chunk and link components are built.
                textComponent.ForceMeshUpdate();
                AddDataChunksAndLinksToTextButtonsTMP(textComponent.gameObject, paragraph._textContents);
            }
            // When createChunksAndLinks is set, changeables, timestamps and podcast texts are
            // added to every paragraph, interactive or not.
            AddChangeableTexts(textComponent, paragraph._textContents);
            AddTimeStamps(textComponent, paragraph._textContents);
            AddPodcastTexts(textComponent, paragraph._textContents);
        }
        else
        {
            // With chunks and links off, chunk components already on this text or its children,
            // inactive ones included, are only reset to their initial colors.
            TextDataChunk[] chunks = textComponent.gameObject.GetComponentsInChildren<TextDataChunk>(true);
            if (chunks != null)
            {
                for (int i = 0; i < chunks.Length; i++)
                {
                    if (chunks[i] != null)
                    {
                        chunks[i].SetInitialColors();
                    }
                }
            }
        }

        return textComponent;
    }

    /// <summary>
    /// Removes invalid file name characters from string, which is useful for using ids as filenames
    /// </summary>
    public static string CleanFileName(string fileName)
    {
        // Every occurrence of each invalid character is removed. On Windows, "a:b?c" becomes
        // "abc"; the set of invalid characters depends on the platform.
        return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
    }

    /// <summary>
    /// Save texture into folder path
    /// </summary>
    public static void SaveTextureIntoFolder(string path, Texture2D tex, string name)
    {
        byte[] bytes = tex.EncodeToPNG();
        // The parts are joined as plain strings, so path must start and end with a separator:
        // "/Out/" and "x" give dataPath + "/Out/x.png". An existing file is overwritten, and a
        // missing folder makes WriteAllBytes throw.
        File.WriteAllBytes(Application.dataPath + path + name + ".png", bytes);
    }

    private static string _folderPath = Application.dataPath.Replace("/", "\\") + "\\UI\\Content\\";

    /// <summary>
    /// Checks to see if a file with the same name exists and adds a number onto the end if it does
    /// </summary>
    public static string UniqueFileName(string path, int count = 0)
    {
        // With count 0 the path itself is tried first. Later tries always build name_count from
        // the original path, so suffixes do not stack. For example, "C:\d\f.png" with f.png and
        // f_1.png present returns "C:\d\f_2.png".
        if (count == 0)
        {
            if (!File.Exists(path))
            {
                return path;
            }
        }
        else
        {
            // Backslash is used as the separator, and an extensionless path gives just name_count.
            string newPath = string.Format("{0}\\{1}_{2}{3}", Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path), count, Path.GetExtension(path));
            if (!File.Exists(newPath))
            {
                return newPath;
            }
        }
        count++;
        // Each miss recurses with the next number until a free name is found. A call that starts
        // with a count above 0 never tries the unchanged path.
        return UniqueFileName(path, count);
    }
}
