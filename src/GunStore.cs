/*
 * Runs a weapon shop screen with two categories, rifles in MyRifles and shotguns in MyShotgun, and
 * stores ownership and the equipped choice in PlayerPrefs. Start gives every gun without a saved
 * "<name>_status" the value "unpurchased", and sets current_rifle and current_shotgun to "none" if
 * they are missing. It then shows "M 107" and afterwards "AK 47", so the shotgun view is the one
 * left active. The display methods fill the shared name, price and stat UI and set isRifles. buy
 * reads those Text fields back to find the gun and its price, and pays through GameController.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GunStore : MonoBehaviour
{
    /// <summary>
    /// Played by sounds() through the AudioSource on this GameObject.
    /// </summary>
    public AudioClip clicksound;

    [Header("	Sniper Rifle")]
    [Space(10f)]
    public Rifles[] MyRifles;

    [Header("	Assualt Rifle")]
    [Space(10f)]
    public Shotguns[] MyShotgun;

    [Header("	UI")]
    [Space(10f)]
    public bool isRifles;
    public Text CurrentGunName;
    /// <summary>
    /// Holds the shown price as plain digits, which buy parses with int.Parse. It is rewritten only
    /// when the shown gun's priceType is "cash" or "gold"; otherwise it keeps the previous gun's
    /// text.
    /// </summary>
    public Text CurrentGunPrice;
    public Image priceIcon;
    public Sprite cashIcon;
    public Sprite goldIcon;
    /// <summary>
    /// One button serves three states, told apart by its sprite: buySprite (not owned), equipSprite
    /// (owned but not current) and equippedSprite (current, and not clickable).
    /// </summary>
    public Button buyBtn;

    public Sprite buySprite;
    public Sprite equipSprite;
    public Sprite equippedSprite;

    public GameObject rifleContent;
    public GameObject shotgunContent;

    /// <summary>
    /// Start looks this up again, so any value set in the Inspector is replaced. It supplies the
    /// currency checks, the popup prefab and the menu switch.
    /// </summary>
    public GameController GC;

    [Space(10f)]
    [Header("	UI Values")]
    public Image aim;
    public Image distance;
    public Image reloadTime;
    public Image damage;

    public GameObject SniperGuns;
    public GameObject SniperM107;
    public GameObject SniperM4a1;
    public GameObject Snipermk11;
    public GameObject Assaultguns;
    public GameObject AssaultAk47;
    public GameObject AssaultHkmp5;
    public GameObject AssaultM16;

    /// <summary>
    /// Plays the click only when the "Sounds" pref is exactly "True". A missing key reads as an
    /// empty string, so no sound plays until the pref is set.
    /// </summary>
    public void sounds()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(clicksound);
        }
    }

    // Use this for initialization
    void Start()
    {
        foreach (Rifles rifle in MyRifles)
        {
            // Only guns with no saved status get the default. A gun already saved as "purchased"
            // keeps that entry, and its purchased and equiped flags keep their Inspector values.
            if (!PlayerPrefs.HasKey(rifle.name + "_status"))
            {
                PlayerPrefs.SetString(rifle.name + "_status", "unpurchased");
                rifle.purchased = false;
                rifle.equiped = false;
            }
        }
        // "none" matches no gun name, so no gun shows as equipped until buy stores one.
        if (!PlayerPrefs.HasKey("current_rifle"))
        {
            PlayerPrefs.SetString("current_rifle", "none");
        }
        if (!PlayerPrefs.HasKey("current_shotgun"))
        {
            PlayerPrefs.SetString("current_shotgun", "none");
        }
        foreach (Shotguns shotgun in MyShotgun)
        {
            if (!PlayerPrefs.HasKey(shotgun.name + "_status"))
            {
                PlayerPrefs.SetString(shotgun.name + "_status", "unpurchased");
                shotgun.purchased = false;
                shotgun.equiped = false;
            }
        }
        // Must be set before buy or GotoLevelSelection run, since both dereference GC.
        GC = GameObject.FindObjectOfType<GameController>();
        // Both calls run in turn, so the second one decides the final state: shotgunContent
        // visible, isRifles false and CurrentSeries "shotgun".
        displayRifleGun("M 107");
        displayShotGun("AK 47");
    }

    public void GotoLevelSelection()
    {
        // PlayModes.Load runs before the menu is switched.
        GameObject.FindObjectOfType<PlayModes>().Load();
        GC.OpenMenu("LevelSelection");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shared record for every gun, edited in the Inspector through the arrays above. name is both
    /// the lookup key and the PlayerPrefs prefix: "M 107" uses the key "M 107_status". Renaming a
    /// gun therefore detaches it from its saved status.
    /// </summary>
    [System.Serializable]

    public class Guns
    {
        public string name;
        public int bullets;
        public float reload_speed;
        public int clip_size;
        public float damage;
        /// <summary>
        /// Only "cash" and "gold" are acted on, by exact, case-sensitive comparison. Any other
        /// value leaves the price label unchanged, and buy then does nothing for that gun.
        /// </summary>
        public string priceType;
        public int price;
        /// <summary>
        /// Kept in memory only. Every button decision reads the saved "_status" pref instead of
        /// this flag.
        /// </summary>
        public bool purchased;
        public bool equiped;
    }

    [System.Serializable]
    public class Rifles : Guns
    {
        /// <summary>
        /// Shown for the selected rifle and hidden for all others by displayRifleGun.
        /// </summary>
        public GameObject models;
    }

    [System.Serializable]
    public class Shotguns : Guns
    {
        /// <summary>
        /// Shown for the selected shotgun and hidden for all others by displayShotGun.
        /// </summary>
        public GameObject models;
    }

    /// <summary>
    /// Walks every rifle. The one whose name matches exactly has its data copied into the shared UI
    /// and its model shown; every other model is hidden. If no name matches, all rifle models are
    /// hidden, and the name, price and bars keep the previous gun's values.
    /// </summary>
    public void displayRifleGun(string name)
    {
        foreach (Rifles rifle in MyRifles)
        {
            // These lines run inside the loop, so with an empty MyRifles the category flag, the
            // visible panel and CurrentSeries all stay as they were.
            isRifles = true;
            rifleContent.SetActive(true);
            shotgunContent.SetActive(false);
            if (rifle.name == name)
            {
                CurrentGunName.text = rifle.name;
                aim.fillAmount = rifle.bullets;
                distance.fillAmount = rifle.clip_size;
                reloadTime.fillAmount = rifle.reload_speed;
                damage.fillAmount = rifle.damage;
                rifle.models.SetActive(true);
                if (rifle.priceType == "cash")
                {
                    priceIcon.sprite = cashIcon;
                    CurrentGunPrice.text = rifle.price.ToString();
                }
                else if (rifle.priceType == "gold")
                {
                    priceIcon.sprite = goldIcon;
                    CurrentGunPrice.text = rifle.price.ToString();
                }
                // The button state comes from the saved status, not from the purchased flag. Not
                // owned gives an active Buy; owned but not current_rifle gives Equip; owned and
                // current gives a disabled Equipped. Any other status string leaves the button as
                // it was.
                if (PlayerPrefs.GetString(rifle.name + "_status").Equals("unpurchased"))
                {
                    buyBtn.image.sprite = buySprite;
                    buyBtn.interactable = true;
                }
                else if (PlayerPrefs.GetString(rifle.name + "_status").Equals("purchased"))
                {
                    if (!PlayerPrefs.GetString("current_rifle").Equals(rifle.name))
                    {
                        buyBtn.image.sprite = equipSprite;
                        buyBtn.interactable = true;
                    }
                    else
                    {

                        buyBtn.image.sprite = equippedSprite;
                        buyBtn.interactable = false;
                    }
                }
            }
            else
            {
                rifle.models.SetActive(false);
            }
            PlayerPrefs.SetString("CurrentSeries", "rifle");
        }
    }

    /// <summary>
    /// Same steps as displayRifleGun, applied to MyShotgun. It checks current_shotgun for the
    /// equipped state and writes "shotgun" to CurrentSeries.
    /// </summary>
    public void displayShotGun(string name)
    {
        foreach (Shotguns shotgun in MyShotgun)
        {
            isRifles = false;
            rifleContent.SetActive(false);
            shotgunContent.SetActive(true);
            if (shotgun.name == name)
            {
                CurrentGunName.text = shotgun.name;
                aim.fillAmount = shotgun.bullets;
                distance.fillAmount = shotgun.clip_size;
                reloadTime.fillAmount = shotgun.reload_speed;
                damage.fillAmount = shotgun.damage;
                shotgun.models.SetActive(true);
                if (shotgun.priceType == "cash")
                {
                    priceIcon.sprite = cashIcon;
                    CurrentGunPrice.text = shotgun.price.ToString();
                }
                else if (shotgun.priceType == "gold")
                {
                    priceIcon.sprite = goldIcon;
                    CurrentGunPrice.text = shotgun.price.ToString();
                }
                if (PlayerPrefs.GetString(shotgun.name + "_status").Equals("unpurchased"))
                {
                    buyBtn.image.sprite = buySprite;
                    buyBtn.interactable = true;
                }
                else if (PlayerPrefs.GetString(shotgun.name + "_status").Equals("purchased"))
                {
                    if (!PlayerPrefs.GetString("current_shotgun").Equals(shotgun.name))
                    {
                        buyBtn.image.sprite = equipSprite;
                        buyBtn.interactable = true;
                    }
                    else
                    {
                        buyBtn.image.sprite = equippedSprite;
                        buyBtn.interactable = false;
                    }
                }
            }
            else
            {
                shotgun.models.SetActive(false);
            }
            PlayerPrefs.SetString("CurrentSeries", "shotgun");
        }
    }

    /// <summary>
    /// Acts on the gun currently shown, found by comparing names with CurrentGunName.text in the
    /// array chosen by isRifles, so a display call must come first. On an unowned gun the first
    /// press tries to pay: success saves "purchased" and shows Equip, and the button stays enabled
    /// so a second press equips. On an owned gun a press stores it as current and disables the
    /// button.
    /// </summary>
    public void buy()
    {
        if (isRifles)
        {
            foreach (Rifles rifle in MyRifles)
            {
                if (rifle.name == CurrentGunName.text)
                {
                    if (rifle.priceType == "cash")
                    {
                        if (PlayerPrefs.GetString(rifle.name + "_status").Equals("unpurchased"))
                        {
                            // The charge comes from the label, not from rifle.price; a label of
                            // "500" charges 500. The status is saved only when buyFromCash returns
                            // true.
                            rifle.purchased = GC.buyFromCash(int.Parse(CurrentGunPrice.text));
                            if (rifle.purchased)
                            {
                                buyBtn.image.sprite = equipSprite;


                                PlayerPrefs.SetString(rifle.name + "_status", "purchased");
                            }
                            else
                            {
                                buyBtn.image.sprite = buySprite;
                                // Each failure creates a new copy of GC.popup and parents it under
                                // GC with worldPositionStays false, so it keeps its local layout
                                // relative to the new parent.
                                GameObject popup = Instantiate(GC.popup);
                                popup.name = "NotEnoughCash";
                                popup.GetComponent<PopUp>().setPopUp("Not Enough Cash", "You have insufficient 'Cash'!\nDo you want to purchase Cash Packs?", "Store", "nocash");
                                popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
                            }
                        }
                        else if (PlayerPrefs.GetString(rifle.name + "_status").Equals("purchased"))
                        {

                            // Equipping only overwrites current_rifle. The rifle equipped before
                            // needs no change, because the display methods work out the equipped
                            // state from this one key.
                            PlayerPrefs.SetString("current_rifle", rifle.name);
                            buyBtn.image.sprite = equippedSprite;
                            buyBtn.interactable = false;
                        }
                    }
                    else if (rifle.priceType == "gold")
                    {
                        if (PlayerPrefs.GetString(rifle.name + "_status").Equals("unpurchased"))
                        {
                            // Same flow as the cash branch, but paid through buyFromGold with the
                            // "nogold" popup on failure.
                            rifle.purchased = GC.buyFromGold(int.Parse(CurrentGunPrice.text));
                            if (rifle.purchased)
                            {
                                buyBtn.image.sprite = equipSprite;

                                PlayerPrefs.SetString(rifle.name + "_status", "purchased");
                            }
                            else
                            {
                                buyBtn.image.sprite = buySprite;
                                GameObject popup = Instantiate(GC.popup);
                                popup.name = "NotEnoughGold";
                                popup.GetComponent<PopUp>().setPopUp("Insufficient Gold", "Do you want to purchase Gold Packs?", "Store", "nogold");
                                popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
                            }
                        }
                        else if (PlayerPrefs.GetString(rifle.name + "_status").Equals("purchased"))
                        {

                            PlayerPrefs.SetString("current_rifle", rifle.name);
                            buyBtn.image.sprite = equippedSprite;
                            buyBtn.interactable = false;
                        }
                    }
                }
            }
        }
        else
        {
            // Same purchase and equip logic for the shotgun array, storing the selection in
            // current_shotgun.
            foreach (Shotguns shotgun in MyShotgun)
            {
                if (shotgun.name == CurrentGunName.text)
                {
                    if (shotgun.priceType == "cash")
                    {
                        if (PlayerPrefs.GetString(shotgun.name + "_status").Equals("unpurchased"))
                        {
                            shotgun.purchased = GC.buyFromCash(int.Parse(CurrentGunPrice.text));
                            if (shotgun.purchased)
                            {
                                buyBtn.image.sprite = equipSprite;


                                PlayerPrefs.SetString(shotgun.name + "_status", "purchased");
                            }
                            else
                            {
                                buyBtn.image.sprite = buySprite;
                                GameObject popup = Instantiate(GC.popup);
                                popup.name = "NotEnoughCash";
                                popup.GetComponent<PopUp>().setPopUp("Not Enough Cash", "You have insufficient 'Cash'!\nDo you want to purchase Cash Packs?", "Store", "nocash");
                                popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
                            }
                        }
                        else if (PlayerPrefs.GetString(shotgun.name + "_status").Equals("purchased"))
                        {

                            PlayerPrefs.SetString("current_shotgun", shotgun.name);
                            buyBtn.image.sprite = equippedSprite;
                            buyBtn.interactable = false;
                        }
                    }
                    else if (shotgun.priceType == "gold")
                    {
                        if (PlayerPrefs.GetString(shotgun.name + "_status").Equals("unpurchased"))
                        {
                            shotgun.purchased = GC.buyFromGold(int.Parse(CurrentGunPrice.text));
                            if (shotgun.purchased)
                            {
                                buyBtn.image.sprite = equipSprite;

                                PlayerPrefs.SetString(shotgun.name + "_status", "purchased");
                            }
                            else
                            {
                                buyBtn.image.sprite = buySprite;
                                GameObject popup = Instantiate(GC.popup);
                                popup.name = "NotEnoughGold";
                                popup.GetComponent<PopUp>().setPopUp("Insufficient Gold", "Do you want to purchase Gold Packs?", "Store", "nogold");
                                popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
                            }
                        }
                        else if (PlayerPrefs.GetString(shotgun.name + "_status").Equals("purchased"))
                        {

                            PlayerPrefs.SetString("current_shotgun", shotgun.name);
                            buyBtn.image.sprite = equippedSprite;
                            buyBtn.interactable = false;
                        }
                    }
                }
            }
        }
        // Logs both saved selections after every press, whichever branch ran.
        print("My Current Rifle  " + PlayerPrefs.GetString("current_rifle"));
        print("My Current Assault  " + PlayerPrefs.GetString("current_shotgun"));
    }
}
