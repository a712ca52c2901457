/*
 * Holds achievement ID lists and step counts per enemy; EnemyKilledEvent references a set of them
 * and counts as valid only when that set is non-null and non-empty.
 */
using UnityEngine;


public class AchievementsInfo:MonoBehaviour
{
	public string[] achievementIDs;
	public string[] iOSachievementsIDS;
	
	
	public bool isMultipleSteps;
	public int[] steps;

	public string[] AchievementIDs {
		get 
		{
			return achievementIDs;
			
		}
	}
}

public class EnemyKilledEvent : MonoBehaviour 
{
	public AchievementsInfo[] achievements;

	public bool IsValid()
	{
		if(achievements == null)
		{
			return false;
		}

		if(achievements.Length==0)
		{
			return false;
		}

		return true;
	}
}
