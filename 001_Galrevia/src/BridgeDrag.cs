/*
 * Lets a tile be dropped onto one of five bridge steps and keeps the manager's per-step empty
 * flags matching the step the tile holds. On release, OnPress tests steps 1 to 5 in order and acts
 * on the first marker in reach. A free step, or the one the tile already holds, takes the tile; an
 * occupied step or a miss sends it back to its remembered local position. Update records that
 * position when the manager raises posremember.
 */
using UnityEngine;

public class BridgeDrag : MonoBehaviour 
{
	public BridgeGameManager manager;
	/// <summary>
	/// Local position a rejected tile returns to; this class writes it only in Update, on a manager
	/// request.
	/// </summary>
	public Vector3 defaultpos;
	public UILabel childlabel;
	public UI2DSprite sprite;
	/// <summary>
	/// Step this tile occupies, 1 to 5, or 0 for none; while nonzero the manager's matching
	/// stepNEmpty flag is false, and this value is what lets the tile free that flag when it
	/// leaves.
	/// </summary>
	public int step = 0;
	private bool rememberpos;

	void Start()
	{
		
	}

	void Update()
	{
		// The manager flag is cleared by the first instance whose Update sees it, so only that
		// instance records its position for a given request.
		if(manager.posremember)
		{
			rememberpos = true;
			manager.posremember = false;
		}

		if(rememberpos)
		{
			defaultpos = this. transform.localPosition;
			rememberpos = false;
		}
	}

	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			// A world-space distance of 0.08 or less counts as a drop on a marker; the else-if
			// chain means step 1 wins if two markers are both in range.
			if(Vector3.Distance(this.transform.position, manager.step1num.transform.position) <= 0.08)
			{
				// Accepting the tile's own step lets it be dropped back where it sits without
				// being rejected as occupied.
				if(manager.step1Empty || step == 1)
				{

					// Snap targets are fixed world positions, one layout for difficulty 2 or lower
					// and another above.
					if(manager.difficulty <=2 )
					{
						this. transform.position = new Vector3(-0.239f, 4.8326f, 0f);
					}

					else
					{
						this. transform.position = new Vector3(-0.2801f, 4.8323f, 0f);
					}
					
					// Free the step held before the move: a tile on step 3 dropped on a free step
					// 1 sets step3Empty true, then step becomes 1 and step1Empty false.
					if(step == 2)
					{
						manager.step2Empty = true;
					}
					if(step == 3)
					{
						manager.step3Empty = true;
					}
					if(step == 4)
					{
						manager.step4Empty = true;
					}
					if(step == 5)
					{
						manager.step5Empty = true;
					}
					step = 1;
					manager.step1Empty = false;
				}
				else
				{
					// An occupied step sends the tile home and frees any step it held.
					ReleaseStep();
					this.transform.localPosition = defaultpos;
				}
			}
			else if (Vector3.Distance(this.transform.position, manager.step2num.transform.position) <= 0.08)
			{
				if(manager.step2Empty || step == 2)
				{
					if(manager.difficulty <=2 )
					{
						this. transform.position = new Vector3(-0.014f, 4.8324f, 0f);
					}

					else
					{
						this. transform.position = new Vector3(-0.1455f, 4.8319f, 0f);
					}
					if(step == 1)
					{
						manager.step1Empty = true;
					}
					if(step == 3)
					{
						manager.step3Empty = true;
					}
					if(step == 4)
					{
						manager.step4Empty = true;
					}
					if(step == 5)
					{
						manager.step5Empty = true;
					}
					step = 2;
					manager.step2Empty = false;
				}
				else
				{
					ReleaseStep();
					this.transform.localPosition = defaultpos;
				}
			}
			else if (Vector3.Distance(this.transform.position, manager.step3num.transform.position) <= 0.08)
			{
				if(manager.step3Empty || step == 3)
				{
					if(manager.difficulty <=2 )
					{
						this. transform.position = new Vector3(0.2119f, 4.8324f, 0f);
					}

					else
					{
						this. transform.position = new Vector3(-0.0108f, 4.8323f, 0f);
					}
					if(step == 1)
					{
						manager.step1Empty = true;
					}
					if(step == 2)
					{
						manager.step2Empty = true;
					}
					if(step == 4)
					{
						manager.step4Empty = true;
					}
					if(step == 5)
					{
						manager.step5Empty = true;
					}
					step = 3;
					manager.step3Empty = false;
				}
				else
				{
					ReleaseStep();
					this.transform.localPosition = defaultpos;
				}
			}
			else if (Vector3.Distance(this.transform.position, manager.step4num.transform.position) <= 0.08)
			{
				if(manager.step4Empty || step == 4)
				{
					if(manager.difficulty <=2 )
					{
						this. transform.position = new Vector3(-0.203f, 5.023f, 0f);
					}

					else
					{
						this. transform.position = new Vector3(0.1265f, 4.8323f, 0f);
					}
					if(step == 1)
					{
						manager.step1Empty = true;
					}
					if(step == 2)
					{
						manager.step2Empty = true;
					}
					if(step == 3)
					{
						manager.step3Empty = true;
					}
					if(step == 5)
					{
						manager.step5Empty = true;
					}
					step = 4;
					manager.step4Empty = false;
				}
				else
				{
					ReleaseStep();
					this.transform.localPosition = defaultpos;
				}
			}
			else if (Vector3.Distance(this.transform.position, manager.step5num.transform.position) <= 0.08)
			{
				if(manager.step5Empty || step == 5)
				{
					if(manager.difficulty <=2 )
					{
						this. transform.position = new Vector3(-0.203f, 5.023f, 0f);
					}

					else
					{
						this. transform.position = new Vector3(0.2606f, 4.8323f, 0f);
					}
					if(step == 1)
					{
						manager.step1Empty = true;
					}
					if(step == 2)
					{
						manager.step2Empty = true;
					}
					if(step == 3)
					{
						manager.step3Empty = true;
					}
					if(step == 4)
					{
						manager.step4Empty = true;
					}
					step = 5;
					manager.step5Empty = false;
				}
				else
				{
					ReleaseStep();
					this.transform.localPosition = defaultpos;
				}
			}
			else
			{
				// Missed every marker: give back any held step, clear step and go home.
				if(step == 1)
				{
					manager.step1Empty = true;
				}

				if(step == 2)
				{
					manager.step2Empty = true;
				}

				if(step == 4)
				{
					manager.step4Empty = true;
				}

				if(step == 3)
				{
					manager.step3Empty = true;
				}
				if(step == 5)
				{
					manager.step5Empty = true;
				}
				step = 0;
                this.transform.localPosition = defaultpos;
            }
		}
	}

	/// <summary>
	/// Marks the held step empty and sets step to 0, so a tile sent home leaves no step marked
	/// taken.
	/// </summary>
	private void ReleaseStep()
	{
		if(step == 1) manager.step1Empty = true;
		if(step == 2) manager.step2Empty = true;
		if(step == 3) manager.step3Empty = true;
		if(step == 4) manager.step4Empty = true;
		if(step == 5) manager.step5Empty = true;
		step = 0;
	}
}
