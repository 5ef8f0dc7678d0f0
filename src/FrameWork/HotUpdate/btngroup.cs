using UnityEngine;
using FrameWork;
using XMLib;
using FrameWork.ActionSystem;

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
