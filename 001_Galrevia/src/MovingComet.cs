/*
 * Repeats a comet pass forever: after a random 3 to 10 s pause, it places the comet at a random
 * point in spawnBox, tilts it and moves it until it drops below -1.3 in y, then pauses 5 to 13 s
 * more.
 */
using UnityEngine;
using System.Collections;

public class MovingComet : MonoBehaviour 
{
	public Rect spawnBox;
	public float minRandomRotationZ = 10f, maxRandomRotationZ = 100f;
	public float moveSpeed = 1f;

	void Awake()
	{
		StartCoroutine(DoThings());
    }

	IEnumerator DoThings()
	{
		yield return null;
		
		while (true)
		{
			for (float timer = Random.Range(3f, 10f); timer > 0; timer -= Time.deltaTime)
			{
				yield return null;
			}

			float posX = spawnBox.x + Random.Range(0f, spawnBox.width);
			float posY = spawnBox.y + Random.Range(0f, spawnBox.height);
			transform.localPosition = new Vector3(posX, posY, 0f);
			float angleZ = Random.Range(minRandomRotationZ, maxRandomRotationZ);
			transform.rotation = Quaternion.Euler(0f, 0f, angleZ);
			// An angle that makes transform.up point downward is mirrored to 180 minus it: 100
			// degrees gives 80, so the comet moves opposite its up vector, to the right and
			// slightly down.
			if (transform.up.y < 0f)
				transform.rotation = Quaternion.Euler(0f, 0f, 180f - angleZ);

			yield return null;

			// If the rotation never points the comet downward, this loop ends at once.
			while (transform.localPosition.y > -1.3f && transform.up.y > 0f)
			{
				transform.localPosition -= transform.up * moveSpeed * Time.deltaTime;
				yield return null;
			}
			
			for (float timer = Random.Range(5f, 13f); timer > 0; timer -= Time.deltaTime)
			{
				yield return null;
			}

			yield return null;
		}
	}
}
