/*
 * Runs the mission selection menu: one page per location, each level button showing whether the
 * level is open and how many stars it has earned. Awake wires every button once, and
 * RefreshLevelMenu redraws the current page from the level saves in GameManager.Stats. Pressing a
 * button starts an open level through GameManager or opens a screen to buy a closed one with
 * rubies, which adds a save entry and so opens it.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour {

    public static MissionManager Instance;

	[SerializeField]
	private Sprite openLevel;
	[SerializeField]
	private Sprite closeLevel;
    [SerializeField]
    private Button buyLevelButton;
    [SerializeField]
    private GameObject buyLevelScreen;
    [SerializeField]
    private int lvlCost;
    [SerializeField]
    private Text unlockCostText;
    [SerializeField]
    private Text nameOfLocation;
    [SerializeField]
    private GameObject needMoreGoldForLvlScreen;

    public List<Location> Locations;

    /// <summary>
    /// Index of the location page now shown, changed only by NextLvl.
    /// </summary>
    private int currentOpenLoc;

    public string FirstLocationName
    {
        get
        {
            return Locations[0].Name;
        }
    }

    private void Awake()
    {
        Instance = this;
        setVariables();
    }

    public void NextLvl(bool next)
    {
        Locations[currentOpenLoc].gameObject.SetActive(false);
        if (next)
        {
            // Wraps both ways: with 3 locations, next from 2 goes to 0 and back from 0 goes to 2.
            currentOpenLoc = (currentOpenLoc < Locations.Count - 1) ? ++currentOpenLoc : 0;
        }
        else
        {
            currentOpenLoc = (currentOpenLoc ==0) ? Locations.Count-1 : --currentOpenLoc;
        }
        RefreshLevelMenu();
    }

    private void setVariables()
    {
        for (int k = 0; k < Locations.Count; k++)
        {
        for (int i = 0; i < Locations[k].Levels.Count; i++)
        {
            Locations[k].Levels[i].Btn = Locations[k].Levels[i].GetComponent<Button>();
            Locations[k].Levels[i].Image = Locations[k].Levels[i].GetComponent<Image>();
            // Buttons show numbers from 1, while level indexes and save entries count from 0.
            Locations[k].Levels[i].GetComponentInChildren<Text>().text = (i+1).ToString();
            Transform tmpTransform = Locations[k].Levels[i].transform.FindChild("Stars");
            // Copies of the loop variables, so each listener keeps its own location and level and
            // not the final loop values.
            int k2 = k;
            int i2 = i;
            Locations[k].Levels[i].Btn.onClick.AddListener(() => { playOrBuyLvl(Locations[k2].Name,i2); });
            for (int j = 0; j < tmpTransform.childCount; j++)
            {
                Locations[k].Levels[i].Stars[j] = tmpTransform.GetChild(j).gameObject;
                Locations[k].Levels[i].Stars[j].SetActive(false);
            }
        }
        }
    }

    public void RefreshLevelMenu()
    {
        Locations[currentOpenLoc].gameObject.SetActive(true);
        nameOfLocation.text=LanguageManager.Instance.GetTextValue(Locations[currentOpenLoc].Name);
        for (int i = 0; i < Locations[currentOpenLoc].Levels.Count; i++)
        {
            // A level counts as open when a save entry with its number exists; its stars are shown
            // from that entry.
            LevelSave tmpSave = GameManager.Stats.LevelProgress[Locations[currentOpenLoc].Name].Find((l) => { return l.LevelNumber == i; });
            if (tmpSave!=null)
	        {
                Locations[currentOpenLoc].Levels[i].SetImage(openLevel);
                Locations[currentOpenLoc].Levels[i].SetStars(tmpSave.Stars);
	        }
	        else
                Locations[currentOpenLoc].Levels[i].SetImage(closeLevel);
        }
    }

    private void playOrBuyLvl(string loc,int lvl)
    {
        if (GameManager.Stats.LevelProgress[loc].Exists((l) => { return l.LevelNumber == lvl; }))
        {
            GameManager.Instance.StartMission(loc, lvl);
        }
        else
        {
            buyLevelScreen.SetActive(true);
            unlockCostText.text = lvlCost.ToString();
            // Old listeners are cleared so the buy button acts only on the level chosen last.
            buyLevelButton.onClick.RemoveAllListeners();
            buyLevelButton.onClick.AddListener(() => { buyLevel(loc,lvl); });       
        }
    }

    private void buyLevel(string loc,int lvl)
    {
        // Buying needs at least lvlCost rubies; the level is added, the cost taken and the result
        // saved.
        if (GameManager.Stats.Ruby >= lvlCost)
        {
            buyLevelScreen.SetActive(false);
            GameManager.Stats.LevelProgress[loc].Add(new LevelSave { LevelNumber = lvl});
            RefreshLevelMenu();
            AudioManager.Instance.PlayConstantSound(Sounds.SoundsName.Buy.ToString());
            GameManager.Stats.Ruby -= lvlCost;
            SaveLoadManager.Instance.Save();
        }
        else
        {
            buyLevelScreen.SetActive(false);
            needMoreGoldForLvlScreen.SetActive(true);
            AudioManager.Instance.PlayConstantSound(Sounds.SoundsName.Click.ToString());
        }
    }
}
