// Stand-in for the Unity engine: the host's side of input, screen and the other state of the math/input part.
namespace UnityEngine
{
    public static partial class Host
    {
        public static void SetKey(KeyCode key, bool down) => Input.Set(Input.keys, key, down);
        public static void SetButton(string name, bool down) => Input.Set(Input.buttons, name, down);
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
        public static void SetTouches(params Touch[] touches) { Input.touchList = (Touch[])touches.Clone(); }

        public static void SetMouse(Vector3 position, bool leftDown)
        {
            Input.mousePosition = position;
            SetKey(KeyCode.Mouse0, leftDown);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        static partial void ResetInput()
        {
            Input.Clear();
            SetScreen(1280, 720);
            Screen.lockCursor = false;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Cursor.visible = true;
            QualitySettings.level = 0;
            // The fixed seed makes Random repeat the same sequence after every Reset; Unity seeds
            // it differently on each run.
            Random.rnd = new System.Random(12345);
        }
    }
}
