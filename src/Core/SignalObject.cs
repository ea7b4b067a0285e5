using UnityEngine;

namespace Selvevo.Core
{
    /// <summary>
    /// Asset that identifies an animation event: passed as the animation event's object param, it keys an AnimationGameEventInfo.
    /// </summary>
    [CreateAssetMenu(fileName = "SignalObject", menuName = "SeldaNo/ObjectTags/SignalObject")]
    public class SignalObject : ScriptableObject
    {
    }
}
