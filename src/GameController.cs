/*
 * Runs the menu scene by keeping the player's cash, gold, energy, XP, level and score in
 * PlayerPrefs and showing each in header text and fill bars. Every change goes through
 * setHeaderUI, which adds to the stored value and then redraws from storage, so the stored values
 * stay the source of truth. XP targets come from a level XML resource that readingXmlData reads
 * for the current level. Reaching a target carries the surplus over and raises the level. Menus,
 * tasks, store pages and pop-ups are shown one at a time by toggling CanvasGroups by name, and
 * Back steps from the visible menu to the previous screen.
 */
using SA.Analytics.Google;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Receives short status messages from Hunt and the Update methods.
    /// </summary>
    public Text callback;
    public GameObject popup;
    /// <summary>
    /// Found in Start, so LoadDataForPlayMode depends on Start having run.
    /// </summary>
    public PlayModes PM;

    [Header("\tUI Level & XP ")]
    [Space(10f)]
    public Text lvlTxt;
    public int currentLvl;

    public Text xpText;
    public int currentXp;
    /// <summary>
    /// Copied from xpNeeded on every XP redraw.
    /// </summary>
    public int nextTargetXp;
    public Image xpBar;

    [Space(10f)]
    [Header("\tUI Energy ")]
    public int currentEnergy;
    public int TotalEnergy;
    public Image energyBar;

    [Space(10f)]
    [Header("\tUI Assets ")]
    public Text goldTxt;

    public Text cashTxt;
    public Text scoreTxt;


    [Space(10f)]
    [Header("\tUI Menues and Pop-Ups ")]
    public GameObject TaskMenu, GameUp, GameOver;

    public GameObject[] Tasks;
    public GameObject[] Menues;
    public GameObject[] Store;
    public GameObject[] PopUps;

    /// <summary>
    /// Set by readingXmlData from the XML entry for the current level; xpNeeded is the target used
    /// for the XP bar and the level-up check.
    /// </summary>
    public int xpNeeded, levelNo;

    private float timerCounter;

    /// <summary>
    /// Counts hunts in this session only, unlike the stored hunt total.
    /// </summary>
    private int kills;
    /// <summary>
    /// Count-up state for Update: current climbs by one per step until it reaches target, and then
    /// value is added to the stored total.
    /// </summary>
    private int cashTarget, cashCurrent, cashValue;
    private int goldTarget, goldCurrent, goldValue;
    private int xpTarget, xpCurrent, xpValue;
    private int lvlTarget, lvlCurrent, lvlValue;

    private bool isCounter;
    /// <summary>
    /// isCounter gates the whole count-up, while each per-currency flag clears itself once its
    /// count reaches its target.
    /// </summary>
    private bool isCashUpdated, isGoldUpdated, isXpUpdated, isLevelUpdated;

    /// <summary>
    /// Parses the file in persistent storage named by file with .xml appended, but only if it
    /// exists; a missing file leaves xpNeeded and levelNo unchanged.
    /// </summary>
    private void checkFileExists(string file)
    {
        if (File.Exists(getPath(file) + ".xml"))
        {
            string xmlString = File.ReadAllText(getPath(file) + ".xml");
            readingXmlData(xmlString);
        }
    }

    private string getPath(string name)
    {
        // The name is joined with no separator, so it must begin with one if it is meant as a
        // separate path segment.
        return Application.persistentDataPath + name;
    }

    private void readingXmlData(string file)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(file);

        // The children of this node are the per-level entries: it is the last child of the
        // document's last node, which is normally the root element.
        XmlNode n = doc.LastChild.LastChild;

        int count = n.ChildNodes.Count;
        for (int i = 0; i < count; i++)
        {
            XmlNode node = n.ChildNodes.Item(i);

            // An entry is matched by name, so curr_lvl 3 looks for xp_3. With no match, both
            // fields keep their previous values, and int.Parse throws on text that is not a whole
            // number.
            if (node.Name.Equals("xp_" + PlayerPrefs.GetInt("curr_lvl").ToString()))
            {
                for (int x = 0; x < node.ChildNodes.Count; x++)
                {
                    XmlNode node2 = node.ChildNodes.Item(x);

                    if (node2.Name == "xp_need")
                        xpNeeded = int.Parse(node2.InnerText);
                    else if (node2.Name == "player_level")
                        levelNo = int.Parse(node2.InnerText);
                }
            }
        }
    }

    /// <summary>
    /// Builds a Documents folder path from dataPath by dropping its last five characters and then
    /// the last path segment.
    /// </summary>
    string GetiPhoneDocumentsPath()
    {
        string path = UnityEngine.Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // strip "/Data" from path 
        path = path.Substring(0, path.LastIndexOf('/'));
        // strip application name
        return path + "/Documents";        
    }

    /// <summary>
    /// Writes a default only for a key that is absent, so existing saves are never overwritten.
    /// player_score gets no default here and reads as 0 while it is missing.
    /// </summary>
    private void setDefaultGamePrefs()
    {
        if (!PlayerPrefs.HasKey("hunt"))
            PlayerPrefs.SetInt("hunt", 0);

        if (!PlayerPrefs.HasKey("total_gold"))
            PlayerPrefs.SetInt("total_gold", 100);

        if (!PlayerPrefs.HasKey("total_cash"))
            PlayerPrefs.SetInt("total_cash", 1500);

        if (!PlayerPrefs.HasKey("total_energy"))
            PlayerPrefs.SetInt("total_energy", 15);

        if (!PlayerPrefs.HasKey("curr_energy"))
            PlayerPrefs.SetInt("curr_energy", 15);

        if (!PlayerPrefs.HasKey("curr_xp"))
            PlayerPrefs.SetInt("curr_xp", 0);

        if (!PlayerPrefs.HasKey("total_target_xp"))
            PlayerPrefs.SetInt("total_target_xp", 500);

        if (!PlayerPrefs.HasKey("curr_lvl"))
            PlayerPrefs.SetInt("curr_lvl", 1);
    }

    /// <summary>
    /// Applies value as a delta to the stored pref for type and then redraws from what was stored,
    /// so passing 0 only refreshes the UI. An unknown type does nothing.
    /// </summary>
    private void setHeaderUI(string type, int value)
    {
        if (type == "lvl")
        {
            PlayerPrefs.SetInt("curr_lvl", PlayerPrefs.GetInt("curr_lvl") + value);

            currentLvl = PlayerPrefs.GetInt("curr_lvl");
            lvlTxt.text = (currentLvl).ToString();
        }
        if (type == "xp")
        {
            PlayerPrefs.SetInt("curr_xp", PlayerPrefs.GetInt("curr_xp") + value);
         
            currentXp = PlayerPrefs.GetInt("curr_xp");
            nextTargetXp = xpNeeded;
            xpText.text = (currentXp).ToString() + "/" + (nextTargetXp).ToString();

            // The fill is the fraction of the target reached, e.g. 250 of 500 gives 0.5.
            xpBar.fillAmount = (float)currentXp / nextTargetXp;

            // Level-up example: with a target of 500, 450 XP plus a gain of 80 makes 530, so 30 is
            // kept, the bar redraws, the level rises by one and the new level's target is read.
            // The recursive redraw repeats this check against the same target, so a surplus still
            // at or above it causes another level-up.
            if (currentXp >= nextTargetXp)
            {
                int xpToAdd = currentXp - nextTargetXp;
                PlayerPrefs.SetInt("curr_xp", xpToAdd);
                currentXp = PlayerPrefs.GetInt("curr_xp");
                setHeaderUI("xp", 0);

                // The level must rise before the XML is read, because readingXmlData finds its
                // entry by curr_lvl.
                setHeaderUI("lvl", 1);

                TextAsset playerLevels = Resources.Load("CustomData/PlayerLevels") as TextAsset;
                readingXmlData(playerLevels.text);

                nextTargetXp = xpNeeded;
                xpText.text = (currentXp).ToString() + "/" + (nextTargetXp).ToString();

                xpBar.fillAmount = (float)currentXp / nextTargetXp;
            }
        }
        if (type == "gold")
        {
            PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") + value);
            goldTxt.text = PlayerPrefs.GetInt("total_gold").ToString();
        }
        if (type == "cash")
        {
            PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + value);
            cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }
        if (type == "energy")
        {
            // Energy subtracts value, while every other type adds it.
            PlayerPrefs.SetInt("curr_energy", PlayerPrefs.GetInt("curr_energy") - value);

            currentEnergy = PlayerPrefs.GetInt("curr_energy");
            TotalEnergy = PlayerPrefs.GetInt("total_energy");

            // Going below zero refuses the spend and keeps the energy there was; the recursive
            // call with 0 redraws the bar.
            if (currentEnergy < 0)
            {
                PlayerPrefs.SetInt("curr_energy", currentEnergy + value);
                currentEnergy = PlayerPrefs.GetInt("curr_energy");
                setHeaderUI("energy", 0);
            }

            // For example, 9 of 15 energy gives a fill of 0.6.
            energyBar.fillAmount = (float)currentEnergy / TotalEnergy;
        }
        if (type == "score")
        {
            PlayerPrefs.SetInt("player_score", PlayerPrefs.GetInt("player_score") + value);
            scoreTxt.text = PlayerPrefs.GetInt("player_score").ToString();
        }
    }


    private void Start()
    {

        GameConstants gc = new GameConstants();

        // Defaults are written first so that every read below finds a value.
        setDefaultGamePrefs();

        TextAsset playerLevels = Resources.Load("CustomData/PlayerLevels") as TextAsset;
        // The target must load before the XP redraw, because with xpNeeded still at 0 the check 0
        // >= 0 would start a level-up.
        readingXmlData(playerLevels.text);

        // An empty name matches no task, so every task is hidden.
        OpenTask(string.Empty);
        OpenMenu("MainMenu");

        setHeaderUI("cash", 0);
        setHeaderUI("gold", 0);
        setHeaderUI("xp", 0);
        setHeaderUI("energy", 0);
        setHeaderUI("lvl", 0);
        setHeaderUI("score", 0);

        // The GameStatus string picks whether to show the level list with a GameUp or a GameOver
        // overlay parented under this object; any other value keeps the main menu.
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            OpenMenu("LevelSelection");
            GameObject gameup = Instantiate(GameUp);
            gameup.name = "GameUp Menu";
            gameup.transform.SetParent(gameObject.transform, false);
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            OpenMenu("LevelSelection");
            GameObject gameOver = Instantiate(GameOver);
            gameOver.name = "GameUp Menu";
            gameOver.transform.SetParent(gameObject.transform, false);
        }

        AllAds.Instance.showBanner();

        PM = FindObjectOfType<PlayModes>();

        QualitySettings.vSyncCount = 0;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Checking for an object named Exit keeps repeated key presses from stacking several
            // exit pop-ups.
            if (GameObject.Find("Exit") == null)
            {
                GameObject pUP = Instantiate(popup);
                pUP.name = "Exit";
                pUP.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
                pUP.GetComponent<RectTransform>().SetParent(transform, false);

                FindObjectOfType<AllAds>().RandomAdsShow();
            }
        }

        // Animated count-up; both counters share one timer, reset once both have stepped, and a step
        // needs at least 0.001 s, so in practice it advances once per frame.
        if (isCounter)
        {
            timerCounter += Time.deltaTime;

            if (isCashUpdated)
            {
                if (timerCounter >= 0.001f)
                {
                    cashCurrent += 1;
                    cashTxt.color = Color.cyan;
                    cashTxt.text = cashCurrent.ToString();
                }

                // When the target is reached, the flag clears and cashValue is added to storage
                // through setHeaderUI, whose redraw replaces the counted text with the stored
                // total.
                if (cashCurrent >= cashTarget)
                {
                    isCashUpdated = false;
                    setHeaderUI("cash", cashValue);
                    cashTxt.color = Color.white;
                    cashTarget = 0;
                }
            }

            if (isGoldUpdated)
            {
                if (timerCounter >= 0.001f)
                {
                    goldCurrent += 1;
                    goldTxt.color = Color.cyan;
                    goldTxt.text = goldCurrent.ToString();
                }

                // Gold finishes the same way as cash, adding goldValue.
                if (goldCurrent >= goldTarget)
                {
                    isGoldUpdated = false;
                    setHeaderUI("gold", goldValue);
                    goldTxt.color = Color.white;
                    goldTarget = 0;
                }
            }

            if (timerCounter >= 0.001f)
                timerCounter = 0;
        }
    }

    /// <summary>
    /// Shows the task whose GameObject name equals name and hides every other one through its
    /// CanvasGroup, which also blocks input to the hidden ones. Every element needs a CanvasGroup.
    /// A name that matches none hides them all, and several elements sharing the name are all
    /// shown.
    /// </summary>
    public void OpenTask(string name)
    {
        foreach (GameObject task in Tasks)
        {
            if (task.name == name)
            {
                CanvasGroup active = task.GetComponent<CanvasGroup>();
                active.alpha = 1;
                active.interactable = true;
                active.blocksRaycasts = true;
            }
            else
            {
                CanvasGroup active = task.GetComponent<CanvasGroup>();
                active.alpha = 0;
                active.interactable = false;
                active.blocksRaycasts = false;
            }
        }
    }

    /// <summary>
    /// Follows the same show-one rule as OpenTask, applied to Store.
    /// </summary>
    public void OpenStore(string name)
    {
        foreach (GameObject s in Store)
        {
            if (s.name == name)
            {
                CanvasGroup active = s.GetComponent<CanvasGroup>();
                active.alpha = 1;
                active.interactable = true;
                active.blocksRaycasts = true;
            }
            else
            {
                CanvasGroup active = s.GetComponent<CanvasGroup>();
                active.alpha = 0;
                active.interactable = false;
                active.blocksRaycasts = false;
            }
        }
    }

    /// <summary>
    /// Follows the same show-one rule as OpenTask, applied to Menues; the alpha of 1 it sets is
    /// what Back looks for.
    /// </summary>
    public void OpenMenu(string name)
    {
        foreach (GameObject menu in Menues)
        {
            if (menu.name == name)
            {
                CanvasGroup active = menu.GetComponent<CanvasGroup>();
                active.alpha = 1;
                active.interactable = true;
                active.blocksRaycasts = true;
            }
            else
            {
                CanvasGroup active = menu.GetComponent<CanvasGroup>();
                active.alpha = 0;
                active.interactable = false;
                active.blocksRaycasts = false;
            }
        }
    }

    /// <summary>
    /// Follows the same show-one rule as OpenTask, applied to PopUps.
    /// </summary>
    public void OpenPopUp(string name)
    {
        foreach (GameObject p in PopUps)
        {
            if (p.name == name)
            {
                CanvasGroup active = p.GetComponent<CanvasGroup>();
                active.alpha = 1;
                active.interactable = true;
                active.blocksRaycasts = true;
            }
            else
            {
                CanvasGroup active = p.GetComponent<CanvasGroup>();
                active.alpha = 0;
                active.interactable = false;
                active.blocksRaycasts = false;
            }
        }
    }

    /// <summary>
    /// Finds the first menu at full alpha and steps back one screen. MainMenu asks to exit,
    /// GunStore returns to LevelSelection, and the other listed menus return to MainMenu, some
    /// after an interstitial ad, each sending a screen view. A visible menu with any other name is
    /// skipped.
    /// </summary>
    public void Back()
    {
        foreach (GameObject menu in Menues)
        {
            if (menu.GetComponent<CanvasGroup>().alpha == 1)
            {
                if (menu.name == "MainMenu")
                {
                    //Exit
                    if (GameObject.Find("Exit") == null)
                    {
                        GameObject pUP = Instantiate(popup);
                        pUP.name = "Exit";
                        pUP.GetComponent<RectTransform>().SetParent(transform, false);
                        pUP.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");

                        FindObjectOfType<AllAds>().RandomAdsShow();
                    }
                    // Each branch breaks because OpenMenu changes the alphas, and without the
                    // break the loop could act on the menu it just showed, such as MainMenu
                    // opening the exit pop-up.
                    break;
                }
                else if (menu.name == "LevelSelection")
                {
                    //MAIN MENU
                    OpenMenu("MainMenu");
                    AndroidGoogleAnalytics.instance.SendView("Home Screen");
                    break;
                }
                else if (menu.name == "Tasks")
                {
                    //MAIN MENU
                    FindObjectOfType<AllAds>().ShowInterstitialAd();
                    OpenMenu("MainMenu");
                    AndroidGoogleAnalytics.instance.SendView("Home Screen");
                    break;
                }
                else if (menu.name == "GunStore")
                {
                    //LEVEL SELECTION
                    FindObjectOfType<AllAds>().ShowInterstitialAd();
                    OpenMenu("LevelSelection");
                    AndroidGoogleAnalytics.instance.SendView("Level Selection Screen");
                    break;
                }
                else if (menu.name == "GameStore")
                {
                    //MAIN MENU
                    OpenMenu("MainMenu");
                    AndroidGoogleAnalytics.instance.SendView("Home Screen");
                    break;
                }
                else if (menu.name == "Settings")
                {
                    //MAIN MENU
                    FindObjectOfType<AllAds>().ShowInterstitialAd();
                    OpenMenu("MainMenu");
                    AndroidGoogleAnalytics.instance.SendView("Home Screen");
                    break;
                }
            }
        }
    }

    public void LoadDataForPlayMode()
    {
        // PM is only assigned in Start, so this call needs Start to have run.
        PM.Load();
    }

    /// <summary>
    /// The hunt key keeps a lifetime count in storage while kills counts this session only. The
    /// stored total is broadcast as UpdateKills to this object and its children, with no error if
    /// nothing handles it.
    /// </summary>
    public void Hunt()
    {
        PlayerPrefs.SetInt("hunt", PlayerPrefs.GetInt("hunt") + 1);

        kills++;
        callback.text = "Killed : " + kills.ToString();
        BroadcastMessage("UpdateKills", PlayerPrefs.GetInt("hunt"), SendMessageOptions.DontRequireReceiver);
    }

    public void UpdateCash(int inc)
    {
        callback.text = "Cash " + inc + " Added";
        setHeaderUI("cash", inc);
    }

    public void UpdateGold(int inc)
    {
        callback.text = "Gold " + inc + " Added";
        setHeaderUI("gold", inc);
    }

    public void UpdateEnergy(int inc)
    {
        // inc is an amount taken away, and setHeaderUI refuses a spend larger than the current
        // energy.
        callback.text = "Energy " + inc + " deducted";
        setHeaderUI("energy", inc);
    }

    public void PurchaseEnergy()
    {
        // The limit of 15 matches the default total_energy. This method only picks a pop-up from
        // the cash balance and charges nothing itself; the action name given to PopUp decides what
        // follows.
        if (PlayerPrefs.GetInt("curr_energy") < 15)
        {
            print("Energy : " + PlayerPrefs.GetInt("curr_energy"));
            if (PlayerPrefs.GetInt("total_cash") >= 100)
            {
                GameObject pUP = Instantiate(popup);
                pUP.name = "EnergyPurchase";
                pUP.GetComponent<PopUp>().setPopUp("Purchase Energy", "Click 'OK' to purchase 1 Energy for 100 Cash.", "OK", "energyPurchase");
                pUP.gameObject.transform.SetParent(gameObject.transform, false);
            }
            else
            {
                GameObject pUP = Instantiate(popup);
                pUP.name = "NotEnoughCash";
                pUP.GetComponent<PopUp>().setPopUp("Insufficient Cash", "Do you want to purchase Cash Packs?", "Store", "nocash");
                pUP.gameObject.transform.SetParent(gameObject.transform, false);
            }
        }
        else
        {
            GameObject pUP = Instantiate(popup);
            pUP.name = "EnergyPurchase";
            pUP.GetComponent<PopUp>().setPopUp("Energy FULL", "Enjoy your hunt!", "OK", "ok");
            pUP.gameObject.transform.SetParent(gameObject.transform, false);
        }
    }

    public void EnergyAdd(int inc)
    {
        // Adds exactly one energy whatever inc is, then redraws with a zero delta.
        PlayerPrefs.SetInt("curr_energy", PlayerPrefs.GetInt("curr_energy") + 1);
        setHeaderUI("energy", 0);
    }

    public void UpdateXP(int inc)
    {
        setHeaderUI("xp", inc);
    }

    public void UpdateLevel(int inc)
    {
        callback.text = "Level " + inc + " Up";
        setHeaderUI("lvl", inc);
    }

    public void UpdateScore(int inc)
    {
        setHeaderUI("score", inc);
    }

    /// <summary>
    /// Deducts cost only when the balance covers it, so 1500 cash pays a cost of 1500 and leaves 0.
    /// It returns whether the cost was paid, and the zero-delta call only redraws.
    /// </summary>
    public bool buyFromCash(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_cash"))
        {
            PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - cost);
            setHeaderUI("cash", 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gold follows the same rule as buyFromCash.
    /// </summary>
    public bool buyFromGold(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_gold"))
        {
            PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - cost);
            setHeaderUI("gold", 0);
            return true;
        }
        return false;
    }
}
