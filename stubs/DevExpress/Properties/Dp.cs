// Stand-in for DevExpress: shorthand for registering the stand-in's dependency properties.
using System.Windows;

namespace DevExpress
{
    internal static class Dp
    {
        public static DependencyProperty R<TOwner, T>(string name, T defaultValue = default(T))
            => DependencyProperty.Register(name, typeof(T), typeof(TOwner), new PropertyMetadata(defaultValue));

        public static DependencyProperty A<TOwner, T>(string name, T defaultValue = default(T))
            => DependencyProperty.RegisterAttached(name, typeof(T), typeof(TOwner), new PropertyMetadata(defaultValue));
    }
}
