using UnityEngine;
using UnityEngine.Events;

//this for call any method from prefab (button) without writing additional scripts;
public class MethodCaller : MonoBehaviour
{
    public UnityEvent call;
    /// <summary>
    /// The component removes itself on start, so the UnityEvent only serves as an inspector hook.
    /// </summary>
    private void Awake()
    {
        Destroy(this);
    }
}
