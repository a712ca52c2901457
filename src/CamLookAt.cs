/*
 * The hangar camera's look-at, switched on when the airplane takes off.
 */
public class CamLookAt : LookAtTarget {
}
