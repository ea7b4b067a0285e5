namespace Selvevo.Core
{
    using UnityEngine.EventSystems;

    /// <summary>
    /// Handles the pointer event. Event args are the source of the interaction and the pointer event data.
    /// </summary>
    public delegate void PointerEventHandler(PointerEventsSource sender, PointerEventData eventData);
    /// <summary>
    /// Scene counterpart of PointerEventHandler, taking scene pointer sources and data.
    /// </summary>
    public delegate void ScenePointerEventHandler(ScenePointerEventsSource sender, ScenePointerEventData eventData);
}
