using System.Collections.Generic;
using System.Linq;
using Orwell.Documents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Reader's content as the editor's website import left it in the scene: online presences with their pages,
/// each page's paragraphs of marked-up text turned into text with links, data chunks, relative timestamps and
/// changeable texts, and the persons the texts name, all registered with Cosmos.
/// </summary>
public static class Documents
{
    public const string Home = "website_news_home", Council = "website_news_council", Blog = "website_blog_ben";
    public const string Council2 = "website_news_council_2", Council3 = "website_news_council_3";
    public const string Station = "website_news_station", StationDana = "website_news_station_dana";
    public const string Anna = "CHAR_ANNA", Ben = "CHAR_BEN", AnnaPortrait = "anna";
    public const float ContentHeight = 2000f, ParagraphHeight = 200f, UpdateDelay = 30f;

    /// <summary>Presences: id, name, pages: id, name, paragraphs (one at index 6 lies below the first screen).</summary>
    static readonly (string id, string name, (string id, string name, string[] text)[] pages)[] Presences =
    {
        ("presence_news", "Daily News", new[]
        {
            (Home, "Front page", new[]
            {
                "Posted at <t id=\"home_posted\" ago=\"45\">09:15 AM</t>. This story is <c id=\"home_status\">developing</c>.",
                "Our reporter {CHAR_PLAYER} met {CHAR_ANNA} and {CHAR_BEN} at the town hall. <l id=\"" + Council
                    + "\">Read the council report</l> or visit <l id=\"" + Blog + "\">the blog</l>.",
                "<d id=\"data_anna_job\">Anna Adler works at the city archive</d>, says the council.",
                "She shares an office with <d id=\"data_anna_colleague\">a colleague</d>.",
                null, null,
                "<v key=\"age\">She is <d id=\"data_anna_age\">34 years old</d></v> and lives nearby.",
            }),
            (Council, "Council report", new[]
            {
                "The council met at <t id=\"council_met\" ago=\"120\">07:30 AM</t>. <l id=\"" + Home + "\">Back to the front page</l>.",
            }),
            (Council2, "Council report: the archive closes", new[]
            {
                "The council met at <t id=\"council_met\" ago=\"120\">07:30 AM</t>. <l id=\"" + Home + "\">Back to the front page</l>.",
                "It decided to close the city archive.",
            }),
            (Council3, "Council report: the archive stays", new[]
            {
                "The council met at <t id=\"council_met\" ago=\"120\">07:30 AM</t>. <l id=\"" + Home + "\">Back to the front page</l>.",
                "It decided to close the city archive. Corrected at <t id=\"council_corrected\" ago=\"0\">09:30 AM</t>: the archive stays open.",
            }),
            (Station, "Station closed", new[]
            {
                "The police closed the station at <t id=\"station_closed\" ago=\"30\">08:45 AM</t> after a bomb threat.",
            }),
            (StationDana, "Station closed: a witness", new[]
            {
                "The police closed the station at <t id=\"station_closed\" ago=\"30\">08:45 AM</t> after a bomb threat.",
                AppsContent.Narrative,
            }),
        }),
        ("presence_blog", "Town Blog", new[]
        {
            (Blog, "Blog", new[]
            {
                "I write about our town. <d id=\"data_ben_name\">My name is Ben Berger</d>.",
                "Our town in the news: <l id=\"reader:" + Council + "\">the council report</l>.",
                "<d id=\"data_anna_choir\">Anna sings in my choir</d>. <d id=\"data_anna_garden\">She keeps a garden by the river</d>.",
            }),
        }),
    };

    /// <summary>The persons the texts name: id, display name (empty: not known yet), female (for the anonymous portrait).</summary>
    static readonly (string id, string name, bool female)[] Persons = { ("CHAR_PLAYER", "", false), (Anna, "Anna Adler", true), (Ben, "", false) };

