/*
 * On Awake, passes its airplane to every listed maneuver and to the climb maneuver. When a climb
 * finishes, it calls the airplane's ManeuverCompleted.
 */
using UnityEngine;


public class State_Maneuvering : FSMState {

    public AirplaneAI airplane;

    public Maneuver[] maneuversList;
    public Maneuver_GainAltitude gainAltitude;

    public void Awake()
    {
        if(maneuversList.Length > 0)
        {
            for(int i = 0;i < maneuversList.Length; i++)
            {
                maneuversList[i].airplane = airplane;
            }
        }

        gainAltitude.airplane = airplane;
    }

    public void ManouverGainAltitude(float targetAltitude)
    {
        // Set before starting, because the climb loop compares the height against it.
        gainAltitude.desiredAltitude = targetAltitude;
        gainAltitude.StartManouver(ManeuverCompleted);
    }

    void ManeuverCompleted()
    {
        airplane.ManeuverCompleted();
    
    }
    
}
