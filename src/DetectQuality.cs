/*
 * Chooses between two quality levels. Start reads the saved choice from PlayerPrefs and applies
 * it. If nothing is saved, a call to StartSample measures 128 frames and averages their rates. It
 * then saves LOW below 25 FPS or HIGH otherwise, and applies the matching level.
 */
using UnityEngine;
using System.Collections;

public class DetectQuality : MonoBehaviour {
	
	private Rect rct;
	
	float[] sampledFrames;

	const int MAX_SAMPLES = 128;

	const int HIGH_Q_INDX = 8;
	const int LOW_Q_INDX = 7;

	string label = string.Empty;

	float lowFPSlimit = 25;

	QualityNum qual;
	enum QualityNum{
		HIGH,
		LOW,
		UNKNWOUN
	};

	// Use this for initialization
	void Start () {
		
		rct = new Rect(10, 100, 100, 50);

		// -1 means nothing is saved, and 0 and 1 are the values SetQuality writes; any other value
		// leaves qual at its default, HIGH.
		int readValue = PlayerPrefs.GetInt("Quality", -1);

		switch(readValue){
		case -1: qual = QualityNum.UNKNWOUN;
			break;	
		case 0: qual = QualityNum.LOW;
			break;
		case 1: qual = QualityNum.HIGH;
			break;
		}

		CheckRightQuality();
	}

	void CheckRightQuality(){

		switch(qual){
		case QualityNum.HIGH:
			//check if already in high
			if(QualitySettings.GetQualityLevel() != HIGH_Q_INDX)
				QualitySettings.SetQualityLevel(HIGH_Q_INDX);
			break;
		case QualityNum.LOW:
			//check if already in low
			if(QualitySettings.GetQualityLevel() != LOW_Q_INDX)
				QualitySettings.SetQualityLevel(LOW_Q_INDX);
			break;
		}
	}

	public void StartSample(){
		// Sampling runs only while no choice is saved, so once a result is stored the measurement
		// never repeats.
		if(qual == QualityNum.UNKNWOUN)
			StartCoroutine("CalcFPS");
	}

	IEnumerator CalcFPS(){
		
		sampledFrames = new float[MAX_SAMPLES];

		float fps;
		for(int i=0; i < MAX_SAMPLES; i++){
			// Yields one frame before each sample, so each reading is one frame's rate: a
			// deltaTime of 0.04 s gives 25 FPS.
			yield return 0;
			fps = 1.0f / Time.deltaTime;
			sampledFrames[i] = fps;
			label = "FPS: " + fps;
		}

		SetQuality(CalcMediumFPS());
  
	}

	void SetQuality(float currentFPS){

		// Exactly 25 FPS counts as HIGH.
		if(currentFPS < lowFPSlimit){
		   qual = QualityNum.LOW;
		   PlayerPrefs.SetInt("Quality", 0);
		}
		else{
		   qual = QualityNum.HIGH;
		   PlayerPrefs.SetInt("Quality", 1);

		}

		CheckRightQuality();
	}
	
	/// <summary>
	/// A plain mean of per-frame rates, not frames divided by total time.
	/// </summary>
	float CalcMediumFPS(){

	   float total = 0;
	   for (int i = 0; i < sampledFrames.Length; i++)
	        total += sampledFrames[i];
	   
	   return total / sampledFrames.Length;
	   
	}
}
