/*
 * An empty component with no fields or methods; it adds nothing to MonoBehaviour.
 */
using UnityEngine;
public class CampaignSelectorDebug : MonoBehaviour {

}
