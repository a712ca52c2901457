/*
 * Tracks rented airplanes by name, each with a count of missions left. The lazily created
 * singleton charges coins and records a rental in TryRentAirplane, and each MissionCompleted
 * lowers that airplane's count, removing the entry when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirplaneRental : MonoBehaviour {
	[System.Serializable]
	private class RentedData {
		public string rentalName;
		public int duration;
	}

	private static AirplaneRental instance;

	public static AirplaneRental Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject ("AirplaneRental");
				instance = go.AddComponent<AirplaneRental> ();
				GameObject.DontDestroyOnLoad (go);
				instance.Setup ();
			}
			return instance;
		}
	}

	private List<RentedData> rentals;


	protected void Setup(){
		rentals = new List<RentedData> ();
	}

	public bool IsAirplaneRented( Airplane airp ){
		for (int i = 0; i < rentals.Count; i++) {
			if( airp.pName.Equals( rentals[i].rentalName) ){
				return true;
			}
		}
		return false;
	}

	public bool TryRentAirplane( Airplane airp ){
		// Fails without taking coins if the airplane isn't coin-priced or the player can't afford
		// it.
		if (!airp.costCoins) {
			return false;
		}

		if (!WeldaNoIAP.Instance.HasEnoughCoin (airp.coinsPrice) ) {
			return false;
		}

		WeldaNoIAP.Instance.TakeCoins (airp.coinsPrice);
		Rented (airp);
		return true;
	}

	protected void Rented( Airplane airp ){
		RentedData data = new RentedData ();
		data.rentalName = airp.pName;
		data.duration = airp.rentalDuration;
		rentals.Add (data);
	}

	/// <summary>
	/// A rentalDuration of 2 is removed after two ticks; the loop stops after its first removal, so
	/// any later duplicate entries go unchanged on that tick.
	/// </summary>
	protected void RentalTick( Airplane airp ){
		for (int i = 0; i < rentals.Count; i++) {
			if( airp.pName.Equals( rentals[i].rentalName) ){
				rentals[i].duration -= 1;

				if( rentals[i].duration <= 0 ){
					rentals.RemoveAt( i );
					break;
				}
			}
		}
	}

	public void MissionCompleted( Airplane airp ){
		RentalTick (airp);
	}
	public void AirplaneDestroyed(){
	}
}
