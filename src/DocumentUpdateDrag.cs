/// <summary>
/// Update drag on a profile label. Boxes of an update already dropped on the visible drop are made
/// non-interactable and so show their disabled colour.
/// </summary>
public class DocumentUpdateDrag : UpdateDrag
{
    public override void UpdateBoxColors(bool alreadyUsedOnVisibleDrop)
    {
        _isAlreadyDroppedOnThisObjectColorSet = alreadyUsedOnVisibleDrop;
        for (int i = 0; i < _backgroundBoxesCount; ++i)
        {
            _backgroundBoxes[i].interactable = !alreadyUsedOnVisibleDrop;
        }
    }
}
