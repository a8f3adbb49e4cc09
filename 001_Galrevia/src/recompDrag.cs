/*
 * Handles releasing a number tile in a two-stage recomposition activity, working through flags and
 * UI references on the manager. In stage one a tile dropped near its matching ones or tens input
 * is hidden and its label is added to that input's sum; one dropped on the wrong input tweens
 * back. When all twelve OnesTensChild tiles are hidden, the ones and tens buttons are enabled. In
 * stage two tiles go to one final input, and hiding both second-stage groups unlocks the final
 * buttons.
 */
using UnityEngine;

public class recompDrag : MonoBehaviour
{
	public RecompManager manager;
	public GameObject OnesInput;
	public GameObject TensInput;
	public GameObject LastInputdrag;
	public UILabel OnesInputlabel;
	public UILabel TensInputlabel;
	public UILabel Mylabel;
	public UILabel Lastlabel;
	public bool ones;
	/// <summary>
	/// Start overwrites both this initializer and any Inspector value, so rejected tiles tween to
	/// (10, 32, 0).
	/// </summary>
	public Vector3 prevPos = new Vector3(0, 350, 0);

	void Start()
	{
		prevPos = new Vector3 (10, 32, 0);
	}

	void OnPress(bool isPressed)
	{
		// Runs on press as well as release; the ones and tens portals switch to portal4 only when
		// stage one completes.
		manager.TensPortal.sprite2D = manager.portal3;
		manager.OnesPortal.sprite2D = manager.portal3;

		if (!isPressed) 
		{
			if (!manager.stage2) 
			{
				// The ones and tens tests are separate ifs, and a release near neither input
				// leaves the tile where it was dropped.
				if (Mathf.Abs (Vector3.Distance (this.transform.position, OnesInput.transform.position)) <= 0.25f) 
				{
					if (ones) 
					{
						this.gameObject.SetActive (false);
						manager.sfxplayer.clip = manager.sfxs [2];
						manager.sfxplayer.Play ();
						// Firstone is shared on the manager, so the first ones tile replaces the
						// label text and later ones append with a plus; tiles labelled 3 then 5
						// give 3+5.
						if (manager.Firstone) 
						{
							OnesInputlabel.text = Mylabel.text;
							manager.Firstone = false;
						} 
						else 
						{
							OnesInputlabel.text = OnesInputlabel.text + "+" + Mylabel.text;
						}
					} 
					else 
					{
						Debug.Log ("cc");
						TweenPosition.Begin (this.gameObject, 0.5f, prevPos);
					}
				}
			
				if (Mathf.Abs (Vector3.Distance (this.transform.position, TensInput.transform.position)) <= 0.25f) 
				{
					if (ones) 
					{
						Debug.Log ("cc");
						TweenPosition.Begin (this.gameObject, 0.5f, prevPos);
					} 
					else 
					{
						this.gameObject.SetActive (false);
						manager.sfxplayer.clip = manager.sfxs [2];
						manager.sfxplayer.Play ();
						if (manager.Firstten) 
						{
							TensInputlabel.text = Mylabel.text;
							manager.Firstten = false;
						} 
						else 
						{
							TensInputlabel.text = TensInputlabel.text + "+" + Mylabel.text;
						}
					}
				}
			
                // Checked after every stage-one release, so it fires on the release that hides the
                // last of the twelve tiles and on any later stage-one release while all stay
                // hidden.
                if (!manager.OnesTensChild[0].activeSelf && !manager.OnesTensChild[1].activeSelf && !manager.OnesTensChild[2].activeSelf && !manager.OnesTensChild[3].activeSelf
                && !manager.OnesTensChild[4].activeSelf && !manager.OnesTensChild[5].activeSelf && !manager.OnesTensChild[6].activeSelf && !manager.OnesTensChild[7].activeSelf
                && !manager.OnesTensChild[8].activeSelf && !manager.OnesTensChild[9].activeSelf && !manager.OnesTensChild[10].activeSelf && !manager.OnesTensChild[11].activeSelf) 				
				{
					manager.nextStage = true;
                    manager.paneltutorial.transform.localPosition = new Vector3(54, 54, 0);
                    manager.Tutorialtext.text = GameSetting.GetLocalizedString("Tap the + button to increase the value");
                    manager.tensplus.SetState(UIButtonColor.State.Normal, true);
                    manager.tensminus.SetState(UIButtonColor.State.Normal, true);
                    manager.tenssubmit.SetState(UIButtonColor.State.Normal, true);
                    manager.tensplus.GetComponent<BoxCollider2D>().enabled = true;
                    manager.tensminus.GetComponent<BoxCollider2D>().enabled = true;
                    manager.tenssubmit.GetComponent<BoxCollider2D>().enabled = true;
                    manager.Onesplus.SetState(UIButtonColor.State.Normal, true);
                    manager.Onesminus.SetState(UIButtonColor.State.Normal, true);
                    manager.Onessubmit.SetState(UIButtonColor.State.Normal, true);
                    manager.Onesplus.GetComponent<BoxCollider2D>().enabled = true;
                    manager.Onesminus.GetComponent<BoxCollider2D>().enabled = true;
                    manager.Onessubmit.GetComponent<BoxCollider2D>().enabled = true;
                    manager.TensPortal.sprite2D = manager.portal4;
                    manager.OnesPortal.sprite2D = manager.portal4;
                    // This class sets nextStage but never changes stage2 itself.
                    TweenPosition moveMonitor = TweenPosition.Begin(manager.monitor, 2f, new Vector3(27f, 494f, 0));
                    moveMonitor.method = UITweener.Method.BounceIn;
				
				}
			} 
			else 
			{
				Debug.Log (Mathf.Abs (Vector3.Distance (this.transform.position, LastInputdrag.transform.position)) );
				// Stage two uses a wider radius of 0.42 and one target for ones and tens tiles
				// alike; a miss leaves the tile in place.
				if (Mathf.Abs (Vector3.Distance (this.transform.position, LastInputdrag.transform.position)) <= 0.42f) 
				{
					// The first tile replaces the final label and sets FinalPortal to portal3;
					// later tiles append with a plus.
					if(manager.FirstLast)
					{
						Lastlabel.text = Mylabel.text;
						this.gameObject.SetActive (false);
						manager.FirstLast = false;
						manager.sfxplayer.clip = manager.sfxs[2];
						manager.sfxplayer.Play ();

						manager.FinalPortal.sprite2D = manager.portal3;

                    }
                    else
                    {
						Lastlabel.text = Lastlabel.text + "+" +Mylabel.text;
						this.gameObject.SetActive (false);
						manager.sfxplayer.clip = manager.sfxs[2];
						manager.sfxplayer.Play ();
					}
					// Checked only after a successful drop: once both second-stage groups are
					// hidden, FinalPortal shows portal4, the six final plus and minus buttons and
					// submit regain Normal state and colliders, and disableinput is cleared.
					if(!manager.secondstageones.gameObject.activeSelf && !manager.secondstagetens.gameObject.activeSelf )
					{
						manager.Tutorialtext.text = GameSetting.GetLocalizedString("Tap the up arrow to increase the value");
                        manager.FinalPortal.sprite2D = manager.portal4;
						manager.FinalOnesplus.SetState(UIButtonColor.State.Normal, true);
						manager.FinalOnesminus.SetState(UIButtonColor.State.Normal, true);
						manager.Finaltensplus.SetState(UIButtonColor.State.Normal, true);
						manager.Finaltensminus.SetState(UIButtonColor.State.Normal, true);
						manager.FinalHundredPlus.SetState(UIButtonColor.State.Normal, true);
						manager.FinalHundredMinus.SetState(UIButtonColor.State.Normal, true);
						manager.FinalOnesplus.GetComponent<BoxCollider2D>().enabled = true;
						manager.FinalOnesminus.GetComponent<BoxCollider2D>().enabled = true;
						manager.Finaltensplus.GetComponent<BoxCollider2D>().enabled = true;
						manager.Finaltensminus.GetComponent<BoxCollider2D>().enabled = true;
						manager.FinalHundredPlus.GetComponent<BoxCollider2D>().enabled = true;
						manager.FinalHundredMinus.GetComponent<BoxCollider2D>().enabled = true;
						manager.finalsubmit.SetState(UIButtonColor.State.Normal, true);
						manager.finalsubmit.GetComponent<BoxCollider2D>().enabled = true;

						manager.disableinput = false;

					}

				
				}

			}
		}
	}

	void Update()
	{
	}
}
