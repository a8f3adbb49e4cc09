/*
 * Runs the planet-select screen. The player moves a ship straight up toward one planet while the
 * camera follows; once the ship is close enough, control is removed and an info popup opens.
 * Confirming starts a coroutine that flies the ship in two legs, plays a transition at the planet
 * and loads that planet's scene. Start also resets the shared level and games-played counters in
 * DataStorage_QuestionSolver to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemMenu_QuestionSolver : MonoBehaviour {
    public GameObject ui_Camera;
    public AudioSource BGM;
    public GameObject playerShip;
    public AudioSource playerShipSound;
    public ParticleSystem[] playerThrusters;
    public SystemMenu_PlanetInfo_QuestionSolver planet;
    public TweenScale sceneTransition;
    public GameObject planetMessage;
    public UILabel planetLabelHeader;
    public UILabel planetLabelBody;

    /// <summary>
    /// This flag gates both input and FixedUpdate; after Start nothing here sets it true again once
    /// the proximity check clears it.
    /// </summary>
    public bool bool_PlayerControllable;
    public bool bool_ShipMoved;
    public bool bool_focusOnPlanet;

    public float delayBeforeSceneLoad;
    public float playerShipMovementSpeed;
    public float playerShipLandingSpeed;
    public float distanceBetweenPlanetAndShipToStop;

    public string levelName;

    // Use this for initialization
    void Start () {
        BGM.Play ();
        bool_PlayerControllable = true;
        playerShip.transform.localPosition = new Vector3 (0f, -1700f, 0f);
        planetMessage.SetActive (false);
        foreach (var _thruster in playerThrusters) {
            _thruster.Stop ();
        }
        DataStorage_QuestionSolver.currentUserLevel = 0;
        DataStorage_QuestionSolver.currentGamePlayed = 0;
    }

    // Update is called once per frame
    void Update () {

    }

    public void movingShip () {
        if (bool_PlayerControllable) {
            bool_ShipMoved = true;
            playerShipSound.Play ();
            foreach (var _thruster in playerThrusters) {
                _thruster.Play ();
            }
        }
    }

    public void stopShip () {
        bool_ShipMoved = false;
        playerShipSound.Stop ();
        foreach (var _thruster in playerThrusters) {
            _thruster.Stop ();
        }
    }

    /// <summary>
    /// Each physics step, the camera closes a fraction of the gap to the ship, and a moving ship
    /// rises by playerShipMovementSpeed units.
    /// </summary>
    void FixedUpdate () {
        if (bool_PlayerControllable) {
            ui_Camera.transform.position = Vector3.Lerp (ui_Camera.transform.position, playerShip.transform.position, Time.deltaTime);

            if (bool_ShipMoved) {
                playerShip.transform.localPosition = new Vector3 (playerShip.transform.localPosition.x, playerShip.transform.localPosition.y + playerShipMovementSpeed, playerShip.transform.localPosition.z);
            }

            // Check for distance
            if (Vector3.Distance (planet.transform.localPosition, playerShip.transform.localPosition) < distanceBetweenPlanetAndShipToStop) {
                bool_focusOnPlanet = true;
                bool_ShipMoved = false;
                bool_PlayerControllable = false;
                // This freezes the ship, but this check does not stop the thrusters or the engine
                // sound.
                playerShip.GetComponent<BoxCollider2D> ().enabled = false;
                planetMessage.SetActive (true);
            }
        } else {
            // Runs on every fixed step while control is off, so the labels are refilled and the
            // popup tween is triggered again each step.
            planetLabelHeader.text = planet.planetInfoHeader;
            planetLabelBody.text = planet.planetInfoBody;
            planetMessage.GetComponent<TweenScale> ().PlayForward ();
            bool_PlayerControllable = false;
        }

        if (bool_focusOnPlanet) {
            // Only y moves, easing toward 522 while x and z stay where they are.
            ui_Camera.transform.localPosition = Vector3.Lerp (ui_Camera.transform.localPosition, new Vector3 (ui_Camera.transform.localPosition.x, 522f, ui_Camera.transform.localPosition.z), Time.deltaTime);
        }
    }

    public void EnterSelectedPlanet () {
        StartCoroutine (cEnterSelectedPlanet ());
    }

    private IEnumerator cEnterSelectedPlanet () {
        planetMessage.SetActive (false);
        playerShipSound.Play ();
        foreach (var _thruster in playerThrusters) {
            _thruster.Play ();
        }
        var _targetPos = Vector3.zero;
        // Each frame the lerp closes a fixed fraction of the distance and never lands exactly on
        // the target, so each leg ends within 4 units; a factor of 1 or more snaps straight to the
        // target.
        while (Vector3.Distance (playerShip.transform.localPosition, _targetPos) > 4.0f) {
            playerShip.transform.localPosition = Vector3.Lerp (playerShip.transform.localPosition, _targetPos, playerShipLandingSpeed * Time.deltaTime);
            yield return null;
        }
        playerShipSound.Stop ();
        foreach (var _thruster in playerThrusters) {
            _thruster.Stop ();
        }

        // The second leg lowers the ship to y = -500 with the engines off.
        _targetPos = new Vector3 (0f, -500f, 0f);
        while (Vector3.Distance (playerShip.transform.localPosition, _targetPos) > 4.0f) {
            playerShip.transform.localPosition = Vector3.Lerp (playerShip.transform.localPosition, _targetPos, playerShipLandingSpeed * Time.deltaTime);
            yield return null;
        }

        sceneTransition.gameObject.SetActive (true);
        sceneTransition.transform.position = planet.transform.position;
        // Gives the newly activated transition one frame before its tween starts.
        yield return null;
        sceneTransition.PlayForward ();
        yield return new WaitForSeconds (delayBeforeSceneLoad);
        levelName = planet.planetSceneName;
        // An empty scene name logs an error and the screen stays as it is.
        if (levelName != string.Empty) {
            Debug.Log ("Moving to scene: " + levelName);
            SceneManager.LoadScene (levelName);
        } else {
            Debug.LogError ("ERROR: Scene name to transition to is empty.");
        }
    }
}
