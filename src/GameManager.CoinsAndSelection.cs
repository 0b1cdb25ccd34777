/*
 * Stores the player's coin total in PlayerPrefs as an encrypted Base64 string and reports it to
 * the leaderboard. It also handles hand-card selection for melds and rolls back the cards the
 * player laid out this turn. UpdateCoins parses the cached string totalCoinOfPlayer, which
 * LoadMyPrefs fills through Decrypt, and writes the new total back through SaveMyPrefs and
 * Encrypt. SelectCardToStack is the click handler of every hand-card button: it toggles the
 * clicked card in selectedCardStack and indexOfSelectedCards, checks that the selection shares one
 * rank or is wild, and keeps the opening-point preview and joker isle in step.
 * GiveBackLastCardsToPlayer is a coroutine that undoes this turn's melds and rebuilds hand-card
 * objects, whose buttons again call SelectCardToStack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

using System.IO;
using System.Security.Cryptography;
using System.Text;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Adds coin, which may be negative, to the total parsed from totalCoinOfPlayer, saves it
    /// encrypted and shows it truncated to an int. For example, "120" plus 35.5 gives 155.5:
    /// "155.5" is saved, the text shows 155 and 155 is reported. A null or non-numeric cache makes
    /// float.Parse throw before anything is saved.
    /// </summary>
    public void UpdateCoins(float coin)
    {
        float currentCoin = float.Parse(totalCoinOfPlayer);
        currentCoin += coin;
        SaveMyPrefs(currentCoin.ToString());
        coinText.text = ((int)currentCoin).ToString();

        // The leaderboard receives the same truncated integer that the coin text shows.
        TalroDor.social.LeaderboardManager.ReportScore((int)currentCoin);
    }

    /// <summary>
    /// Derives a 32-byte key with PBKDF2 (Rfc2898DeriveBytes) from PasswordHash and the ASCII bytes
    /// of SaltKey, then encrypts the UTF-8 text with Rijndael in CBC mode. The ASCII bytes of VIKey
    /// are the IV. Zero padding fills the last block with zero bytes, so "155.5" (5 bytes) becomes
    /// one 16-byte block and a 24-character Base64 string.
    /// </summary>
    public string Encrypt(string plainText)
    {
        byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
        // Decrypt repeats this exact derivation, so both methods must keep the same PasswordHash,
        // SaltKey and VIKey; if any changes, values already stored no longer decrypt to the saved
        // text.
        byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
        var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

        byte[] cipherTextBytes;

        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                cryptoStream.FlushFinalBlock();
                // The bytes are read only after FlushFinalBlock has written the final padded
                // block; reading earlier would leave out the last block.
                cipherTextBytes = memoryStream.ToArray();
                cryptoStream.Close();
            }
            memoryStream.Close();
        }
        return Convert.ToBase64String(cipherTextBytes);
    }

    public string Decrypt(string encryptedText)
    {
        byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
        byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None };

        var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
        var memoryStream = new MemoryStream(cipherTextBytes);
        var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        byte[] plainTextBytes = new byte[cipherTextBytes.Length];

        int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();
        // Only decryptedByteCount bytes are decoded, then trailing NUL characters are trimmed, so
        // "155.5" followed by eleven zero bytes comes back as "155.5".
        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
    }

    /// <summary>
    /// Plain UTF-8 to Base64 with no key involved; for example "0" becomes "MA==".
    /// </summary>
    public string Base64Encode(string plainText)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    /// <summary>
    /// Every save overwrites the single "TotalScore" key with freshly encrypted text.
    /// </summary>
    public void SaveMyPrefs(string pointToSave)
    {
        PlayerPrefs.SetString("TotalScore", Encrypt(pointToSave));
    }

    /// <summary>
    /// On first run, sets both the cache and the stored value to "0", so later loads always find an
    /// encrypted value to decrypt. Otherwise it decrypts the stored value into totalCoinOfPlayer,
    /// the string UpdateCoins parses.
    /// </summary>
    public void LoadMyPrefs()
    {
        if (!PlayerPrefs.HasKey("TotalScore"))
        {
            totalCoinOfPlayer = "0";
            PlayerPrefs.SetString("TotalScore", Encrypt("0"));
        }
        else
        {
            totalCoinOfPlayer = Decrypt(PlayerPrefs.GetString("TotalScore"));
        }
    }


    public void onLeaderBoardButtonClicked()
    {
        TalroDor.social.LeaderboardManager.ShowLeaderboardUI();
    }

    public void onSignInButtonClicked()
    {
        gameService.ConnectButtonPress();
    }

    /// <summary>
    /// Starts parallel one-second DOTween fades: the pull arrow goes to transparent and the throw
    /// arrow to opaque. The stroke background fades in only while isStrokeActive is set.
    /// </summary>
    public void DofadeThrowItems()
    {
        arrowPull.GetComponent<Image>().DOFade(0, 1f);
        arrowThrow.GetComponent<Image>().DOFade(1, 1f);

        if (isStrokeActive)
        {
            bg_Stroke.GetComponent<Image>().DOFade(1, 1f);
        }
    }

    /// <summary>
    /// True exactly when cardNumber is in RulesOfCanasta's blackThreeCardNumbers or
    /// wildCardNumbers.
    /// </summary>
    public bool CheckTopOfTheDroppedCardList(int cardNumber)
    {
        if (RulesOfCanasta.instance.blackThreeCardNumbers.Contains(cardNumber) ||
            RulesOfCanasta.instance.wildCardNumbers.Contains(cardNumber)
        )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Cards are numbered so that cardNum % 13 is the rank compared here, and 52 is handled like
    /// the entries of wildCardNumbers throughout. The method either removes an already selected
    /// card or adds a new one and checks the rank rule. In both cases it then recomputes the
    /// single-card throw target and the joker isle state.
    /// </summary>
    public void SelectCardToStack()
    {
        if (canSelectCard == false)
        {
            return;
        }

        var selectedCard = EventSystem.current.currentSelectedGameObject;
        if (selectedCard == null)
        {
            return;
        }

        int cardNum = 0;
        int indexOfCard = int.Parse(selectedCard.name.Split('_')[1]);

        if (playerCardList.Count > indexOfCard)
        {
            cardNum = playerCardList[indexOfCard].cardNum;
        }

        // Matching on both number and index lets two hand cards with the same cardNum be selected
        // separately; a second copy at another index falls through to the add branch.
        if (selectedCardStack.Contains(cardNum) && indexOfSelectedCards.Contains(indexOfCard))
        {
            // The check uses selectedCardStack[0] before the removal below. If the player has
            // opened (slot 0 or 2) and the first selection is 52 or wild, the isle state is
            // cleared, openedCards takes clicks again and the isle undo animation runs.
            if (GameCore.playerData_didOpenned[0] || GameCore.playerData_didOpenned[2])
            {
                if (selectedCardStack[0] == 52 || RulesOfCanasta.instance.wildCardNumbers.Contains(selectedCardStack[0]))
                {
                    isWildCardSelectedForIsle = false;
                    openedCards.GetComponent<Image>().raycastTarget = true;
                    inputCounter = 0;
                    OnPlayerIsleUndoAnimation();
                }
            }

            selectedCardStack.Remove(cardNum);
            indexOfSelectedCards.Remove(indexOfCard);
            // While the turn is still below the opening threshold outside the tutorial, the
            // preview drops by the card's points. For example, with pointNeedToOpen 50, turn
            // points 0 and a preview of 60, removing a 10-point card shows "50/50".
            if (GameCore.totalPointsThisTurn < pointNeedToOpen && tutorialManager.isTutorialActive == false)
            {
                int point = RulesOfCanasta.instance.FindCardPoint(cardNum);
                totalPointsBeforeOpenHandFunc -= point;
                totalScoreText.text = (totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" +
                                      pointNeedToOpen;
            }

            if (selectedCardStack.Count <= 2 && tutorialManager.isTutorialActive == false)
            {
                uncheckGameObject.SetActive(false);
            }

            isThrownCardAdded = false;
            if (selectedCard.transform.childCount > 0)
            {
                // Child 0 is the highlight overlay: alpha 0 hides it here and alpha 0.4 shows it
                // on a valid selection.
                selectedCard.transform.GetChild(0).GetComponent<Image>().color = new Color(Color.blue.r, Color.blue.g,
                    Color.blue.b, 0);
            }

            if (tutorialManager.isTutorialActive && selectedCardStack.Count < 5)
            {
                tutorialManager.yourMeldsAreaGo.SetActive(false);
            }
        }
        else
        {
            selectedCardStack.Add(cardNum);
            indexOfSelectedCards.Add(indexOfCard);

            // Outside the tutorial, the third selected card shows a fading hand hint (one second
            // in, one second out) and warning 19. This happens at most once per turn through
            // isHandTutorialShowThisTurn, and only until the "HandOpenedFirstTime" key exists.
            if (!tutorialManager.isTutorialActive && selectedCardStack.Count == 3 && isHandTutorialShowThisTurn == false && !PlayerPrefs.HasKey("HandOpenedFirstTime"))
            {
                tutorialManager.handImg.DOKill();
                tutorialManager.handImg.color = new Color(1, 1, 1, 0);
                tutorialManager.handImg.transform.position = tutorialManager.handTransformList[5].position;
                tutorialManager.handImg.transform.SetAsLastSibling();

                Sequence handCloseOpenTweenSequence = DOTween.Sequence();
                handCloseOpenTweenSequence.Append(tutorialManager.handImg.DOFade(1, 1f));
                handCloseOpenTweenSequence.Append(tutorialManager.handImg.DOFade(0, 1f));

                // The Turkish list is the default, and the other languages replace it by the same
                // index, so every warning array must keep entry 19 in the same place; the same
                // pattern is used for entries 9 and 10 below.
                string warningText = LanguageManager.instance.setWarningTR[19];
                switch (LanguageManager.instance.selectedLanguage) {
                    case LanguageManager.Languages.English:
                        warningText = LanguageManager.instance.setWarningEng[19];
                        break;
                    case LanguageManager.Languages.German:
                        warningText = LanguageManager.instance.setWarningGer[19];
                        break;
                    case LanguageManager.Languages.Spanish:
                        warningText = LanguageManager.instance.setWarningSpanish[19];
                        break;
                    default:
                        break;
                }
                GameManager.instance.SetWarning(warningText);

                isHandTutorialShowThisTurn = true;
            }

            // At the tutorial's three-card step, disables up to three hand cards whose rank is 12,
            // found by their "Card_j" names. Their disabled color is set to white so they still
            // look normal, and then the tutorial advances.
            if (tutorialManager.isTutorialActive && selectedCardStack.Count == 3)
            {
                int disabledCount = 0;
                for (int j = 0; j < playerCardList.Count; j++)
                {
                    if (GameManager.instance.playerCardList[j].cardNum % 13 == 12)
                    {
                        if (disabledCount < 3)
                        {
                            GameObject handCard = GameObject.Find("Card_" + j.ToString());
                            handCard.GetComponent<Button>().interactable = false;
                            ColorBlock cb = handCard.GetComponent<Button>().colors;
                            cb.disabledColor = Color.white;
                            handCard.GetComponent<Button>().colors = cb;
                            disabledCount++;
                        }
                    }
                }

                tutorialManager.PlayTutorial();
            }
            else if (tutorialManager.isTutorialActive && selectedCardStack.Count == 1 && tutorialManager.handleBoolean)
            {
                tutorialManager.handleGo.GetComponent<Button>().interactable = false;
                ColorBlock cb = tutorialManager.handleGo.GetComponent<Button>().colors;
                cb.disabledColor = Color.white;
                tutorialManager.handleGo.GetComponent<Button>().colors = cb;
                tutorialManager.PlayTutorial();
            }
            else if (tutorialManager.isTutorialActive && selectedCardStack.Count == 1 && tutorialManager.discardBoolean)
            {
                tutorialManager.discardGo.GetComponent<Button>().interactable = false;
                ColorBlock cb = tutorialManager.discardGo.GetComponent<Button>().colors;
                cb.disabledColor = Color.white;
                tutorialManager.discardGo.GetComponent<Button>().colors = cb;
                tutorialManager.PlayTutorial();
            }

            if (selectedCardStack.Count > 2 && tutorialManager.isTutorialActive == false)
            {
                uncheckGameObject.SetActive(true);
            }

            // The preview gains the added card's points under the same threshold and tutorial
            // condition used when removing.
            if (GameCore.totalPointsThisTurn < pointNeedToOpen && tutorialManager.isTutorialActive == false)
            {
                int point = RulesOfCanasta.instance.FindCardPoint(cardNum);
                totalPointsBeforeOpenHandFunc += point;
                totalScoreText.text = (totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" +
                                      pointNeedToOpen;
            }


            // The reference rank starts as the first card's rank. Each 52 or wild at position i
            // that has a following card moves it to the next card's rank. For example, [52, 20, 7]
            // (assuming 20 and 7 are not wild) gives 0, then 20 % 13 = 7, and 7 % 13 = 7 matches.
            int rankToMatch = selectedCardStack[0] % 13;
            for (int i = 0; i < selectedCardStack.Count; i++)
            {
                if (selectedCardStack[i] == 52 ||
                    RulesOfCanasta.instance.wildCardNumbers.Contains(selectedCardStack[i]))
                {
                    if (selectedCardStack.Count > 1 && (i + 1) <= selectedCardStack.Count - 1)
                    {
                        rankToMatch = selectedCardStack[i + 1] % 13;
                    }
                }
            }

            bool isSame = true;
            // Every card must share rankToMatch unless it is 52 or one of wildCardNumbers[0] to
            // [3], so that list needs at least four entries. While a card from the thrown pile is
            // selected, its rank must also equal rankToMatch, and this is checked at each position
            // not holding 52.
            for (int i = 0; i < selectedCardStack.Count; i++)
            {
                if (rankToMatch != selectedCardStack[i] % 13 && selectedCardStack[i] != 52 &&
                    selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[0] &&
                    selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[1] &&
                    selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[2] &&
                    selectedCardStack[i] != RulesOfCanasta.instance.wildCardNumbers[3])
                {
                    isSame = false;
                }

                if (PullCardFromThrownCards.instance.isThrownCardSelected == true)
                {
                    if ((PullCardFromThrownCards.instance.cardNumOfSelectedThrownCard % 13) != rankToMatch &&
                        selectedCardStack[i] != 52)
                    {
                        isSame = false;
                    }
                }
            }

            // A clicked 52 or wild is accepted whatever else is in the stack.
            if (cardNum == 52 || cardNum == RulesOfCanasta.instance.wildCardNumbers[0] ||
                cardNum == RulesOfCanasta.instance.wildCardNumbers[1] ||
                cardNum == RulesOfCanasta.instance.wildCardNumbers[2] ||
                cardNum == RulesOfCanasta.instance.wildCardNumbers[3])
            {
                isSame = true;
            }

            // A valid selection gets the 0.4-alpha highlight. An invalid one shows warning 9,
            // takes the card back out of both lists and removes its points from the preview.
            if (isSame == true && selectedCard.transform.childCount > 0)
            {
                selectedCard.transform.GetChild(0).GetComponent<Image>().color = new Color(Color.blue.r, Color.blue.g,
                    Color.blue.b, 0.4f);
            }
            else
            {
                string warningText = LanguageManager.instance.setWarningTR[9];
                switch (LanguageManager.instance.selectedLanguage) {
                    case LanguageManager.Languages.English:
                        warningText = LanguageManager.instance.setWarningEng[9];
                        break;
                    case LanguageManager.Languages.German:
                        warningText = LanguageManager.instance.setWarningGer[9];
                        break;
                    case LanguageManager.Languages.Spanish:
                        warningText = LanguageManager.instance.setWarningSpanish[9];
                        break;
                    default:
                        break;
                }
                SetWarning(warningText);
                selectedCardStack.Remove(cardNum);
                indexOfSelectedCards.Remove(indexOfCard);
                Debug.Log("SELECTED CARDSTACKCOUNT:" + selectedCardStack.Count);
                if (GameCore.totalPointsThisTurn < pointNeedToOpen && tutorialManager.isTutorialActive == false)
                {
                    int point = RulesOfCanasta.instance.FindCardPoint(cardNum);
                    totalPointsBeforeOpenHandFunc -= point;
                    totalScoreText.text = (totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" +
                                          pointNeedToOpen;
                }

                // If exactly one earlier card remains and its index is not -1, the selection
                // restarts with the clicked card alone: all selections are unchecked, the card is
                // re-added and highlighted, and the preview is reset to that card's points. For
                // example, a selected 7 followed by a click on a 9 leaves only the 9 selected.
                if (selectedCardStack.Count == 1 && indexOfSelectedCards[0] != -1)
                {
                    UnCheckAllSelectedCards();
                    selectedCardStack.Add(cardNum);
                    indexOfSelectedCards.Add(indexOfCard);
                    selectedCard.transform.GetChild(0).GetComponent<Image>().color = new Color(Color.blue.r,
                        Color.blue.g, Color.blue.b, 0.4f);
                    if (GameCore.totalPointsThisTurn < pointNeedToOpen)
                    {
                        int point = RulesOfCanasta.instance.FindCardPoint(cardNum);
                        totalPointsBeforeOpenHandFunc = 0;
                        totalPointsBeforeOpenHandFunc += point;
                        totalScoreText.text = (totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" +
                                              pointNeedToOpen;
                    }
                }
            }
        }

        // A single selected card becomes the throw candidate. It counts as natural unless its rank
        // is 0 or it is 52.
        if (selectedCardStack.Count == 1)
        {
            cardThatWillBeThrown = selectedCard;
            isStackContainsNaturalCard = false;
            if (selectedCardStack[0] % 13 != 0 && selectedCardStack[0] != 52)
            {
                isStackContainsNaturalCard = true;
            }

            if (GameCore.playerData_didOpenned[0] || GameCore.playerData_didOpenned[2])
            {
                // When the player has opened and the single card is 52 or wild, the joker isle
                // opens and openedCards stops taking clicks; inputCounter always ends at 1 after
                // these steps.
                if (selectedCardStack[0] == 52 || RulesOfCanasta.instance.wildCardNumbers.Contains(selectedCardStack[0]))
                {
                    if (inputCounter > 0)
                    {
                        inputCounter = 0;
                    }

                    inputCounter++;
                    openedCards.GetComponent<Image>().raycastTarget = false;
                    playerJokerIsle.SetActive(true);
                }
            }
        }
        else
        {
            // With zero or several cards selected there is no throw candidate. The isle is closed
            // again only when some card has a rank other than 0 and is not 52, so an empty
            // selection leaves the isle as it was.
            cardThatWillBeThrown = null;
            isStackContainsNaturalCard = false;
            for (int i = 0; i < selectedCardStack.Count; i++)
            {
                if (selectedCardStack[i] % 13 != 0 && selectedCardStack[i] != 52)
                {
                    isStackContainsNaturalCard = true;
                }
            }

            if (isStackContainsNaturalCard)
            {
                playerJokerIsle.SetActive(false);
                openedCards.GetComponent<Image>().raycastTarget = true;
            }
        }
    }

    /// <summary>
    /// Waits for both card-move animations when useCoroutine is set, otherwise yields once. Turn
    /// points are taken back unless both flags are false, and middle sets and hand cards are then
    /// restored.
    /// </summary>
    IEnumerator GiveBackLastCardsToPlayer(bool showWarning, bool useCoroutine)
    {
        if (useCoroutine)
        {
            yield return new WaitUntil(() => cardMoveAnimFinished && cardMoveAllAnimFinished);
        }
        else
        {
            yield return new WaitForSeconds(0);
        }

        if (showWarning)
        {
            string warningText = LanguageManager.instance.setWarningTR[10];
            switch (LanguageManager.instance.selectedLanguage) {
                case LanguageManager.Languages.English:
                    warningText = LanguageManager.instance.setWarningEng[10];
                    break;
                case LanguageManager.Languages.German:
                    warningText = LanguageManager.instance.setWarningGer[10];
                    break;
                case LanguageManager.Languages.Spanish:
                    warningText = LanguageManager.instance.setWarningSpanish[10];
                    break;
            }
            SetWarning(warningText);
        }

        bool decrease = true;
        if (!showWarning && !useCoroutine)
        {
            decrease = false;
        }

        if (decrease)
        {

            int point = 0;
            // Subtracts each laid card's points from totalPointsThisTurn and refreshes the team
            // label with redThreeBonus added. The preview is reset to 0 once the remaining points
            // would fall below the opening threshold.
            for (int i = 0; i < tempOpenedCardnumbers.Count; i++)
            {
                point = RulesOfCanasta.instance.FindCardPoint(tempOpenedCardnumbers[i]);
                Debug.Log("GameCore.totalPointsThisTurn-temp->>" +
                          (GameCore.totalPointsThisTurn - point).ToString());
                if ((GameCore.totalPointsThisTurn - point) < pointNeedToOpen)
                {
                    totalPointsBeforeOpenHandFunc = 0;
                    totalScoreText.text = (totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn) + "/" +
                                          pointNeedToOpen;
                }

                GameCore.totalPointsThisTurn -= RulesOfCanasta.instance.FindCardPoint(tempOpenedCardnumbers[i]);
                AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" +
                                                            (GameCore.totalPointsThisTurn + GameCore.redThreeBonus)
                                                            .ToString() + ")";
                WritePunishmentPoints();
            }
        }

        // Finds small cards added and handled by the main player in each middle set. For each one,
        // it removes the last number of that set and the object from bigCardGameObjectList. The
        // objects are only recorded here and removed from middleSmallCardObjects after the loops,
        // so the nested loops' indices do not shift while they iterate.
        List<int> middleSmallCardsToDeleteIndexHolder = new List<int>();
        List<GameObject> middleSmallCardsToDeleteGoHolder = new List<GameObject>();
        Debug.LogWarning("<color=blue>middleSmallCardObjects.Count->" + middleSmallCardObjects.Count.ToString());
        for (int i = 0; i < middleSmallCardObjects.Count; i++)
        {
            for (int j = 0; j < middleSmallCardObjects[i].Count; j++)
            {
                if (middleSmallCardObjects[i][j].GetComponent<CardNumberHolder>().isCardAddedFromMainPlayer &&
                    middleSmallCardObjects[i][j].GetComponent<CardNumberHolder>().cardHandled)
                {
                    bool shouldDestroy = true;

                    if (shouldDestroy)
                    {
                        Debug.Log("This card added from player");
                        
                        GameCore.middleCardSetList[i].cardNumbers.RemoveAt(
                            GameCore.middleCardSetList[i].cardNumbers.Count - 1);
                        GameCore.middleCardSetList[i].bigCardGameObjectList.Remove(
                            middleSmallCardObjects[i][j]);
                        middleSmallCardsToDeleteIndexHolder.Add(i);
                        middleSmallCardsToDeleteGoHolder.Add(middleSmallCardObjects[i][j]);
                    }
                }
                else
                {
                    Debug.Log("This card is not added from player");
                }
            }
        }

        if (middleSmallCardsToDeleteGoHolder.Count > 0)
        {
            for (int i = 0; i < middleSmallCardsToDeleteGoHolder.Count; i++)
            {
                Debug.LogWarning("<color=blue>This gameobject will deleted->> </color>" +
                                 middleSmallCardsToDeleteGoHolder[i].name);
                middleSmallCardObjects[middleSmallCardsToDeleteIndexHolder[i]]
                    .Remove(middleSmallCardsToDeleteGoHolder[i]);
            }
        }

        Debug.LogWarning("middlecardsetcounterthisturn:" + middleCardSetCounterThisTurn.ToString());
        // Removes the sets created this turn from the end of each list. For example, with a
        // counter of 2 and five sets, i = 2 removes index 3 and then i = 1 removes the new index
        // 3, which drops the original last two.
        for (int i = middleCardSetCounterThisTurn; i > 0; i--) {
            GameCore.middleCardSetList.Remove(GameCore.middleCardSetList[GameCore.middleCardSetList.Count - i]);
            GamePlayHelper.playerCardSets.Remove(temp_ms[temp_ms.Count - i]);
            middleSmallCardObjects.Remove(middleSmallCardObjects[middleSmallCardObjects.Count - 1]);
        }

        indexInCardSetHolder.Clear();
        listIndexHolder.Clear();
        temp_ms.Clear();

        Debug.LogWarning("tempOpenedCardnumbers.Count->" + tempOpenedCardnumbers.Count.ToString());
        // counter counts entries already removed, so while each pass removes one, i - counter
        // stays 0 and always reads the head of the list. For example, three entries are read at
        // indices 0, 0 and 0. The count is taken beforehand because the list shrinks inside the
        // loop.
        int tempOpenedCount = tempOpenedCardnumbers.Count;
        int counter = 0;
        for (int i = 0; i < tempOpenedCount; i++)
        {
            // Entries whose index is -1 go back to the dropped-card list: the matching opened-card
            // image fades out and is destroyed, the drop table image changes and the thrown-card
            // index is cleared. The length check protects the index lookup when
            // tempOpenedCardIndexs is shorter.
            if (tempOpenedCardIndexs.Count >= (i - counter + 1) && tempOpenedCardIndexs[i - counter] == -1)
            {
                foreach (Transform childTransform in openedCards.transform)
                {
                    if (childTransform.GetComponent<CardNumberHolder>().numberOfCard == tempOpenedCardnumbers[i - counter])
                    {
                        childTransform.GetComponent<Image>().DOFade(0, .4f).OnComplete(() =>
                        {
                            Destroy(childTransform.gameObject);
                        });
                    }
                }

                droppedCardList.Add(droppedCard);
                ChangeDropCardsImageOnDropTable_2(tempOpenedCardnumbers[i - counter]);
                tempOpenedCardnumbers.RemoveAt(i - counter);
                tempOpenedCardIndexs.RemoveAt(i - counter);
                counter++;
                Debug.LogWarning("PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack->" +
                                 i.ToString());
                PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack = -1;
            }

            else
            {
                // Otherwise, the card is rebuilt in the first empty slot of row 0 of
                // GameLogic.playerCards (-1 marks empty, 108 columns). The break at the end
                // ensures only one slot is filled for each entry.
                Sequence s = DOTween.Sequence();
                for (int j = 0; j < 108; j++)
                {
                    if (GameLogic.playerCards[0, j] == -1 && tempOpenedCardnumbers.Count > 0)
                    {
                        var go = new GameObject("Card_" + j.ToString());
                        Debug.LogWarning("i-counter:" + (i - counter).ToString());
                        Card newCard = new Card(tempOpenedCardnumbers[i - counter]);
                        foreach (Transform childTransform in openedCards.transform)
                        {
                            if (childTransform.GetComponent<CardNumberHolder>().numberOfCard ==
                                tempOpenedCardnumbers[i - counter] &&
                                childTransform.GetComponent<CardNumberHolder>().isCardAddedFromMainPlayer)
                            {
                                s.Join(childTransform.GetComponent<Image>().DOFade(0, .4f).OnComplete(() =>
                                {
                                    Destroy(childTransform.gameObject);
                                }));
                            }
                        }

                        go.tag = "PlayerCard";
                        Image im = go.AddComponent<Image>();
                        im.color = new Color(1, 1, 1, 1);

                        Button b = go.AddComponent<Button>();
                        b.onClick.RemoveAllListeners();
                        // Wiring the rebuilt card to SelectCardToStack, together with the "Card_j"
                        // name, lets it be selected again like any other hand card.
                        b.onClick.AddListener(() => { SelectCardToStack(); });
                        foreach (var sprite in AllCardsHolder.instance.cards_spriteSheet)
                        {
                            if (sprite.name == newCard.cardFileName)
                            {
                                go.GetComponent<Image>().sprite = sprite;
                                break;
                            }
                        }
                       
                        if (j >= playerCardList.Count)
                        {
                            playerCardList.Add(newCard);
                        }

                        go.GetComponent<Image>().SetNativeSize();

                        go.transform.SetParent(playerCardsParent.transform, false);
                        // The rebuilt card starts at the opened-cards area, where it is taken back
                        // from.
                        go.transform.position = openedCards.transform.position;

                        GameLogic.playerCards[0, j] = tempOpenedCardnumbers[i - counter];
                        playerCardList[j].cardNum = tempOpenedCardnumbers[i - counter];
                        playerCardList[j].cardFileName = newCard.cardFileName;
                        tempOpenedCardnumbers.RemoveAt(i - counter);
                        tempOpenedCardIndexs.RemoveAt(i - counter);
                        counter++;
                        // Random.Range with integer bounds excludes the maximum, so the card joins
                        // upperRow or middleRow with roughly equal chance.
                        int whichRow = Random.Range(0, 2);
                        if (whichRow == 0)
                        {
                            upperRow.Add(go);
                        }
                        else
                        {
                            middleRow.Add(go);
                        }

                        MarkCardsForDye(go);
                        MarkForIsCard(go);
                        break;
                    }
                }

                s.OnComplete(() => { UpdateMiddleCardPosition(0); });
            }
        }

        // The final reset clears the thrown-card selection, re-aligns and re-layers the hand,
        // zeroes the per-turn set counter and unchecks all selections. The deactivate coroutines
        // are started before the activate coroutines on both rows.
        PullCardFromThrownCards.instance.isThrownCardSelected = false;
        AlignOnButtonClick(true);
        SortCardLayers();
        middleCardSetCounterThisTurn = 0;
        UnCheckAllSelectedCards();
        UpdateMiddleCardPosition(0);
        StartCoroutine(SetImageDeactivate(upperRow));
        StartCoroutine(SetImageDeactivate(middleRow));
        StartCoroutine(SetImageActivate(upperRow));
        StartCoroutine(SetImageActivate(middleRow));
    }
}
