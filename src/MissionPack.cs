using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionPack : MonoBehaviour
{
  //Pack to load inicial missions
  public Campaign specialMissionFreeCampaign;

  //In this form MissionManager can load the campaign from gameObjects
  public Campaign getCampaign()
  {
    return specialMissionFreeCampaign;
  }

  public List<Mission> GetMissions(){
    return getCampaign ().missions;
  }

  public string[] GetTips(){
    return getCampaign ().GetTips();
  }
}
