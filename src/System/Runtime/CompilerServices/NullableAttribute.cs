/*
 * Declares two internal attribute types that only store the byte values passed to their
 * constructors. NullableAttribute keeps an array of flags and can go on classes, members,
 * parameters, return values and generic parameters. NullableContextAttribute keeps a single flag
 * and can go on types, delegates and methods. Neither type can be repeated on a target or
 * inherited.
 */
using System;

// ReSharper disable once CheckNamespace
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            // The single-byte form is stored as a one-element array, so code reading NullableFlags
            // handles only one shape.
            this.NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // The array is stored as given, without a copy; a null argument leaves NullableFlags
            // null.
            this.NullableFlags = flags;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            this.Flag = flag;
        }
    }
}
