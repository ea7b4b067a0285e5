using System;
using UnityEngine;

namespace Selvevo.Core
{
    /// <summary>
    /// Marks a Component field or array that is meant to hold only components of the given type (ex. an interface).
    /// </summary>
    public sealed class AllowOnlyComponentOfTypeAttribute : PropertyAttribute
    {
        public readonly Type componentType;

        public AllowOnlyComponentOfTypeAttribute(Type componentType)
        {
            this.componentType = componentType;
        }
    }
}
