// Stand-in for NGUI's UISpriteAnimation and UI2DSpriteAnimation (global namespace, plug-in not shipped): step a sprite through its frames at a frame rate on the engine's frames.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected int mFPS = 30;
	[SerializeField] protected string mPrefix = "";
	[SerializeField] protected bool mLoop = true;
	[SerializeField] protected bool mSnap = true;

	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	public int frames { get { return mSpriteNames.Count; } }
	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	public bool loop { get { return mLoop; } set { mLoop = value; } }
	public bool isPlaying { get { return mActive; } }

	public string namePrefix
	{
		get { return mPrefix; }
		set
		{
			if (mPrefix != value)
			{
				mPrefix = value;
				RebuildSpriteList();
			}
		}
	}

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (!mActive || mSpriteNames.Count <= 1 || mFPS <= 0) return;
		// Elapsed time is not capped here; NGUI's version adds at most one second per frame, so
		// after a long stall this loop steps through many frames at once.
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / mFPS;
		while (rate < mDelta)
		{
			mDelta = rate > 0f ? mDelta - rate : 0f;
			if (++mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				mActive = mLoop;
			}
			if (mActive)
			{
				mSprite.spriteName = mSpriteNames[mIndex];
				if (mSnap) mSprite.MakePixelPerfect();
			}
		}
	}

	/// Frames are the atlas sprites whose names start with the prefix, in name order.
	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		List<UISpriteData> sprites = mSprite.atlas.spriteList;
		for (int i = 0; i < sprites.Count; ++i)
		{
			UISpriteData sd = sprites[i];
			if (sd != null && (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix))) mSpriteNames.Add(sd.name);
		}
		// Ordinal order here; NGUI sorts with the default culture-aware string comparison, which
		// may order mixed-case names differently.
		mSpriteNames.Sort(string.CompareOrdinal);
	}

	public void Play() { mActive = true; }

	public void Pause() { mActive = false; }

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			if (mSnap) mSprite.MakePixelPerfect();
		}
	}
}

public class UI2DSpriteAnimation : MonoBehaviour
{
	public int framerate = 20;
	public bool ignoreTimeScale = true;
	public bool loop = true;
	public Sprite[] frames;

	UnityEngine.SpriteRenderer mUnitySprite;
	UI2DSprite mNguiSprite;
	int mIndex = 0;
	float mUpdate = 0f;

	public bool isPlaying { get { return enabled; } }

	public int framesPerSecond { get { return framerate; } set { framerate = value; } }

	public void Play()
	{
		if (frames != null && frames.Length > 0)
		{
			if (!enabled && !loop)
			{
				int newIndex = framerate > 0 ? mIndex + 1 : mIndex - 1;
				if (newIndex < 0 || newIndex >= frames.Length)
					mIndex = framerate < 0 ? frames.Length - 1 : 0;
			}
			enabled = true;
			UpdateSprite();
		}
	}

	public void Pause() { enabled = false; }

	public void ResetToBeginning()
	{
		if (frames == null || frames.Length == 0) return;
		mIndex = framerate < 0 ? frames.Length - 1 : 0;
		UpdateSprite();
	}

	void Start() { Play(); }

	void Update()
	{
		if (frames == null || frames.Length == 0)
		{
			enabled = false;
			return;
		}
		if (framerate == 0) return;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (mUpdate < time)
		{
			mUpdate = time;
			int newIndex = framerate > 0 ? mIndex + 1 : mIndex - 1;
			if (!loop && (newIndex < 0 || newIndex >= frames.Length))
			{
				enabled = false;
				return;
			}
			mIndex = (newIndex + frames.Length) % frames.Length;
			UpdateSprite();
		}
	}

	void UpdateSprite()
	{
		if (mUnitySprite == null && mNguiSprite == null)
		{
			mUnitySprite = GetComponent<UnityEngine.SpriteRenderer>();
			mNguiSprite = GetComponent<UI2DSprite>();
			if (mUnitySprite == null && mNguiSprite == null)
			{
				enabled = false;
				return;
			}
		}
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (framerate != 0) mUpdate = time + Mathf.Abs(1f / framerate);
		if (mUnitySprite != null) mUnitySprite.sprite = frames[mIndex];
		else if (mNguiSprite != null)
		{
			mNguiSprite.nextSprite = frames[mIndex];
		}
	}
}
