using UnityEngine;

/// <summary>
/// Shows spriteSelected while this avatar's world x is within SPRITE_CHANGE_THRESHOLD of zero, and
/// restores the original sprite once it leaves.
/// </summary>
public class AvatarSelection_AvatarAlter : MonoBehaviour
{
	const float SPRITE_CHANGE_THRESHOLD = 0.01f;
	
	UI2DSprite sRend;
	Sprite spriteOriginal;
	public Sprite spriteSelected;
	
	bool isCentered;
	
	// Use this for initialization
	void Start ()
	{
		sRend = GetComponent<UI2DSprite>();
		spriteOriginal = sRend.sprite2D;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Change sprite if is currently centered on.
		if(isCentered)
		{
			// The exit check runs first, so a sprite that leaves the centre this frame can only
			// re-enter on a later frame.
			if(Mathf.Abs(transform.position.x) > SPRITE_CHANGE_THRESHOLD)
			{
				isCentered = false;
				sRend.sprite2D = spriteOriginal;
			}	
		}
		// Change sprite if isn't currently centered on.
		if(!isCentered)
		{
			if(Mathf.Abs(transform.position.x) < SPRITE_CHANGE_THRESHOLD)
			{
				isCentered = true;
				sRend.sprite2D = spriteSelected;
			}
		}
	}
}
