/*
 * Holds avatar messages and hands them out in round-robin order. Both create methods register
 * every message with the avatar player; CreateMessages first replaces each message's text through
 * Localization by its tag.
 */
using UnityEngine;

[System.Serializable]
public class MessageGroup
{
    public AvtMessage[] messages;

    int index = 0;

    public AvtMessage NextMessage()
    {
        AvtMessage m = messages[index];
                
        index++;
        // The index wraps, so with three messages successive calls return 0, 1, 2, 0.
        if(index >= messages.Length)
        {
            index = 0;
        }

        return m;
    }

    public void CreateMessages()
    {
        for (int i = 0; i < messages.Length; i++)
        {
            AvtMessage msg = messages[i];

            msg.msg = Localization.GlobalStr(msg.tag);
            AvatarPlayback.Instance.CreateMessage(msg);
        }
    }

    public void CreateMessagesNonLocalized()
    {
        for (int i = 0; i < messages.Length; i++)
        {
            AvtMessage msg = messages[i];

            AvatarPlayback.Instance.CreateMessage(msg);
        }
    }

}
