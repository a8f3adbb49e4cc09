/*
 * Drives the menu's panels: Start hides every panel and shows only the menu, and the credit button
 * slides the credit panel in from the left. The back button cancels any running switch and
 * restores the menu. Both switch coroutines follow one pattern: preset the incoming panel's scale
 * or position, activate it, start a one-second NGUI tween to its normal state, and deactivate the
 * outgoing panel once that second has passed.
 */
using UnityEngine;
using System.Collections;

public class EscapeRoomScriptManager : MonoBehaviour 
{
    public GameObject gamePanel;
    public GameObject lightPanel;
    public GameObject darkPanel;
    public GameObject popupPanel;
    public GameObject mainGUIPanel;
    public GameObject menuPanel;
    public GameObject creditPanel;

    public GameObject popupSpriteObject;
    public Sprite redSprite;
    public Sprite yellowSprite;

    void Start () 
    {
        // Deactivates all seven panels first, so only the menu is active whatever state the scene
        // was saved in.
        OffAllPanels();
        menuPanel.SetActive(true);
    }
    
    void Update () 
    {
        
    }

    public void PlayGameButtonFunction()
    {
    }

    public void CreditButtonFunction()
    {
        // The menu is hidden at once, so the coroutine's own later deactivation of it changes
        // nothing; going back stops the coroutine, so it cannot hide the menu shown again.
        menuPanel.SetActive(false);
        creditPanel.SetActive(true);
        StartCoroutine(Start2PanelsSwitchingUsingPositionChanging(menuPanel, creditPanel));
    }

    public void BackMenuFromCreditFunction()
    {
        // Stops every coroutine on this component, including a switch still waiting to hide the
        // menu.
        StopAllCoroutines();
        creditPanel.SetActive(false);
        menuPanel.SetActive(true);
    }

    void OffAllPanels()
    {   
        gamePanel.SetActive(false);
        lightPanel.SetActive(false);
        darkPanel.SetActive(false);
        popupPanel.SetActive(false);
        mainGUIPanel.SetActive(false);
        creditPanel.SetActive(false);
        menuPanel.SetActive(false);
    }

    void ChangePopupSprite(GameObject in_popupSpriteObject, Sprite in_sprite)
    {
        popupSpriteObject.GetComponent<UI2DSprite>().sprite2D = in_sprite;
    }

    IEnumerator Start2PanelsSwitchingUsingScaling (GameObject in_panelToOff, GameObject in_panelToOn)
    {
        in_panelToOn.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        in_panelToOn.SetActive(true);
        
        TweenScale.Begin(in_panelToOn, 1.0f, new Vector3(1f, 1f, 1f));

        yield return new WaitForSeconds(1.0f);
        
        in_panelToOff.SetActive(false);
    }

    IEnumerator Start2PanelsSwitchingUsingPositionChanging (GameObject in_panelToOff, GameObject in_panelToOn)
    {
        // The panel starts 1500 units left of its local origin and travels there over one second.
        in_panelToOn.transform.localPosition = new Vector3(-1500f, 0f, 0f);
        in_panelToOn.SetActive(true);
        
        TweenPosition.Begin(in_panelToOn, 1.0f, new Vector3(0.0f, 0.0f, 0.0f));
        
        yield return new WaitForSeconds(1.0f);
        
        in_panelToOff.SetActive(false);
    }
}
