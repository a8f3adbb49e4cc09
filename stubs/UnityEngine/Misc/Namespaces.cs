// Stand-in for Unity's UnityEngine.Android, UnityEngine.SocialPlatforms, UnityEngine.Assertions (engine not rebuilt): the project only imports these namespaces; plain, no Android or game service here.
using System;

namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        public const string Microphone = "android.permission.RECORD_AUDIO";
        public const string ExternalStorageRead = "android.permission.READ_EXTERNAL_STORAGE";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";

        /// <summary>
        /// Gives false for every permission, whereas Unity on Android reports whether the user has
        /// granted it.
        /// </summary>
        public static bool HasUserAuthorizedPermission(string permission) { return false; }

        /// <summary>
        /// Does nothing, whereas Unity on Android shows the system permission prompt.
        /// </summary>
        public static void RequestUserPermission(string permission) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        private string m_UserMessage;

        public AssertionException(string message, string userMessage) : base(message) { m_UserMessage = userMessage; }

        public override string Message
        {
            get
            {
                string s = base.Message;
                if (m_UserMessage != null) s = m_UserMessage + "\n" + s;
                return s;
            }
        }
    }

    public static class Assert
    {
        /// <summary>
        /// Nothing here reads this flag, so a failed assertion always throws, whereas Unity logs
        /// the failure instead when the flag is false.
        /// </summary>
        public static bool raiseExceptions = true;

        private static void Fail(string message, string userMessage)
        {
            throw new AssertionException(message, userMessage);
        }

        public static void IsTrue(bool condition) { IsTrue(condition, null); }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition) Fail("Value was False" + Environment.NewLine + "Expected: True", message);
        }

        public static void IsFalse(bool condition) { IsFalse(condition, null); }

        public static void IsFalse(bool condition, string message)
        {
            if (condition) Fail("Value was True" + Environment.NewLine + "Expected: False", message);
        }

        public static void IsNull(object value) { IsNull(value, null); }

        public static void IsNull(object value, string message)
        {
            bool isNull = value == null || (value is Object && (Object)value == null);
            if (!isNull) Fail("Value was not Null" + Environment.NewLine + "Expected: Null", message);
        }

        public static void IsNotNull(object value) { IsNotNull(value, null); }

        public static void IsNotNull(object value, string message)
        {
            bool isNull = value == null || (value is Object && (Object)value == null);
            if (isNull) Fail("Value was Null" + Environment.NewLine + "Expected: Value was not Null", message);
        }

        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }

        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(actual, expected))
                Fail("Values are not equal." + Environment.NewLine + "Expected: " + expected + " == " + actual, message);
        }

        public static void AreNotEqual<T>(T expected, T actual) { AreNotEqual(expected, actual, null); }

        public static void AreNotEqual<T>(T expected, T actual, string message)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(actual, expected))
                Fail("Values are equal." + Environment.NewLine + "Expected: " + expected + " != " + actual, message);
        }
    }
}
