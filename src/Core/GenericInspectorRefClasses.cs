/*
 * Serializable wrappers hold bool, float and Vector3 values behind the virtual Value property of
 * GenericValueReference, so the inspector stores a plain value while subclasses change where reads
 * and writes go. The ValueOverride variants route Value through getter and setter delegates and
 * cache each result in the base field. TransformVector3Reference instead reads and writes a chosen
 * Transform property. TransformVector3Params holds one plain and one transform reference and
 * forwards Value to whichever its flag selects. RaycastHitResultsParams writes a physics hit's
 * normal, point and distance, or configured defaults, into its references, where any other holder
 * of the same objects sees them.
 */
using System;
using UnityEngine;

namespace Selvevo.Core
{
    #region Reference Classes

    /// <summary>
    /// 
    /// RaycastHitResultsParams class - inspector reference class that stores raycast hit results values
    /// 
    /// </summary>
    [System.Serializable]
    public class RaycastHitResultsParams
    {
        /// <summary>
        /// Fallback values written into the normal, point and distance references when a cast
        /// reports no hit.
        /// </summary>
        [System.Serializable]
        public class DefaultRaycastHitValues
        {
            /// <summary>
            /// When this is false and there is no hit, the three references keep whatever the last
            /// successful hit wrote.
            /// </summary>
            [Tooltip("If enabled, apply the below specified default values when there's no physics cast hit info available")]
            public bool applyDefaultsIfNoHitInfo;
            public Vector3 defaultNormalValue;
            public Vector3 defaultPointValue;
            public float defaultDistanceValue = 0f;
        }

        /// <summary>
        /// The four references are objects, so assigning one through its property lets another
        /// component share it and read every write made here; replacing it cuts off holders of the
        /// old object.
        /// </summary>
        [SerializeField]
        private BoolReference m_HasLastHitInfoReference = new BoolReference();
        [SerializeField]
        private Vector3Reference m_NormalReference = new Vector3Reference();
        [SerializeField]
        private Vector3Reference m_PointReference = new Vector3Reference();
        [SerializeField]
        private FloatReference m_DistanceReference = new FloatReference();

        /// <summary>
        /// Consulted only on the no-hit path of TryApplyValuesOrDefaultsFrom.
        /// </summary>
        public DefaultRaycastHitValues defaultHitInfoValues = new DefaultRaycastHitValues();

        public BoolReference HasLastHitInfoReference
        {
            get { return this.m_HasLastHitInfoReference; }
            set
            {
                this.m_HasLastHitInfoReference = value;
            }
        }
        public Vector3Reference NormalReference
        {
            get { return this.m_NormalReference; }
            set
            {
                this.m_NormalReference = value;
            }
        }
        public Vector3Reference PointReference
        {
            get { return this.m_PointReference; }
            set
            {
                this.m_PointReference = value;
            }
        }
        public FloatReference DistanceReference
        {
            get { return this.m_DistanceReference; }
            set
            {
                this.m_DistanceReference = value;
            }
        }

        /// <summary>
        /// The hit flag is always written first, so readers can tell whether the other three values
        /// are fresh. The struct comes by ref to avoid a copy and is only read. Example: hasHitInfo
        /// false with defaults off sets the flag false and leaves the normal, point and distance
        /// from the previous hit in place.
        /// </summary>
        public void TryApplyValuesOrDefaultsFrom(ref RaycastHit hitInfo, bool hasHitInfo)
        {
            // apply last hit result details
            this.m_HasLastHitInfoReference.Value = hasHitInfo;

            if (hasHitInfo)
            {
                this.ApplyValuesFrom(ref hitInfo);
            }
            else
            {
                // apply default values for the last hit result properties when active ?
                if (defaultHitInfoValues.applyDefaultsIfNoHitInfo)
                {
                    this.m_NormalReference.Value = defaultHitInfoValues.defaultNormalValue;
                    this.m_PointReference.Value = defaultHitInfoValues.defaultPointValue;
                    this.m_DistanceReference.Value = defaultHitInfoValues.defaultDistanceValue;
                }
            }
        }
        /// <summary>
        /// Copies normal, point and distance from the hit; only called when hasHitInfo is true.
        /// </summary>
        private void ApplyValuesFrom(ref RaycastHit hitInfo)
        {
            this.m_NormalReference.Value = hitInfo.normal;
            this.m_PointReference.Value = hitInfo.point;
            this.m_DistanceReference.Value = hitInfo.distance;
        }
    }

