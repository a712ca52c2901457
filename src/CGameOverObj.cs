/*
 * Serializable pair of a game-over texture and its sound.
 */
using System;
using UnityEngine;

[Serializable]
public class CGameOverObj
{
    public CGameOverObj()
    {
    }


    public Texture2D gameOverTex;
    public AudioClip gameOverSound;
}
