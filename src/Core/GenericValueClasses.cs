using System;
using UnityEngine;

namespace Selvevo.Core
{
    /// <summary>
    /// 
    /// GenericValueReference class - base class for generic value inspector reference classes
    /// 
    /// </summary>
    [Serializable]
    public class GenericValueReference<T> : IGenericValueProperty<T>
    {
        [SerializeField]
        protected T m_Value;

        public GenericValueReference() { }
        public GenericValueReference(T value)
        {
            this.m_Value = value;
        }

        public virtual T Value
        {
            get { return this.m_Value; }
            set { this.m_Value = value; }
        }

        /// <summary>
        /// The untyped accessor casts to T, so assigning a value of another type throws
        /// InvalidCastException.
        /// </summary>
        object IValueProperty.Value
        {
            get { return this.Value; }
            set
            {
                this.Value = (T)value;
            }
        }

    }

    /// <summary>
    /// 
    /// FloatObject class - data class that holds a 'float' value
    /// 
    /// </summary>
    [CreateAssetMenu(fileName = "FloatObject", menuName = AttribConst.kDataTypesMenuPath + "FloatObject")]
    public class FloatObject : GenericPrimitiveObject<float>
    {
    }

    /// <summary>
    /// 
    /// GenericPrimitiveObject class - generic class for scriptable object primitives
    /// 
    /// </summary>
    public class GenericPrimitiveObject<T> : ScriptableObject, IGenericValueProperty<T>, ISerializationCallbackReceiver
    {

        public T initialValue;

        /// <summary>
        /// Not serialized. It is reset from initialValue on every deserialization, so runtime edits
        /// never persist into the asset.
        /// </summary>
        protected T runtimeValue;

        public virtual T Value
        {
            get { return this.runtimeValue; }
            set { this.runtimeValue = value; }
        }

        object IValueProperty.Value
        {
            get { return this.Value; }
            set
            {
                this.Value = (T)value;
            }
        }

        /// <summary>
        /// Deserialization sets the starting runtime value, so Value begins at initialValue without
        /// needing a separate initialization call.
        /// </summary>
        public void OnAfterDeserialize()
        {
            this.runtimeValue = this.initialValue;
        }

        public void OnBeforeSerialize()
        {

        }
    }

    /// <summary>
    /// 
    /// Vector3Object class - data class that holds a Unity 'Vector3' value
    /// 
    /// </summary>
    [CreateAssetMenu(fileName = "Vector3Object", menuName = AttribConst.kDataTypesMenuPath + "Vector3Object")]
    public class Vector3Object : GenericPrimitiveObject<Vector3>
    {
    }
}
