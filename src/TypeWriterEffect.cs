/*
 * Holds a text target and an interval; its per-frame update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TypeWriterEffect : MonoBehaviour
{
	public Text text;
	public float interval;

	void Start()
	{
	}

	void Update ()
	{
	}
}
