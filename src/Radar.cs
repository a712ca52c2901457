/*
 * Places a square radar on the GUI screen and draws blips rotated and scaled relative to a centre
 * object that follows the player with yaw only. Start sizes the radar as a fraction of screen
 * width and picks its centre from radarLocation. Update toggles a 0.5 s blink flag, moves the
 * centre object, and starts the death coroutine once when the player is gone. DrawBlip maps a
 * world object into the centre's local space, scales it by zoom and draws it only inside the
 * radar's radius. CreateRoundTexture paints concentric rings for a background.
 */
using UnityEngine;

public class Radar : MonoBehaviour {

	/// <summary>
	/// Screen anchors for the radar; Custom uses radarLocationCustom as its centre.
	/// </summary>
	public enum RadarLocations {
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
		Left,
		Center,
		Right,
		Custom
	}

	/// <summary>
	/// Fraction of screen width used for both sides; 0.2 on a 1920 px screen gives a 384 px square.
	/// </summary>
	public float radarSize = 0.2f;

	public Vector2 radarLocationCustom;

	public RadarLocations radarLocation = RadarLocations.BottomCenter;
	/// <summary>
	/// Pixels per world unit on the radar.
	/// </summary>
	public float radarZoom = 0.06f;
	public Texture2D playerMark;
	public Texture2D friendMark;
	public Texture2D carrierMark;
	public Texture2D enemyMark;
	public Texture2D missileMark;

	public bool radarBlip1Active;
	public string radarBlip1Tag;

	public bool radarBlip2Active;
	public string radarBlip2Tag;

	public bool radarBlip3Active;
	public string radarBlip3Tag;

	public bool radarBlip4Active;
	public string radarBlip4Tag;

	private static Radar instance;

	private GameObject _playerObject;
	private GameObject _centerObject;
	private int _radarWidth;
	private int _radarHeight;
	private Vector2 _radarCenter;
	private float blinkCounter;
	/// <summary>
	/// Flips every 0.5 s; while false, the target shown by EnemyLabel is not drawn, so it blinks.
	/// </summary>
	private bool isDrawTargetMark = true;
	private float currentRadarZoom;
	/// <summary>
	/// Set once the player is gone so the death coroutine starts only once.
	/// </summary>
	private bool dieing;

	public static Radar Instance {
		get {
			return instance;
		}
	}

	public GameObject CenterObject {
		get {
			return _centerObject;
		}
	}

	public float radarposition;

	void Awake () {
		if ( instance != null ) {
			// The newest radar replaces any earlier one and destroys its object.
			Destroy (instance.gameObject);
		}
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// Store our own zoom in a variable as we adjust it in this script
		currentRadarZoom = radarZoom;

		// Setup Radar dimensions
		_radarWidth = (int)(Screen.width * radarSize);
		_radarHeight = _radarWidth;

		// Radar centering
		SetRadarLocation();

		_playerObject = GameObject.FindWithTag("Player");
		_centerObject = new GameObject("RadarCenter");
	}

	// Update is called once per frame
	void Update () {
		blinkCounter += Time.deltaTime;
		if (blinkCounter >= 0.5f) {
			blinkCounter = 0f;
			isDrawTargetMark = !isDrawTargetMark;
		}
		// A destroyed player object compares as null here.
		if (!_playerObject) {
			// Player is dead
			if (!dieing) {
				dieing = true;
				StartCoroutine(StaticMethods.Die (1.5f, false));
			}
			return;
		}
		// Update the position and rotation of our radar center to match our target but without an up or
		// down value. This stops the radar from tilting up and down when your target points up or down.
		_centerObject.transform.position = _playerObject.transform.position;
		_centerObject.transform.rotation = Quaternion.LookRotation(_playerObject.transform.forward, Vector3.up);

		// Keeps only yaw so the radar does not tilt when the player pitches or rolls.
		_centerObject.transform.eulerAngles = new Vector3(0, _centerObject.transform.eulerAngles.y, 0);
	}

	void OnGUI() {
		if (GameController.Instance.IsPaused ) {
			return;
		}
	}

