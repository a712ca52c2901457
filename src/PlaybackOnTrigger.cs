/*
 * Plays the next message of its group when a Player-tagged collider enters, then deactivates
 * itself so it fires only once.
 */
using UnityEngine;

public class PlaybackOnTrigger : MonoBehaviour
{
    public enum PlayON { ENTER, EXIT }

    public PlayON playOn;
    public MessageGroup msg;

    void Start()
    {
        msg.CreateMessages();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AvatarPlayback.Instance.Play(msg.NextMessage());
            gameObject.SetActive(false);
        }
    }
}