    /// <summary>The chunks and the profile updates that submitting them applies: person, field, data.</summary>
    static readonly (string chunk, (string person, Person.BaseData field, string data)[] updates)[] Chunks =
    {
        ("data_anna_job", new[] { (Anna, Person.BaseData.Occupation, "Works at the city archive"), (Anna, Person.BaseData.Portrait, AnnaPortrait) }),
        ("data_anna_age", new[] { (Anna, Person.BaseData.DateOfBirth, "34 years old") }),
        ("data_anna_colleague", new[] { (Anna, Person.BaseData.Contacts, "{" + Ben + "}") }),
        ("data_ben_name", new[] { (Anna, Person.BaseData.Relationship, "Colleague of {" + Ben + "}"), (Ben, Person.BaseData.Name, "Ben Berger") }),
    };

    /// <summary>The chunks that the later days unlock: day 2's, day 3's.</summary>
    static readonly (string chunk, (string person, Person.BaseData field, string data)[] updates)[] LaterChunks =
    {
        ("data_anna_choir", new[] { (Anna, Person.BaseData.Activities, "Sings in a choir") }),
        ("data_anna_garden", new[] { (Anna, Person.BaseData.Activities, "Keeps a garden by the river") }),
    };

    /// <summary>Day one's part of the story: after the given state, the front page's bookmark; a moment later Anna
    /// becomes a target person; the websites' data chunks are unlocked, each with the profile updates that submitting it
    /// applies; later the council report is updated, and then updated again. The day's summary (end) comes after Anna
    /// and after the second update.</summary>
    public static void Flow(FlowBuilder b, FlowState after, FlowState end)
    {
        var bookmark = b.Add<NewBookmarkState>("Bookmark " + Home, s => s.DocumentId = Home);
        FlowBuilder.Chain(after, bookmark, b.Add<DelayState>("A moment later", d => d.Seconds = 2),
            b.Add<NewPersonState>("Anna", s => s.PersonId = Anna), b.Add<NewTargetPersonState>("Anna is a target", s => s.PersonId = Anna), end);
        FlowBuilder.Chain(bookmark, b.Add<DelayState>("Council later", d => d.Seconds = UpdateDelay), Update(b, Council, Council2),
            b.Add<DelayState>("Council corrected later", d => d.Seconds = UpdateDelay), Update(b, Council, Council3), end);
        foreach (var (chunk, updates) in Chunks) Chunk(b, bookmark, chunk, updates);
    }

    /// <summary>A later day's part of the story: after the given state, that day's data chunk is unlocked.</summary>
    public static void LaterDay(FlowBuilder b, FlowState after, int day)
    {
        var (chunk, updates) = LaterChunks[day - 2];
        Chunk(b, after, chunk, updates);
    }

    /// <summary>A data chunk unlocked after the given state, with the profile updates that submitting it applies.</summary>
    static void Chunk(FlowBuilder b, FlowState after, string chunk, (string person, Person.BaseData field, string data)[] updates)
    {
        var state = b.Add<NewDataChunkState>("Chunk " + chunk, s => { s.ChunkId = chunk; s.FirstPersonInUpdates = Anna; });
        FlowBuilder.Connect(after, state);
        foreach (var (person, field, data) in updates)
            FlowBuilder.Connect(state, b.Add<UpdateProfileState>("Update " + chunk + " " + person, u =>
            {
                u.PersonId = person;
                u.Field = field;
                u.Data.value.SetText(GameScene.Language, data);
                u.ParentChunkState = state;
            }), direction: FlowStateConnection.DirectionType.Submerge);
    }

    /// <summary>A page's update: the page and the links to it lead to the new version from then on.</summary>
    public static DocumentUpdatedState Update(FlowBuilder b, string oldId, string newId) =>
        b.Add<DocumentUpdatedState>("Update " + oldId + " to " + newId, s => { s.OldDocumentId = oldId; s.NewDocumentId = newId; });

