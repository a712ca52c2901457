/*
 * Maps each pilot event in the Message enum to its own message group and plays that group's next
 * message through the avatar player. Start localizes and registers every group once. Only the
 * missile warning is rate-limited, by a countdown that Update decreases each frame. Missile alerts
 * that arrive inside that window are dropped, not queued.
 */
using UnityEngine;

public class PilotMessages : MonoBehaviour
{

    public MessageGroup incomingMissile;
    public MessageGroup planeHit;
    public MessageGroup planeHitHard;
    public MessageGroup targetDestroyed;
    public MessageGroup playerOutsideMap;
    public MessageGroup missionCompleted;
    public MessageGroup missionFailed;
    public MessageGroup death;

    /// <summary>
    /// Seconds left before another incoming-missile message may play; zero or below means the
    /// warning is ready.
    /// </summary>
    float incomingTime = 0;

    public enum Message { INCOMING_MISSILE, PLANE_HIT, PLANE_HIT_HARD, TARGET_DESTROYED, PLAYER_OUTSIDE_MAP, MISION_COMPLETE, MISSION_FAILED, DEATH }

    /// <summary>
    /// Exposed through Instance; Awake sets it to the first object to wake and destroys any later one.
    /// </summary>
    static PilotMessages instance;
    public static PilotMessages Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        incomingMissile.CreateMessages();
        planeHit.CreateMessages();
        planeHitHard.CreateMessages();
        targetDestroyed.CreateMessages();
        playerOutsideMap.CreateMessages();
        missionCompleted.CreateMessages();
        missionFailed.CreateMessages();
        death.CreateMessages();
    }

    private void Update()
    {
        // The countdown stops once it reaches zero or below, so it may end slightly negative,
        // which still counts as ready.
        if (incomingTime > 0)
        {
            incomingTime -= Time.deltaTime;
        }
    }

    public void PlayMessage(Message msg)
    {
        switch (msg)
        {
            case Message.INCOMING_MISSILE:
                // Example: a warning at t=0 sets the countdown to 15, so a second call at t=10 is
                // ignored and one at t=16 plays.
                if (incomingTime <= 0)
                {
                    AvatarPlayback.Instance.Play(incomingMissile.NextMessage());
                    incomingTime = 15;
                }
                break;
            case Message.PLANE_HIT:
                AvatarPlayback.Instance.Play(planeHit.NextMessage());
                break;
            case Message.PLANE_HIT_HARD:
                AvatarPlayback.Instance.Play(planeHitHard.NextMessage());
                break;
            case Message.TARGET_DESTROYED:
                AvatarPlayback.Instance.Play(targetDestroyed.NextMessage());
                break;
            case Message.PLAYER_OUTSIDE_MAP:
                AvatarPlayback.Instance.Play(playerOutsideMap.NextMessage());
                break;
            case Message.MISION_COMPLETE:
                AvatarPlayback.Instance.Play(missionCompleted.NextMessage());
                break;
            case Message.MISSION_FAILED:
                AvatarPlayback.Instance.Play(missionFailed.NextMessage());
                break;
            case Message.DEATH:
                AvatarPlayback.Instance.Play(death.NextMessage());
                break;
            default:
                break;
        }
    }
}
