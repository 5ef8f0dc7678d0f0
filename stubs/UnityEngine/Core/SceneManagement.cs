// Stand-in for UnityEngine.SceneManagement: scenes are laid out by the builders registered with Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly string _name;
        private readonly int _buildIndex;

        internal Scene(string name, int buildIndex)
        {
            _name = name;
            _buildIndex = buildIndex;
        }

        public string name
        {
            get { return _name; }
        }

        public int buildIndex
        {
            get { return _buildIndex; }
        }

        public bool isLoaded
        {
            get { return _name != null && _name == Engine.CurrentScene; }
        }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(_name);
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other)._name == _name;
        }

        public override int GetHashCode()
        {
            return _name == null ? 0 : _name.GetHashCode();
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs._name == rhs._name;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs._name != rhs._name;
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.ActiveScene;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestSceneLoad(sceneName, false, false);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.RequestSceneLoad(sceneName, false, mode == LoadSceneMode.Additive);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestSceneLoad(sceneName, true, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.RequestSceneLoad(sceneName, true, mode == LoadSceneMode.Additive);
        }
    }
}
