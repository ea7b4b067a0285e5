/*
 * Holds compile-time menu path strings for attributes. Each deeper path is built by appending a
 * segment to its parent constant, so changing the root constant changes every path below it.
 */
namespace Selvevo.Core
{
    using UnityEngine;

    /// <summary>
    /// Attribute constant strings placed here.
    /// </summary>
    public static class AttribConst
    {
        public const string kRootMenuPath = "SeldaNo/";
        public const string kEventsMenuPath = kRootMenuPath + "Events/";
        public const string kInputEventsMenuPath = kEventsMenuPath + "Input/";
        public const string kGameEventsMenuPath = kEventsMenuPath + "Game/";
        public const string kDataTypesMenuPath = kRootMenuPath + "DataTypes/";
        public const string kObjectTagsMenuPath = kRootMenuPath + "ObjectTags/";
    }
}
