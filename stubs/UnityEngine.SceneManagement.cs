/*
 * Plain stand-in for Unity's scene loading (UnityEngine.SceneManagement). A scene is the code that
 * builds its objects, registered by the host under the scene's name; the load happens at the end
 * of the frame (see Player.Frame).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
