/*
 * Runs the balloon selection menu. Each button is wired to selectedButton with its index, drawn
 * locked or unlocked from GameData.unlockedBalloons, and the stored choice is preselected in
 * Start. Picking an unlocked balloon (index 0 counts as unlocked) saves it and passes its
 * BalloonSelection to changeBalloonCB listeners. A locked one is only highlighted, though its
 * challenge text is still shown. Opening and closing toggle the canvas and GameData.inBalloonMenu,
 * and the menu hides and disables itself once the game starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using MoreMountains.NiceVibrations;

[Serializable]
public class BalloonSelection {
    public Sprite balloon_icon;
    public Material balloon_mat;
    public Color explosionStartColor;
    public Color explosionEndColor;
    public string challngeText;
}

[Serializable]
public class BalloonChangeCB : UnityEvent<BalloonSelection> { }

public class ChangeBalloonMenuScript : MonoBehaviour {
    public GameObject[] balloonButtons;

    bool menuOpen = false;
    public BalloonSelection[] balloons;

    Canvas canvas;

    bool gameStarted = false;

    public Text challengeText;

    /// <summary>
    /// -1 means nothing is selected yet, so selectedButton has no earlier button colour to restore.
    /// </summary>
    int last_selected = -1;

    public Color selectedColor;
    public Color selectedLockColor;
    public Color iconLockColor;

    [SerializeField]
    public BalloonChangeCB changeBalloonCB;

    /// <summary>
    /// Passing i through this method gives each lambda its own copy of the index rather than
    /// sharing the for-loop variable.
    /// </summary>
    void setupDelegateForBalloonButton(Button b, int i)
    {
        b.onClick.AddListener(() => {
            selectedButton(i);
        });
    }

    void Start()
    {        
        GameData gd = GameData.getInstance();
        // Only indices present in both arrays are set up; extra buttons or balloons are ignored.
        for (int i=0; i<balloonButtons.Length && i < balloons.Length; i++)
        {
            BalloonSelection bs = balloons[i];
            GameObject b = balloonButtons[i];
            Button btn = b.GetComponent<Button>();
            setupDelegateForBalloonButton(btn, i);

            Image img = b.transform.Find("balloon_icon").GetComponent<Image>();
            if (i <= 0 || (gd.unlockedBalloons.ContainsKey(i) && gd.unlockedBalloons[i]))
            {
                b.transform.Find("balloon_lock").GetComponent<Image>().enabled = false;
            }
            else
            {
                img.color = iconLockColor;
                b.GetComponent<Image>().color = iconLockColor;
            }
            img.sprite = bs.balloon_icon;

            if (gd.chosenBalloonIndex == i)
                selectedButton(i);
        }
    }

    public void selectedButton(int index)
    {
        GameData gd = GameData.getInstance();
        // Resets the previously selected button: white if unlocked, iconLockColor if locked.
        if (last_selected >= 0)
        {
            if (last_selected <= 0 || (gd.unlockedBalloons.ContainsKey(last_selected) && gd.unlockedBalloons[last_selected]))
            {
                balloonButtons[last_selected].GetComponent<Image>().color = Color.white;
            } else
            {
                balloonButtons[last_selected].GetComponent<Image>().color = iconLockColor;
            }
        }

        // Same unlock rule as Start: index 0, or an entry marked true in unlockedBalloons.
        if (index == 0 || (gd.unlockedBalloons.ContainsKey(index) && gd.unlockedBalloons[index])) { 
            changeBalloonCB.Invoke(balloons[index]);
            gd.chosenBalloonIndex = index;
            balloonButtons[index].GetComponent<Image>().color = selectedColor;
            gd.saveData();
        }
        else
        {
            balloonButtons[index].GetComponent<Image>().color = selectedLockColor;
        }
        last_selected = index;

        challengeText.text = balloons[index].challngeText;
    }

    void Update()
    {
        // canvas is only fetched here, so closeMenu and menuButtonPressed depend on Update having
        // run at least once.
        canvas = GetComponent<Canvas>();
        if (!gameStarted && GameData.getInstance().gameStarted)
        {
            gameStarted = true;
            canvas.enabled = false;
            // Disabling the component stops Update, so hiding on game start happens once.
            enabled = false;
        }
    }

    public void closeMenu()
    {
        if (menuOpen)
        {
            menuOpen = false;
            canvas.enabled = false;
            GameData gd = GameData.getInstance();
            gd.inBalloonMenu = false;
            if (gd.vibrationOn)
                MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        }
    }

    public void menuButtonPressed()
    {
        if (!menuOpen)
        {
            menuOpen = true;
            canvas.enabled = true;
            GameData gd = GameData.getInstance();
            gd.inBalloonMenu = true;
            // Opening the menu clears newBalloon and persists that.
            gd.newBalloon = false;
            gd.saveData();
            if (gd.vibrationOn)
                MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        }
    }
}