	/// <summary>
	/// Draws a blip using unity's GUI system
	/// </summary>
	/// <param name="go">
	/// The GameObject to store on the radar
	/// <see cref="GameObject"/>
	/// </param>
	/// <param name="blipTexture">
	/// a super imposed 2D image to display in place of the blip
	/// <see cref="Texture2D"/>
	/// </param>
	/// <param name="dim">
	/// The Vector2 (x,y) dimensions for the radar Blip
	/// <see cref="Vector2"/>
	/// </param>
	private bool DrawBlip(GameObject go, Texture2D blipTexture, Vector2 dim) {
        // On the off phase of the blink the labelled target is skipped.
        if (!isDrawTargetMark)
        {
            if (EnemyLabel.Instance.Target == go)
                return false;
        }

        if (!_centerObject)
        {
            return false;
        }

        Vector3 sourcePos = Vector3.zero; 

		// Get relative position by transforming it
		Vector3 pos = _centerObject.transform.InverseTransformPoint(go.transform.position);

		// Horizontal distance only; height is ignored.
		float distance = Vector3.Distance(new Vector3(sourcePos.x, 0, sourcePos.z), new Vector3(pos.x, 0, pos.z));

		// Adjust for zoom
		float x = (sourcePos.x - pos.x);
		float z = (sourcePos.z - pos.z);
		
		// x and z are negated before scaling, so subtracting x below puts objects on the right to
		// the right, and adding z puts forward objects toward the top, since GUI y grows downward.
		x *= currentRadarZoom;
		z *= currentRadarZoom;

		// Inbounds check
		if (distance <= (_radarWidth-2) * 0.5 / currentRadarZoom) {
			// Store the current matrix
			Matrix4x4 matrix = GUI.matrix;
			
			Rect blipPosition = new Rect(_radarCenter.x - x - dim.x / 2, _radarCenter.y + z - dim.y / 2, dim.x, dim.y);
			
			// Get rotation. Use the reference point as the identity reference for rotating the blips
			// so that they line up properly.
			Vector3 dir = go.transform.TransformDirection(Vector3.forward);
			Vector3 objDir = _centerObject.transform.InverseTransformDirection(dir);
			// Vector3.Angle is unsigned, from 0 to 180 degrees: heading left turns the blip the other way.
			float angle = Vector3.Angle (Vector3.forward, objDir); 
			if (objDir.x < 0)
				angle = -angle;
			
			// Rotate around the pivot
			GUIUtility.RotateAroundPivot(angle, new Vector2(_radarCenter.x - x, _radarCenter.y + z));
			
			// Plot the blip
			GUI.DrawTexture(blipPosition, blipTexture);
			
			// Restore matrix
			GUI.matrix = matrix;

			return true;
		}
		return false;
	}

	private void CreateRoundTexture (Texture2D tex, Color colorA, Color colorB) {
		Color background = new Color (0, 0, 0);
		// Ring step is a quarter of the radius; width 384 gives 48, so circles of radius 192, 144,
		// 96 and 48.
		int deleteRadius = _radarWidth / 2 / 4;
		for (int y = 0; y<_radarWidth; y++) {
			for (int x = 0; x<_radarWidth; x++) {
				tex.SetPixel (x, y, background);
			}
		}

		// Larger circles are drawn first so smaller ones paint over them, giving alternating
		// rings: colorA for i 4 and 2, colorB for 3 and 1.
		for (int i=4; i>0 ; i--) {
			Color col;
			if (i % 2 == 0) {
				col = colorA;
			} else {
				col = colorB;
			}

			DrawFilledCircle (tex, _radarWidth / 2, _radarHeight / 2, i * deleteRadius, col);
		}

		// Apply uploads the SetPixel changes to the texture.
		tex.Apply ();
	}

	private void DrawFilledCircle(Texture2D tex, int cx, int cy, int r, Color c) { 
		for (int x = -r; x<r; x++) {
			// Fills column by column; half-height is sqrt(r² − x²), so for r 48 the centre column
			// spans 48 pixels each way.
			int height = (int) Mathf.Sqrt(r*r - x*x);
			
			for (int y = -height; y<height;y++) {
				tex.SetPixel(x+cx, y+cy, c);
			}
		}
	}

	private void SetRadarLocation () {
		if (radarLocation == RadarLocations.BottomCenter) {
			// GUI coordinates start at the top left, so Screen.height minus half the height puts
			// the radar at the bottom edge.
			_radarCenter = new Vector2 (Screen.width/2, Screen.height - (_radarHeight/2));
		} else if (radarLocation == RadarLocations.BottomLeft) {
			// The extra 10 px lifts it above the bottom edge.
			_radarCenter = new Vector2 (_radarWidth/2, Screen.height - (_radarHeight/2) - 10);
		} else if (radarLocation == RadarLocations.TopLeft) {
			_radarCenter = new Vector2 (_radarWidth/2, _radarHeight/2);
		} else if (radarLocation == RadarLocations.TopCenter) {
			_radarCenter = new Vector2 (Screen.width/2, _radarHeight/2);
		} else if (radarLocation == RadarLocations.TopRight) {
			_radarCenter = new Vector2 (Screen.width - (_radarWidth/2), _radarHeight/2);
		} else if (radarLocation == RadarLocations.BottomRight) {
			_radarCenter = new Vector2 (Screen.width - (_radarWidth/2), Screen.height - (_radarHeight/2));
		} else if (radarLocation == RadarLocations.Left) {
			_radarCenter = new Vector2 (_radarWidth/2, Screen.height/2);
		} else if (radarLocation == RadarLocations.Center) {
			_radarCenter = new Vector2 (Screen.width/2, Screen.height/2);
		} else if (radarLocation == RadarLocations.Right) {
			_radarCenter = new Vector2 (Screen.width - (_radarWidth/2), Screen.height/2);
		} else if (radarLocation == RadarLocations.Custom) {
			_radarCenter = radarLocationCustom;
		}
	}
}
