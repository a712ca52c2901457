// Stand-in for the Unity engine: RuntimePlatform (Unity's values).
namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
}
