// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): stands for the game's Java side.
// Every call is logged as one "[java] Class.member(args)" line and answered with a stand-in Java object when
// one is asked for, else the default of the asked type: analytics, cloud save and sign-in get nothing back. The
// free disk space is this machine's; the pay switch and the ad switch are answered on (billing and ads are there),
// as the Java side sends them to UACommunication; a purchase is answered unpaid and an ad never completes. A test may set
// AndroidJavaObject.OnCall to see every call and answer it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // (class, member, args) -> answer; null or a null answer falls back to the stand-in's answer.
        public static Func<string, string, object[], object> OnCall;

        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Answer<object>(methodName, args, true);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(methodName, args, true);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Answer<object>(methodName, args, true);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(methodName, args, true);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return Answer<FieldType>(fieldName, null, false);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Answer<FieldType>(fieldName, null, false);
        }

        public void Dispose()
        {
        }

        private T Answer<T>(string member, object[] args, bool isMethod)
        {
            if (args == null)
            {
                args = new object[0];
            }
            Console.WriteLine("[java] " + _className + "." + member + (isMethod ? "(" + FormatArgs(args) + ")" : ""));
            Func<string, string, object[], object> hook = OnCall;
            if (hook != null)
            {
                object answer = hook(_className, member, args);
                if (answer is T typed)
                {
                    return typed;
                }
                if (answer is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
                {
                    return (T)Convert.ChangeType(answer, typeof(T));
                }
            }
            // the phone's answers: the pay switch is on at once, the ad switch on a frame later, and a purchase or
            // subscription that was not made (none ever is) answers unpaid; ads never complete
            if (member == "isPaySwich")
            {
                Reply("JudgePay", "true|" + args[0], false);
            }
            if (member == "rewardAdEntry")
            {
                Reply("GetNormalAdSwitch", "true|" + args[1], true);
            }
            if (member == "pay")
            {
                Reply("PurchaseCallBack", "false", true);
            }
            if (member == "Subscription")
            {
                Reply("SubscriptionCallBack", "false", true);
            }
            if (member == "GetFreeDiskSpace")
            {
                return (T)Convert.ChangeType(new DriveInfo(Application.persistentDataPath).AvailableFreeSpace, typeof(T));
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(_className + "." + member);
            }
            return default(T);
        }

        // as UnitySendMessage from the Java side: to UACommunication, now or on a later frame
        private static void Reply(string method, string data, bool later)
        {
            GameObject receiver = GameObject.Find("UACommunication");
            if (receiver != null && later)
            {
                receiver.GetComponent<MonoBehaviour>().StartCoroutine(Send(receiver, method, data));
            }
            else if (receiver != null)
            {
                receiver.SendMessage(method, data, SendMessageOptions.RequireReceiver);
            }
        }

        private static IEnumerator Send(GameObject receiver, string method, string data)
        {
            yield return null;
            receiver.SendMessage(method, data, SendMessageOptions.RequireReceiver);
        }

        private static string FormatArgs(object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object arg in args)
            {
                if (arg == null)
                {
                    parts.Add("null");
                }
                else if (arg is string s)
                {
                    parts.Add("\"" + s + "\"");
                }
                else if (arg is AndroidJavaObject jo)
                {
                    parts.Add(jo._className);
                }
                else
                {
                    parts.Add(Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return string.Join(", ", parts);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
