// Stand-in for FullSerializer's attributes (fsObject, fsProperty, fsMemberSerialization).
using System;

namespace FullSerializer
{
    /// <summary>Which members of a type are serialized.</summary>
    public enum fsMemberSerialization
    {
        /// <summary>Public fields, public auto-properties with a setter, and annotated members.</summary>
        Default,
        /// <summary>Only members marked [fsProperty] (or [SerializeField]).</summary>
        OptIn,
        /// <summary>All public fields and public properties with a getter and a setter.</summary>
        OptOut
    }

    /// <summary>Chooses the member rule for a type; subclasses inherit it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, Inherited = true)]
    public sealed class fsObjectAttribute : Attribute
    {
        public fsMemberSerialization MemberSerialization = fsMemberSerialization.Default;
    }

    /// <summary>Marks a field or property (public or not) for serialization.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute
    {
    }
}
