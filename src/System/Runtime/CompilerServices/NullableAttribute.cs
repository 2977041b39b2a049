#pragma warning disable CS0436 // Тип конфликтует с импортированным типом
namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Method |
        AttributeTargets.Interface |
        AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// One nullability state that applies by default to the marked element's contents, in the
        /// standard encoding: 0 oblivious, 1 not annotated, 2 annotated.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            // Wraps the single flag in a one-element array, so readers always see NullableFlags as
            // an array.
            NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // Keeps the caller's array reference as is; one flag per type position, for example an
            // element type and its type arguments.
            NullableFlags = flags;
        }
    }

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Module-level only, as the AttributeUsage restricts it to modules and allows one
        /// instance.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            Version = version;
        }
    }
}
#pragma warning restore CS0436 // Тип конфликтует с импортированным типом
