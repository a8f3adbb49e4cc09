/*
 * Stretches this widget over a parent that holds a UIPanel, anchoring top and right to 1 and
 * bottom and left to 0 with no offsets. The coroutine waits one frame after UpdateAnchors before
 * adding AnchoredUiBasedOnPlatform to the parent and passing it the parent and this transform.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class GuiContentForPcMac : MonoBehaviour
{
	void Awake()
	{
	}

	private IEnumerator RunUpdatingAnchors()
	{
		Transform _thisTransform = transform;
		UIWidget _thisUiWidget = GetComponent<UIWidget>();
		Transform _parentTransform = _thisTransform.parent;
		if (_parentTransform != null)
		{
			UIPanel _parentUiPanel = _parentTransform.GetComponent<UIPanel>();
			if (_parentUiPanel != null)
			{
				_thisUiWidget.updateAnchors = UIRect.AnchorUpdate.OnEnable;

				_thisUiWidget.topAnchor.Set(_parentTransform, 1f, 0f);
				_thisUiWidget.bottomAnchor.Set(_parentTransform, 0f, 0f);
				_thisUiWidget.leftAnchor.Set(_parentTransform, 0f, 0f);
				_thisUiWidget.rightAnchor.Set(_parentTransform, 1f, 0f);
				_thisUiWidget.UpdateAnchors();

				yield return null;

				AnchoredUiBasedOnPlatform _anchoredUi = _parentTransform.gameObject.AddComponent<AnchoredUiBasedOnPlatform>();
				_anchoredUi.UpdateAnchoredUIs(_parentTransform, _parentTransform,
					_thisTransform, _thisTransform);
			}
		}
	}
}
