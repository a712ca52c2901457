using System;

	/// <summary>
	/// Contract for the game's online services: sign-in with separate callbacks for signed-in and
	/// not signed-in, plus reporting of missions, purchases, kills and achievements.
	/// </summary>
	public interface IFOGameServices
	{
		void Setup();
		void LogIfNotLogged(Action logged_callback, Action not_logged_callback);

		void MissionCompleted(int missionID);
		void GotFiveStar();
		void AirplaneBought(string airplaneID);
		void CampaignCompleted(string campaign);
		void EnemyKilledStep(string[] aID, int[] totalStep);
		void GenericEnemyKilled();
		void KeyEnemyKilled(string aID);
		void UnlockAchievement(string aID);

	}
