/*
 * Keeps the player's owned non-consumable item ids and coin balance, each in its own encrypted
 * JSON file. The singleton loads both files on first access; later changes are made in memory and
 * written only by Save, SaveCoinsToFile or ClearAll. Load failures fall back to empty data instead
 * of throwing, so a missing or unreadable file yields no items or zero coins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VALROREL
{
    [System.Serializable]
    class IAPData
    {
        [System.Serializable]
        public class IAPItem
        {
            public string id;
            public bool isBought;
        }

        public List<IAPItem> items;

        public IAPData()
        {
            items = new List<IAPItem>();
        }

        /// <summary>
        /// Appends without checking for an existing id; ValidateItem does the duplicate check.
        /// </summary>
        public void AddItem(string id, bool isBought)
        {
            IAPItem item = new IAPItem();
            item.id = id;
            item.isBought = isBought;
            items.Add(item);
        }
        /// <summary>
        /// Matches on id alone and ignores isBought, so any stored entry counts as owned; the
        /// search is linear over the list.
        /// </summary>
        public bool IsItemAvailable(string id)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if(items[i].id.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }

    }

    [System.Serializable]
    class CoinsData
    {
        /// <summary>
        /// JsonUtility writes these public fields; the properties wrap the same fields for code
        /// use.
        /// </summary>
        public int coins;
        public int timeStamp;
        public CoinsData(int coins, int timeStamp)
        {
            this.coins = coins; this.timeStamp = timeStamp;
        }
        public int Coins { get { return coins; } set { coins = value; } }
        public int TimeStamp { get { return timeStamp; } set { timeStamp = value; } }
    }

    public class WeldaNoIAPInventory
    {
        private static WeldaNoIAPInventory instance;
        private IAPData nonConsumablesData;
        /// <summary>
        /// Never null after Setup, since both load paths replace a missing or unparsable value with
        /// zero coins.
        /// </summary>
        private CoinsData coins;
        private bool isSaving;
        private bool isLoading;

        /// <summary>
        /// These names and the key expression built at each load and save must stay the same on
        /// both sides for saved data to be read back.
        /// </summary>
        string fileName = ".fo_dat";
        string coinsFileName = ".foc_dat";

        public static WeldaNoIAPInventory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WeldaNoIAPInventory();
                    instance.Setup();
                }
                return instance;
            }
        }

        public bool IsSaving { get { return this.isSaving; } }
        public bool IsLoading { get { return this.isLoading; } }

        private void Setup()
        {
            LoadItemsFromFile();
            LoadCoinstFromFile();
        }
        private void LoadItemsFromFile()
        {
            this.isLoading = true;
            WeldaNo.FileUtils fileUtils = new WeldaNo.FileUtils();
            string data = fileUtils.LoadFromFileEncrypted(fileName, "[System.Serialize]" + SystemInfo.deviceUniqueIdentifier);

            CL.L(data);

            if (data == null)
            {
                CL.E("Failed to load IAPData From File.");
                nonConsumablesData = new IAPData();
                this.isLoading = false;
                return;
            }
            // If parsing throws, the field keeps its previous value: on first load that is null
            // and is replaced below, and on Reload it is the data already in memory.
            try
            {
                this.nonConsumablesData = JsonUtility.FromJson<IAPData>(data);
            }
            catch (Exception e)
            {
                CL.E("Loading From File error: " + e.ToString());
            }

            if (nonConsumablesData == null)
            {
                nonConsumablesData = new IAPData();
            }
            this.isLoading = false;

        }

        /// <summary>
        /// Writes only the item list; errors are logged and swallowed, so callers get no failure
        /// signal.
        /// </summary>
        private void SaveToFile()
        {
            this.isSaving = true;

            WeldaNo.FileUtils fileUtils = new WeldaNo.FileUtils();
            try
            {
                string data = JsonUtility.ToJson(this.nonConsumablesData);
                fileUtils.SaveEncryptedToFile(fileName, data, "[System.Serialize]" + SystemInfo.deviceUniqueIdentifier);
            }
            catch (Exception e)
            {
                CL.E("SaveToFile: " + e.ToString());
                this.isSaving = false;
                return;
            }


            this.isSaving = false;
        }
        public void SaveCoinsToFile()
        {
            this.isSaving = true;

            WeldaNo.FileUtils fileUtils = new WeldaNo.FileUtils();
            try
            {
                string data = JsonUtility.ToJson(this.coins);
                fileUtils.SaveEncryptedToFile(coinsFileName, data, "[System.Serialize]" + SystemInfo.deviceUniqueIdentifier);
            }
            catch (Exception e)
            {
                CL.E("SaveToFile: " + e.ToString());
                this.isSaving = false;
                return;
            }


            this.isSaving = false;
        }

        private void LoadCoinstFromFile()
        {
            this.isLoading = true;
            WeldaNo.FileUtils fileUtils = new WeldaNo.FileUtils();
            string data = fileUtils.LoadFromFileEncrypted(coinsFileName, "[System.Serialize]" + SystemInfo.deviceUniqueIdentifier);

            CL.L(data);

            if (data == null)
            {
                CL.E("Failed to load Coins From File.");
                coins = new CoinsData(0, 0);
                this.isLoading = false;
                return;
            }
            try
            {
                this.coins = JsonUtility.FromJson<CoinsData>(data);
            }
            catch (Exception e)
            {
                CL.E("Loading Coins From File error: " + e.ToString());
            }

            if (coins == null)
            {
                coins = new CoinsData(0,0);
            }
            this.isLoading = false;

        }

        public void Save()
        {
            this.SaveToFile();
            this.SaveCoinsToFile();
        }
        /// <summary>
        /// Reloads only the item file; the coin balance in memory is left as it is.
        /// </summary>
        public void Reload()
        {
            LoadItemsFromFile();
        }
        /// <summary>
        /// Clears owned items only, then writes both files, so the coin balance is rewritten
        /// unchanged.
        /// </summary>
        public void ClearAll()
        {
            nonConsumablesData = new IAPData();
            Save();
        }

        public void TestPrint()
        {
            List<IAPData.IAPItem> items = this.nonConsumablesData.items;
            string txt = string.Empty;
            foreach (IAPData.IAPItem ia in items)
            {
                txt += string.Format("id: {0} bought: {1}\t", ia.id, ia.isBought); 
            }
            CL.L(txt);
        }
        private void AddItem(string itemid)
        {
            nonConsumablesData.AddItem(itemid, true);
        }

        /// <summary>
        /// Returns false and adds nothing if the id is already owned; otherwise appends a bought
        /// entry and returns true. It never saves, so the caller must call Save for the change to
        /// persist.
        /// </summary>
        public bool ValidateItem(string itemid)
        {
            if(HasItem(itemid))
            {
                return false;
            }

            IAPData.IAPItem item = new IAPData.IAPItem();
            item.id = itemid;
            item.isBought = true;
            this.nonConsumablesData.items.Add(item);
            return true;
        }

        public bool HasItem(string itemId)
        {
            return nonConsumablesData.IsItemAvailable(itemId);
        }


        public int GetCoins()
        {
            return coins.Coins;
        }

        /// <summary>
        /// Changes only memory; WeldaNoIAP.GiveCoins saves right after.
        /// </summary>
        public void AddCoins(int amnt)
        {
            coins.Coins += amnt;
        }

        /// <summary>
        /// Clamps at zero: with 5 coins, removing 8 leaves 0, not -3.
        /// </summary>
        public void RemoveCoins(int amnt)
        {
            coins.Coins -= amnt;
            if (coins.Coins < 0)
            {
                coins.Coins = 0;
            }
        }




    }
}
