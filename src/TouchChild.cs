/*
 * Holds a local rectangle; its Render and SetPosition methods are empty.
 */
using UnityEngine;

public class TouchChild {

	public Rect localRect;

	public virtual void Render()
	{
	
	}

	public void SetPosition(Rect rect)
	{
	
	}
}
