/*
 * Holds cover positions: RandomPointIndex picks an index from 0 to Length minus 1, and the indexer
 * returns that Transform's world position.
 */
using UnityEngine;

namespace Outset
{
    public class CoverPoint : MonoBehaviour
    {
        public Transform[] _coverPos;  

        void Start()
        {
        }

        public int RandomPointIndex()
        {
            return new System.Random().Next(0, _coverPos.Length);
        }

        public Vector3 this[int key]
        {
            get { return _coverPos[key].position; }
       }
    }
}
