using UnityEngine.EventSystems;

/// <summary>
/// Told when a piece is dropped into a slot below it; DragSlot sends it up its parents.
/// </summary>
public interface IHasChanged : IEventSystemHandler
{
    void HasChanged();
}
