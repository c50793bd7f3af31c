/*
 * Loads the game's level table from an XML text resource at Awake and builds a nested season,
 * series and level object tree from it. ReadingSeason takes the document's last node, goes one
 * level down, and turns each child into a Seasons. Each Seasons and Series constructor in turn
 * reads the children of its own node's last child, so the nesting is found by position rather than
 * by element name. Levels fills its fields by matching child element names. The AllSeason list is
 * the shared result, and UIManager reads it after Awake.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Game Data Reader
/// 
/// 1. reading the xml Location "CustomData/GameData"
/// 2. Create list of All Season
/// 3. season has list of Series (getSeriesWithID(int id))
/// 4. Every Series has List of Levels (getLevelsWithId(int id))
/// 5. Every Level has all Child Details
/// </summary>
public class GameDataReader : MonoBehaviour
{
    public List<Seasons> AllSeason;
    private TextAsset Data;

    // Use this for initialization
    void Awake()
    {

        // Resources.Load returns null if the asset is missing, and reading Data.text then throws,
        // so AllSeason stays null.
        Data = Resources.Load("CustomData/GameData") as TextAsset;
        ReadingSeason(Data.text);

    }

    void ReadingSeason(string file)
    {
        XmlDocument Doc = new XmlDocument();
        Doc.LoadXml(file);
        // The document's last child is normally the root element, and its last child is the
        // container whose children are the seasons.
        XmlNode Base = Doc.LastChild.LastChild;

        AllSeason = new List<Seasons>();
        for (int i = 0; i < Base.ChildNodes.Count; i++)
        {
            XmlNode SeasonDataNode = Base.ChildNodes.Item(i);
            AllSeason.Add(new Seasons(SeasonDataNode));
        }
    }

    [System.Serializable]
    public class Seasons
    {
        public string Name;
        public List<Series> listOfSeries;

        public Seasons(XmlNode SeasonDataNode)
        {
            listOfSeries = new List<Series>();
            // The season's name is its element name, and UIManager matches on it; for example, an
            // element <Spring> gives Name "Spring".
            Name = SeasonDataNode.Name;

            for (int i = 0; i < SeasonDataNode.LastChild.ChildNodes.Count; i++)
            {
                XmlNode SeriesDataNode = SeasonDataNode.LastChild.ChildNodes.Item(i);
                listOfSeries.Add(new Series(SeriesDataNode));
            }
        }

        /// <summary>
        /// Looks up by list position, not by name; an id outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Series getSeriesWithID(int id)
        {
            return listOfSeries[id];
        }
    }

    [System.Serializable]
    public class Series
    {
        public string Name;
        public List<Levels> listOfLevels;

        public Series(XmlNode seriesNode)
        {
            listOfLevels = new List<Levels>();
            Name = seriesNode.Name;

            // Levels sit under the series node's last child, matching the layout Seasons expects
            // for series.
            seriesNode = seriesNode.LastChild;

            for (int i = 0; i < seriesNode.ChildNodes.Count; i++)
            {
                XmlNode levelDataNode = seriesNode.ChildNodes.Item(i);
                listOfLevels.Add(new Levels(levelDataNode));
            }
        }
        public Levels getLevelsWithId(int id)
        {
            return listOfLevels[id];
        }
    }

    [System.Serializable]
    public class Levels
    {
        public string Objective, Weather;
        public float LevelTime;
        public int levelNo,GoldReward, CashReward, Xp, Deers, Bears, Rabits, Rhinos;
        public string Gun;

        /// <summary>
        /// Each child element sets the field named for it. Unknown elements are skipped, and
        /// missing ones leave the field at its default (0 or null). A non-numeric value in an
        /// integer field makes int.Parse throw, which aborts the whole load.
        /// </summary>
        public Levels(XmlNode levelDataNode)
        {
            for (int i = 0; i < levelDataNode.ChildNodes.Count; i++)
            {
                XmlNode levelDetailsNode = levelDataNode.ChildNodes.Item(i);

                if(levelDetailsNode.Name.Equals("number"))
                {
                    levelNo = (int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("objective"))
                {
                    Objective = levelDetailsNode.InnerText;
                }
                else if (levelDetailsNode.Name.Equals("reward_gold"))
                {
                    GoldReward = (int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("reward_cash"))
                {
                    CashReward = (int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("gun"))
                {
                    Gun = levelDetailsNode.InnerText;
                }
                else if (levelDetailsNode.Name.Equals("weather"))
                {
                    Weather = levelDetailsNode.InnerText;
                }
                else if (levelDetailsNode.Name.Equals("xp"))
                {
                    Xp =(int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("deer"))
                {
                    Deers = (int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("bear"))
                {
                    Bears = (int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("rhino"))
                {
                    Rhinos = (int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("rabit"))
                {
                    Rabits = (int.Parse(levelDetailsNode.InnerText));
                }
                else if (levelDetailsNode.Name.Equals("time"))
                {
                    // InvariantCulture fixes the decimal point, so "90.5" parses to 90.5 on any
                    // device locale.
                    LevelTime = (float.Parse(levelDetailsNode.InnerText, CultureInfo.InvariantCulture));
                }

            }
        }
    }


}
