/*
 * Runs the in-app store screen, filling an items panel from the registry, marking owned items and
 * sending selections through WeldaNoIAP.TryBuyItem. While a purchase or restore is pending, the
 * panel is locked against new selections and Escape; outcome handlers unlock it and refresh the
 * list. Bought airplanes, including the one the starter pack grants, are shown through
 * NewContentController with the store hidden, and returning re-shows the store and destroys that
 * plane.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class IAPStore : MonoBehaviour {

    private static IAPStore instance;
    /// <summary>
    /// Creates the store from the "IAPStore" prefab in Resources on first use and runs Setup only
    /// then; a store placed in a scene by other means is neither assigned here nor set up by this
    /// getter.
    /// </summary>
    public static IAPStore Instance
    {
        get{
            if (instance == null)
            {
                var prefab = Resources.Load("IAPStore") as GameObject;
                var go = Instantiate(prefab);
                instance = go.GetComponent<IAPStore>();
                instance.Setup();
            }
            return instance;
        }
    }


    /// <summary>
    /// Scene Refs
    /// </summary>
    public ItemRegistry itemRegistry;
    public ItemsPanel itemsPanel;
    public UnityEvent onSetup;
    public UnityEvent onShow;
    public UnityEvent onHide;
    public UnityEvent onItemBrought;
    public GameObject canvas;
    public GameObject lockedWaitingPanel;
    protected bool lockedWaiting;
    public ConfirmDialogUI confirmDialog;



    /// <summary>
    /// Item awaiting a purchase result; for packs it is set before the confirm dialog so
    /// ConfirmedPack can read its id.
    /// </summary>
    protected ItemInfo waitingCofirm;
    protected Action hideCallback;
    protected Action itemBroughtCallback;
    protected Airplane displayingPlane;





    protected void Setup()
    {
        if(onSetup != null)
        {
            onSetup.Invoke();
        }
        SetupItemsInfo();
    }






    /// <summary>
    /// Rebuilds the panel each time it runs, so ownership shown in the panel matches the inventory
    /// at that moment.
    /// </summary>
    private void SetupItemsInfo()
    {
        itemRegistry.Setup();
        ItemInfo[] items = itemRegistry.GetItemsInfo();

        
        CheckItemInfoStatus(items);

        itemsPanel.Setup(items, ItemSelected);
    }



    /// <summary>
    /// The callbacks stay stored after this call, so a later parameterless Show still fires them on
    /// Hide and on purchase.
    /// </summary>
    public void Show(Action hideCallback, Action itemBroughtCallback)
    {
        this.hideCallback = hideCallback;
        this.itemBroughtCallback = itemBroughtCallback;
        Show();
    }

	public void Show()
    {
        SetupItemsInfo();
        itemsPanel.Show();
        canvas.SetActive(true);
        onShow.Invoke();
        GameEventsManager.Instance.OpenedIAPStore();
    }

    /// <summary>
    /// Re-shows without refreshing items, invoking onShow or reporting an open event; used when
    /// returning from the new-airplane view.
    /// </summary>
    private void ShowWithoutCallback()
    {
        itemsPanel.Show();
        canvas.SetActive(true);
    }

    
    public void Hide()
    {
        itemsPanel.Hide();
        onHide.Invoke();
        canvas.SetActive(false);

        if (hideCallback != null)
        {
            hideCallback();
        }
        GameEventsManager.Instance.ClosedIAPStore();
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            if(!lockedWaiting)
                Hide();
        }
    }


    private void HideWithoutCallback()
    {
        itemsPanel.Hide();
        canvas.SetActive(false);
    }

    /// <summary>
    /// The flag gates ItemSelected and Escape, and the overlay blocks input visually; the purchase
    /// and restore outcome handlers call this with false.
    /// </summary>
    private void LockPanel(bool doLock)
    {
        lockedWaiting = doLock;
        lockedWaitingPanel.SetActive(doLock);
    }

    public bool IsLockedWaiting()
    {
        return lockedWaiting;
    }



    public void ItemSelected(ItemInfo item)
    {
        if(item==null)
        {
            Debug.LogError("Item is null.");
            return;
        }

        if(IsLockedWaiting())
        {
            CL.L("Is Locked and waiting");
            return;
        }

        // Packs get a confirm dialog first and lock only in ConfirmedPack; single items lock and
        // start buying at once.
        waitingCofirm = item;
        if(item.isPack)
        {
            confirmDialog.Show(item.name, item.description, ConfirmedPack, DeniedPack);
        }
        else
        {
            LockPanel(true);
            WeldaNoIAP.Instance.TryBuyItem(item.id, ConfirmedPurchase, DeniedPurchase);
        }
    }

    IEnumerator WaitAndBuy(string itemName)
    {
        yield return new WaitForSeconds(2f);
        WeldaNoIAP.Instance.TryBuyItem(itemName, ConfirmedPurchase, DeniedPurchase);
    }

    /// <summary>
    /// The pack reward and airplane display run while waitingCofirm still holds the item; it is
    /// cleared before the callback, refresh and unlock.
    /// </summary>
    private void ConfirmedPurchase()
    {
        if(waitingCofirm !=null && waitingCofirm.isPack)
        {
            this.ValidadePack(waitingCofirm);
        }
        if(waitingCofirm !=null && waitingCofirm.itemType == ItemInfo.ItemType.AIRPLANE)
        {
            ShowNewAirplane(waitingCofirm.id);
        }
        waitingCofirm = null;

        if (itemBroughtCallback != null)
        {
            itemBroughtCallback();
        }
        SetupItemsInfo();
        LockPanel(false);


    }

    /// <summary>
    /// If no plane exists for the id, the store stays visible; otherwise it hides without firing
    /// hideCallback, and the plane is kept so BackFromNewAirplane can destroy it.
    /// </summary>
    private void ShowNewAirplane(string id)
    {
        Airplane plane = PlaneManager.Instance.InstantiateCompByStoreID(id);
        if (plane == null)
        {
            return;
        }
        HideWithoutCallback();
        displayingPlane = plane;
        NewContentController.Instance.ShowAirplane(plane, BackFromNewAirplane);
        GameEventsManager.Instance.BoughtAirplane(plane.pName);
    }

    private void BackFromNewAirplane()
    {
        ShowWithoutCallback();
        Destroy(displayingPlane.gameObject);

    }
    

    private void DeniedPurchase()
    {
        LockPanel(false);
    }

    private void ConfirmedPack()
    {
        LockPanel(true);
        WeldaNoIAP.Instance.TryBuyItem(waitingCofirm.id, ConfirmedPurchase, DeniedPurchase);
    }
    private void DeniedPack()
    {
        LockPanel(false);
    }







    /// <summary>
    /// Only "pack_starter" is handled, adding 300000 score and showing its airplane; any other pack
    /// id does nothing here.
    /// </summary>
    private void ValidadePack(ItemInfo item)
    {
        switch (item.id)
        {
            case "pack_starter":
                Player.Instance.AddScore(300000);
                ShowNewAirplane("airp_miragef1");
                Debug.Log("Starter Pack");
                break;
        }
    }


    /// <summary>
    /// An item counts as owned if its own id is in the inventory or, when isPartOfPack is set, its
    /// packId is; an item in "pack_starter" is marked owned once the pack is bought.
    /// </summary>
    private void CheckItemInfoStatus(ItemInfo[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            bool alreadyHave = WeldaNoIAP.HasItem(items[i].id);
            items[i].alreadyHave = alreadyHave;

            if(items[i].isPartOfPack)
            {
                items[i].alreadyHave = alreadyHave || WeldaNoIAP.HasPack(items[i].packId);
            }
        }
    }



    /// <summary>
    /// Each of the three restore outcomes shows a message whose close unlocks the panel.
    /// </summary>
    public void RestoreItemPurchases()
    {
        LockPanel(true);
        WeldaNoIAP.Instance.RecheckItemsApple((List<string> itemList) =>
        {
            this.UpdateRestoredItems(itemList);
        }, this.FailedRestoreItems, this.NothingToRestore);
    }

    public void RestoreItemPurchases(Action onEnd)
    {
        LockPanel(true);
        WeldaNoIAP.Instance.RecheckItemsApple((List<string> itemList) =>
        {
            this.UpdateRestoredItems(itemList, onEnd);
        }, () => {
            this.FailedRestoreItems(onEnd);
        }, () =>
        {
            this.NothingToRestore(onEnd);
        });
    }

    public void UpdateRestoredItems(List<string> itemList)
    {
        UpdateRestoredItems(itemList, null);
    }

    /// <summary>
    /// Reached through RestoreItemPurchases the list is never empty, since an empty result goes to
    /// NothingToRestore instead.
    /// </summary>
    public void UpdateRestoredItems(List<string> itemList, Action callback)
    {
        if (itemList == null || itemList.Count == 0)
        {
            Debug.Log("No item to restore");
            return;
        }

        string restoreInfo = Localization.GlobalStr("RESTORED_PURCHASES_ITEMS");
        restoreInfo += "\n\n";

        // Adds a comma after each entry but the last and a tab after each, so ["A", "B"] becomes
        // "A,\tB\t" under the header.
        int i = 0;
        int count = itemList.Count;

        foreach (string item in itemList)
        {
            restoreInfo += item;
            if (i < count - 1)
            {
                restoreInfo += ",";
            }
            restoreInfo += "\t";
            i++;
        }



        WindowMessage.Instance.Show(Localization.GlobalStr("RESTORE_PURCHASES"), restoreInfo, () =>
        {
            LockPanel(false);
            if (callback != null)
            {
                callback();
            }
        });

        // The refresh and onItemBrought run right away, not after the message is closed.
        SetupItemsInfo();
        onItemBrought.Invoke();
    }

    private void FailedRestoreItems()
    {
        FailedRestoreItems(null);
    }

    private void FailedRestoreItems(Action callback)
    {
        WindowMessage.Instance.Show(Localization.GlobalStr("RESTORE_PURCHASES"), Localization.GlobalStr("CONNECTION_ERROR"), () =>
        {
            LockPanel(false);
            if (callback != null)
            {
                callback();
            }
        });
    }
    private void NothingToRestore()
    {
        NothingToRestore(null);
    }
    private void NothingToRestore(Action callback)
    {
        WindowMessage.Instance.Show(Localization.GlobalStr("RESTORE_PURCHASES"), Localization.GlobalStr("NOTHING_TO_RESTORE"), () =>
        {
            LockPanel(false);
            if (callback != null)
            {
                callback();
            }
        });
    }


    /// <summary>
    /// Wipes owned items from the inventory file; the coin balance is kept.
    /// </summary>
    public void ClearAll()
    {
        WeldaNoIAP.ClearAll();
    }





}
