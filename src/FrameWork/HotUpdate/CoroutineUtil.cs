using System;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// Shared yield instructions for coroutines.
    /// </summary>
    public static class CoroutineUtil
    {
        /// <summary>
        /// Resumes the coroutine at the end of the current frame, so a loop yielding it runs once
        /// per frame.
        /// </summary>
        public static readonly WaitForEndOfFrame WaitForOneFrame = new WaitForEndOfFrame();

        public static WaitForSeconds WaitTime(float seconds)
        {
            return new WaitForSeconds(seconds);
        }

        public static UnityEngine.WaitUntil WaitUntil(Func<bool> predicate)
        {
            return new UnityEngine.WaitUntil(predicate);
        }
    }
}
