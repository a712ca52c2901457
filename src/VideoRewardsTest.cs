/*
 * Test hooks for the rewarded video singleton: Load requests an ad, and Show plays one if ready or
 * requests one otherwise.
 */
using UnityEngine;
using AD;

public class VideoRewardsTest : MonoBehaviour 
{

	public void Load ()
	{
		RewardedADsManager reward = RewardedADsManager.Instance;
		reward.Load();
	}
	
	public void Show ()
	{
		RewardedADsManager reward = RewardedADsManager.Instance;

		if (reward.IsLoaded())
		{
			reward.Show();
		}
		else
		{
			reward.Load();
		}
	}
}
