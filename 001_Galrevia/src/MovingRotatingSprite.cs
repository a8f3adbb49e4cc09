/*
 * Hides a sprite, then cycles forever through a random delay, a spawn at a random local point in
 * spawnBox with a random angle, a spinning drift in a random direction until it passes size-based
 * bounds, and another delay. Awake caches the renderer and color and starts the one coroutine that
 * drives every step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class MovingRotatingSprite : MonoBehaviour
{
	
	public float spawnStartTimerMin = 2.0f;
	public float spawnStartTimerMax = 5.0f;
	
	public float spawnEndTimerMin = 8.0f;
	public float spawnEndTimerMax = 10.0f;
	
	
	public float maxStartRandomRotationRateZ = 360.0f;
	public float minStartRandomRotationRateZ = 0.0f;
    public float minRandomRotationRateZ = 10.0f;
    public float maxRandomRotationRateZ = 100.0f;
    public float moveSpeed = 1.0f;
    public Rect spawnBox;
    public Rect moveDirection; 

	private SpriteRenderer sRend;
	private Color initColor;
	
    void Awake()
	{
		sRend = this.GetComponent<SpriteRenderer>();
		if(sRend != null)
		{
			initColor = sRend.color;
			// Hidden until the first spawn; the original color is kept and restored when the
			// sprite spawns.
			sRend.color = Color.clear;
		}
    	StartCoroutine(DoThings());
	}
	
	/// <summary>
	/// The loop runs only while a SpriteRenderer was found in Awake.
	/// </summary>
	private IEnumerator DoThings()
	{
		yield return null;
		while(sRend != null)
		{
			{
				float timer = Random.Range(spawnStartTimerMin, spawnStartTimerMax);
				while(timer > 0)
				{
					yield return null;
					timer -= Time.deltaTime;
				}
			}
		
			// With spawnBox x -5 and width 10, the float Random.Range puts x anywhere from -5 to
			// 5.
			float posX = spawnBox.x + Random.Range(0, spawnBox.width);
			float posY = spawnBox.y + Random.Range(0, spawnBox.height);
			transform.localPosition = new Vector3(posX, posY);
			transform.rotation = Quaternion.Euler(0, 0, Random.Range(minStartRandomRotationRateZ, maxStartRandomRotationRateZ));
			sRend.color = initColor;
	
			// The sprite shows for one frame at its spawn point before it starts moving.
			yield return null;
			
			posX = moveDirection.x + Random.Range(0, moveDirection.width);
			posY = moveDirection.y + Random.Range(0, moveDirection.height);

			float rotationRate = Random.Range(minRandomRotationRateZ, maxRandomRotationRateZ);
			// Normalizing keeps only the direction, so moveSpeed alone sets the distance per
			// second.
			Vector3 currentMoveDirection = new Vector3(posX, posY).normalized;
			
			// Each axis is checked by absolute value. With spawnBox x -5 and width 10, movement
			// stops once |x| reaches 15.
			while(
				Mathf.Abs(transform.localPosition.x) < Mathf.Abs(spawnBox.x) + Mathf.Abs(spawnBox.width) &&
				Mathf.Abs(transform.localPosition.y) < Mathf.Abs(spawnBox.y) + Mathf.Abs(spawnBox.height) )
			{
				transform.localPosition += currentMoveDirection * moveSpeed * Time.deltaTime;
				transform.Rotate(0, 0, rotationRate * Time.deltaTime);
				
				yield return null;
			}
			
			
			{
				float timer = Random.Range(spawnEndTimerMin, spawnEndTimerMax);
				while(timer > 0)
				{
					yield return null;
					timer -= Time.deltaTime;
				}
			}
			yield return null;
		}
	}
}
