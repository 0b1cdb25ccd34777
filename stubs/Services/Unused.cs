// Stand-in for namespaces the game imports and never uses (UnityStandardAssets.CrossPlatformInput, UniversalConst).
namespace UnityStandardAssets.CrossPlatformInput { internal static class Unused { } }
namespace UniversalConst { internal static class Unused { } }
