/*
 * Holds one inspector-set StateKeeper game mode value and has no behaviour of its own.
 */
using UnityEngine;

public class GameModeDebug : MonoBehaviour {

    public StateKeeper.gameMode gameMode;
}
