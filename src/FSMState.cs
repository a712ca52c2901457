/*
 * Base AI state whose init, update, timed update and exit hooks do nothing unless overridden.
 */
using UnityEngine;

public class FSMState : MonoBehaviour {

    public virtual void OnInit()
    {

    }

    public virtual void OnUpdate()
    {

    }

    public virtual void OnLazyUpdate( float dt )
    {

    }

    public virtual void OnExit()
    {

    }
}
