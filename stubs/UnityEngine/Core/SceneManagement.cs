// Stand-in for UnityEngine.SceneManagement: scenes are laid out by the builders registered with Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string _name;

        public string name
        {
            get { return _name; }
        }

        public override bool Equals(object other)
        {
            // Scenes are equal by name here; Unity compares scene handles instead.
            return other is Scene && ((Scene)other)._name == _name;
        }

        public override int GetHashCode()
        {
            return _name == null ? 0 : _name.GetHashCode();
        }
    }

    public static class SceneManager
    {

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestSceneLoad(sceneName, true, false);
        }
    }
}
