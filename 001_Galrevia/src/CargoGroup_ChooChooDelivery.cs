/*
 * Holds the pieces revealed when a cargo box breaks, with multiply signs between them. Initialize
 * collects only direct children of boxGroup and multiplyGroup, inactive ones included. List order
 * therefore follows the hierarchy, and multiplyList[i] is the sign shown after box i.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CargoGroup_ChooChooDelivery : MonoBehaviour {
    public Transform boxGroup;
    public Transform multiplyGroup;
    public List<CargoBase_ChooChooDelivery> boxList;
    public List<Transform> multiplyList;

	public bool isSelect;

    public void Initialize(){
		boxList = new List<CargoBase_ChooChooDelivery>();
		multiplyList = new List<Transform>();

        boxList.AddRange(boxGroup.GetComponentsInChildren<CargoBase_ChooChooDelivery>(true).Where(x => x.transform.parent == boxGroup));
		multiplyList.AddRange(multiplyGroup.GetComponentsInChildren<Transform>(true).Where(x=>x.parent == multiplyGroup));

        boxList.ForEach(x => x.SetHighLightActive(false));
        boxList.ForEach(x => x.ResetObject());
    }

    public void ResetObject(){
        if (boxList.Count > 0){
            boxList.ForEach(x => x.ResetObject());
            boxList.ForEach(x => x.gameObject.SetActive(false));
            multiplyList.ForEach(x => x.gameObject.SetActive(false));
        }
    }

    public IEnumerator RunAnimationEffect(string text, int boxNumber){
        boxList.ForEach(x => x.gameObject.SetActive(false));
        multiplyList.ForEach(x => x.gameObject.SetActive(false));

        // Reveals boxNumber pieces a quarter second apart, with a sign after each one except the
        // last. For example, 3 gives box, sign, box, sign, box. Pieces given the text "?" become
        // submit areas.
        for (int i = 0; i < boxNumber; i++){
            boxList[i].gameObject.SetActive(true);
            boxList[i].SetupWholeNumber(text, text == "?");
            yield return new WaitForSeconds(0.25f);

            if (i != boxNumber - 1){
				multiplyList[i].gameObject.SetActive(true);
            }

            boxList[i].SetHighLightActive(isSelect);
        }
    }

	public List<CargoBase_ChooChooDelivery> ActiveBoxsInList(){
		return boxList.Where(x => x.gameObject.activeSelf == true).ToList();

	}
}
