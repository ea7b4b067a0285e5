/*
 * Game event asset that carries a Vector3 as its EventData.
 */
using UnityEngine;

namespace Selvevo.Core
{
    [CreateAssetMenu(fileName = "Vector3GameEvent", menuName = AttribConst.kGameEventsMenuPath + "Vector3GameEvent")]
    public class Vector3GameEvent : GenericGameEvent<Vector3> { }
}
