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
    public const string Chris = "APP_CHRIS", Dana = "APP_DANA";
    public const string ChatId = "chat_dana", CallId = "call_dana", PromptedCallId = "call_chris";
    public const long MailId = 4711;

    public static void Build(Transform desktop)
    {
        var cosmos = desktop.root.GetComponentInChildren<Cosmos>(true);
        cosmos.Add(new Person("Chris Stone", Chris, "Chris Stone", "Chris", "", "Chris", "", "Chris", "", false));
        cosmos.Add(new Person("Dana Reed", Dana, "Dana Reed", "Dana", "", "Dana", "", "Dana", "", true));

        var documents = Node("AppDocuments", desktop);
        documents.gameObject.SetActive(false);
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
        cosmos.Add(mail, GameLanguage.Type.En);

        // The call's voice-over: a clip per line and the word timings of its first line.
        Host.Register("VoiceOver/" + CallId + "_1", Persistent.BlankClip(CallId + "_1", 2));
        Host.Register("VoiceOver/" + CallId + "_2", Persistent.BlankClip(CallId + "_2", 1));
        var timings = ScriptableObject.CreateInstance<VoiceOverTimingsCollectionObject>();
        timings._timings.Add(CallId + "_1", new FloatArray(new[] { 0f, 0.5f, 1f }));
        Host.Register("VoiceOverTimings", timings);
    }

    /// <summary>The Listener's content: a mail, a chat with two messages, and a call of two lines.</summary>
    public static FlowStateCollectionObject ListenerFlow()
    {
        var b = new FlowBuilder(5000);
        FlowBuilder.Chain(b.Add<NewMailState>("Mail", s => s.MailId = MailId),
        Chat(b, ChatId, Listener.CommunicationType.Chat, Dana, Chris,
            (Dana, "Did you see the news today?", ""), (Chris, "Not yet, what happened?", "")),
            b.Add<DelayState>("Before the call", d => d.Seconds = 2),
        Chat(b, CallId, Listener.CommunicationType.Call, Dana, Chris,
            (Dana, "Hello, it is me.", CallId + "_1"), (Chris, "Hi Dana.", CallId + "_2")));
        return b.Collection("Listener content", 0);
    }

    /// <summary>A chat or call and its messages below it, one after the other.</summary>
    public static NewChatState Chat(FlowBuilder b, string id, Listener.CommunicationType type, string owner, string to,
        params (string speaker, string text, string voiceOver)[] lines)
    {
        var chat = b.Add<NewChatState>(id, c => { c.Id = id; c.Type = type; c.ChannelOwnerId = c.From = owner; c.To = new List<string> { owner, to }; });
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

    /// <summary>Runs a content flow beside the day's flow, as the flow controller runs a chat's messages.</summary>
    public static OrwellFlowFSM Run(FlowStateCollectionObject flow)
    {
        var controller = FlowFSMController.GetInstance();
        var fsm = controller.gameObject.AddComponent<OrwellFlowFSM>();
        fsm.Init(flow._startingNodes.ToList(), false, controller.TimeBetweenTicks, () => controller.RemoveAdditionalFSMToTick(fsm));
        controller.AddAdditionalFSMToTick(fsm);
        fsm.Tick();
        return fsm;
    }
}
