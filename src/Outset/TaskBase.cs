using System;

namespace Outset
{
    /// <summary>
    /// Task基类
    /// </summary>
    public class TaskBase
    {
        /// <summary>
        /// 任务类型
        /// </summary>
        protected TaskType _type;
        /// <summary>
        /// 任务状态
        /// </summary>
        protected TaskState _state;
        /// <summary>
        /// 完成回调
        /// </summary>
        protected Action<TaskBase> _finishCallback;
      
        /// <summary>
        /// 是否执行完毕
        /// </summary>
        /// <returns></returns>
        public virtual bool IsFinish()
        {
            // Only the Task_Finish state counts as done. Init and Running states do not.
            return _state == TaskState.Task_Finish ? true : false;
        }
        /// <summary>
        /// 执行
        /// </summary>
        public virtual void Execute()
        {

        }
        /// <summary>
        /// Invokes the finish callback, which TaskQueneManager uses to remove the task from its
        /// queue. Subclasses should set the Finish state first.
        /// </summary>
        public virtual void DoFinish()
        {
            if (_finishCallback != null)
            {
                _finishCallback(this);
            }
        }
        /// <summary>
        /// 设置完成回調
        /// </summary>
        /// <param name="finishCallBack"></param>
        public void SetFinishCallback(Action<TaskBase> finishCallBack)
        {
            // Only one callback is held. Adding the task to a queue replaces any callback set
            // earlier.
            _finishCallback = finishCallBack;
        }
        /// <summary>
        /// 设置任务类型
        /// </summary>
        /// <param name="type"></param>
        protected void SetType(TaskType type)
        {
            _type = type;
        }
        /// <summary>
        /// 设置任务状态
        /// </summary>
        /// <param name="state"></param>
        protected void SetState(TaskState state)
        {
            _state = state;
        }
    }
}
