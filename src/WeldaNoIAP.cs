/*
 * Game-facing layer over the store layer and inventory: static queries answer ownership and
 * prices, and the singleton runs one purchase at a time and manages coins. TryBuyItem records the
 * item and its two actions and starts the purchase, then layer events call one of the actions and
 * clear the pending state. Creating the singleton subscribes to the layer's events, which also
 * creates the layer and starts store initialization.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeldaNoIAP {

    public static WeldaNoIAP Instance {
        get
        {
            if(instance == null)
            {
                instance = new WeldaNoIAP();
                instance.Setup();
            }

            return instance;
        }
    }
    protected static WeldaNoIAP instance;
    

    Action onItemConfirmed;
    Action onItemDenied;
    string waitingConfirmAirpID;
    bool waitingConfirm;
    
	
    private void Setup()
    {
        VALROREL.WeldaNoUIAP_Layer.Instance.onPurchaseSuccess += OnItemPurchased;
        VALROREL.WeldaNoUIAP_Layer.Instance.onPurchaseFailed += OnItemPurchasedFailed;

    }
    


    public static bool HasNoADS()
    {
        return HasItem("no_ads") || HasPack("pack_starter");
    }

    /// <summary>
    /// Static queries read the inventory directly and do not create the singleton, so they never
    /// subscribe to purchase events.
    /// </summary>
    public static bool HasItem(string itemID)
    {
        return VALROREL.WeldaNoIAPInventory.Instance.HasItem(itemID);
    }
    

    public static bool HasAirplane(string airpID)
    {
        return HasItem(airpID);
    }

    /// <summary>
    /// A plane not marked isIAP returns false; for a pack member, owning either the pack or the
    /// plane's own store id counts.
    /// </summary>
    public static bool HasAirplane(Airplane plane)
    {
        if (!plane.isIAP)
        {
            return false;
        }
        if (plane.isPartOfPack)
        {
            return HasPack(plane.IAP_PackID) || HasAirplane(plane.IAP_StoreID);
        }
        return HasAirplane(plane.IAP_StoreID);
    }

    public static bool HasCampaign(Campaign camp)
    {
        if(!camp.isIAP)
        {
            return false;
        }
        if(camp.isPartOfPack)
        {
            return HasPack(camp.IAP_PackID) || HasAirplane(camp.IAP_StoreID);
        }
        return HasAirplane(camp.IAP_StoreID);
    }

    
    public static bool HasPack(string packID)
    {
        return HasItem(packID);
    }
    


    public static float GetAirpPrice(string airpID)
    {
        return VALROREL.WeldaNoUIAP_Layer.Instance.GetProductPrice(airpID);
    }

    public static string GetItemPriceAsString(string itemID)
    {
        string price = string.Empty;
        price = VALROREL.WeldaNoUIAP_Layer.Instance.GetProductPriceAsString(itemID);
        return price;
    }






    public void TryBuyAirplane(string airpID, Action confirmed, Action denied)
    {
        TryBuyItem(airpID, confirmed, denied);
    }

    /// <summary>
    /// Only one purchase may be pending; while one is, this returns without starting a purchase or
    /// calling either action. Both actions must be non-null, since Confirmed and Denied invoke them
    /// without a check.
    /// </summary>
    public void TryBuyItem(string itemID, Action confirmed, Action denied)
    {
        if(waitingConfirm)
        {
            return;
        }

        waitingConfirmAirpID = itemID;
        onItemConfirmed = confirmed;
        onItemDenied = denied;
        waitingConfirm = true;
        GameEventsManager.Instance.BeginIapPurchese(itemID);
        VALROREL.WeldaNoUIAP_Layer.Instance.StartPurchase(itemID);
    }

    private void OnItemPurchased(string itemId)
    {
        if (!waitingConfirm)
        {
            return;
        }

        // A success for another id, such as a restored product, leaves the pending purchase
        // waiting.
        if (itemId.Equals(waitingConfirmAirpID))
        {
            Confirmed();
            GameEventsManager.Instance.ConfirmedIapPurchase(itemId);
        }
        
    }

    /// <summary>
    /// Any failure denies the pending purchase, whatever item id it carries.
    /// </summary>
    private void OnItemPurchasedFailed(string itemId)
    {
        if(waitingConfirm)
        {
            Denied();
        }
    }

    private void OnMarketPurchaseCancelled(string itemId)
    {
        if (waitingConfirm)
        {
            Denied();
        }
    }

    /// <summary>
    /// The action runs before the reset, so waitingConfirm is still true inside it and a TryBuyItem
    /// called from the action is ignored.
    /// </summary>
    private void Confirmed()
    {
        onItemConfirmed();
        ItemWaitingReset();
    }

    private void Denied()
    {
        if(!waitingConfirm)
        {
            return;
 
        }

        onItemDenied();
        ItemWaitingReset();
    }
    private void ItemWaitingReset()
    {
        waitingConfirm = false;
        onItemConfirmed = onItemDenied = null;
        waitingConfirmAirpID = null;
    }

    private void ValidateStarterPack()
    {
        if (HasItem("pack_starter"))
        {
            Player.Instance.AddScore(300000);
        }
    }

    public int StartingMoney()
    {
        return  HasItem("pack_starter")? 300000 : 40000;
    }


    public static void ClearAll()
    {
        VALROREL.WeldaNoIAPInventory.Instance.ClearAll();
    }

    public int GetCoinAmount()
    {
        return VALROREL.WeldaNoIAPInventory.Instance.GetCoins();
    }

    /// <summary>
    /// Both GiveCoins and TakeCoins save the coin file immediately after changing the balance.
    /// </summary>
    public void GiveCoins(int amount)
    {
        VALROREL.WeldaNoIAPInventory.Instance.AddCoins(amount);
        VALROREL.WeldaNoIAPInventory.Instance.SaveCoinsToFile();
    }

    public void TakeCoins(int amount)
    {
        VALROREL.WeldaNoIAPInventory.Instance.RemoveCoins(amount);
        VALROREL.WeldaNoIAPInventory.Instance.SaveCoinsToFile();
    }

    /// <summary>
    /// True when the balance is at least amount; 3 coins with amount 3 gives true.
    /// </summary>
    public bool HasEnoughCoin(int amount)
    {
        return GetCoinAmount() >= amount;
    }

    public void RecheckItemsApple(System.Action<List<string>> onSucces, System.Action onFailed, System.Action onNothingToRestore)
    {
        VALROREL.WeldaNoUIAP_Layer.Instance.RecheckItemsApple(onSucces, onFailed, onNothingToRestore);
    }
    
    

}
