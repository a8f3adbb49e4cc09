/*
 * A cargo box showing a whole number with an exponent. When enableSpawnCargos is set, a click
 * breaks the box open into a row of smaller cargo pieces. The exponent label is parsed as the
 * piece count and capped at the group's box count. The break animation plays for half its length
 * before the group reveals the pieces one by one. After the reveal, the active pieces go to
 * SetHighlightCallback so the owner can use them as highlight targets.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class CargoBox_ChooChooDelivery : CargoBase_ChooChooDelivery
{
    public AudioClip breakSound;
    public NumberObject_ChooChooDelivery exponent;
    public GameObject exponentObject;
    public CargoGroup_ChooChooDelivery cargoGroup;
    public bool enableSpawnCargos;
    public Animator cargoAnimator;

    public Action<List<CargoBase_ChooChooDelivery>> SetHighlightCallback;

    public override void Initialize()
    {
        base.Initialize();
        if (cargoGroup != null)
        {
            cargoGroup.Initialize();
        }
        cargoAnimator = this.transform.GetChild(0).GetComponent<Animator>();
    }

    public override void ResetObject()
    {
        base.ResetObject();
        if (cargoGroup != null)
        {
            cargoGroup.ResetObject();
        }
        // The animator comes from the first child in Initialize, so Initialize has to run before
        // ResetObject.
        cargoAnimator.Play("Reset");
        SetExponentActive(true);
    }

    public void SetupExponent(string text, bool isSubmitArea)
    {
        exponent.SetLabel(text);
        exponent.SetHighlightActive(false);

        if (isSubmitArea)
        {
            submitPoint = new List<NumberObject_ChooChooDelivery>();
            currentLabel = null;
            currentLabel = exponent.GetUILable();
            submitPoint.Add(exponent);
        }
    }

    public void SetExponentActive(bool enable)
    {
        exponent.gameObject.SetActive(enable);
        exponentObject.SetActive(enable);
    }

	protected override void ClickAction()
	{
        if (enableSpawnCargos)
        {
            PlayCargoGroupAnimation();
        }
        else
        {
            base.ClickAction();
        }
	}

    public void PlayCargoGroupAnimation(){
        string text = exponent.GetLableString();
        Debug.Log(text);
        if (string.IsNullOrEmpty(text)){
            return;
        }

        int number = -1;
        // Non-numeric or negative exponent text leaves the box closed. Otherwise, "3" with a
        // five-box group reveals three pieces, and "7" is capped to five.
        if (!int.TryParse(text, out number))
        {
            number = -1;
        }

        if (number <0)
            return;

        if (number > cargoGroup.boxList.Count){
            number = cargoGroup.boxList.Count;
        }


        if (cargoGroup != null){
            StartCoroutine(RunCargoAnimation(wholeNumber.GetLableString(), number));
        }
    }

    public IEnumerator RunCargoAnimation(string text, int number){
        SetClickable(false);
        cargoAnimator.Play("Break");
        audioSource.PlayOneShot(breakSound,0.3f);
        yield return new WaitForSeconds(cargoAnimator.GetCurrentAnimatorStateInfo(0).length/2);
        yield return cargoGroup.RunAnimationEffect(text, number);

        if (SetHighlightCallback != null){
            SetHighlightCallback(cargoGroup.ActiveBoxsInList());
        }
    } 


}
