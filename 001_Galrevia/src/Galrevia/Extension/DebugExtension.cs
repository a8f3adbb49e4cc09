using UnityEngine;

namespace Galrevia.Extension
{
    public static class DebugExtension
    {
        /// <summary>
        /// Logs the message only when the flag is set, so a script's debug output can be switched
        /// from the inspector.
        /// </summary>
        public static void ConditionLog(string message, bool condition)
        {
            if (condition)
                Debug.Log(message);
        }
    }
}
