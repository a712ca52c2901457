/*
 * Fills a message group with text from a CSV asset for the current language. It then registers the
 * messages with the avatar player without localizing them again. Play sends the group's next
 * message in turn.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupMessagePlayer : MonoBehaviour
{
    public TextAsset localizedStrings;
    public MessageGroup groupMessage;

    Dictionary<string, Dictionary<string, string>> texts;

    private void Start()
    {
        LocalizeStrings();
        groupMessage.CreateMessagesNonLocalized();
    }

    public void LocalizeStrings()
    {
        if (localizedStrings == null)
        {
            Debug.Log("Localized Strings file not found.");
            return;
        }

        texts = CSVReader.ReadAndParse(localizedStrings);

        string lang = StateKeeper.Instance.lang;

        foreach (AvtMessage msg in groupMessage.messages)
        {
            // Dictionary indexing throws if the tag or the language column is missing from the
            // CSV.
            msg.msg = texts[msg.tag][lang];
        }
    }

    public void Play()
    {
        AvatarPlayback.Instance.Play(groupMessage.NextMessage());
    }
}
