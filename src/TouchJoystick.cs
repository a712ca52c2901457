/*
 * Builds a knob sprite parented to a compass background on the gameplay UIToolkit layer, then
 * routes each frame's touches by phase to handlers that follow one owning finger. A touch landing
 * inside touchArea moves the background under it, and lifting that finger recentres the knob.
 */
using UnityEngine;

public class TouchJoystick : MonoBehaviour {
	
	public Rect joyProp,
				touchAreaProp;
	
	Rect joyPos,
		bgPos,
		touchArea;
	
	UISprite joystick,
				background;
	
	int fingerID = -1;
	float adjustment;
	
	void Start () {
		touchArea = RectUtility.PropToRect(touchAreaProp);
		
		bgPos = joyPos = RectUtility.PropToRectHSqr(joyProp);
		joyPos.width = joyPos.height = joyPos.height * 0.5f;
		
		adjustment = bgPos.height * 0.5f;
		
		UIToolkit tk = UIManager.Instance.uiGameplay;
		
		joystick = tk.addSprite("CIRCULO_MOVEL.png",(int)joyPos.x,(int)joyPos.y);
		joystick.setSize(joyPos.width, joyPos.height);
		
		background = tk.addSprite("compass.png",(int)joyPos.x,(int)joyPos.y);
		background.centerize();
		background.setSize(bgPos.width, bgPos.height);
		
		joystick.parentUIObject = background;
		joystick.centerize();
		joystick.positionCenter();
	}
	
	void Update () {
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				switch (touch.phase) {
					case TouchPhase.Began: TouchBegan(touch); break;
					case TouchPhase.Moved: TouchMoved(touch); break;
					case TouchPhase.Ended: TouchEnded(touch); break;
					case TouchPhase.Canceled: TouchEnded(touch); break;
				}
			}
		}
	}
	
	void TouchBegan(Touch touch) {
		// One finger owns the joystick at a time; -1 means free, and the first new touch claims it
		// even outside touchArea.
		if (fingerID != -1) return;
		
		fingerID = touch.fingerId;
		Vector2 p = touch.position;
		// Touch y counts up from the screen bottom; flipping it matches touchArea's top-left
		// origin.
		p.y = Screen.height - p.y;
		
		if (touchArea.Contains(p)) {
			// Arguments are top then left. Subtracting half the background height centres it on
			// the finger, e.g. height 100 and touch (300, 200) give top 150, left 250.
			background.pixelsFromTopLeft((int)(p.y - adjustment),(int)(p.x - adjustment));
		}
	}
	
	void TouchMoved(Touch touch) {
		if (touch.fingerId != fingerID) return;
	}
	
	void TouchEnded(Touch touch) {
		if (touch.fingerId != fingerID) return;
		fingerID = -1;
		
		joystick.positionCenter();
	}
	
	void OnGUI() {
		GUI.Box(touchArea, string.Empty);
		
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				Vector2 p = touch.position;
				p.y = Screen.height - p.y;
				
				GUI.Box(new Rect(p.x,p.y,20,20), string.Empty + touch.fingerId);
			}
		}
	}
}
