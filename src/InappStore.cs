/*
 * Fills the in-app store panels with pack data read from an XML text resource. Start finds
 * GameController and loads CustomData/Inapp through Resources. It passes the text to readingData
 * and then shows the CashPacks panel. readingData builds one record array per section (cash, gold,
 * offer, featured) and writes each pack's value and price straight into the matching slot of the
 * corresponding UI array, so XML order decides which label shows which pack. showPack switches
 * between the panels in packs by GameObject name.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class InappStore : MonoBehaviour
{
    /// <summary>
    /// Set by readingData to the count of child nodes of the sections container, which is the
    /// number of sections read.
    /// </summary>
    private int total_packs;
    private int total_cash_packs;
    private int total_featured_packs;
    private int total_offer_packs;
    private int total_gold_packs;
    public GameController GC;
    /// <summary>
    /// Panels switched by showPack, each matched by its GameObject name, such as "CashPacks".
    /// </summary>
    public GameObject[] packs;

    public AudioClip clicksound;
    [Space(10f)]
    [Header("	Cash Packs UI")]
    [Space(10f)]
    public cash_UI[] CashUI;
    /// <summary>
    /// One label pair per pack slot. readingData writes the j-th cash pack into CashUI[j], so this
    /// array needs at least as many entries as the XML has cash pack nodes, or the indexing throws.
    /// </summary>
    [Serializable]
    public class cash_UI
    {
        public Text UI_value;
        public Text UI_price;
    }
    [Space(10f)]
    [Header("	Gold Packs UI")]
    [Space(10f)]
    public gold_UI[] GoldUI;
    /// <summary>
    /// Same slot rule as cash_UI, applied to GoldUI and the gold pack nodes.
    /// </summary>
    [Serializable]
    public class gold_UI
    {
        public Text UI_value;
        public Text UI_price;
    }
    [Space(10f)]
    [Header("	Offers Packs UI")]
    [Space(10f)]
    public offer_UI[] OfferUI;
    /// <summary>
    /// Same slot rule as cash_UI, applied to OfferUI and the offer pack nodes.
    /// </summary>
    [Serializable]
    public class offer_UI
    {
        public Text UI_value;
        public Text UI_price;
    }
    [Header("	Featured Packs UI")]
    [Space(10f)]
    [Space(10f)]
    public featured_UI[] FeaturedUI;
    /// <summary>
    /// Same slot rule as cash_UI, applied to FeaturedUI and the featured pack nodes.
    /// </summary>
    [Serializable]
    public class featured_UI
    {
        public Text UI_value;
        public Text UI_price;
    }
    [Header("	Cash Packs")]
    [Space(10f)]
    [Space(10f)]
    private cash_packs[] cash;
    /// <summary>
    /// Parsed values stay strings, and nothing here converts the price or value to numbers. A field
    /// whose element is absent from the pack stays null.
    /// </summary>
    [Serializable]
    public class cash_packs
    {
               public string _id { get; set; }   //uniqe ID

               public string _value { get; set; }  //Value, how much cash is worth that pack
               public string _price {get; set; }  //price in US $ of that pack

    }
    [Space(10f)]
    [Space(10f)]
    [Header("	Gold Packs")]
    private gold_packs[] gold;
    [Serializable]
    public class gold_packs
    {
        public string _id { get; set; }     //uniqe ID

        public string _value { get; set; }  //Value, how much gold is worth that pack
        public string _price { get; set; }  //price in US $ of that pack
    }
    [Space(10f)]
    [Header("	Offers Packs")]
    [Space(10f)]
    private offer_packs[] offer;
    [Serializable]
    public class offer_packs
    {
        public string _id { get; set; }     //uniqe ID

        public string _value { get; set; }  //Value, how much gold is worth that pack
        public string _price { get; set; }  //price in US $ of that pack
    }
    [Header("	Featured Packs")]
    [Space(10f)]
    [Space(10f)]
    private featured_packs[] featured;
    [Serializable]
    public class featured_packs
    {
        public string _id { get; set; }     //uniqe ID

        public string _value { get; set; }  //Value, how much gold is worth that pack
        public string _price { get; set; }  //price in US $ of that pack
    }
    /// <summary>
    /// Plays the click only when the "Sounds" pref is exactly "True", and needs an AudioSource on
    /// this GameObject.
    /// </summary>
    public void sounds()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(clicksound);
        }
    }

    public void Start()
    {
        GC = GameObject.FindObjectOfType<GameController>();
        // Resources.Load returns null if the asset is missing or not a TextAsset, and inappData.text
        // then throws.
        TextAsset inappData = Resources.Load("CustomData/Inapp") as TextAsset;
        readingData(inappData.text);
        // Runs after parsing, so the cash panel appears with its labels already filled.
        showPack("CashPacks");
    }

    /// <summary>
    /// Uses an exact, case-sensitive name match. A name that matches no panel hides every panel.
    /// </summary>
    public void showPack(string name)
    {
        foreach (GameObject go in packs)
        {
            if (go.name == name)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reads persistentDataPath plus file plus ".xml" when that file exists. getPath joins without
    /// a separator, so file must start with one: "/Inapp" checks
    /// "&lt;persistentDataPath&gt;/Inapp.xml". The text goes through readingData, which rebuilds
    /// the arrays and labels of every section the file contains.
    /// </summary>
    void checkFileExists(string file)
    {
        if (System.IO.File.Exists(getPath(file) + ".xml"))
        {
            readingData(System.IO.File.ReadAllText(getPath(file) + ".xml"));
        }
    }

    string getPath(string name)
    {
        return Application.persistentDataPath + name;
    }

    /// <summary>
    /// The first cut removes exactly five characters, so it depends on dataPath ending with
    /// "/Data". With any other layout it removes the wrong part of the path.
    /// </summary>
    string GetiPhoneDocumentsPath()
    {
        // your game is: "/var/mobile/Applications/xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx/myGame.app/Data"
        // "Documents" folder is: "/var/mobile/Applications/xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx/Documents"

        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Strip "/Data" from path
        path = path.Substring(0, path.LastIndexOf('/'));
        // Strip application name
        return path + "/Documents";
    }

    //reading XML for Cash Packs
    private void readingData(string file)
    {
        XmlDocument doc = new XmlDocument();
        // Setting the resolver to null before LoadXml keeps external DTDs and entities from being
        // fetched during parsing.
        doc.XmlResolver = null;
        doc.LoadXml(file);
        // Takes the document's last node, expected to be the root element, and then that element's
        // last child as the container of sections. For <store><packs><cash_packs>…, this yields
        // <packs>. A trailing comment after the root or inside it would be picked instead.
        XmlNode node = doc.LastChild.LastChild;
        total_packs = node.ChildNodes.Count;

        // Sections are matched by element name with separate ifs, so their order in the file does
        // not matter. An unknown section is skipped, and a repeated one replaces the earlier
        // array.
        for (int i = 0; i < total_packs; ++i)
        {
            XmlNode sectionNode = node.ChildNodes.Item(i);

            if (sectionNode.Name == "cash_packs")
            {
                total_cash_packs = sectionNode.ChildNodes.Count;
                cash = new cash_packs[total_cash_packs];
                for (int j = 0; j < total_cash_packs; ++j)
                {
                    XmlNode packNode = sectionNode.ChildNodes.Item(j);
                    // ChildNodes counts comment nodes too. A comment inside a pack is simply
                    // skipped by the name checks. A comment between packs becomes an empty record
                    // that leaves its UI slot untouched and shifts later packs by one slot.
                    int _totalDescription = packNode.ChildNodes.Count;
                    cash[j] = new cash_packs();
                    for (int k = 0; k < _totalDescription; ++k)
                    {
                        XmlNode detailNode = packNode.ChildNodes.Item(k);

                        if (detailNode.Name == "id")
                        {
                            cash[j]._id = detailNode.InnerText;
                        }
                        else if (detailNode.Name == "price")
                        {
                            cash[j]._price = detailNode.InnerText;
                            // The dollar sign is added here, so the XML price holds only the
                            // number: 0.99 shows as "$0.99". The value is shown exactly as
                            // written.
                            CashUI[j].UI_price.text = "$" + cash[j]._price;
                        }
                        else if (detailNode.Name == "value")
                        {
                            cash[j]._value = detailNode.InnerText;
                            CashUI[j].UI_value.text = cash[j]._value;
                        }
                    }
                }
            }

            //reading XML for Gold Packs
            if (sectionNode.Name == "gold_packs")
            {
                // Same parsing as the cash section, filling gold and GoldUI.
                total_gold_packs = sectionNode.ChildNodes.Count;
                gold = new gold_packs[total_gold_packs];
                for (int j = 0; j < total_gold_packs; ++j)
                {
                    XmlNode packNode = sectionNode.ChildNodes.Item(j);
                    int _totalDescription = packNode.ChildNodes.Count;
                    gold[j] = new gold_packs();
                    for (int k = 0; k < _totalDescription; ++k)
                    {
                        XmlNode detailNode = packNode.ChildNodes.Item(k);

                        if (detailNode.Name == "id")
                        {
                            gold[j]._id = detailNode.InnerText;
                        }
                        else if (detailNode.Name == "price")
                        {
                            gold[j]._price = detailNode.InnerText;
                            GoldUI[j].UI_price.text = "$" + gold[j]._price;
                        }
                        else if (detailNode.Name == "value")
                        {
                            gold[j]._value = detailNode.InnerText;
                            GoldUI[j].UI_value.text = gold[j]._value;
                        }
                    }
                }
            }

            //reading XML for Offer Packs
            if (sectionNode.Name == "offer_packs")
            {
                // Same parsing as the cash section, filling offer and OfferUI.
                total_offer_packs = sectionNode.ChildNodes.Count;
                offer = new offer_packs[total_offer_packs];
                for (int j = 0; j < total_offer_packs; ++j)
                {
                    XmlNode packNode = sectionNode.ChildNodes.Item(j);
                    int _totalDescription = packNode.ChildNodes.Count;
                    offer[j] = new offer_packs();
                    for (int k = 0; k < _totalDescription; ++k)
                    {
                        XmlNode detailNode = packNode.ChildNodes.Item(k);

                        if (detailNode.Name == "id")
                        {
                            offer[j]._id = detailNode.InnerText;
                        }
                        else if (detailNode.Name == "price")
                        {
                            offer[j]._price = detailNode.InnerText;
                            OfferUI[j].UI_price.text = "$" + offer[j]._price;
                        }
                        else if (detailNode.Name == "value")
                        {
                            offer[j]._value = detailNode.InnerText;
                            OfferUI[j].UI_value.text = offer[j]._value;
                        }
                    }
                }
            }

            //reading XML for Featured Packs
            if (sectionNode.Name == "featured_packs")
            {
                // Same parsing as the cash section, filling featured and FeaturedUI.
                total_featured_packs = sectionNode.ChildNodes.Count;
                featured = new featured_packs[total_featured_packs];
                for (int j = 0; j < total_featured_packs; ++j)
                {
                    XmlNode packNode = sectionNode.ChildNodes.Item(j);
                    int _totalDescription = packNode.ChildNodes.Count;
                    featured[j] = new featured_packs();
                    for (int k = 0; k < _totalDescription; ++k)
                    {
                        XmlNode detailNode = packNode.ChildNodes.Item(k);

                        if (detailNode.Name == "id")
                        {
                            featured[j]._id = detailNode.InnerText;
                        }
                        else if (detailNode.Name == "price")
                        {
                            featured[j]._price = detailNode.InnerText;
                            FeaturedUI[j].UI_price.text = "$" + featured[j]._price;
                        }
                        else if (detailNode.Name == "value")
                        {
                            featured[j]._value = detailNode.InnerText;
                            FeaturedUI[j].UI_value.text = featured[j]._value;
                        }
                    }
                }
            }
        }
    }
}
