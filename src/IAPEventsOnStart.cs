/*
 * On Start, checks whether the item with itemID is owned and invokes onHaveItem or onDontHaveItem
 * once, so scene objects can react to ownership.
 */
using UnityEngine;
using UnityEngine.Events;

public class IAPEventsOnStart : MonoBehaviour {

    public string itemID;
    public UnityEvent onHaveItem;
    public UnityEvent onDontHaveItem;





    void Start()
    {
        if(WeldaNoIAP.HasItem(itemID))
        {
            onHaveItem.Invoke();

            Debug.Log("has item " + itemID);
        }
        else
        {
            Debug.Log("dont have item " + itemID);
            onDontHaveItem.Invoke();
        }
    }

}
