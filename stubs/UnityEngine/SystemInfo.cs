// Stand-in for the Unity engine: SystemInfo (fixed values of the stand-in device).
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceName => "stand-in device";
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
        public static string graphicsDeviceName => "stand-in GPU";
        public static int graphicsDeviceID => 0;
    }
}
