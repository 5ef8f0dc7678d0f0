/*
 * Exposes a public frame GameObject and two parameterless public methods, Showfram and Hidefram.
 */
using UnityEngine;
using FrameWork;

namespace FrameWork.HotUpdate
{
    public class btngroup : MonoBehaviour {
        public GameObject fram;
        public void Showfram() {

        }

        public void Hidefram() {

        }

    }

}
