/*
 * Coroutines shared by several scripts. Die waits the given seconds (scaled time) and then ends the
 * stage through GameController, logging whether the stage ended in success.
 */
using UnityEngine;
using System.Collections;

public static class StaticMethods
{
	public static IEnumerator Die(float waitTime, bool success)
	{
		yield return new WaitForSeconds(waitTime);

		Debug.Log(success ? "Stage completed" : "Stage failed");

		if (GameController.Instance)
			GameController.Instance.EndStage();
	}
}
