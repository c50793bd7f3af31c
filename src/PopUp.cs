/*
 * Shows a pop-up whose three texts and action code are set by setPopUp, and runs that action when
 * its button calls doAction. doAction looks up the scene's GameController for cash, gold, energy
 * and menus. The pop-up then destroys itself after every branch.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up prefab: a title, a message and one button that does the action its caller named; a
/// second button only closes it.
/// </summary>
public class PopUp : MonoBehaviour
{
    public Text title, message, buttonText;
    string action;

    public void setPopUp(string title, string message, string buttonText, string action)
    {
        this.title.text = title;
        this.message.text = message;
        this.buttonText.text = buttonText;
        this.action = action;
    }

    public void doAction()
    {
        GameController GC = FindObjectOfType<GameController>();
        if (action == "quit")
        {
            Application.Quit();
        }
        else if (action == "energyPurchase")
        {
            // Energy goes up only if 100 cash could be paid.
            if (GC.buyFromCash(100))
                GC.EnergyAdd(1);
        }
        else if (action == "nocash" || action == "nogold")
        {
            GC.OpenMenu("GameStore");
            // The store menu opens first, then the cash or gold pack tab is shown.
            FindObjectOfType<InappStore>().showPack(action == "nocash" ? "CashPacks" : "GoldPacks");
        }
        else if (action == "purchaseSeasonSpring" || action == "purchaseSeasonSnow")
        {
            string season = action == "purchaseSeasonSpring" ? "spring" : "snow";
            // If 200 gold is paid, the season is saved as "unlocked" under its own key and
            // selected. Without the gold, a NotEnoughGold pop-up offers the gold packs instead.
            if (GC.buyFromGold(200))
            {
                PlayerPrefs.SetString(season, "unlocked");
                FindObjectOfType<LevelSelection>().selectSeason(season);
            }
            else
            {
                GameObject popup = Instantiate(GC.popup);
                popup.name = "NotEnoughGold";
                popup.GetComponent<PopUp>().setPopUp("Insufficient Gold", "Do you want to purchase Gold Packs?", "Store", "nogold");
                popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
            }
        }
        else if (action == "review")
        {
            PlayerPrefs.SetString("Review", "Done");
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
        else if (action.StartsWith("addcash"))
        {
            // The daily bonus carries its amount, e.g. "addcash600".
            GC.UpdateCash(int.Parse(action.Substring("addcash".Length)));
        }
        // Runs after every branch, including a failed purchase and an action that matches none.
        close();
    }

    public void close()
    {
        Destroy(gameObject);
    }
}
