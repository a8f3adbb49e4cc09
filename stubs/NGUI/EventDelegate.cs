// Stand-in for NGUI's EventDelegate (global namespace, plug-in not shipped): a callback held in a list, called directly or by method name through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType = typeof(void);

		object mValue;
		bool mHasValue;

		public Parameter() { }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object val) { value = val; }

		public object value
		{
			get
			{
				if (mHasValue) return mValue;
				if (obj != null && !string.IsNullOrEmpty(field))
				{
					Type t = obj.GetType();
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
					FieldInfo fi = t.GetField(field, flags);
					if (fi != null) return fi.GetValue(obj);
					PropertyInfo pi = t.GetProperty(field, flags);
					if (pi != null) return pi.GetValue(obj, null);
				}
				if (obj != null) return obj;
				return null;
			}
			set
			{
				mValue = value;
				mHasValue = true;
			}
		}

		public Type type
		{
			get
			{
				object v = value;
				if (v != null) return v.GetType();
				return expectedType;
			}
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;

	public bool oneShot = false;

	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] bool mRawDelegate = false;
	[NonSerialized] MethodInfo mMethod;

	public EventDelegate() { }

	public EventDelegate(Callback call) { Set(call); }

	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mCachedCallback = null; mRawDelegate = false; mMethod = null; mParameters = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mCachedCallback = null; mRawDelegate = false; mMethod = null; mParameters = null; }
	}

	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null) Cache();
			return mParameters;
		}
	}

	public bool isValid
	{
		get
		{
			if (mRawDelegate && mCachedCallback != null) return true;
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	public bool isEnabled
	{
		get
		{
			if (mRawDelegate && mCachedCallback != null) return true;
			if (mTarget == null) return false;
			return mTarget.enabled;
		}
	}

	void Set(Callback call)
	{
		Clear();
		if (call == null) return;
		MonoBehaviour mb = call.Target as MonoBehaviour;
		if (mb != null)
		{
			mTarget = mb;
			mMethodName = call.Method.Name;
			mCachedCallback = call;
			mRawDelegate = false;
		}
		else
		{
			mCachedCallback = call;
			mRawDelegate = true;
			mTarget = null;
			mMethodName = null;
		}
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mRawDelegate = false;
		mCachedCallback = null;
		mParameters = null;
		mMethod = null;
	}

	void Cache()
	{
		if (mRawDelegate || mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		if (mMethod == null)
		{
			Type t = mTarget.GetType();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			for (; t != null && mMethod == null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(flags | BindingFlags.DeclaredOnly))
				{
					if (mi.Name == mMethodName && mi.ReturnType == typeof(void)) { mMethod = mi; break; }
				}
			}
		}
		if (mMethod == null)
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		ParameterInfo[] infos = mMethod.GetParameters();
		if (infos.Length == 0)
		{
			if (mCachedCallback == null && !mMethod.IsStatic)
				mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mMethod, false);
			if (mParameters == null || mParameters.Length != 0) mParameters = new Parameter[0];
			return;
		}
		if (mParameters == null || mParameters.Length != infos.Length)
		{
			Parameter[] old = mParameters;
			mParameters = new Parameter[infos.Length];
			for (int i = 0; i < infos.Length; ++i)
				mParameters[i] = (old != null && i < old.Length && old[i] != null) ? old[i] : new Parameter();
		}
		for (int i = 0; i < infos.Length; ++i) mParameters[i].expectedType = infos[i].ParameterType;
	}

	public bool Execute()
	{
		if (mRawDelegate)
		{
			if (mCachedCallback == null) return false;
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		Cache();
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < mParameters.Length; ++i) args[i] = mParameters[i].value;
		try
		{
			mMethod.Invoke(mMethod.IsStatic ? null : mTarget, args);
		}
		catch (TargetInvocationException ex)
		{
			// An ArgumentException from mismatched arguments reaches the caller here, whereas NGUI
			// catches it and logs an error that names the method. Other exceptions thrown by the
			// method come out unwrapped.
			throw ex.InnerException;
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback)
		{
			Callback callback = (Callback)obj;
			if (callback.Equals(mCachedCallback)) return true;
			MonoBehaviour mb = callback.Target as MonoBehaviour;
			return mb != null && (object)mTarget == (object)mb && string.Equals(mMethodName, callback.Method.Name);
		}
		EventDelegate del = obj as EventDelegate;
		if (del != null)
		{
			if (ReferenceEquals(del, this)) return true;
			if (mRawDelegate || del.mRawDelegate) return mRawDelegate == del.mRawDelegate && Equals(mCachedCallback, del.mCachedCallback);
			return (object)mTarget == (object)del.mTarget && string.Equals(mMethodName, del.mMethodName);
		}
		return false;
	}

	public override int GetHashCode()
	{
		if (mRawDelegate && mCachedCallback != null) return mCachedCallback.GetHashCode();
		return mMethodName != null ? mMethodName.GetHashCode() : 0;
	}

	public override string ToString()
	{
		if (mTarget != null) return mTarget.GetType().ToString() + "/" + mMethodName;
		return mRawDelegate ? "[delegate]" : null;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				// Here an exception from one delegate stops the loop and escapes to the caller,
				// whereas NGUI's player builds catch and log it so that the remaining delegates
				// still run.
				del.Execute();
				// The callback may have changed the list.
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.isValid) return true;
		}
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate existing = list[i];
			if (existing != null && existing.Equals(callback)) return existing;
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate existing = list[i];
			if (existing != null && existing.Equals(ev)) return;
		}
		EventDelegate copy = ev;
		if (ev.oneShot != oneShot)
		{
			copy = new EventDelegate();
			copy.mTarget = ev.mTarget;
			copy.mMethodName = ev.mMethodName;
			copy.mCachedCallback = ev.mCachedCallback;
			copy.mRawDelegate = ev.mRawDelegate;
			copy.mParameters = ev.mParameters;
			copy.oneShot = oneShot;
		}
		list.Add(copy);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
