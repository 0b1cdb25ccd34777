/*
 * Gives the three bot labels random names without repeats from a list chosen by the selected
 * language, and stores them in PlayerPrefs under Bot_1_Name to Bot_3_Name with a BotNames flag.
 * Start reuses stored names while the flag is set, except before the first played game, when it
 * clears the flag and draws from the source lists. ReName always draws anew from working copies,
 * which RestoreNames fills from the source lists before and after each use.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AINameGenerator : MonoBehaviour
{
    public static AINameGenerator instance;
    /// <summary>
    /// Source lists per language; the names Start draws are removed from them for good.
    /// </summary>
    public List<string> names;
    public List<string> eng_Names;
    public List<string> ger_names;
    public List<string> spain_names;
    public Text[] ai_Names;
    public Text opponentTeamText;
    public Text ourTeamText;
    public string fullOurTeamText;
    public string fullOpponentTeamText;
    /// <summary>
    /// Working copies that ReName draws from and RestoreNames refills.
    /// </summary>
    public List<string> names1;
    public List<string> eng_Names1;
    public List<string> ger_names1;
    public List<string> spain_names1;
    void Start()
    {
        // Runs before the draw below, so the copies hold the source lists in full.
        RestoreNames();
        instance = this;
        // Before the first played game any stored names are dropped, forcing a fresh draw.
        if (GameCore.numOfPlayedGame == 0 && PlayerPrefs.HasKey("BotNames"))
        {
            PlayerPrefs.DeleteKey("BotNames");
        }
        if (!PlayerPrefs.HasKey("BotNames"))
        {
            // Each drawn name leaves its list, so the bots get distinct entries unless the list
            // holds duplicates; a list needs at least three names. For a language outside these
            // four the labels keep their text.
            for (int i = 0; i < 3; i++)
            {
                switch (LanguageManager.instance.selectedLanguage)
                {
                    case LanguageManager.Languages.Turkish:
                        int turk_random_Index = Random.Range(0, names.Count);
                        ai_Names[i].text = names[turk_random_Index];
                        names.RemoveAt(turk_random_Index);
                        break;
                    case LanguageManager.Languages.English:
                        int eng_random_Index = Random.Range(0, eng_Names.Count);
                        ai_Names[i].text = eng_Names[eng_random_Index];
                        eng_Names.RemoveAt(eng_random_Index);
                        break;
                    case LanguageManager.Languages.German:
                        int ger_random_Index = Random.Range(0, ger_names.Count);
                        ai_Names[i].text = ger_names[ger_random_Index];
                        ger_names.RemoveAt(ger_random_Index);
                        break;
                    case LanguageManager.Languages.Spanish:
                        int spanish_random_Index = Random.Range(0, spain_names.Count);
                        ai_Names[i].text = spain_names[spanish_random_Index];
                        spain_names.RemoveAt(spanish_random_Index);
                        break;
                    default:
                        break;
                }
            }
            // The current label texts become the bases that point totals are appended to.
            fullOpponentTeamText = opponentTeamText.text;
            fullOurTeamText = ourTeamText.text;
            PlayerPrefs.SetString("Bot_1_Name", ai_Names[0].text);
            PlayerPrefs.SetString("Bot_2_Name", ai_Names[1].text);
            PlayerPrefs.SetString("Bot_3_Name", ai_Names[2].text);
            PlayerPrefs.SetInt("BotNames", 1);
            if (instance)
            {
                // With a base of "Team", 40 turn points and a red three bonus of 100, the label
                // reads "Team(140)".
                instance.ourTeamText.text = instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus).ToString() + ")";
                instance.opponentTeamText.text = instance.fullOpponentTeamText + "(" + (GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent).ToString() + ")";
            }
        }
        else
        {
            // Reloads the stored names; a missing key yields an empty string.
            for (int i = 0; i < 3; i++)
            {
                ai_Names[i].text = PlayerPrefs.GetString("Bot_" + (i + 1).ToString() + "_Name");
            }
        }
    }

    /// <summary>
    /// Refills the working lists with one full copy of the names.
    /// </summary>
    public void RestoreNames()
    {
        // Clearing first stops repeated calls from stacking copies; names Start already removed
        // from the source lists are absent from the copies too.
        names1.Clear(); eng_Names1.Clear(); ger_names1.Clear(); spain_names1.Clear();
        foreach (var item in names)
        {
            names1.Add(item);
        }
        foreach (var item in eng_Names)
        {
            eng_Names1.Add(item);
        }
        foreach (var item in ger_names)
        {
            ger_names1.Add(item);
        }
        foreach (var item in spain_names)
        {
            spain_names1.Add(item);
        }
    }
    public void ReName()
    {
        // Deleting the flag forces a new draw even when names are stored.
        if (PlayerPrefs.HasKey("BotNames"))
        {
            PlayerPrefs.DeleteKey("BotNames");
        }
        if (!PlayerPrefs.HasKey("BotNames"))
        {
            for (int i = 0; i < 3; i++)
            {
                switch (LanguageManager.instance.selectedLanguage)
                {
                    case LanguageManager.Languages.Turkish:
                        // Draws from the working copies, so names removed here return after the
                        // RestoreNames call at the end.
                        int turk_random_Index = Random.Range(0, names1.Count);
                        ai_Names[i].text = names1[turk_random_Index];
                        names1.RemoveAt(turk_random_Index);
                        break;
                    case LanguageManager.Languages.English:
                        int eng_random_Index = Random.Range(0, eng_Names1.Count);
                        ai_Names[i].text = eng_Names1[eng_random_Index];
                        eng_Names1.RemoveAt(eng_random_Index);
                        break;
                    case LanguageManager.Languages.German:
                        int ger_random_Index = Random.Range(0, ger_names1.Count);
                        ai_Names[i].text = ger_names1[ger_random_Index];
                        ger_names1.RemoveAt(ger_random_Index);
                        break;
                    case LanguageManager.Languages.Spanish:
                        int spanish_random_Index = Random.Range(0, spain_names1.Count);
                        ai_Names[i].text = spain_names1[spanish_random_Index];
                        spain_names1.RemoveAt(spanish_random_Index);
                        break;
                    default:
                        break;
                }
            }
            string you = "You";
            switch (LanguageManager.instance.selectedLanguage)
            {
                case LanguageManager.Languages.Turkish:
                    you = "Siz";
                    break;
                case LanguageManager.Languages.Spanish:
                    you = "Usted";
                    break;
                case LanguageManager.Languages.German:
                    you = "Sie";
                    break;
                default:
                    break;
            }
            // Overwrites the stored names, so a later Start outside the first game shows this
            // draw.
            PlayerPrefs.SetString("Bot_1_Name", ai_Names[0].text);
            PlayerPrefs.SetString("Bot_2_Name", ai_Names[1].text);
            PlayerPrefs.SetString("Bot_3_Name", ai_Names[2].text);
            PlayerPrefs.SetInt("BotNames", 1);
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                ai_Names[i].text = PlayerPrefs.GetString("Bot_" + (i + 1).ToString() + "_Name");
            }
        }
        RestoreNames();
    }

}
