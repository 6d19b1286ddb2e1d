// Stand-in for Thinksquirrel's CameraShake: a shake of every camera is printed.
using UnityEngine;

namespace Thinksquirrel.Utilities
{
    public static class CameraShake
    {
        public static void ShakeAll()
        {
            Engine.Print("camera shake");
        }
    }
}
