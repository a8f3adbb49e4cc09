using UnityEngine;

/// <summary>
/// Ring of planet slots in the subsystem view: only as many planets as the subsystem has are shown,
/// and the slot after them can hold a "coming soon" planet.
/// </summary>
public class PlanetsSetter : MonoBehaviour
{
    public GameObject[] planets;
    public GameObject comingSoonPlanet;

    private int shownPlanetCount;

    /// <summary>
    /// Shows the first in_numOfPlanets slots and hides the rest.
    /// </summary>
    public void DisablePlanets(int in_numOfPlanets)
    {
        shownPlanetCount = Mathf.Min(in_numOfPlanets, planets.Length);

        for (int i = 0; i < planets.Length; i++)
        {
            planets[i].SetActive(i < shownPlanetCount);
        }
    }

    /// <summary>
    /// Puts the coming-soon planet in the first free slot; with every slot taken it stays hidden.
    /// </summary>
    public void ShowComingSoonPlanet()
    {
        if (shownPlanetCount < planets.Length)
        {
            comingSoonPlanet.transform.position = planets[shownPlanetCount].transform.position;
            comingSoonPlanet.SetActive(true);
        }
        else
        {
            comingSoonPlanet.SetActive(false);
        }
    }
}
