/*
 * On Awake, loads the specialMisisons music set into the assigned MusicController.
 */
using UnityEngine;

public class MusicPackSelector : MonoBehaviour
{
  //Pack to load musics
  public MusicContainer specialMisisons;
  public MusicController music;
  void Awake()
  {
    music.LoadMusics (specialMisisons);
  }
}
