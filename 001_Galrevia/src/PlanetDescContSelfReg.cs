/*
 * Declares two private fields but has no methods, so nothing ever sets or reads them.
 */
using UnityEngine;

public class PlanetDescContSelfReg : MonoBehaviour {

    private Transform uIManager;
    private ObjectRecorder objr;
}