    /// <summary>Builds the websites (under an inactive holder) and imports their texts once the scene has loaded, when the
    /// game's registries exist; then the sites wake, as a scene's objects do at load (their links join their groups).</summary>
    public static void Build()
    {
        var holder = new GameObject("Websites");
        holder.SetActive(false);
        var pages = new List<(Website page, string[] text)>();
        foreach (var (id, name, pageData) in Presences.Concat(MediaContent.Presences))
        {
            var ui = ReaderSetup.UI(id, holder.transform, ReaderSetup.Width, ContentHeight);
            TopLeft(ui, 0);
            var presence = ui.gameObject.AddComponent<OnlinePresence>();
            var tabs = ui.gameObject.AddComponent<Orwell.Applications.Presenter.TabbedWindowPresenter>();
            presence._id = id;
            presence._displayName = name;
            presence._language = GameScene.Language;
            presence._gameObjectUI = ui.gameObject;
            presence._backgroundImage = ReaderSetup.UI("Background", ui, ReaderSetup.Width, ContentHeight, typeof(Image)).GetComponent<Image>();
            presence.Header = TopLeft(ReaderSetup.UI("Header", ui, ReaderSetup.Width, 100, typeof(WebsiteHeader)), 0).GetComponent<WebsiteHeader>();
            presence.Header._presence = presence;
            Text(presence.Header.transform, "Title", 0).text = name;
            tabs._canvas = ui;
            tabs._dontDisableTabsOnStart = true;
            foreach (var (pageId, pageName, text) in pageData)
            {
                var page = TopLeft(ReaderSetup.UI(pageId, ui, ReaderSetup.Width, ContentHeight - 150, typeof(Website)), 150).GetComponent<Website>();
                page._id = pageId;
                page._displayName = pageName;
                page.Language = GameScene.Language;
                page._onlinePresence = presence;
                page._backgroundColor = Color.white;
                tabs._tabCanvases.Add(page.transform);
                pages.Add((page, text));
            }
            FlowBuilder.Set(presence, "_documents", pages.Skip(pages.Count - pageData.Length).Select(p => (Document)p.page).ToList());
        }

        // Puts the player's name (and every other person's known name) into the websites' texts.
        new GameObject("DocumentPlayerNameReplacer").AddComponent<DocumentPlayerNameReplacer>()._replaceWithinWebsites = pages.Select(p => p.page._id).ToList();

        AppsSetup.AtLoad(holder, () =>
        {
            Import(pages, holder);
            // The import's chunk box drawings have drawn and left, as in a saved scene (their own Destroy comes at the
            // frame's end: woken before it, they would draw their boxes twice).
            foreach (var drawing in holder.GetComponentsInChildren<ChunkBoxDrawing>(true)) Object.DestroyImmediate(drawing);
            holder.SetActive(true);
        });
    }

    /// <summary>What the editor's import did: registers persons and documents, turns each paragraph's marked-up text
    /// into the interactive text (a malformed one stays as written: the parser reports it), and lists the page's
    /// timestamps.</summary>
    static void Import(List<(Website page, string[] text)> pages, GameObject holder)
    {
        var cosmos = Cosmos.GetInstance();
        foreach (var (id, name, female) in Persons) cosmos.Add(new Person(id, id, name, name, "", name, "", name, "", female));
        foreach (var presence in holder.GetComponentsInChildren<OnlinePresence>(true)) cosmos.Add(presence, presence._language);
        foreach (var (page, _) in pages) cosmos.Add(page, page.Language);
        foreach (var (page, text) in pages)
        {
            for (int i = 0; i < text.Length; i++)
                if (text[i] != null) Populate(Text(page.transform, "Text" + i, i * ParagraphHeight), text[i]);
            page.RelativeTimestamps = page.GetComponentsInChildren<RelativeTimestamp>(true);
        }
        MediaContent.Import();
    }

    static void Populate(TextMeshProUGUI field, string markup)
    {
        field.text = markup;
        var contents = FileImportTools.ParseXmlTextContents(markup);
        if (contents == null) return;
        var paragraph = new TextParagraph();
        paragraph.AddTextContents(contents);
        FileImportTools.PopulateTextAndImages(new List<IInteractiveElement> { paragraph }, field.gameObject, false);
    }

    static TextMeshProUGUI Text(Transform parent, string name, float y) =>
        TopLeft(ReaderSetup.UI(name, parent, ReaderSetup.Width, ParagraphHeight, typeof(TextMeshProUGUI)), y).GetComponent<TextMeshProUGUI>();

    /// <summary>Places the rect with its top left corner at the parent's top left corner, y lower.</summary>
    static RectTransform TopLeft(RectTransform rt, float y)
    {
        rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(0, -y);
        return rt;
    }
}
