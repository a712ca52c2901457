/*
 * Holds the in-game music clips and the mission completed and failed clips.
 */
using UnityEngine;

public class MusicContainer : MonoBehaviour
{
  public AudioClip[] inGameMusics;
  public AudioClip completedMusic;
  public AudioClip failedMusic;
}
