using UnityEngine;

namespace Selvevo.Core
{
    // raised by the proxy with a proper param based on the animation event that fired it 
    [CreateAssetMenu(fileName = "AnimationGameEvent", menuName = AttribConst.kGameEventsMenuPath + "AnimationGameEvent")]
    public sealed class AnimationGameEvent : GenericGameEvent<AnimationGameEventInfo>
    {
    }
}
