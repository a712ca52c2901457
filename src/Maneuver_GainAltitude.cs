/*
 * Climb maneuver that centres horizontal steering and pulls the nose up. It then polls once per
 * physics step until the airplane's height reaches desiredAltitude, and then invokes the
 * completion callback.
 */
using UnityEngine;
using System.Collections;

public class Maneuver_GainAltitude : Maneuver {

    public bool stabilizeHorizontal;

    public float desiredAltitude = 2000f;


    protected override IEnumerator Maneuvering()
    {
        airplane.SteerHorizontal(0f);
        airplane.SteerVertical(-1f);

        while (airplaneTransf.position.y < this.desiredAltitude)
        {
            //Check for pitch angle
            Vector3 euler = airplaneTransf.eulerAngles;
            float angleX = euler.x;
            float angleZ = euler.z;

            // Euler x from 330 to 345 is a nose-up pitch of 15 to 30 degrees. Pitch input is
            // released there and is not applied again inside this loop.
            if(angleX > 330f && angleX < 345f)
            {
                airplane.SteerVertical(0f);
            }

             yield return new WaitForFixedUpdate();
        }

        this.callback();
    }
}
