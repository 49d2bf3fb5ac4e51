// Stand-in for the phone's Java side (UnityEngine.AndroidJavaClass / AndroidJavaObject): each call
// prints itself. UnityPlayer's static currentActivity answers hideSplash, doSendRef, loadVideo and
// playVideo; once a video is loaded, playVideo reports its end as the phone does, by sending
// OnVideoEnd to the object named AppUtils.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;
        bool videoLoaded;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("java: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "loadVideo")
                videoLoaded = true;
            else if (methodName == "playVideo" && videoLoaded)
            {
                videoLoaded = false;
                Engine.Post(() => GameObject.Find("AppUtils")?.SendMessage("OnVideoEnd"));
            }
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)new AndroidJavaObject(fieldName);

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
    }
}
