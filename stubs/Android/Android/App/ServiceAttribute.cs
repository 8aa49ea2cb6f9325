// Stand-in for the Android host: Xamarin's [Service] manifest attribute.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }
}
