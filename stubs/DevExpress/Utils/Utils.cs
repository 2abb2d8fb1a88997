// Stand-in for DevExpress (DevExpress.Utils and DevExpress.Utils.Localization): shared small types
// (DefaultBoolean, PointFloat, resource URIs) and the localizer base classes, holding values only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public struct PointFloat
    {
        public PointFloat(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public static class DeserializationSettings
    {
        static readonly System.Collections.Generic.HashSet<Type> trusted = new System.Collections.Generic.HashSet<Type>();
        /// <summary>
        /// Only adds the type to a set that nothing reads, whereas in DevExpress registering lets
        /// that type pass the deserialization safety check.
        /// </summary>
        public static void RegisterTrustedClass(Type type) => trusted.Add(type);
    }

    public static class AssemblyHelper
    {
        public static Uri GetResourceUri(Assembly assembly, string path) => new Uri("pack://application:,,,/" + assembly.GetName().Name + ";component/" + path.TrimStart('/'), UriKind.Absolute);
    }
}

namespace DevExpress.Utils.Localization
{
    public abstract class XtraLocalizer<T> where T : struct
    {
        public static XtraLocalizer<T> Active { get; set; }
        readonly Dictionary<T, string> strings = new Dictionary<T, string>();
        protected XtraLocalizer() { PopulateStringTable(); }
        protected virtual void PopulateStringTable() { }
        protected virtual void AddString(T id, string str) => strings[id] = str;
        public virtual string GetLocalizedString(T id) => strings.TryGetValue(id, out var str) ? str : id.ToString();
    }

    public class XtraResXLocalizer<T> : XtraLocalizer<T> where T : struct { }
}