    /// <summary>
    /// BoolReference class - serializable boolean value inspector reference class
    /// </summary>
    [System.Serializable]
    public class BoolReference : GenericValueReference<bool>
    {
        public BoolReference() { }
        public BoolReference(bool value) : base(value) { }
    }
    /// <summary>
    /// Gets /sets override for a 'bool' value via its getters/ setters function delegates.
    /// </summary>
    [System.Serializable]
    public sealed class BoolReferenceValueOverride : BoolReference, IGenericValueOverride<bool>
    {
        /// <summary>
        /// With no delegates set, Value behaves exactly like a plain BoolReference.
        /// </summary>
        public BoolReferenceValueOverride() : base()
        {

        }
        /// <summary>
        /// The setter delegate is optional; when null, writes store the given value directly.
        /// </summary>
        public BoolReferenceValueOverride(GetterFunc<bool> getter, SetterFunc<bool> setter = null)
        {
            this.ValueGetter = getter;
            this.ValueSetter = setter;
        }

        /// <summary>
        /// A set getter runs on every read and its result is also stored in the base field, so the
        /// serialized value mirrors the last read. On write, the setter delegate receives the
        /// requested value and its return is what gets stored. Example: a setter that doubles its
        /// input turns a write of 3 into a stored 6. A later read with a getter present replaces it
        /// again.
        /// </summary>
        public override bool Value
        {
            get
            {
                if (this.ValueGetter != null)
                    base.Value = ValueGetter();

                return base.Value;
            }
            set
            {
                if (this.ValueSetter != null)
                    base.Value = ValueSetter(value);
                else
                    base.Value = value;
            }
        }

        public GetterFunc<bool> ValueGetter { get; set; }
        public SetterFunc<bool> ValueSetter { get; set; }
    }

    /// <summary>
    /// FloatReference class - serializable float value value inspector reference class.
    /// </summary>
    [System.Serializable]
    public class FloatReference : GenericValueReference<float>
    {
        public FloatReference() { }
        public FloatReference(float value) : base(value) { }
    }
    /// <summary>
    /// Gets /sets override for a 'float' value via its getters/ setters function delegates.
    /// </summary>
    [System.Serializable]
    public sealed class FloatReferenceValueOverride : FloatReference, IGenericValueOverride<float>
    {

        public FloatReferenceValueOverride() : base()
        {

        }
        /// <summary>
        /// Both delegates are parameters here, but either may be null, and then Value falls back to
        /// the plain stored value for that direction.
        /// </summary>
        public FloatReferenceValueOverride(GetterFunc<float> getter, SetterFunc<float> setter)
        {
            this.ValueGetter = getter;
            this.ValueSetter = setter;
        }

        /// <summary>
        /// Same get and set routing as BoolReferenceValueOverride, applied to a float.
        /// </summary>
        public override float Value
        {
            get
            {
                if (this.ValueGetter != null)
                    base.Value = ValueGetter();

                return base.Value;
            }
            set
            {
                if (this.ValueSetter != null)
                    base.Value = ValueSetter(value);
                else
                    base.Value = value;
            }
        }

        public GetterFunc<float> ValueGetter { get; set; }
        public SetterFunc<float> ValueSetter { get; set; }
    }
    
    /// <summary>
    /// 
    /// TransformVector3Reference class - provides a reference to transform-based data (e.g position, rotation, client-defined local axes), as a Vector3.
    /// 
    /// </summary>
    [System.Serializable]
    public sealed class TransformVector3Reference : Vector3Reference
    {
        /// <summary>
        /// Must be assigned whenever targetVectorType is not None; every other type reads or writes
        /// this Transform, and a missing one makes Value throw.
        /// </summary>
        public Transform targetTransform;
        /// <summary>
        /// None keeps the reference acting as a plain stored Vector3.
        /// </summary>
        public TransformVectorType targetVectorType = TransformVectorType.None;

