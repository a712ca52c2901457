// Stand-in for the Unity engine: QualitySettings (the level is kept; nothing is rendered).
namespace UnityEngine
{
    public static class QualitySettings
    {
        internal static int level;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) { level = index; }
    }
}
