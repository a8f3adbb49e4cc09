/*
 * Tracks which colliders sit inside this trigger, without duplicates, for P337_Highlighter to read
 * and then clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class P337_HighlightCollider : MonoBehaviour 
{
	private List<Collider> colliderInside = new List<Collider> ();
	
	private void OnTriggerEnter (Collider other)
	{
		if (!colliderInside.Contains (other)) 
		{
			colliderInside.Add (other);
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (colliderInside.Contains (other)) 
		{
			colliderInside.Remove (other);
		}
	}

	public void Clear ()
	{
		colliderInside.Clear ();
	}

	public List<Collider> GetContent ()
	{
		// Sorts in place by block highlightIndex, so each collider needs a P337_IceBlock; returns
		// the live list, not a copy.
		colliderInside.Sort ((x, y) => x.GetComponent<P337_IceBlock> ().highlightIndex.CompareTo(y.GetComponent<P337_IceBlock>().highlightIndex));

		return colliderInside;
	}
}