        public TransformVector3Reference() { }
        public TransformVector3Reference(Vector3 newValue) : base(newValue) { }
        /// <summary>
        /// Leaves the stored base value at default until the first read copies the transform's
        /// current vector into it.
        /// </summary>
        public TransformVector3Reference(Transform targetTransform, TransformVectorType targetVectorType = TransformVectorType.None)
        {
            this.targetTransform = targetTransform;
            this.targetVectorType = targetVectorType;
        }

        /// <summary>
        /// Each read fetches the live vector and also writes it into the base field as a cache. A
        /// write stores the value first, then pushes it to the transform. Read-back can differ from
        /// what was written: setting Up to (0,2,0) rotates the transform, and the next read returns
        /// the unit axis (0,1,0); EulerAngles written as (-90,0,0) reads back as (270,0,0).
        /// </summary>
        public override Vector3 Value
        {
            get
            {
                return base.Value = GetVectorValueOfType(this.targetVectorType);
            }
            set
            {
                base.Value = value;

                // None is skipped because the base field was already assigned just above.
                if (this.targetVectorType != TransformVectorType.None)
                    SetVectorValueOfType(this.targetVectorType, value);
            }
        }
        
        /// <summary>
        /// Axis types return the transform's unit direction vectors; EulerAngles types return
        /// angles in degrees as Unity reports them. Any enum value not listed throws.
        /// </summary>
        private Vector3 GetVectorValueOfType(TransformVectorType vectorType)
        {
            switch (vectorType)
            {
                case TransformVectorType.None: return base.Value;
                case TransformVectorType.Up: return this.targetTransform.up;
                case TransformVectorType.Forward: return this.targetTransform.forward;
                case TransformVectorType.Right: return this.targetTransform.right;
                case TransformVectorType.Position: return this.targetTransform.position;
                case TransformVectorType.LocalPosition: return this.targetTransform.localPosition;
                case TransformVectorType.EulerAngles: return this.targetTransform.eulerAngles;
                case TransformVectorType.LocalEulerAngles: return this.targetTransform.localEulerAngles;
                case TransformVectorType.LocalScale: return this.targetTransform.localScale;
                default: throw new ArgumentException(string.Format("[TransformVector3Reference] GetVectorValueOfType: vector type unknown: {0}", vectorType));
            }
        }

        /// <summary>
        /// Writing Up, Right or Forward changes the transform's rotation so that axis points along
        /// newValue, rather than storing newValue itself.
        /// </summary>
        private void SetVectorValueOfType(TransformVectorType vectorType, Vector3 newValue)
        {
            switch (vectorType)
            {
                // Reached only when this method is called with None directly, since the Value
                // setter filters None out.
                case TransformVectorType.None: base.Value = newValue;
                    return;
                case TransformVectorType.Position: this.targetTransform.position = newValue;
                    return;
                case TransformVectorType.LocalPosition: this.targetTransform.localPosition = newValue;
                    return;
                case TransformVectorType.Up: this.targetTransform.up = newValue;
                    return;
                case TransformVectorType.Right: this.targetTransform.right = newValue;
                    return;
                case TransformVectorType.Forward: this.targetTransform.forward = newValue;
                    return;
                case TransformVectorType.EulerAngles: this.targetTransform.eulerAngles = newValue;
                    return;
                case TransformVectorType.LocalEulerAngles: this.targetTransform.localEulerAngles = newValue;
                    return;
                case TransformVectorType.LocalScale: this.targetTransform.localScale = newValue;
                    return;
                // Enum values not handled above, such as casts from unlisted integers, throw here.
                default: throw new ArgumentException(string.Format("[TransformVector3Reference] SetVectorValueOfType: vector type unknown: {0}", vectorType));
            }
        }
    }

