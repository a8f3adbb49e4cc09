/*
 * When the screen is narrower than a 9:16 portrait aspect, this adds or reuses a CameraCrop on
 * every camera that exists at Start and gives each the target aspect. It then instantiates the
 * background camera prefab and applies every crop. One frame later it re-runs each AnchorFollower
 * found. Screens as wide or wider than 9:16 are left untouched. The crop list is filled only here
 * and is read by UpdateCameraCrop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraCropManager : MonoBehaviour
{
    Vector2 targetAspect = new Vector2(9, 16);
    private List<CameraCrop> cameraCropList = new List<CameraCrop>();
    // Use this for initialization
    void Start()
    {
        bool wantHorzCrop = false;

        float screenAspect = (float)Screen.width / (float)Screen.height;
        float TargetAspect = targetAspect.x / targetAspect.y;

        // Example: 1080x2400 gives 0.45, below 0.5625, so cropping turns on; 1080x1920 gives
        // exactly 0.5625 and is not cropped.
        if (screenAspect < TargetAspect)
        {
            wantHorzCrop = true;
        }
        else
        {
            wantHorzCrop = false;
        }
        if (wantHorzCrop)
        {
            Camera[] _cameras = FindObjectsOfType<Camera>();

            for (int cameraIndex = 0, _length = _cameras.Length; cameraIndex < _length; cameraIndex++)
            {
                Camera _camera = _cameras[cameraIndex];
                if (_camera.gameObject != null)
                {
                    CameraCrop _temp = _camera.GetComponent<CameraCrop>();
                    if (_temp == null)
                    {
                        _temp = _camera.gameObject.AddComponent<CameraCrop>();
                    }
                    _temp.SetTargetAspect(targetAspect.x, targetAspect.y);
                    cameraCropList.Add(_temp);
                }
            }
            GameObject _backgroundCameraPrefab = Instantiate(Resources.Load("Prefabs/Camera_Background")) as GameObject;
            UpdateCameraCrop();
            StartCoroutine(RunUpdatingAnchorFollower());
        }
    }
    void UpdateCameraCrop()
    {
        for (int cameraCropIndex = cameraCropList.Count, i = 0; i < cameraCropIndex; i++)
        {
            cameraCropList[i].UpdateCrop();
        }
    }
    IEnumerator RunUpdatingAnchorFollower()
    {
        // Followers are gathered before the one-frame wait, so any follower created during that
        // frame is not repositioned.
        AnchorFollower[] _anchorFollowers = FindObjectsOfType<AnchorFollower>();
        if (_anchorFollowers.Length > 0)
        {
            yield return null;
            int _anchorFollowersLength = _anchorFollowers.Length;
            for (int anchorFollowerIndex = 0; anchorFollowerIndex < _anchorFollowersLength; anchorFollowerIndex++)
            {
                _anchorFollowers[anchorFollowerIndex].Execute();
            }
        }

    }
}
