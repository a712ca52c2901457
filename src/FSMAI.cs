/*
 * Holds one FSMState and forwards Unity's per-frame Update to its OnUpdate. ChangeState only swaps
 * the reference and calls neither OnExit nor OnInit.
 */
using UnityEngine;

public class FSMAI : MonoBehaviour {

    #region Members
    protected FSMState currentState;
    #endregion

    #region Methods
    
    public void Init()
    {
        if (currentState)
        {
            currentState.OnInit();
        }
    }

    void Update()
    {
        currentState.OnUpdate();
    }

    public void ChangeState( FSMState newstate )
    {
        this.currentState = newstate;
    }

    #endregion
}