    /// <summary>
    /// Vector3Reference class - serializable Vector3 value inspector reference class
    /// </summary>
    [System.Serializable]
    public class Vector3Reference : GenericValueReference<Vector3>
    {
        public Vector3Reference() { }
        public Vector3Reference(Vector3 value) : base(value) { }
    }
    /// <summary>
    /// Gets /sets override for a Vector3 value via its getters/ setters function delegates.
    /// </summary>
    [System.Serializable]
    public sealed class Vector3ReferenceValueOverride : Vector3Reference, IGenericValueOverride<Vector3>
    {
        /// <summary>
        /// With no delegates set, Value behaves exactly like a plain Vector3Reference.
        /// </summary>
        public Vector3ReferenceValueOverride() : base()
        {

        }
        public Vector3ReferenceValueOverride(GetterFunc<Vector3> getter, SetterFunc<Vector3> setter = null)
        {
            this.ValueGetter = getter;
            this.ValueSetter = setter;
        }

        /// <summary>
        /// Same get and set routing as BoolReferenceValueOverride, applied to a Vector3.
        /// </summary>
        public override Vector3 Value
        {
            get
            {
                if (this.ValueGetter != null)
                    base.Value = ValueGetter();

                return base.Value;
            }
            set
            {
                if (this.ValueSetter != null)
                    base.Value = ValueSetter(value);
                else
                    base.Value = value;
            }
        }
        
        public GetterFunc<Vector3> ValueGetter { get; set; }
        public SetterFunc<Vector3> ValueSetter { get; set; }
    }

    /// <summary>
    /// 
    /// TransformVector3Params class - inspector reference  class that detects either a transform-based parameter
    /// (e.g position, rotation angles, client-defined local axes) as a Vector3, or a straightforward user-defined Vector3 value
    /// 
    /// </summary>
    [Serializable]
    public class TransformVector3Params : Vector3Reference
    {
        /// <summary>
        /// Flipping this switches the source of Value at once; nothing is copied between the two
        /// references.
        /// </summary>
        [Tooltip("If enabled, the value of the 'transformVectorReference' will be used.")]
        public bool useTransformVector = false;

        /// <summary>
        /// Used when useTransformVector is true; its own target transform and vector type decide
        /// what Value means.
        /// </summary>
        [SerializeField]
        protected TransformVector3Reference transformVectorReference = new TransformVector3Reference();

        /// <summary>
        /// Used when useTransformVector is false, holding a plain Vector3.
        /// </summary>
        [SerializeField]
        protected Vector3Reference vectorReference = new Vector3Reference();

        public TransformVector3Params() { }
        /// <summary>
        /// The passed references are stored as given, so the caller and this object share them.
        /// </summary>
        public TransformVector3Params(Vector3Reference vectorRef, TransformVector3Reference transformVectorRef, bool _useTransformVector = false)
        {
            this.vectorReference = vectorRef;
            this.transformVectorReference = transformVectorRef;

            this.useTransformVector = _useTransformVector;
        }

        /// <summary>
        /// The setter stores into whichever slot the current flag selects. With the flag on, the
        /// value is cast to TransformVector3Reference, so a plain Vector3Reference makes the cast
        /// throw, while null is stored.
        /// </summary>
        public Vector3Reference Reference
        {
            get
            {
                return this.useTransformVector ? this.transformVectorReference : this.vectorReference;
            }

            set
            {
                if (this.useTransformVector)
                    this.transformVectorReference = (TransformVector3Reference)value;
                else
                    this.vectorReference = value;
            }
        }

        /// <summary>
        /// Forwards to the selected inner reference. The m_Value inherited by this class is neither
        /// read nor written here, so it does not track the forwarded value.
        /// </summary>
        public override Vector3 Value
        {
            get
            {
                return this.useTransformVector ? this.transformVectorReference.Value : this.vectorReference.Value;
            }
            set
            {
                if(this.useTransformVector)
                    this.transformVectorReference.Value = value;
                else
                    this.vectorReference.Value = value;
            }
        }
    }

    #endregion
}
