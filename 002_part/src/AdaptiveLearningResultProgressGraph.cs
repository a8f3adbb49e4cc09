/*
 * Animates a line chart of adaptive learning progress together with a running time label.
 * RunGraphAnimation is a coroutine: it first clears any earlier chart. For each result after the
 * first, it spawns a line segment from the previous point and grows its sprite height each frame
 * at chartAnimationSpeed units per second, while moving the timer toward the running total of time
 * used. After the last segment, a star or a plain point scales in at the final point, chosen by
 * whether the result passed. Spawned lines are kept in chartLineObjectList so that ClearGraph can
 * destroy them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdaptiveLearningResultProgressGraph : MonoBehaviour {

	[SerializeField]
	private UILabel resultTimer    			= null;
	[SerializeField]
	private string resultTimerPrefix		= string.Empty;
	[SerializeField]
	private UI2DSprite endStar    			= null;
	[SerializeField]
	private UI2DSprite endPoint    			= null;
	[SerializeField]
	private GameObject chartLine 	        = null;
	[SerializeField]
	private Transform chartLineContainer 	= null;
	[SerializeField]
	private float chartAnimationSpeed 	= 500f;

	private List<GameObject> chartLineObjectList 	= new List<GameObject>();

	public IEnumerator RunGraphAnimation (AdaptiveLearningManager.AdaptiveLearningResult resultData) {
		ClearGraph();
		List<AdaptiveLearningManager.ResultProgress> resultList = null; 
		if(resultData != null) {
			resultList = resultData.GetGraphResult();
		}
		if(resultList != null && resultList.Count > 0) {
			// Each star is worth 54.4 units of height above an 8 unit offset, so 2 stars give y =
			// 116.8.
			float _initYPos				= resultList[0].GetNumberOfStars() * 54.4f + 8f;
			Vector3 _lastPos			= new Vector3(0f, _initYPos, 0f);
			float _lastTime 			= Time.time;
			float _distance 			= 0;
			float _moveSpeed			= chartAnimationSpeed; 
			float _totalTimeUsed		= 0;
			float _timer				= 0;
			// The first result only sets the start point. With a single result no line is drawn,
			// but the end marker still appears there.
			for(int i = 1; i < resultList.Count; i++) {
				AdaptiveLearningManager.ResultProgress res	= resultList[i];
				// A progress rate of 1 reaches x = 575, and a rate of 0.5 gives x = 287.5.
				float _nextPosX		= res.GetProgressRate() * 575; 
				float _nextPosY		= res.GetNumberOfStars() * 54.4f + 8f; 
				Vector3 _nextPos	= new Vector3(_nextPosX, _nextPosY, 0);
				GameObject _chartLineObj = Instantiate(chartLine.gameObject);
				_chartLineObj.transform.SetParent(chartLineContainer, false);
				_chartLineObj.transform.localPosition	= _lastPos;
				chartLineObjectList.Add(_chartLineObj);
				// The length is truncated to an integer and then padded by 4, so a distance of
				// 100.7 gives 104.
				float _lineHeight	= (int)Vector3.Distance(_lastPos, _nextPos) + 4f;
				float _spriteHeight = 0;
				float _angle = Mathf.Atan2(_nextPos.y - _lastPos.y, _nextPos.x - _lastPos.x) * 180 / Mathf.PI;

				// Atan2 gives the angle from the x axis. Subtracting 90 degrees turns the sprite's
				// height axis along the segment, because the sprite grows by height.
				_chartLineObj.transform.localEulerAngles	= new Vector3(0,0,_angle - 90f);
				_chartLineObj.SetActive(true);

				_totalTimeUsed	+= res.GetTimeUsed();

				float elapsedTime	= 0;

			    // _distance holds movement earned from elapsed time. Any surplus left after
			    // finishing a segment carries into the next one, so one long frame can complete
			    // several segments without yielding.
			    do {
			        if (_distance <= 0) {
						yield return null;
			            _distance = (Time.time - _lastTime) * _moveSpeed;
			        }

			        if (_distance > _lineHeight - _spriteHeight) {
						_distance -= (_lineHeight - _spriteHeight);
						_spriteHeight = _lineHeight;
						_timer = _totalTimeUsed;
			        }
			        else {
			            _spriteHeight += _distance;
			            _distance = 0;
			        }

			        if (_spriteHeight > _lineHeight) {
						_spriteHeight = _lineHeight;
			        }
					
					// While a segment grows, the timer moves from _timer toward the running total
					// in step with the drawn fraction of the segment.
					elapsedTime	= Mathf.Lerp(_timer, _totalTimeUsed, _spriteHeight / _lineHeight);
					System.TimeSpan _timeSpan	= System.TimeSpan.FromSeconds(elapsedTime);
					// Flooring TotalHours lets times over a day show total hours instead of
					// wrapping, so 90061 seconds shows 25:01:01.
					UpdateResultTimer(System.Convert.ToInt32(System.Math.Floor(_timeSpan.TotalHours)), _timeSpan.Minutes, _timeSpan.Seconds);
					_chartLineObj.GetComponentInChildren<UI2DSprite>().height 	= (int)_spriteHeight;
					_lastTime = Time.time;
			    }while (_spriteHeight < _lineHeight);
				_lastPos	= _nextPos;
			}

			// resultData cannot be null here, because resultList is only set from it.
			if(resultData.GetIsPassed()) {
				endStar.gameObject.SetActive(true);
				endStar.transform.localPosition		= _lastPos;
				endStar.transform.localScale		= new Vector3(0,0,1);
				TweenScale.Begin(endStar.gameObject, 0.5f, new Vector3(0.6f, 0.6f, 1)).method = UITweener.Method.EaseOut;
			}
			else {
				endPoint.gameObject.SetActive(true);
				endPoint.transform.localPosition		= _lastPos;
				endPoint.transform.localScale			= new Vector3(0,0,1);
				TweenScale.Begin(endPoint.gameObject, 0.5f, new Vector3(0.6f, 0.6f, 1)).method = UITweener.Method.EaseOut;
			}
		}
	}

	public void ClearGraph () {
		endStar.gameObject.SetActive(false);
		endPoint.gameObject.SetActive(false);
		UpdateResultTimer(0, 0, 0);
		if(chartLineObjectList.Count > 0) {
			for(int a = 0; a < chartLineObjectList.Count; a++) {
				Destroy(chartLineObjectList[a]);
			}
			chartLineObjectList.Clear();
		}
	}

	private void UpdateResultTimer (int hours, int minutes, int seconds) {
		// D2 pads each part to at least two digits, so 5 minutes shows as 05.
		resultTimer.text	= resultTimerPrefix + string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
	}

}
