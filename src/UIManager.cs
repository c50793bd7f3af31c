/*
 * Shows one level's details from GameDataReader in UI text fields and lets buttons step the level
 * number up or down. Start locates the reader and draws season Spring, series Rifle, level 10.
 * nextLevel and prevLevel read the season, series and level back from the displayed texts, so
 * those labels act as the current selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameDataReader GameData;

    [Header("\t GAME UI")]
    [Space(10)]
    public Text SEASON;
    public Text SERIES;
    public Text LEVEL;
    public Text OBJECTIVE;
    public Text WEATHER;
    public Text LEVEL_TIME;
    public Text GOLD;
    public Text CASH;
    public Text XP;
    public Text GUN;
    public Text DEER;
    public Text BEAR;
    public Text RABIT;
    public Text RHINO;
    // Use this for initialization
    void Start()
    {
        // This relies on GameDataReader.Awake having filled AllSeason before this Start runs.
        GameData = FindObjectOfType<GameDataReader>();
        DrawUI("Spring", "Rifle", 10);
    }

    //player Press on Next Level Button
    public void nextLevel()
    {
        // int.Parse throws if LEVEL holds non-numeric text, for example a placeholder that was
        // never overwritten because the start level was not found.
        DrawUI(SEASON.text, SERIES.text, int.Parse(LEVEL.text) + 1);
    }

    //player Press on Previous Level Button
    public void prevLevel()
    {
        DrawUI(SEASON.text, SERIES.text, int.Parse(LEVEL.text) - 1);
    }

    /// <summary>
    /// Searches by season name, series name and levelNo rather than by list index. The season and
    /// series labels always change, but the level fields change only on a match. For example, from
    /// level 10 with no level 11, nextLevel leaves level 10 shown. When several levels match, later
    /// matches overwrite earlier ones.
    /// </summary>
    void DrawUI(string seasonName, string seriesName, int levelNumber)
    {
        SEASON.text = seasonName;
        SERIES.text = seriesName;
        for (int i = 0; i < GameData.AllSeason.Count; i++)
        {
            if (GameData.AllSeason[i].Name.Equals(seasonName))
            {
                for (int j = 0; j < GameData.AllSeason[i].listOfSeries.Count; j++)
                {
                    if (GameData.AllSeason[i].listOfSeries[j].Name.Equals(seriesName))
                    {
                        for (int k = 0; k < GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count; k++)
                        {
                            if (GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo == levelNumber)
                            {
                                LEVEL.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo.ToString();
                                OBJECTIVE.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Objective;
                                WEATHER.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Weather;
                                // float.ToString uses the current culture, so the decimal
                                // separator can differ from the invariant one used when parsing.
                                LEVEL_TIME.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime.ToString();

                                GOLD.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward.ToString();
                                CASH.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward.ToString();

                                XP.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp.ToString();
                                GUN.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;

                                DEER.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Deers.ToString();
                                BEAR.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Bears.ToString();
                                RHINO.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Rhinos.ToString();
                                RABIT.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Rabits.ToString();
                            }
                        }
                    }
                }
            }
        }

    }

}
