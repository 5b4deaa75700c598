/// <summary>
/// An imported drop slot for profile updates.
/// </summary>
[System.Serializable]
public class DropSlotParagraph : IInteractiveElement
{
    public string DropSlotId;
}
