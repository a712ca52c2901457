/*
 * Fills a TextMesh, taken from the same object if unset. Text wraps at wrapWidth characters when
 * that is positive, and the mesh can be scaled by the language's scale. The text property routes
 * through SetText.
 */
using UnityEngine;

public class L8nTextMeshWrapped : MonoBehaviour
{
	public TextMesh textMesh;
	public int wrapWidth;
	public bool useTextScale;
	
	// Use this for initialization
	void Start () {
		if(!textMesh){
			textMesh = GetComponent<TextMesh>();
			if(!textMesh)
			{
				Debug.LogError("No TextMesh Component found");
			}
		}
		
		if( useTextScale )
		{
			Language lang = LanguageManager.Instance.GetLanguage();
		
			if( lang.useScale ){
				Transform myT = textMesh.transform;
				myT.localScale = myT.localScale*lang.scale;
			}
		}
	}
	
	public string text{
		get{
			return textMesh.text;
		}
		set{
			SetText(value);
		}
	}
	
	public void SetText(string text){
		if(wrapWidth>0){
			textMesh.text = WrapString(text);
		}else{
			textMesh.text = text;
		}
	}
	
	private string WrapString(string text)
	{
		string final = string.Empty;
		string temp = string.Empty;
		string[] words = text.Split(' ');
		
		for(int i=0; i<words.Length; i++)
		{
			// A line grows while its length plus the next word stays under wrapWidth; with width
			// 10, "the quick brown" becomes "the quick ", a line break, then "brown ".
			if(temp.Length +words[i].Length <wrapWidth){
				temp += words[i]+" ";
			}
			else{				
				final += temp +"\n";
				temp = words[i]+" ";
			}
		}
		
		final += temp;
		
		return final;
	}
	
}
