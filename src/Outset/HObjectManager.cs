using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The battle's HObjects by id; a level's exit clears them.
    /// </summary>
    public static class HObjectManager
    {
        private static readonly Dictionary<int, HObject> _objects = new Dictionary<int, HObject>();
        private static int _nextId = 1;

        public static int Register(HObject obj)
        {
            int id = _nextId++;
            _objects[id] = obj;
            return id;
        }

        public static void ClearAllDic()
        {
            _objects.Clear();
            _nextId = 1;
        }
    }
}
