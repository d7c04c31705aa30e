/*
 * Drives the level map screen, which has several maps in a row, each holding ten level buttons. On
 * enable it reads the unlocked level count, the selected level and the high scores from the player
 * data, and styles each button as locked or unlocked. Start scrolls from map 0 to the map that
 * holds the saved level. It does this through RightButton, which pans the maps' shared parent with
 * a tween. The map index (currMap) and tierNumber change together and pick the location
 * description. SelectLevel writes the level choice to the save data and to TierChanger.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapPanelController : MonoBehaviour
{
    public Text highScoreText;
    /// <summary>
    /// One highlighter per map, indexed by the map number. SelectLevel hides four of them, so the
    /// array needs at least four entries.
    /// </summary>
    public GameObject[] highlighter;
    public Scrollbar levelScrollBar;

    public System.Collections.Generic.List<GameObject> loctions;
    public System.Collections.Generic.List<Button> levelSelectionButtons;
    public Sprite[] buttonImages;
    public System.Collections.Generic.List<GameObject> loctionsDescriptions;

    private int unlockedLevels;
    private int locationUnlock;

    private int lastDescriptionNo;
    private int selectedLevel;

    public Button btn_Left;
    public Button btn_Right;

    public GameObject[] maps;

    public BalanceChanger balanceChanger;

    public DotsArrayHandler[] mapDots;

    /// <summary>
    /// Index of the map in view. It starts at 0 in Start and only LeftButton and RightButton change
    /// it, one step at a time.
    /// </summary>
    int currMap;

    /// <summary>
    /// Moves in step with currMap and picks the entry in loctionsDescriptions to show.
    /// </summary>
    int tierNumber;

    Text _mapTitle;

    public float SpeedOfMapTweens = 1;

    private void OnEnable()
    {
        // The values are stored as strings. In Unity, OnEnable runs before Start, so these fields
        // are set when Start uses them.
        unlockedLevels = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["LevelUnlocked"]);
        selectedLevel = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["SelectedLevel"]);

        var highScores = (System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["LevelHighScore"];

        // Level numbers start at 1 and the high score list starts at 0, so level 1 reads index 0.
        highScoreText.text = highScores[selectedLevel - 1].ToString();

        // Every button starts locked. The next loop unlocks only the first unlockedLevels buttons,
        // so a count larger than the list would index past its end.
        for (int i = 0; i < levelSelectionButtons.Count; i++)
        {
            levelSelectionButtons[i].interactable = false;
            levelSelectionButtons[i].image.sprite = buttonImages[1];
            levelSelectionButtons[i].image.color = Color.white;
        }
        // For example, unlockedLevels = 12 unlocks buttons 0 to 11, which are levels 1 to 12.
        for (int i = 0; i < unlockedLevels; i++)
        {
            levelSelectionButtons[i].interactable = true;
            levelSelectionButtons[i].image.sprite = buttonImages[0];

            levelSelectionButtons[i].image.color = new Color(0.13f, 0.24f, 0.33f);
        }
    }

    public void Start()
    {

        _mapTitle = transform.Find("Buttons").Find("Title").Find("Text").GetComponent<Text>();

        // Activates the map for the tier left over from before. The tier is then reset to 0, and
        // SelectLevel later sets it to the map that was scrolled to.
        maps[TierChanger.tier].SetActive(true);

        TierChanger.tier = 0;
        btn_Left.interactable = false;

        TierChanger.Instance.BalanceBoss(selectedLevel);

        currMap = 0;

        ShowLocationDescription(0);
        EnableLeftButton(false);

        // Steps right once for each ten levels before the saved one. For example, selectedLevel 23
        // gives 22 / 10 = 2, so there are two steps and map 2 is shown.
        for (int i = 0; i < (selectedLevel - 1) / 10; i++)
        {
            RightButton();
        }

        SelectLevel(selectedLevel);
    }

    public void LeftButton()
    {
        // There is no lower bound check. The method relies on the left button being
        // non-interactable at map 0, which EnableLeftButton keeps in place.
        currMap--;
        EnableRightButton(true);

        if (currMap == 0)
        {
            EnableLeftButton(false);
        }
        else
        {
            EnableLeftButton(true);
        }

        maps[currMap].SetActive(true);

        tierNumber--;

        // Moves the parent by minus the map's world x. The child map moves with it, so the chosen
        // map ends at world x 0.
        maps[currMap].transform.parent.DOMoveX(maps[currMap].transform.parent.transform.position.x - maps[currMap].transform.position.x, SpeedOfMapTweens).SetEase(Ease.OutQuint).OnComplete(() =>
        {
        });

        ShowLocationDescription(tierNumber);
    }



    public void RightButton()
    {



        // Moving right is allowed only while the unlocked levels reach into the next map. For
        // example, unlockedLevels 25 gives 24 / 10 = 2, so maps 0 to 2 can be reached.
        if ((unlockedLevels - 1) / 10 > currMap)
        {
            currMap++;
            EnableLeftButton(true);

            // Map 3 is treated as the last one, so the right button is greyed out there.
            if(currMap == 3)
            {
                EnableRightButton(false);
            }
            else
            {
                EnableRightButton(true);
            }
            
            tierNumber++;
            maps[currMap].transform.parent.DOMoveX(maps[currMap].transform.parent.transform.position.x - maps[currMap].transform.position.x, SpeedOfMapTweens).SetEase(Ease.OutQuint).OnComplete(() =>
            {
            });
        }
        else
        {
            // The next map is still locked, so a popup is shown and the map stays where it is. The
            // description below is then shown again for the same tier.
            MainMenuUIController.Instance.MapPopup();


        }

        ShowLocationDescription(tierNumber);
    }

    private void EnableLeftButton(bool enable = true)
    {
        btn_Left.interactable = enable;
        if (enable)
        {
            btn_Left.image.color = new Color(1, 1, 1);
        }
        else
        {
            btn_Left.image.color = new Color(0.5f, 0.5f, 0.5f);

        }
    }

    private void EnableRightButton(bool enable = true)
    {
        btn_Right.interactable = enable;
        if (enable)
        {
            btn_Right.image.color = new Color(1, 1, 1);
        }
        else
        {
            btn_Right.image.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public void SelectLevel(int levelNo)
    {

        selectedLevel = levelNo;
        // The highlighter and the boss balance follow the map in view, not the level number.
        TierChanger.tier = currMap;

        TierChanger.Instance.BalanceBoss(selectedLevel);

        for (int i = 0; i < 4; i++)
        {
            highlighter[i].SetActive(false);
        }


        highlighter[TierChanger.tier].SetActive(true);

        // Places that map's highlighter over the clicked button. levelNo is 1-based like the high
        // score index.
        highlighter[TierChanger.tier].transform.position = levelSelectionButtons[levelNo - 1].gameObject.transform.position;

        // Saves the choice, so the next OnEnable and Start come back to this level.
        DatabaseManager.Instance.SaveValue("SelectedLevel", levelNo.ToString());

        balanceChanger.BalanceBoss(levelNo);
        var highScores = (System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["LevelHighScore"];


        highScoreText.text = highScores[levelNo - 1].ToString();
    }
    
    private void ShowLocationDescription(int tierDescriptionIdx)
    {
        loctionsDescriptions[tierDescriptionIdx].SetActive(true);

        // The title is updated, the fade runs and the old panel is hidden only when the index
        // changes. Calling it again with the current index just keeps that panel active.
        if (lastDescriptionNo != tierDescriptionIdx)
        {

            _mapTitle.GetComponent<Text>().text = loctionsDescriptions[tierDescriptionIdx].name;


            // From() makes the text fade in from alpha 0 to its current alpha over one second.
            loctionsDescriptions[tierDescriptionIdx].transform.GetComponent<Text>().DOFade(0, 1).From();


            loctionsDescriptions[lastDescriptionNo].SetActive(false);
        }
        lastDescriptionNo = tierDescriptionIdx;
    }
}

/// <summary>
/// A wrapper class lets each map's dot array be set in the inspector as one element of mapDots,
/// since Unity does not serialize nested arrays directly.
/// </summary>
[System.Serializable]
public class DotsArrayHandler
{
    public WhiteDots[] myDots;
}
