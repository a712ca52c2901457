/*
 * Single shared coordinator that lets only one enemy's picture-in-picture camera show at a time;
 * Show ignores requests while one is showing, and the Hide calls animate the current one off and
 * free the slot.
 */
using UnityEngine;
using Easing;

public class EnemyCameraControl : MonoBehaviour
{
    static EnemyCameraControl instance;
    public static EnemyCameraControl Instance
    {
        get
        {
            return instance;
        }
    }

    bool showing;
    public EnemyController current;

    void Awake()
    {
        if (instance != null)
        {

            Destroy(gameObject);
            return;
        }

        instance = this;
    }

	public void  Show(EnemyController cont)
    {
		if(showing)return;
		showing = true;

		current = cont;
		current.Activating();
	}
	public void Hide(EnemyController cont)
	{
		if(ReferenceEquals(current,cont))
		{
			current.AnimateCameraOff();

			showing = false;
		}
		else
		{
			cont.DeactivateCamera();
		}
	}
	
	public void Hide()
	{
		if(showing)
		{
			current.AnimateCameraOff();
			
			showing = false;

		}
		
	}

    /// <summary>
    /// Switches the current camera off at once without clearing showing, so later Show calls stay
    /// blocked until a Hide.
    /// </summary>
    public void Disable()
    {
        if (current)
        {
            current.DeactivateCamera();
        }
    }

}
