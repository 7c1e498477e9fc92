// Stand-in for UnityEngine's Android bridge (AndroidJavaObject, AndroidJavaClass). This is not an
// Android device, so making a Java class fails, and no call ever reaches Java (nor a payment)
// (not Unity's code).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            throw new InvalidOperationException("AndroidJavaObject.Call(" + methodName + "): not an Android device");
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            throw new InvalidOperationException("AndroidJavaObject.GetStatic(" + fieldName + "): not an Android device");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new InvalidOperationException("AndroidJavaClass(" + className + "): Java classes exist only on Android");
        }
    }
}
