using UnityEngine;

namespace Selvevo.Core
{
    /// <summary>
    /// Asset carrying a bool payload through EventData.
    /// </summary>
    [CreateAssetMenu(fileName = "BoolGameEvent", menuName = "SeldaNo/Events/Game/BoolGameEvent")]
    public class BoolGameEvent : GenericGameEvent<bool>
    {

    }
}
