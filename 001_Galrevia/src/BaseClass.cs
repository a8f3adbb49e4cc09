/*
 * Defines a MonoBehaviour with a logging Hello, a subclass adding Bye, and extension methods: one
 * logs, and one puts a Transform at the world origin with no rotation and unit scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseClass : MonoBehaviour
{
    public void Hello() {
        Debug.Log("Base class Hello");
    }
}

public class ChildClass : BaseClass {
    public void Bye() {
        Debug.Log("Child class bye");
    }
}

public static class DemoExtension {
    public static void HelloBye(this BaseClass obj) {
        Debug.Log("Extension Hello Bye");
    }

    public static void ResetEverything(this Transform trans) {
        trans.position = Vector3.zero;
        trans.rotation = Quaternion.Euler(Vector3.zero);
        trans.localScale = Vector3.one;
    }
}
