/*
 * Provides one public parameterless method that can be bound to UI events in the inspector.
 */
using UnityEngine;

public class WebGLOpenExternalURL : MonoBehaviour
{
	public void ToDorveTixDotCom()
	{

	}

}
