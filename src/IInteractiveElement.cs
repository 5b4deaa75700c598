/// <summary>
/// A paragraph of imported content: text, image or drop slot.
/// </summary>
public interface IInteractiveElement
{
}
