/*
 * Canvas-based chooser for the control type. Start hides it, and Show stores a selected and a back
 * action and then activates the object. Either choice hides it, sets the movement mode in
 * StateKeeper, plays the confirm sound, rebuilds GameInput, reports the choice to
 * GameEventsManager and calls the selected action.
 */
using UnityEngine;
using UnityEngine.Events;

public class ChooseControllerUI : MonoBehaviour
{

	#region Fields
	System.Action onSelected;
	System.Action onBackAction;

	public UnityEvent onBack;
	#endregion

	#region Unity_Callbacks
	// Use this for initialization
	void Start()
	{
		Hide();
	}
	#endregion


	#region Methods
	public void Show(System.Action selectedAction, System.Action backAction)
	{
		onSelected	 = selectedAction;
		onBackAction = backAction;
		gameObject.SetActive(true);
	}


	public void Back ()
	{
		Hide();
		// The inspector event fires before the optional code action.
		onBack.Invoke();

		if (onBackAction != null)
			onBackAction();
	}


	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		// Escape only acts while the object is active, because Unity does not call Update on
		// inactive objects.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Back();
		}
	}

	public void ChoosedTouch()
	{
		Hide();
		SetTouchScreen();
	    
	    GameEventsManager.Instance.ChoosedControlType("Touch");

		onSelected();
	}

	public void ChoosedAccel()
	{
		Hide();
		SetAccelerometer();
	    
	    GameEventsManager.Instance.ChoosedControlType("Accelerometer");

		onSelected();
	}

	void SetTouchScreen()
	{
		StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		AudioHolder.Instance.Confirm ();
		GameInput.Instance.Setup();
	}

	void SetAccelerometer()
	{
		StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		AudioHolder.Instance.Confirm ();
		GameInput.Instance.Setup();
	}
	#endregion


}
