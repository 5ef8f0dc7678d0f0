using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// 任务队列 顺序执行任务队列
    /// </summary>
    public class TaskQueneManager
    {
        /// <summary>
        /// 所有任务完成之后的操作
        /// </summary>
        private Action _taskFinishCallback;
        /// <summary>
        /// 任务队列
        /// </summary>
        List<TaskBase> _queue = new List<TaskBase>();

        public TaskQueneManager()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="finishCallback"></param>
        /// <returns></returns>
        public static TaskQueneManager Create(Action finishCallback)
        {
            TaskQueneManager tqm = new TaskQueneManager();
            tqm.Init(finishCallback);
            return tqm;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="finishCallback"></param>
        public void Init(Action finishCallback)
        {
            _taskFinishCallback = finishCallback;
        }

        /// <summary>
        /// 添加任务到队列中
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public bool AddTask(TaskBase tb)
        {
            _queue.Add(tb);
            // Takes over the task's finish callback. Adding the same task twice leaves two list
            // entries.
            tb.SetFinishCallback(OnTaskFinish);
            return true;
        }
        /// <summary>
        /// 清除任务
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllTask()
        {
            // Clearing the queue does not fire the all-done callback.
            _queue.Clear();
            return true;
        }
        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public bool RemoveTask(TaskBase tb)
        {
            _queue.Remove(tb);
            return true;
        }

        /// <summary>
        /// 执行任务队列中所有任务
        /// </summary>
        /// <returns></returns>
        public bool ExecuteAll()
        {
            // The count is read on every pass. If a task finishes synchronously inside Execute,
            // removal shifts the list and the next task is skipped.
            for (int i = 0; i < _queue.Count; i++)
            {
                _queue[i].Execute();
            }
            return true;
        }
        /// <summary>
        /// 任务完成回调
        /// </summary>
        /// <param name="tb"></param>
        public void OnTaskFinish(TaskBase tb)
        {
            RemoveTask(tb);
            // Fires each time the queue reaches empty. An empty queue that never had a task finish
            // never calls back.
            if(_queue.Count<=0 && _taskFinishCallback!=null)
            {
                _taskFinishCallback();
            }
            
        }
    }
}
