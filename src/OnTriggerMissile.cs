/*
 * Fires missiles at the player for as long as the player stays inside this trigger volume.
 * Entering the volume plays a warning message, turns on the HUD warning and the looping audio, and
 * starts the KeepShooting coroutine. Leaving the volume stops all of them. The coroutine launches
 * one missile every shootInterval seconds until the current mission is marked successful.
 */
using UnityEngine;
using System.Collections;

public class OnTriggerMissile : MonoBehaviour {

    public GameObject missile;
    public Vector3 launchPos;
    public float shootInterval;
    public MessageGroup warningMsg;
    public MessageGroup incomingMsg;
    
    private Transform target;

    // Use this for initialization
    void Start () {
        // The target is cached once, at Start. Missiles are placed around the mover's transform,
        // not around the collider that entered the trigger.
        target = MoverController.Instance.transform;
        warningMsg.CreateMessages();
        incomingMsg.CreateMessages();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AvatarPlayback.Instance.Play(warningMsg.NextMessage());
            HUD.Instance.ConstantWarning();
            GetComponent<AudioSource>().Play();
            StartCoroutine("KeepShooting");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            StopCoroutine("KeepShooting");
            HUD.Instance.StopConstantWarning();
            GetComponent<AudioSource>().Stop();
        }
    }

    IEnumerator KeepShooting()
    {
        Player player = Player.Instance;
        Debug.Log("player.Id " + player.Id);

        // The loop condition is read again after every interval, so a mission success ends the
        // launches once the current wait finishes.
        while (!player.currentMission.success)
        {
            yield return new WaitForSeconds(shootInterval);
            AvatarPlayback.Instance.Play(incomingMsg.NextMessage());
            Shoot();
            // Stops the alarm sound as soon as the airplane's life is zero or below.
            if (AirplaneMotion.Instance.life <= 0)
            {
                GetComponent<AudioSource>().Stop();
                StopCoroutine("KeepShooting");
            }
        }
        GetComponent<AudioSource>().Stop();
    }

    private void Shoot()
    {
        // The launch point is shifted from the player by launchPos.y and launchPos.z along the
        // world axes. launchPos.x is not added; it sets the width of a random sideways spread. For
        // example, launchPos (10, 5, -20) with the player at (0, 100, 500) gives an x between -10
        // and 10, a y of 105 and a z of 480.
        Vector3 currPos = new Vector3(target.position.x, target.position.y + launchPos.y, target.position.z + launchPos.z);
        currPos.x += Random.Range(-launchPos.x, launchPos.x);
        Instantiate(missile, currPos, target.rotation);
    }

}
