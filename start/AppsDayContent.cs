using System.Collections.Generic;
using Orwell.Applications;
using Orwell.Documents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static AppsSetup;

/// <summary>
/// More of the apps' content early in day 1: the Influencer, locked until then, is unlocked; Dana's notebook, whose
/// account page asks for her home in a drop slot (her residence fits, her occupation does not) beside a chunk with her
/// user name, and which goes offline for a while; and a commuter seen at the station, who turns out to be Dana and is
/// merged into her.
/// </summary>
public static class AppsDayContent
{
    public const string Notebook = "dana_notebook", Desktop = "notebook_desktop", Account = "notebook_account", Slot = "slot_dana_home",
        Username = "data_dana_username";
    public const string Commuter = "CHAR_COMMUTER", Residence = "12 Harbour Street", Occupation = "Station clerk", Train = "Takes the 7:40 train";
    public const float UnlockDelay = 8, AccessDelay = 3, ResidenceDelay = 20, OfflineDelay = 30, OfflineSeconds = 5, CommuterDelay = 30, MergeDelay = 10;

    public static void Build(Transform desktop)
    {
        var cosmos = desktop.root.GetComponentInChildren<Cosmos>(true);
        cosmos.Add(new Person("Unknown commuter", Commuter, "Unknown commuter", "", "", "", "", "", "", true));

        // The notebook wakes with the scene, as a scene's content does, so that its drop slot is there when the flow
        // registers the slot's states; once the scene has loaded, the slot is imported and the notebook waits out of
        // sight until the Insider shows it.
        var holder = Node("NotebookContent", desktop);
        var device = AppsContent.Device(Notebook, "Dana's notebook", "10.0.0.8", InsiderDevice.DeviceType.Notebook, holder);
        device.Desktop = AppsContent.Page(cosmos, device, Desktop, "Desktop", InsiderDocument.InsiderDocumentType.InsiderDesktop, "Dana's notebook", Account);
        var account = AppsContent.Page(cosmos, device, Account, "Account", InsiderDocument.InsiderDocumentType.InsiderNote, "Forgot your password? Tell us where you live.");
        var slot = New<Image>(Slot, account.transform);
        slot.rectTransform.sizeDelta = new Vector2(600, 60);
        slot.gameObject.AddComponent<DocumentUpdateDrop>()._dropId = Slot;
        var error = New<TextMeshProUGUI>("txt_error_" + Slot, account.transform);
        error.text = "This does not fit.";
        error.gameObject.SetActive(false);
        AppsContent.Chunk(account.transform, Username, "user dana_r");
        AppsContent.AddDevice(cosmos, device);

        AtLoad(holder.gameObject, () =>
        {
            FileImportTools.PopulateTextAndImages(new List<IInteractiveElement> { new DropSlotParagraph { DropSlotId = Slot } }, account.gameObject, false);
            holder.gameObject.SetActive(false);
        });
    }

    /// <summary>After the morning commentary: Dana's notebook is accessed, with its chunk, and her occupation is known,
    /// which does not fit its slot, and later her residence, which does; the Influencer is unlocked; the notebook goes
    /// offline and online again; the commuter is seen and later merged into Dana. The branches that run on their own end
    /// in the day's summary; the drops wait on the player.</summary>
    public static void Flow(FlowBuilder b, FlowState morning, FlowState end)
    {
        FlowBuilder.Chain(morning, Delay(b, UnlockDelay), b.Add<ToolUnlockedState>("Influencer unlocked", s => s.ToolId = "influencer"), end);

        var access = b.Add<InsiderAccessState>("Access to Dana's notebook", s => { s.DeviceId = Notebook; s.DeviceOwnerId = AppsContent.Dana; });
        var residence = Update(b, AppsContent.Dana, Person.BaseData.Residence, Residence);
        var occupation = Update(b, AppsContent.Dana, Person.BaseData.Occupation, Occupation);
        FlowBuilder.Chain(morning, Delay(b, AccessDelay), access, occupation, Delay(b, ResidenceDelay), residence,
            b.Add<UpdateDropRepeatableState>("Her home fits", s => { s.DropId = Slot; s.CorrectUpdateProfile = residence._objectId; }));
        FlowBuilder.Connect(residence, end);
        FlowBuilder.Connect(occupation, b.Add<UpdateDropRepeatableState>("Nothing else fits", s => s.DropId = Slot));
        var username = b.Add<NewDataChunkState>(Username, s => { s.ChunkId = Username; s.FirstPersonInUpdates = AppsContent.Dana; });
        FlowBuilder.Connect(access, username);
        FlowBuilder.Connect(username, b.Add<UpdateProfileState>(Username + " update", s =>
        {
            s.PersonId = AppsContent.Dana;
            s.Field = Person.BaseData.Aliases;
            s.ParentChunkState = username;
            s.Data.value.SetText(GameScene.Language, "dana_r");
        }), direction: FlowStateConnection.DirectionType.Submerge);
        FlowBuilder.Chain(access, Delay(b, OfflineDelay), b.Add<InsiderStatusChangeState>("Notebook offline", s => s.DeviceId = Notebook),
            Delay(b, OfflineSeconds), b.Add<InsiderStatusChangeState>("Notebook online", s => { s.DeviceId = Notebook; s.IsOnline = true; }), end);

        FlowBuilder.Chain(morning, Delay(b, CommuterDelay), Update(b, Commuter, Person.BaseData.Activities, Train), Delay(b, MergeDelay),
            b.Add<MergePersonsState>("The commuter is Dana", s => { s.OriginPersonId = Commuter; s.TargetPersonId = AppsContent.Dana; }), end);
    }

    static FlowState Delay(FlowBuilder b, float seconds) => b.Add<DelayState>("Wait " + seconds + " s", d => d.Seconds = seconds);

    /// <summary>A profile entry whose text can be dragged onto a drop slot.</summary>
    static UpdateProfileState Update(FlowBuilder b, string person, Person.BaseData field, string text) => b.Add<UpdateProfileState>(person + " " + field, s =>
    {
        s.PersonId = person;
        s.Field = field;
        s.Data.value.SetText(GameScene.Language, text);
        s.Data.DropTextLocalized.SetText(GameScene.Language, text);
        s.Data.DragTextEndIndex.SetTextIndex(GameScene.Language, text.Length - 1);
    });
}
