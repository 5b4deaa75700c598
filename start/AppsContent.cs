using System.Collections.Generic;
using System.Linq;
using Orwell.Applications;
using Orwell.Documents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static AppsSetup;

/// <summary>
/// The plainest content the desktop apps' jobs need: persons, a mail, a chat, a call with voice-over, and the
/// content flows that deliver them as the story editor's flows would.
/// </summary>
public static class AppsContent
{
    public const string Chris = "CHAR_CHRIS", Dana = "CHAR_DANA";
    public const string ChatId = "chat_dana", CallId = "call_dana";
    public const long MailId = 4711;
    public const float DecryptionDelay = 15, NewsDelay = 10, MessagesDelay = 30;
    public const string Narrative = "Dana Reed was seen at the station before the bomb threat.";
    public const string DeviceId = "device_dana", Desktop = "dana_desktop", Folder = "dana_folder", Note = "dana_note",
        Diary = "dana_diary_encrypted", DiaryDecrypted = "dana_diary";
    public const string Birthday = "data_dana_birthday", OtherBirthday = "data_dana_birthday_other";

    public static void Build(Transform desktop)
    {
        var cosmos = desktop.root.GetComponentInChildren<Cosmos>(true);
        cosmos.Add(new Person("Chris Stone", Chris, "Chris Stone", "Chris", "", "Chris", "", "Chris", "", false));
        cosmos.Add(new Person("Dana Reed", Dana, "Dana Reed", "Dana", "", "Dana", "", "Dana", "", true));

        // The documents wake with the scene, as a scene's content does, so that their links and chunks are registered
        // when a save restores them; once the scene has loaded, they wait out of sight until an app shows them.
        var documents = Node("AppDocuments", desktop);
        AtLoad(documents.gameObject, () => documents.gameObject.SetActive(false));
        var mail = New<Mail>("Mail" + MailId, documents);
        mail.MailId = MailId;
        mail.ChannelOwnerId = Chris;
        mail.From = Dana;
        mail.Subject = "Meeting";
        mail._fromPortrait = New<Image>("FromPortrait", mail.transform);
        mail.FromLabel = New<TextMeshProUGUI>("From", mail.transform);
        mail.ToLabel = New<TextMeshProUGUI>("To", mail.transform);
        mail.ToLabel.text = "{" + Chris + "}";
        mail.Text = New<TextMeshProUGUI>("Text", mail.transform);
        mail.Text.text = "See you at noon at the station.";
        cosmos.Add(mail, GameScene.Language);

        // Dana's computer: the desktop leads to a folder with a note and an encrypted diary, whose decrypted
        // version is linked from the folder once it is unlocked.
        var device = Device(DeviceId, "Dana's computer", "10.0.0.7", InsiderDevice.DeviceType.PC, documents);
        device.Desktop = Page(cosmos, device, Desktop, "Desktop", InsiderDocument.InsiderDocumentType.InsiderDesktop, "Dana's desktop", Folder);
        Page(cosmos, device, Folder, "Documents", InsiderDocument.InsiderDocumentType.InsiderFolder, "Documents", Note, Diary, DiaryDecrypted);
        var note = Page(cosmos, device, Note, "Note", InsiderDocument.InsiderDocumentType.InsiderNote, "Buy flowers for the station meeting.");
        Chunk(note.transform, Birthday, "born May 3");
        Chunk(note.transform, OtherBirthday, "born June 9");
        Page(cosmos, device, Diary, "Diary", InsiderDocument.InsiderDocumentType.InsiderNoteEncrypted, "This document is encrypted.");
        Page(cosmos, device, DiaryDecrypted, "Diary", InsiderDocument.InsiderDocumentType.InsiderNote, "Dear diary, I met Chris today.");
        AddDevice(cosmos, device);

        // The call's voice-over: a clip per line and the word timings of its first line.
        Host.Register("VoiceOver/" + CallId + "_1", Persistent.BlankClip(CallId + "_1", 2));
        Host.Register("VoiceOver/" + CallId + "_2", Persistent.BlankClip(CallId + "_2", 1));
        var timings = ScriptableObject.CreateInstance<VoiceOverTimingsCollectionObject>();
        timings._timings.Add(CallId + "_1", new FloatArray(new[] { 0f, 0.5f, 1f }));
        Host.Register("VoiceOverTimings", timings);
    }

