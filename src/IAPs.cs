/*
 * Forwards store buttons to an Android in-app billing wrapper. Start calls
 * GPaymnetManagerExample.init, and the test and coin-pack methods act only once its isInited flag
 * is set. PurchasePack maps a pack name from the UI to a product id. If the inventory still lists
 * that product as purchased it consumes it; otherwise it starts a new purchase. "removeads" is
 * instead checked against the NoAds pref and shows a popup when that is already set.
 */
using UnityEngine;

public class IAPs : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GPaymnetManagerExample.init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void init()
    {
        // Repeats the same setup that Start performs.
        GPaymnetManagerExample.init();
    }


    /// <summary>
    /// Buys Google Play's static test product id, which the store completes without a real charge.
    /// </summary>
    public void TestPurchase()
    {
        if (GPaymnetManagerExample.isInited)
        {
            AndroidInAppPurchaseManager.Instance.Purchase("android.test.purchased");
        }
    }

    public void Purchase_CoinPackOne()
    {
        if (GPaymnetManagerExample.isInited)
        {
            AndroidInAppPurchaseManager.Instance.Purchase(GPProductTemplate.coin_pack_one.SKU);
        }
    }

    /// <summary>
    /// Uses the static test id that Google Play answers as unavailable, which exercises the
    /// failed-purchase path.
    /// </summary>
    public void FailPurchase()
    {
        if (GPaymnetManagerExample.isInited)
        {
            AndroidInAppPurchaseManager.Instance.Purchase("android.test.item_unavailable");
        }
    }

    /// <summary>
    /// Once the inventory reports the coin_pack_one SKU as purchased, this consumes the
    /// "android.test.purchased" id. It does nothing before initialization.
    /// </summary>
    public void ConsumeProduct()
    {
        if (GPaymnetManagerExample.isInited)
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased(GPProductTemplate.coin_pack_one.SKU))
            {
                GPaymnetManagerExample.consume("android.test.purchased");
            }
        }
    }

    /// <summary>
    /// Used to buy cashpacks, goldpacks, offerpacks or to remove ads
    /// </summary>
    public void PurchasePack(string name)
    {
        // Each pack name maps to one product id: "cashpack_2" becomes "cp_2" and "goldpack_1"
        // becomes "gp_1", while offer packs keep their own name. Google Play will not sell an
        // owned consumable again until it is consumed, so an id still in the inventory is consumed
        // here instead of bought. A name that matches no branch does nothing.
        if (name.Equals("cashpack_1"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("cp_1"))
            {
                GPaymnetManagerExample.consume("cp_1");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("cp_1");
            }
        }
        else if (name.Equals("cashpack_2"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("cp_2"))
            {
                GPaymnetManagerExample.consume("cp_2");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("cp_2");
            }
        }
        else if (name.Equals("cashpack_3"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("cp_3"))
            {
                GPaymnetManagerExample.consume("cp_3");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("cp_3");
            }
        }
        else if (name.Equals("goldpack_1"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("gp_1"))
            {
                GPaymnetManagerExample.consume("gp_1");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("gp_1");
            }
        }
        else if (name.Equals("goldpack_2"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("gp_2"))
            {
                GPaymnetManagerExample.consume("gp_2");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("gp_2");
            }
        }
        else if (name.Equals("goldpack_3"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("gp_3"))
            {
                GPaymnetManagerExample.consume("gp_3");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("gp_3");
            }
        }
        else if (name.Equals("offerpack_1"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("offerpack_1"))
            {
                GPaymnetManagerExample.consume("offerpack_1");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("offerpack_1");
            }
        }
        else if (name.Equals("offerpack_2"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("offerpack_2"))
            {
                GPaymnetManagerExample.consume("offerpack_2");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("offerpack_2");
            }
        }
        else if (name.Equals("offerpack_3"))
        {
            if (AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("offerpack_3"))
            {
                GPaymnetManagerExample.consume("offerpack_3");
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("offerpack_3");
            }
        }
        else if (name.Equals("removeads"))
        {

            // A missing key reads as an empty string, so anything other than exactly "true" starts
            // the remove_ads purchase.
            if (PlayerPrefs.GetString("NoAds") == "true")
            {

                // Looks up GameController once for the popup prefab and again for its transform.
                // The popup is parented with worldPositionStays false.
                GameObject popup = Instantiate(GameObject.FindObjectOfType<GameController>().popup);
                popup.GetComponent<PopUp>().setPopUp("Already purchased!", "Product purchased successfully", "OK", "ok");
                popup.gameObject.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
            }
            else
            {
                AndroidInAppPurchaseManager.Instance.Purchase("remove_ads");
            }

        }
    }
}
