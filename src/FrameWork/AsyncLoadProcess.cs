/*
 * Lets synchronous setup look like an async load step: code stepping this enumerator keeps going
 * while MoveNext is true, until SetComplete is called. Process mirrors an attached
 * AsyncOperation's progress, or 0 when none is attached.
 */
using System.Collections; 
using UnityEngine;

namespace FrameWork
{

    public class AsyncLoadProcess : IEnumerator
    {
        /// <summary>
        /// 进度
        /// </summary>
        public float Process
        {
            get
            {
                if (operation != null)
                {
                    return operation.progress;
                }
                else
                {
                    return 0;
                }
            }
        }
        bool m_IsDone = false;
        /// <summary>
        /// 结束
        /// </summary>
        public bool IsDone
        {
            get
            {
                return m_IsDone;
            }
        }

        /// <summary>
        /// 异步操作
        /// </summary>
        private AsyncOperation operation = null;
        /// <summary>
        /// 当前值
        /// </summary>
        public object Current
        {
            // Never assigned in this class, so each step yields null.
            get;
            private set;
        } 

        public bool MoveNext()
        {
            return !m_IsDone;
        }

        public void Reset()
        {
            // Clears the done flag, so MoveNext reports more work until SetComplete is called
            // again.
            m_IsDone = false;
        }

        public void SetComplete()
        {
            m_IsDone = true;
        }

        public void SetAsyncOperation(AsyncOperation operation)
        {
            this.operation = operation;
        }

    }
}
