/*
 * Deep-copies an object graph by walking it with reflection. copy keeps a dictionary from each
 * original reference to its copy, keyed by identity through ReferenceComparer. It enters every
 * array or object there before copying what that object holds, so shared and cyclic references
 * come out shared and cyclic in the copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Util.CustomClasses
{
    /// <summary>
    /// Deep copies of any object (serializable or not): every field is copied, objects reached
    /// twice are copied once, so the copy keeps the shape of the original. Strings, primitives,
    /// enums and delegates are kept as they are.
    /// </summary>
    public static class DeepCopyByExpressionTrees
    {
        public static T deepCloneByExpressionTree<T>(this T original, Dictionary<object, object> copiedReferencesDict = null)
        {
            // A dictionary passed in by the caller lets several calls share the copies they make.
            return (T)copy(original, copiedReferencesDict ?? new Dictionary<object, object>(new ReferenceComparer()));
        }

        private static object copy(object original, Dictionary<object, object> copied)
        {
            if (original == null)
                return null;
            var type = original.GetType();
            if (type.IsPrimitive || type.IsEnum || original is string || original is Delegate || type.IsPointer)
                return original;
            // Structs are never entered, since only references have an identity to share.
            if (!type.IsValueType && copied.TryGetValue(original, out object done))
                return done;

            if (original is Array array)
            {
                // Clone gives a shallow copy; elements of reference or struct type are then
                // replaced by their own copies.
                var arrayCopy = (Array)array.Clone();
                copied[original] = arrayCopy;
                var elementType = type.GetElementType();
                if (!(elementType.IsPrimitive || elementType.IsEnum || elementType == typeof(string)))
                    for (long i = 0; i < array.LongLength; i++)
                        arrayCopy.SetValue(copy(array.GetValue(i), copied), i);
                return arrayCopy;
            }

            // Objects are created without running a constructor, while a struct's box is filled in
            // place.
            var clone = type.IsValueType ? original : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            if (!type.IsValueType)
                copied[original] = clone;
            // Using DeclaredOnly on each type while walking up the base types reaches the private
            // fields that base classes declare.
            for (var t = type; t != null; t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(clone, copy(field.GetValue(original), copied));
            return clone;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
