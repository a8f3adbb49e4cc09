/*
 * Shows a coin amount in an input field; on submit, parses the label text with int.Parse and sends
 * it to PutToSetProfileCoins without a callback.
 */
using UnityEngine;

public class CoinRewardSystem_CheatCode : MonoBehaviour {

	[SerializeField] private UIInput coinInput;

	private CoinRewardSystem coinRewardSystemRef;



    public void SetUp(CoinRewardSystem coinRewardSystemRef, int coinAmount) {
		this.coinRewardSystemRef = coinRewardSystemRef;

		coinInput.label.text = coinAmount.ToString();

	} // func.



	public void SubmitToSetCoins() {
		coinRewardSystemRef.PutToSetProfileCoins(int.Parse(coinInput.label.text), null);

	} // func.



} // class.