    /// <summary>A device whose pages are its tabs.</summary>
    internal static InsiderDevice Device(string id, string name, string ip, InsiderDevice.DeviceType type, Transform parent)
    {
        var device = New<InsiderDevice>(id, parent);
        device._id = id;
        device._displayName = name;
        device.IP = ip;
        device.Type = type;
        device._backgroundImage = New<Image>("Background", device.transform);
        ((RectTransform)device.transform).sizeDelta = new Vector2(1200, Orwell.Applications.Insider.CANVAS_HEIGHT);
        var pages = device.gameObject.AddComponent<Orwell.Applications.Presenter.TabbedWindowPresenter>();
        pages._canvas = device.transform;
        pages._dontDisableTabsOnStart = true;
        return device;
    }

    /// <summary>A page of the device, with its text and its links (a link to the decrypted diary waits hidden).</summary>
    internal static InsiderDocument Page(Cosmos cosmos, InsiderDevice device, string id, string name, InsiderDocument.InsiderDocumentType type,
        string text, params string[] links)
    {
        var page = New<InsiderDocument>(id, device.transform);
        var rect = (RectTransform)page.transform;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        page._id = id;
        page._displayName = name;
        page._device = device;
        page.InsiderDocType = type;
        page.LastAlternation = "April 12, 2017";
        New<TextMeshProUGUI>("Text", page.transform).text = text;
        foreach (var link in links)
        {
            var l = New<DocumentImageButtonLink>("to_" + link, page.transform);
            l._documentLinkId = link;
            l.gameObject.SetActive(link != DiaryDecrypted);
        }
        device.GetComponent<Orwell.Applications.Presenter.TabbedWindowPresenter>()._tabCanvases.Add(page.transform);
        cosmos.Add(page, GameScene.Language);
        return page;
    }

    /// <summary>Registers the device with its pages.</summary>
    internal static void AddDevice(Cosmos cosmos, InsiderDevice device)
    {
        FlowBuilder.Set(device, "_documents", device.GetComponent<Orwell.Applications.Presenter.TabbedWindowPresenter>()._tabCanvases.Select(t => (Document)t.GetComponent<InsiderDocument>()).ToList());
        cosmos.Add(device, GameScene.Language);
    }

    /// <summary>A text that is one data chunk, sized to its characters so that its centre lies on the chunk.</summary>
    internal static void Chunk(Transform document, string id, string text)
    {
        var label = New<TextMeshProUGUI>(id, document);
        label.text = "<link=\"" + id + "\">" + text + "</link>";
        label.rectTransform.sizeDelta = new Vector2(text.Length * label.fontSize * 0.5f, label.fontSize * 1.2f);
        label.gameObject.AddComponent<TextDataChunk>().Id = id;
        label.gameObject.AddComponent<ChunkBoxDrawing>()._chunkId = id;
    }

    /// <summary>
    /// The apps' content in the day's story: a moment after the morning commentary, access to Dana's computer with a
    /// bookmark of her diary (decrypted a little later) and Dana as a target person; once the day's upload is done, a news
    /// report and the server connection lost for a moment, then Dana's mail, chat and call. The day's summary (end)
    /// comes after them.
    /// </summary>
    public static void Flow(FlowBuilder b, FlowState morning, FlowState uploaded, FlowState end)
    {
        var later = b.Add<DelayState>("After the commentary", d => d.Seconds = 2);
        FlowBuilder.Chain(morning, later, Insider(b), b.Add<NewBookmarkState>("Bookmark " + Diary, s => s.DocumentId = Diary),
            b.Add<DelayState>("Cracking the diary", d => d.Seconds = DecryptionDelay), Decryption(b), end);
        FlowBuilder.Connect(later, Profile(b));
        FlowBuilder.Connect(later, Influencer(b));
        AppsDayContent.Flow(b, morning, end);
        FlowBuilder.Chain(uploaded, b.Add<DelayState>("Before the news", d => d.Seconds = NewsDelay), Ticker(b),
            b.Add<OrwellServerConnectionState>("Offline", s => s.HasConnectionToOrwellServer = false),
            b.Add<OrwellServerConnectionState>("Online", s => s.HasConnectionToOrwellServer = true), end);
        FlowBuilder.Chain(uploaded, b.Add<DelayState>("Before Dana's messages", d => d.Seconds = MessagesDelay),
            b.Add<NewMailState>("Mail", s => s.MailId = MailId),
            Chat(b, ChatId, Orwell.Applications.Listener.CommunicationType.Chat, Dana, Chris,
                (Dana, "Did you see the news today?", ""), (Chris, "Not yet, what happened?", "")),
            b.Add<DelayState>("Before the call", d => d.Seconds = 2),
            Chat(b, CallId, Orwell.Applications.Listener.CommunicationType.Call, Dana, Chris,
                (Dana, "Hello, it is me.", CallId + "_1"), (Chris, "Hi Dana.", CallId + "_2")), end);
    }

