/*
 * Adds nothing to PathFollower; its only role is to be a separate component type.
 */
using UnityEngine;

public class Boing : PathFollower {

}
