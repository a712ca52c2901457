/*
 * Gives an enemy a picture-in-picture view: a second camera, a frame sprite, a name label and a
 * life bar. Start sizes the camera and builds the UI once, then hides it; ActivateCamera asks the
 * shared EnemyCameraControl for the slot, which calls Activating to stretch the frame open before
 * the camera and name appear. DetachCamera shakes the view on death, closes it and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using Easing;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// True from Activating until DeactivateCamera; gates the look-at in FixedUpdate and whether
    /// CameraOff asks the shared control to hide.
    /// </summary>
    bool isCamActive;
    Rect labelPos;
	public GameObject camObj;

	[HideInInspector]
	public string enemyName;


	UISprite camFrame;
    UITextInstance enemyNameText;
	UIProgressBar lifeBar;
	
	
	
	float shakeDelta=1f;

	
	
	Vector3 position;
	Vector3 scale;

	DamageReceiver damageReceiver;

	// Use this for initialization
	void Start () 
    {	
		Rect enemyCamPixelRect=camObj.GetComponent<Camera>().pixelRect;
		
		// Pixel rect y counts from the bottom, so this lowers the view by 5% of screen height; the
		// rect then grows 15% in width and height, e.g. 200x100 becomes 230x115.
		enemyCamPixelRect.y-=Screen.height*0.05f;
		
		camObj.GetComponent<Camera>().pixelRect = enemyCamPixelRect;
		
		enemyCamPixelRect.width+=enemyCamPixelRect.width*0.15f;
		
		enemyCamPixelRect.height+=enemyCamPixelRect.height*0.15f;
		
		camObj.GetComponent<Camera>().pixelRect = 	enemyCamPixelRect;
		
		enemyCamPixelRect.y=Screen.height-enemyCamPixelRect.y-enemyCamPixelRect.height; //convert to Screen Space Y

		
		// With y now from the top, moving up 5% of y and growing height by the same amount keeps
		// the bottom edge where it was.
		float upOffSet = enemyCamPixelRect.y*0.05f;
		
		enemyCamPixelRect.y-=upOffSet;
		enemyCamPixelRect.height+=upOffSet;

		
		camFrame = UIManager.Instance.GetEnemyCameraFrame(0,(int)enemyCamPixelRect.y,enemyCamPixelRect.width+enemyCamPixelRect.width*0.06f,enemyCamPixelRect.height+enemyCamPixelRect.height*0.1f);
		camFrame.autoRefreshPositionOnScaling = true;

		Rect holderRect = new Rect(0,0,4f,1.2f);
		holderRect = RectUtility.PropToRect(holderRect);

	    holderRect.width = Screen.height * 0.06f;

		lifeBar = UIProgressBar.create(UIManager.Instance.uiGameplay,"simplelifebar.png",(int)holderRect.x,(int)holderRect.y);
		lifeBar.setSize(holderRect.width,holderRect.height);
		lifeBar.UpdateWidth();
		lifeBar.color = UIManager.Instance.enemyLifeNormColor;
		lifeBar.zIndex=-15;

		lifeBar.hidden=true;


		holderRect.width= enemyCamPixelRect.width;

		holderRect.y = enemyCamPixelRect.y-holderRect.y;
		holderRect.x += enemyCamPixelRect.x;

		Rect enemyNameRect = holderRect;
		enemyNameRect.x += 0.02f*Screen.width;

		enemyNameText = UIManager.Instance.GetEnemyText((int)enemyNameRect.x,(int)enemyNameRect.y,enemyNameRect.width,enemyNameRect.height*1.5f);

		position = camFrame.position;
		scale = new Vector3(camFrame.scale.x,camFrame.scale.y,camFrame.scale.z);


		// Drawn above other cameras and clearing only depth, so the scene stays visible around the
		// view.
		camObj.GetComponent<Camera>().depth = 100f;
        camObj.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        camObj.GetComponent<Camera>().useOcclusionCulling = false;
        camObj.GetComponent<Camera>().renderingPath = RenderingPath.VertexLit;
        DeactivateCamera();
	}
	

	
	void FixedUpdate () 
	{
		if(isCamActive && camObj != null)
		{
			transform.LookAt(AirplaneMotion.Instance.transform);
		}
		
	}
	
	public void SetLifebarValue(float val)
	{
		lifeBar.value =val;
		// val runs from 0 to 1: 0 gives the danger color, 1 the normal color, 0.5 an even blend;
		// exactly 0 also hides the name.
		lifeBar.color =  Color.Lerp(UIManager.Instance.enemyLifeDangerColor,UIManager.Instance.enemyLifeNormColor,val);

		if(val == 0)
		{
			enemyNameText.hidden =true;
		}
	}
	
	public void lifeBarPosition(Vector3 refPos,float iconHalf)
	{
		lifeBar.pixelsFromBottomLeft((int)(refPos.y-2*iconHalf),(int)(refPos.x-iconHalf));
	}

	public void HideLifeBar(bool hide)
	{
		lifeBar.hidden = hide;
	}

	public void ActivateCamera()
	{	
		lifeBar.hidden=false;
		lifeBar.alphaFromTo(1.5f,0,1,Linear.easeIn);
		EnemyCameraControl.Instance.Show(this);
	}

	public void Activating()
	{
		
		isCamActive = true;
		// The camera stays off while the frame opens; ShowingIn turns it on at the end.
		camObj.GetComponent<Camera>().enabled = false;
		camFrame.hidden = false;
		ShowIn();
	}

    private void ShowIn()
    {
        StopCoroutine("ShowingOff");
        StartCoroutine("ShowingIn");
    }

    IEnumerator ShowingIn()
    {
        float scaleY = scale.y;

        camFrame.localScale = new Vector3(camFrame.localScale.x, 0, camFrame.localScale.z);

        // Grows 0.1 per step about every 0.015 s, so a target of 1 takes ten steps; the last step
        // can end slightly above scale.y.
        while (camFrame.localScale.y < scaleY)
        {

            camFrame.localScale = new Vector3(camFrame.localScale.x, camFrame.localScale.y + 0.1f, camFrame.localScale.z);

            camFrame.position = position;

            yield return new WaitForSeconds(0.015f);

        }



        enemyNameText.text = enemyName;
        enemyNameText.hidden =false;
        camObj.GetComponent<Camera>().enabled = true;
        
    }

    IEnumerator ShowingOff()
    {

        while (camFrame.localScale.y > 0.1f)
        {

            camFrame.localScale = new Vector3(camFrame.localScale.x, camFrame.localScale.y - 0.1f, camFrame.localScale.z);

            camFrame.position = position;

            yield return new WaitForSeconds(0.015f);
        }

        DeactivateCamera();
    }

    public void CameraOff()
    {
        lifeBar.hidden = true;
        if (isCamActive)
        {
            EnemyCameraControl.Instance.Hide(this);
        }
    }
	public void AnimateCameraOff()
	{
		camObj.GetComponent<Camera>().enabled=false;		
        enemyNameText.hidden = true;
		
		lifeBar.hidden=true;
		StopCoroutine("ShowingIn");
		StartCoroutine("ShowingOff");
	}

	public void DeactivateCamera()
	{
		camObj.GetComponent<Camera>().enabled=false;
		isCamActive = false;
		camFrame.hidden = true;
		enemyNameText.hidden = true;				
		// Stops both animations so a running open cannot re-enable the camera afterwards.
		StopCoroutine("ShowingIn");
		StopCoroutine("ShowingOff");

	}
	
	public void DetachCamera()
	{		
		// Expects the enemy to sit under a parent object, which is what gets removed from target
		// lock.
		LockTarget.Instance.RemoveTarget(transform.parent.gameObject);

		camObj.GetComponent<Camera>().backgroundColor = Color.red;
		StartCoroutine(AfterDeathLock());
	}	

	IEnumerator AfterDeathLock()
	{
		Vector3 pos = camObj.transform.localPosition;
		
		float shake = 0;
		
		// 25 fixed steps of random jitter up to shakeDelta, the same on all three axes, restoring
		// the rest position after each step.
		for(int i=0;i<25;i++)
		{
			shake = Random.Range(-shakeDelta,shakeDelta);
			
			camObj.transform.localPosition = new Vector3(pos.x+shake,pos.y+shake,pos.z+shake);
			yield return new WaitForFixedUpdate();
			camObj.transform.localPosition = pos;
		}

        CameraOff();

		yield return new WaitForSeconds(1f);

		Destroy(gameObject);
	}
}
