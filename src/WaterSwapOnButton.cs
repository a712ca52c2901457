/*
 * Cycles through water and terrain objects on each Swap. It hides the current pair, advances both
 * indices with wrap-around, shows the next pair and names the terrain in a label. The two arrays
 * wrap independently, so with different lengths the pairings shift on each cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterSwapOnButton : MonoBehaviour{

    public GameObject[] waters;
    public GameObject[] terrains;

    public Text text;
    protected int index;
    protected int waterIndex;
    // Use this for initialization
    void Start () {
        Debug.Log("device name: "+SystemInfo.graphicsDeviceName);
        Debug.Log("device id: " + SystemInfo.graphicsDeviceID);
    }
    
    public void Swap()
    {
        waters[waterIndex].SetActive(false);
        terrains[index].SetActive(false);
        index++;
        waterIndex++;
        if (index >= terrains.Length)
        {
            index = 0;
        }

        if (waterIndex >= waters.Length)
        {
            waterIndex = 0;
        }
        waters[waterIndex].SetActive(true);
        terrains[index].SetActive(true);
        text.text = "Current: " + terrains[index].name;
    }
}
