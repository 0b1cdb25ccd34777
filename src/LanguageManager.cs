/*
 * Sets the UI language on startup and whenever a language button is clicked, by copying one
 * language's string list into a list of UI Text components by position. On the first run it takes
 * the device's system language and saves it in PlayerPrefs; on later runs it uses the saved name.
 * The string entries at indices 12 and 13 also become the team label texts on AINameGenerator,
 * when that object exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LanguageManager : MonoBehaviour {
    /// <summary>
    /// Awake overwrites this every time, so it points to the last instance that ran Awake.
    /// </summary>
    public static LanguageManager instance;
    /// <summary>
    /// Entry i receives element i of the active language list, so every language list needs at
    /// least as many entries as this list.
    /// </summary>
    public List<Text> textsToChange;
    public Languages selectedLanguage;

    /// <summary>
    /// Besides filling the Texts, indices 12 and 13 of each language list become the full team
    /// label texts.
    /// </summary>
    public List<string> engList;
    public List<string> spanishList;
    public List<string> germanList;
    public List<string> turkishList;
    public List<string> setWarningEng;
    public List<string> setWarningTR;
    public List<string> setWarningGer;
    public List<string> setWarningSpanish;

    public enum Languages
    {
        Turkish,
        English,
        German,
        Spanish
    }

    private void Awake()
    {
        instance = this;
        // This is the enum name of the system language, such as "German", and is compared with the
        // literal names below.
        string language = Application.systemLanguage.ToString();

        // The system language is used only while no choice has been saved; after that, the stored
        // name takes precedence.
        if (!PlayerPrefs.HasKey("SelectedLanguage"))
        {
            if (language == "Turkish")
            {
                PlayerPrefs.SetString("SelectedLanguage", "Turkish");
                selectedLanguage = Languages.Turkish;
                LoadTurkish();
            }
            else if (language == "German")
            {
                PlayerPrefs.SetString("SelectedLanguage", "German");
                selectedLanguage = Languages.German;
                LoadGerman();
            }
            else if (language == "Spanish")
            {
                PlayerPrefs.SetString("SelectedLanguage", "Spanish");
                selectedLanguage = Languages.Spanish;
                LoadSpanish();
            }
            else
            {
                // Any system language other than Turkish, German or Spanish falls back to English.
                PlayerPrefs.SetString("SelectedLanguage", "English");
                selectedLanguage = Languages.English;
                LoadEnglish();
            }
        }
        else
        {
            // The saved name goes through the same switch that a button click uses.
            SetSelectedLanguage(PlayerPrefs.GetString("SelectedLanguage"));
        }
    }


    private void LoadTurkish()
    {
        for(int i = 0; i < textsToChange.Count; i++)
        {
            textsToChange[i].text = turkishList[i];
        }

        // The team label texts are updated only when a generator instance is present.
        if (AINameGenerator.instance)
        {
            AINameGenerator.instance.fullOurTeamText = turkishList[12];
            AINameGenerator.instance.fullOpponentTeamText = turkishList[13];
        }

        // Every loader saves its own name, so any path that loads a language also persists it for
        // the next Awake.
        PlayerPrefs.SetString("SelectedLanguage", "Turkish");
    }

    private void LoadEnglish()
    {
        for(int i = 0; i < textsToChange.Count; i++)
        {
            textsToChange[i].text = engList[i];
        }

        if (AINameGenerator.instance)
        {
            AINameGenerator.instance.fullOurTeamText = engList[12];
            AINameGenerator.instance.fullOpponentTeamText = engList[13];
        }

        PlayerPrefs.SetString("SelectedLanguage", "English");
    }

    private void LoadGerman()
    {
        for(int i = 0; i < textsToChange.Count; i++)
        {
            textsToChange[i].text = germanList[i];
        }

        if (AINameGenerator.instance)
        {
            AINameGenerator.instance.fullOurTeamText = germanList[12];
            AINameGenerator.instance.fullOpponentTeamText = germanList[13];
        }

        // German also sets the Text at index 21 to font size 25, which needs at least 22 Texts;
        // the other loaders do not change font sizes.
        textsToChange[21].fontSize = 25;

        PlayerPrefs.SetString("SelectedLanguage", "German");
    }

    private void LoadSpanish()
    {
        for(int i = 0; i < textsToChange.Count; i++)
        {
            textsToChange[i].text = spanishList[i];
        }

        if (AINameGenerator.instance)
        {
            AINameGenerator.instance.fullOurTeamText = spanishList[12];
            AINameGenerator.instance.fullOpponentTeamText = spanishList[13];
        }

        PlayerPrefs.SetString("SelectedLanguage", "Spanish");
    }

    void SetSelectedLanguage(string languageName)
    {
        // A name outside these four cases changes neither the language nor the texts.
        switch (languageName)
        {
            case "Turkish":
                selectedLanguage = Languages.Turkish;
                LoadTurkish();
                break;
            case "English":
                selectedLanguage = Languages.English;
                LoadEnglish();
                break;
            case "German":
                selectedLanguage = Languages.German;
                LoadGerman();
                break;
            case "Spanish":
                selectedLanguage = Languages.Spanish;
                LoadSpanish();
                break;
        }
    }

    /// <summary>
    /// The language is taken from the name of the currently selected GameObject, so any button that
    /// calls this must be named exactly Turkish, English, German or Spanish.
    /// </summary>
    public void SelectLanguage()
    {
        GameObject clickedObject = EventSystem.current.currentSelectedGameObject;

        // When nothing is selected, the method does nothing.
        if(clickedObject == null)
        {
            return;
        }

        SetSelectedLanguage(clickedObject.name);

        if (AINameGenerator.instance)
        {
            // RestoreNames runs before ReName, and both labels are rebuilt afterwards from the
            // full texts that the loader just set.
            AINameGenerator.instance.RestoreNames();
            AINameGenerator.instance.ReName();
            // Labels are rebuilt with the current scores and red-three bonus, e.g. a label text plus "(12)".
            AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
            // The opponent side adds the AI's turn points to its own red-three bonus; for example,
            // 9 and 0 give "(9)".
            AINameGenerator.instance.opponentTeamText.text = AINameGenerator.instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent) + ")";
        }
    }
}
