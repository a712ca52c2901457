/*
 * Inert state: every hook is the empty FSMState default.
 */
using UnityEngine;

public class StateNull : FSMState {

}
