/*
 * Holds the URL, method, parameter map and three result callbacks of one HTTP request as a
 * TaskBase that a TaskQueneManager can run. Create and Init record these values and set the task
 * type and Init state; Execute moves the task to Running. Each of the three private completion
 * handlers marks the task finished, invokes its own callback if set, and then calls DoFinish.
 * DoFinish passes the task to the finish callback the queue installed in AddTask.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
namespace Outset
{
    public class TaskHttp:TaskBase
    {
        private string _url;
        private string _method;
        Dictionary<string, string> _requestParameters;
        Action<JsonData> _succ ;
        Action<int> _fail ;
        Action<int> _sysFail ;
        public static TaskHttp Create(string url, string method, Dictionary<string, string> requestParameters, Action<JsonData> succ,Action<int>fail = null,Action<int> sysFail = null)
        {
            TaskHttp th = new TaskHttp();
            th.Init(url, method, requestParameters, succ,fail,sysFail);
            return th;
        }
        public bool IsBackground { get; set; }
        public TaskHttp()
        {

        }
        /// <summary>
        /// 初始化任务
        /// </summary>
        /// <param name="url"></param>
        /// <param name="method"></param>
        /// <param name="requestParameters"></param>
        /// <param name="succ"></param>
        public void Init(string url, string method, Dictionary<string, string> requestParameters, Action<JsonData> succ, Action<int>fail, Action<int>sysFail)
        {

            SetType(TaskType.Task_Http);
            SetState(TaskState.Task_Init);
            _url = url;
            _method = method;
            _requestParameters = requestParameters;
            _succ = succ;
            _fail = fail;
            _sysFail = sysFail;
            IsBackground = false;
        }

        public override void Execute()
        {
            SetState(TaskState.Task_Running);
        }
        
        void OnSendSuccess(JsonData data)
        {
            // State becomes Finish before the callback runs, so IsFinish already reports true
            // inside it. DoFinish comes last, so a queue removes the task only after the result
            // has been delivered.
            SetState(TaskState.Task_Finish);
            if (_succ != null)
                _succ(data);
            DoFinish();
        }
        void OnSendFail(int errCode)
        {
            SetState(TaskState.Task_Finish);
            if (_fail != null)
                _fail(errCode);
            DoFinish();
        }
        void OnSendSysFail(int errCode)
        {
            SetState(TaskState.Task_Finish);
            if (_sysFail != null)
                _sysFail(errCode);
            DoFinish();
        }
    }
}
