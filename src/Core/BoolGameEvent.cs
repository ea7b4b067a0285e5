/*
 * Game event asset that carries a bool as its EventData.
 */
using UnityEngine;

namespace Selvevo.Core
{
    [CreateAssetMenu(fileName = "BoolGameEvent", menuName = AttribConst.kGameEventsMenuPath + "BoolGameEvent")]
    public class BoolGameEvent : GenericGameEvent<bool>
    {

    }
}
