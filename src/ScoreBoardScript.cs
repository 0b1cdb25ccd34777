using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scoreboard panel: a row per hand for each team and the totals. The panel is active in the
/// scene so that Awake runs; Awake hides it until the end of the first hand.
/// </summary>
public class ScoreBoardScript : MonoBehaviour
{
    public static ScoreBoardScript instance;

    public Text ourRowsText, opponentRowsText, ourTotalText, opponentTotalText;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Records the hand just scored by FinishGame and brings the board to the front.
    /// </summary>
    public void ShowScoreBoard()
    {
        RulesOfCanasta.instance.playerTeamPoints.Add(GameCore.totalPointsThisTurn);
        RulesOfCanasta.instance.opponentTeamPoints.Add(GameCore.AIPointsThisTurn);
        UpdatePointsInGame();
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public void UpdatePointsInGame()
    {
        ourRowsText.text = string.Join("\n", RulesOfCanasta.instance.playerTeamPoints);
        opponentRowsText.text = string.Join("\n", RulesOfCanasta.instance.opponentTeamPoints);
        ourTotalText.text = GameCore.totalPoints.ToString();
        opponentTotalText.text = GameCore.AITotalPoints.ToString();
    }
}
