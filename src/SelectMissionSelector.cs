/*
 * Sends a campaign selection to either the legacy picker or the carousel picker, according to a
 * mode saved in PlayerPrefs; the carousel is used when nothing is saved. Each path invokes its
 * setup event first and then its selected event with the campaign.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelectMissionSelector : MonoBehaviour {
	
	public	UnityEvent	onBack;

	public	UnityEvent			onLegacySetup;
	public	CampaignEvent		onLegacySelected;
	
	public UnityEvent		onCarouselSetup;
	public CampaignEvent	onCarouselSelected;
	
    // Player Prefs
    const string playerPrefsKey = "campSelectMode";
    const int LEGACY = 0;
    const int CAROUSEL = 1;

    // to reload the follow campaign
    protected Campaign selectedCampaign;

	void Start ()
	{
		
	}

    public void Back ()
    {
        // Back
        onBack.Invoke();
    }

	// Campaign Callback
	public void CampaignSelected (Campaign campaign)
	{
        selectedCampaign = campaign;

        // A stored value other than 0 or 1 matches no case, so nothing happens.
        switch(GetMode()) {

            case LEGACY:
                CampaignSelectedLegacy(campaign);
                break;

            case CAROUSEL:
                CampaignSelectedCarousel(campaign);
                break;
         
        }
	}
	
	void CampaignSelectedLegacy (Campaign campaign)
	{
		onLegacySetup.Invoke();
		onLegacySelected.Invoke(campaign);
	}
	
	void CampaignSelectedCarousel (Campaign campaign)
	{
		onCarouselSetup.Invoke();
		onCarouselSelected.Invoke(campaign);
	}

    int GetMode ()
    {
        // CAROUSEL is returned when the key is missing.
        return PlayerPrefs.GetInt(playerPrefsKey,CAROUSEL);
    }

    // Options menu

    public void SetLegacyMode ()
    {
        
        // A new mode takes effect on the next CampaignSelected; Reload applies it to the last
        // campaign.
        PlayerPrefs.SetInt(playerPrefsKey,LEGACY);
    }
    
    public void SetCarouselMode ()
    {
        PlayerPrefs.SetInt(playerPrefsKey,CAROUSEL);
    }

    public void Reload()
    {
        // Before any selection this passes a null campaign on to the events.
        CampaignSelected(selectedCampaign);
    }
	
}
