/*
 * Tracks the life of an allied object the player must protect: its HUD life bar, staged warning
 * messages and damage particles. It reports mission failure when life reaches zero. Start
 * localizes the messages through the current mission and registers them with AvatarPlayback. After
 * a short delay, Start names the target and creates its HUD bar. ApplyDamage drives everything
 * after that. A player collision can knock the target out at once when destroyOnPlayerCol is set.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class DamageParticles
{
    public GameObject particle;
    /// <summary>
    /// The particle turns on once the remaining life fraction falls below this threshold.
    /// </summary>
    public float percentage;//0-1

    public bool IsActive
    {
        get { return this.particle.activeInHierarchy; }
    }    

    public void Enable()
    {
        particle.SetActive(true);
    }

}

public class DeffendTarget : MonoBehaviour {
    public string defendName;

    public int life;
    public bool showMessage;
    
    /// <summary>
    /// Set this value to true one in the apps for correct captions
    /// </summary>
    public bool useL8nTag;

    /// <summary>
    /// Set this value to true to show the old English default Defend target
    /// </summary>
    public bool ignoreL8n;

    public AvtMessage[] messages;
    public AvtMessage deathMessage;

    public bool showParticle;
    public bool destroyOnPlayerCol;
    public bool useArrow;
    
    public GameObject arrow;

    public DamageParticles[] particles;

    private int startLife;
    private float lifeMsgAmnt;

    private int test;

    IEnumerator Start()
    {
        startLife = life;
        if (messages != null && messages.Length > 0)
        {
            // This is integer division. For example, life 100 with three messages gives a band
            // width of 33.
            lifeMsgAmnt = life / messages.Length;
        }
        
        AvatarPlayback avtpl = AvatarPlayback.Instance;
        for (int i = 0; i < messages.Length; i++)
        {
            messages[i].msg = MissionManager.Instance.currentMission.GetLocalizedMsg(messages[i].tag);
            avtpl.CreateMessage(messages[i]);
        }
        deathMessage.msg = MissionManager.Instance.currentMission.GetLocalizedMsg(deathMessage.tag);
        avtpl.CreateMessage(deathMessage);


        yield return new WaitForSeconds(0.2f);

        // With ignoreL8n set, the inspector name is kept. Otherwise, useL8nTag treats defendName
        // as a lookup key; without it, the generic M_DEF_NAME string is used.
        if (!ignoreL8n)
        {
            if (useL8nTag)
            {
                defendName = MissionManager.Instance.currentMission.GetLocalizedMsg(defendName);
            }
            else
            {
                defendName = MissionManager.Instance.currentMission.GetLocalizedMsg("M_DEF_NAME");
            }
        }

        HUD.Instance.CreateTgtLifeBar(defendName);
    }

	public void ApplyDamage(int damage){
        if (life <= 0)
        {
            return;
        }
        life -= damage;
        if (showMessage)
        {
            CallMessage();
        }
        if (showParticle && life > 0)
        {
            // For example, 40 of 100 life gives 0.4, which enables every inactive particle whose
            // percentage is above 0.4.
            float lifeTgt = (float)life / (float)startLife;
            for (int i = 0; i < particles.Length; i++)
            {
                if (!particles[i].IsActive && particles[i].percentage > lifeTgt)
                {
                    particles[i].Enable();
                }

            }          

        }
        if (life <= 0)
        {
            if (!deathMessage.Played)
            {
               AvatarPlayback.Instance.Play(deathMessage);
            }
            Debug.Log("Mission failed on Deff tgt");
            // Failure goes through MissionManager, which records it on the player and tells
            // GameController the mission failed.
            MissionManager.Instance.DeffTargetDestr();
            if (useArrow)
            {
                arrow.SetActive(false);
            }

        }
        else
        {
            /// calc percent to Hud
            float prop = (float)life / (float)startLife ;
            HUD.Instance.DefendTargetHit(prop);

        }
    }

    void CallMessage()
    {
        // Messages play in reverse band order. Band j covers life strictly between j and j+1 band
        // widths and plays messages[Length-1-j]. With a width of 33 and three messages, life 50
        // plays messages[1] and life 20 plays messages[2]. The Played flag stops a message from
        // repeating.
        int i = messages.Length - 1 ;
        for (int j = 0; j < messages.Length; j++)
        {
            if (life > j * lifeMsgAmnt && life < (j + 1) * lifeMsgAmnt  && !messages[i - j].Played)
            {
                AvatarPlayback.Instance.Play(messages[i - j]);
            }

        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!destroyOnPlayerCol)
        {
            return;
        }


        if (other.CompareTag("Player"))
        {
            // Deals the full starting life so the target dies and failure is reported, then deals
            // 200 damage to the player's airplane.
            ApplyDamage(startLife);
            AirplaneMotion.Instance.ApplyDamage(200f);
            gameObject.SetActive(false);
        }
    }

}
