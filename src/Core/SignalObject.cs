using UnityEngine;

namespace Selvevo.Core
{
    /// <summary>
    /// Asset that identifies an animation event: passed as the animation event's object param, it keys an AnimationGameEventInfo.
    /// </summary>
    [CreateAssetMenu(fileName = "SignalObject", menuName = AttribConst.kObjectTagsMenuPath + "SignalObject")]
    public class SignalObject : ScriptableObject
    {
    }
}
