/*
 * A serializable record of one weapon's stock and store data, with two stock thresholds and a
 * field-by-field copy.
 */
using UnityEngine;

[System.Serializable]
public class CAmmoContainer
{
	public int id;
	public string aName;
	public string discription;
    public string discTag;
	public Transform prefab;
	public int amount;
	public int maxAmount;
    public int hitableAmount;
	public TargetType targetType;
	public AmmoType type;
	public int price;
    public float cooldown;
	public Texture2D storeTexture;
	public bool usesCamera;
	public bool isMulti;
	
	public bool IsAmmoEnough
	{
		get
		{
			// Half of the maximum or more counts as enough; with a maximum of 10, at least 5 is
			// needed.
			return amount >= maxAmount/2f;
		}
	}
	
	public bool IsAmmoExhausing
	{
		get
		{
			// Between a quarter and a half of the maximum; with a maximum of 10, amounts 3 and 4
			// qualify (2.5 ≤ amount < 5).
			return amount < maxAmount/2f && amount >= maxAmount/4f;
		}
	}
	
	/// <summary>
	/// Shallow copy: the prefab and storeTexture references are shared with the original.
	/// </summary>
	public CAmmoContainer Clone()
	{
		return new CAmmoContainer 
		{
			id = id,
	        aName = aName,
	        discription = discription,
            discTag = discTag,
            prefab = prefab,
	        amount = amount,
	        maxAmount = maxAmount,
            hitableAmount = hitableAmount,
	        targetType = targetType,
	        type = type,
	        price = price,
            cooldown = cooldown,
	        storeTexture = storeTexture,
	        usesCamera = usesCamera,
	        isMulti = isMulti
		};
	}
}
