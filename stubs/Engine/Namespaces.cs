// Stand-ins for plugin namespaces that the scripts only name in a `using`: Facebook SDK
// (Facebook.Unity), FingersLite gestures (DigitalRubyShared), More Effective Coroutines
// (MovementEffects). A namespace exists in an assembly only through a type, so each holds an
// internal marker. Also Social's local-user interface (UnityEngine.SocialPlatforms).
using System;

namespace Facebook.Unity
{
    internal static class NamespaceMarker
    {
    }
}

namespace DigitalRubyShared
{
    internal static class NamespaceMarker
    {
    }
}

namespace MovementEffects
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}