    /// <summary>Dana becomes a target person; two conflicting chunks of her note tell her date of birth.</summary>
    static FlowState Profile(FlowBuilder b)
    {
        var person = b.Add<NewPersonState>("Dana", s => s.PersonId = Dana);
        FlowBuilder.Chain(person, b.Add<NewTargetPersonState>("Dana is a target", s => s.PersonId = Dana));
        FlowBuilder.Connect(person, DataChunk(b, Birthday, OtherBirthday, "May 3, 1990"));
        FlowBuilder.Connect(person, DataChunk(b, OtherBirthday, Birthday, "June 9, 1991"));
        return person;
    }

    static NewDataChunkState DataChunk(FlowBuilder b, string id, string conflicting, string dateOfBirth)
    {
        var chunk = b.Add<NewDataChunkState>(id, s => { s.ChunkId = id; s.ConflictingDataChunks.Add(conflicting); s.FirstPersonInUpdates = Dana; });
        FlowBuilder.Connect(chunk, b.Add<UpdateProfileState>(id + " update", s =>
        {
            s.PersonId = Dana;
            s.Field = Person.BaseData.DateOfBirth;
            s.ParentChunkState = chunk;
            s.Data.value.SetText(GameScene.Language, dateOfBirth);
        }), direction: FlowStateConnection.DirectionType.Submerge);
        return chunk;
    }

    /// <summary>
    /// The Influencer's followers, a narrative about Dana on her influencer page, and its drop: uploaded, it spreads to
    /// a news site, wins followers and sets the thesis.
    /// </summary>
    static FlowState Influencer(FlowBuilder b)
    {
        var followers = b.Add<InfluencerFollowerCountState>("Followers", s => s.AddCount = 12000);
        var narrative = b.Add<UpdateProfileState>("Dana's narrative", s =>
        {
            s.PersonId = Dana;
            s.Field = Person.BaseData.Activities;
            s.Data.IsInfluencerUpload = true;
            s.Data.value.SetText(GameScene.Language, Narrative);
            s.Data.DropTextLocalized.SetText(GameScene.Language, Narrative);
            s.Data.DragTextEndIndex.SetTextIndex(GameScene.Language, Narrative.Length - 1);
        });
        var drop = b.Add<UpdateDropRepeatableState>("Narrative dropped", s => { s.DropId = Orwell.Applications.Influencer.INFLUENCER_DROP_SLOT_ID + 0; s.CorrectUpdateProfile = narrative._objectId; });
        FlowBuilder.Chain(followers, narrative, drop, Documents.Update(b, Documents.Station, Documents.StationDana),
            b.Add<InfluencerFollowerCountState>("More followers", s => s.AddCount = 3500),
            b.Add<InfluencerThesisState>("Thesis", s => s.ThesisText = "Dana Reed is a danger to the city."));
        return followers;
    }

    static FlowState Insider(FlowBuilder b) =>
        b.Add<InsiderAccessState>("Access to Dana's computer", s => { s.DeviceId = DeviceId; s.DeviceOwnerId = Dana; });

    /// <summary>The diary is decrypted: its encrypted version gives way to the readable one.</summary>
    static FlowState Decryption(FlowBuilder b) => b.Add<InsiderDocumentUpdateState>("Diary decrypted",
        s => { s.RemoveDocuments = new List<string> { Diary }; s.AddDocuments = new List<string> { DiaryDecrypted }; });

    static FlowState Ticker(FlowBuilder b) => b.Add<NewTickerReportState>("Ticker", s => { s.Text = "Station closed after a bomb threat"; s.DocumentId = Documents.Station; });

    /// <summary>A chat or call and its messages below it, one after the other.</summary>
    static NewChatState Chat(FlowBuilder b, string id, Orwell.Applications.Listener.CommunicationType type, string owner, string to,
        params (string speaker, string text, string voiceOver)[] lines)
    {
        var chat = b.Add<NewChatState>(id, c => { c.Id = id; c.Type = type; c.ChannelOwnerId = c.From = owner; c.To = new List<string> { to }; });
        FlowState last = chat;
        foreach (var line in lines)
        {
            var message = b.Add<NewChatMessageState>(id + ": " + line.text, m =>
            {
                m.ParentChatState = chat;
                m.Speaker = line.speaker;
                m.Text = line.text;
                m.VoiceOverIdFull = line.voiceOver;
            });
            FlowBuilder.Connect(last, message, direction: last == chat ? FlowStateConnection.DirectionType.Submerge : FlowStateConnection.DirectionType.Sibling);
            last = message;
        }
        return chat;
    }
}
