/*
 * Moves cards between the discard pile, the local player's hand and the shared meld area, and
 * closes out each hand. GiveTheOtherCardsToPlayer turns pile cards into hand card objects, or,
 * when the opening points aren't met, only sets flags and returns. OpenHandWhenTweenFinishs sends
 * the player's sets to the meld area through CardSetsToMiddle, OpenAIHand and
 * CreateOpenedCardsForAI, then tweens the large hand cards onto the new small ones and clears
 * their hand slots. Bots use the same set-building path, with team lists picked by player ID (0
 * and 2 versus 1 and 3). FinishGame, started through OnFinishAction, scores both teams, picks the
 * end text, sound and buttons, and pays coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using System;
using System.Xml.Serialization;
using UnityEngine.EventSystems;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Moves discard-pile cards into empty slots of the local player's hand. With giveOnlyFirstOne
    /// only the pile's current top card is taken; otherwise every pile card is taken, top first. In
    /// both modes no card moves in two cases: the turn's points are below pointNeedToOpen and
    /// neither giveOtherCardsAfterPassOpenPoint nor isMyMateOpenedHand is set, or amIopenedFirst is
    /// set. Then the method sets giveOtherCardsAfterPassOpenPoint, records the mode in
    /// giveOnlyFirstOneAfterPassOpenPoint, clears amIopenedFirst and returns.
    /// </summary>
    public void GiveTheOtherCardsToPlayer(GameObject topCardToRemove,bool giveOnlyFirstOne)
    {
        // Starts empty on every call, so it lists only numbers taken by the latest full-pile
        // pickup.
        lastGameobjectsGivenBeforeOpenHand.Clear();

        #region GiveOnlyFirstOne
        if (giveOnlyFirstOne)
        {
            if (topCardToRemove)
            {
                // DestroyImmediate, not Destroy, so if this is a pile child the pile's child count
                // drops at once and the top-child lookups below no longer see it.
                DestroyImmediate(topCardToRemove);

                if (droppedCardList.Count > 0)
                {
                    // The last entry of droppedCardList becomes droppedCard and is popped off the
                    // list.
                    droppedCard = droppedCardList[droppedCardList.Count - 1];
                    droppedCardList.Remove(droppedCardList[droppedCardList.Count - 1]);
                }
            }

            if (((GameCore.totalPointsThisTurn < pointNeedToOpen && !giveOtherCardsAfterPassOpenPoint && !isMyMateOpenedHand) || amIopenedFirst))
            {
                    GameCore.canPullCard = false;
                    GameCore.canThrowCard = true;

                    giveOtherCardsAfterPassOpenPoint = true;
                    giveOnlyFirstOneAfterPassOpenPoint = true;

                    amIopenedFirst = false;

                    // Returning here also skips SortAllLines and the layout refresh at the end of
                    // the method.
                    return;
            }
            else
            {
                // The pile's last child is the card drawn on top, and its CardNumberHolder
                // supplies the number.
                GameObject topCard = thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject;
                int numberOfTopCard = topCard.GetComponent<CardNumberHolder>().numberOfCard;

                // Scans the 108 slots of row 0 of GameLogic.playerCards, where -1 marks an empty
                // slot, and fills only the first empty one. If none is empty, nothing is added,
                // but the pull and throw flags below still change.
                for (int i = 0; i < 108; i++)
                {
                    if (GameLogic.playerCards[0, i] == -1)
                    {
                        GameObject newCardGo = new GameObject("Card_" + i.ToString());
                        Card newPickedCard = new Card(numberOfTopCard);
                        newCardGo.tag = "PlayerCard";

                        Image cardImage = newCardGo.AddComponent<Image>();
                        cardImage.color = new Color(1, 1, 1, 1);
                        Button btn = newCardGo.AddComponent<Button>();
                        btn.onClick.RemoveAllListeners();
                        // Clicking the new hand card calls SelectCardToStack.
                        btn.onClick.AddListener(delegate ()
                        {
                            SelectCardToStack();
                        });

                        // The sprite is found by matching its name to the card's file name; with
                        // no match the Image keeps no sprite.
                        foreach (Sprite smallSprite in AllCardsHolder.instance.cards_spriteSheet)
                        {
                            if (smallSprite.name == newPickedCard.cardFileName)
                            {
                                newCardGo.GetComponent<Image>().sprite = smallSprite;
                                break;
                            }
                        }

                        newCardGo.GetComponent<Image>().SetNativeSize();

                        newCardGo.transform.SetParent(playerCardsParent.transform, false);
                        // World position is set after parenting, which places the new card over
                        // the pile.
                        newCardGo.transform.position = thrownCardImgParent.transform.position;

                        GameLogic.playerCards[0, i] = numberOfTopCard;

                        // playerCardList grows only when the slot index reaches its end; otherwise
                        // the existing Card at slot i is overwritten. Example: with 14 entries, i
                        // = 14 appends one Card, while i = 5 reuses entry 5.
                        if (i >= playerCardList.Count)
                            playerCardList.Add(newPickedCard);
                        playerCardList[i].cardNum = numberOfTopCard;
                        playerCardList[i].cardFileName = newPickedCard.cardFileName;

                        // Integer Random.Range excludes its upper bound, so this is 0 or 1: the
                        // card lands in upperRow or middleRow with equal chance.
                        int selectedRow = UnityEngine.Random.Range(0, 2);

                        if (selectedRow == 0)
                            upperRow.Add(newCardGo);
                        else middleRow.Add(newCardGo);

                        MarkCardsForDye(newCardGo);

                        MarkForIsCard(newCardGo);

                        break;
                    }
                }

                GameCore.canPullCard = false;
                GameCore.canThrowCard = true;

                Debug.Log("GiveTheOtherCardsToPlayer çalıştı");
                SortAllLines(1, 0.3f,true);
            }

        }
#endregion
        else
        {
            if (topCardToRemove)
            {
                DestroyImmediate(topCardToRemove);
            }

            // Counted after the immediate destroy above, so a removed pile child isn't included;
            // this caps how many cards the loop takes.
            int topCardsCountToPick = thrownCardImgParent.transform.childCount;

            int pickedCards = 0;

            //Eğer puan koşulunu sağlamadıysa yerden kart alamaz.
            if (((GameCore.totalPointsThisTurn < pointNeedToOpen && !giveOtherCardsAfterPassOpenPoint && !isMyMateOpenedHand) || amIopenedFirst))
            {
                GameCore.canPullCard = false;
                GameCore.canThrowCard = true;

                giveOtherCardsAfterPassOpenPoint = true;
                giveOnlyFirstOneAfterPassOpenPoint = false;

                amIopenedFirst = false;

                return;
            }

            // Each empty hand slot, in increasing order, receives the pile's current top card.
            // Example: a pile of 3 and empty slots 14, 15 and 16 send the top card to 14, the next
            // to 15 and the bottom one to 16. If fewer slots are empty than cards remain, the loop
            // ends at 108 and the rest stay on the pile.
            for (int i = 0; i < 108; i++)
            {
                //Alınan yerdeki kartları ona ekle ve thrownCardImgParent leri sil.

                if (GameLogic.playerCards[0, i] == -1 && thrownCardImgParent.transform.childCount > 0)
                {
                    GameObject topCard = thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject;
                    int numberOfTopCard = topCard.GetComponent<CardNumberHolder>().numberOfCard;
                    Debug.LogWarning("CARD NUMBER:" + numberOfTopCard);

                    GameObject newCardGo = new GameObject("Card_" + i.ToString());
                    Card newPickedCard = new Card(numberOfTopCard);

                    // Each number taken in this call is appended, top card first.
                    lastGameobjectsGivenBeforeOpenHand.Add(numberOfTopCard);


                    newCardGo.AddComponent<CardNumberHolder>().numberOfCard = numberOfTopCard;
                    newCardGo.tag = "PlayerCard";

                    Image cardImage = newCardGo.AddComponent<Image>();
                    cardImage.color = new Color(1, 1, 1, 1);
                    Button btn = newCardGo.AddComponent<Button>();
                    btn.onClick.RemoveAllListeners();
                    btn.onClick.AddListener(delegate ()
                    {
                        SelectCardToStack();
                    });

                    foreach (Sprite smallSprite in AllCardsHolder.instance.cards_spriteSheet)
                    {
                        if (smallSprite.name == newPickedCard.cardFileName)
                        {
                            newCardGo.GetComponent<Image>().sprite = smallSprite;
                            break;
                        }
                    }

                    newCardGo.GetComponent<Image>().SetNativeSize();

                    newCardGo.transform.SetParent(playerCardsParent.transform, false);
                    newCardGo.transform.position = thrownCardImgParent.transform.position;

                    GameLogic.playerCards[0, i] = numberOfTopCard;

                    if (i >= playerCardList.Count)
                        playerCardList.Add(newPickedCard);
                    playerCardList[i].cardNum = numberOfTopCard;
                    playerCardList[i].cardFileName = newPickedCard.cardFileName;

                    int selectedRow = UnityEngine.Random.Range(0, 2);

                    if (selectedRow == 0)
                        upperRow.Add(newCardGo);
                    else middleRow.Add(newCardGo);

                    MarkCardsForDye(newCardGo);

                    MarkForIsCard(newCardGo);

                    pickedCards++;

                    // Destroyed immediately so the next iteration's GetChild(childCount - 1)
                    // returns the card below. A deferred Destroy would leave the same child in
                    // place this frame, and it would be taken again.
                    DestroyImmediate(thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject);

                    // Stops once the counted number of cards is taken, without scanning the
                    // remaining slots.
                    if (pickedCards == topCardsCountToPick)
                    {
                        Debug.LogWarning("BREAK");
                        break;
                    }
                }
            }

            GameCore.canPullCard = false;
            GameCore.canThrowCard = true;

            Debug.Log("GiveTheOtherCardsToPlayer çalıştı");

            SortAllLines(0.3f, 0.3f,true);

            droppedCardList.Clear();//Bütün dropped kartlar sustkdan alındığı için artık tüm kartlar çekildi.
        }


        // Reached only when cards were given. It re-aligns the hand, orders card layers, fills
        // missing rows, repositions the meld area, then refreshes both rows' images in coroutines.
        AlignOnButtonClick(true);

        SortCardLayers();

        FixMissingRows();

        UpdateMiddleCardPosition(0);

        StartCoroutine(SetImageActivate(upperRow));
        StartCoroutine(SetImageActivate(middleRow));
    }

    /// <summary>
    /// Waits delayCoroutine seconds, then plays the open-hand clip. For player 0 the shared source
    /// plays at once, and when delayIndex is above 0 a clone also plays after 0.966 × delayIndex
    /// seconds; delayMultiplier is not applied on that path. Any other player ID gets only the
    /// clone, delayed 0.966 × delayIndex × delayMultiplier. Example: player 1, index 2 and
    /// multiplier 0.5 give 0.966 s.
    /// </summary>
    public IEnumerator PlayOpenHandSoundsDelayer(float delayCoroutine,int playerID,int delayIndex,float delayMultiplier)
    {
        yield return new WaitForSeconds(delayCoroutine);

        if (playerID == 0)
        {
            openHandSound.Play();

            if(delayIndex>0)
            {
                GameObject soundCopy = Instantiate(openHandSound.gameObject, openHandSound.gameObject.transform.parent);
                soundCopy.GetComponent<AudioSource>().PlayDelayed(0.966f*delayIndex);
                // Clones are tagged WillBeDeleted and are not destroyed here.
                soundCopy.tag = "WillBeDeleted";
            }
        }
        else
        {
            GameObject soundCopy = Instantiate(openHandSound.gameObject, openHandSound.gameObject.transform.parent);
            soundCopy.GetComponent<AudioSource>().PlayDelayed(0.966f * delayIndex*delayMultiplier);
            soundCopy.tag = "WillBeDeleted";
        }
    }
    public void PlayOpenHandSounds(float delayCoroutine, int playerID, int delayIndex, float delayMultiplier)
    {
        StartCoroutine(PlayOpenHandSoundsDelayer(delayCoroutine,playerID,delayIndex,delayMultiplier));
    }
    /// <summary>
    /// Bot variant: always plays a clone of openBotHandSound, delayed 0.313 × delayIndex ×
    /// delayMultiplier. Example: index 3 and multiplier 1 start it 0.939 s after the wait.
    /// </summary>
    public IEnumerator PlayBotOpenHandSound(float delayCoroutine, int playerID, int delayIndex, float delayMultiplier)
    {
        yield return new WaitForSeconds(delayCoroutine);
        GameObject soundCopy = Instantiate(openBotHandSound.gameObject, openBotHandSound.gameObject.transform.parent);
        soundCopy.GetComponent<AudioSource>().PlayDelayed(0.313f * delayIndex * delayMultiplier);
        soundCopy.tag = "WillBeDeleted";
    }
    /// <summary>
    /// delayMultiplier defaults to 1, so callers may pass only the first three arguments.
    /// </summary>
    public void PlayBotOpenSound(float delayCoroutine, int playerID, int delayIndex, float delayMultiplier = 1)
    {
        StartCoroutine(PlayBotOpenHandSound(delayCoroutine, playerID, delayIndex, delayMultiplier));
    }
    /// <summary>
    /// Sends every set in GamePlayHelper.playerCardSets to the local team's meld area and animates
    /// the large hand cards onto the new small ones. Each set's tweens are delayed by its index
    /// times playSpeedTurn. Example: with playSpeedTurn 0.5, set 2 scales and rotates from 1.0 s,
    /// moves at 1.1 s, fades its big cards at 1.2 s and fades in the small cards at 1.3 s. Hand
    /// slots are cleared right after the tweens are scheduled, not when they end.
    /// </summary>
    private void OpenHandWhenTweenFinishs(bool useFade)
    {
        cardMoveAnimFinished = false;
        cardMoveAllAnimFinished = false;

        for (int i = 0; i < GamePlayHelper.playerCardSets.Count; i++)
        {
            Debug.LogWarning("PlayerCardSetsCount:" + i);

            // One sound call per set with delayIndex i. For i above 0 the shared source is
            // restarted at once, so the clones carry the staggered sounds.
            StartCoroutine(PlayOpenHandSoundsDelayer(0, 0, i, 1));

            // Delay -1 makes CreateOpenedCardsForAI add the small cards transparent and without a
            // GameobjectDelay entry, so the fade tweens below are what reveal them.
            CardSetsToMiddle(GamePlayHelper.playerCardSets[i], 0, -1);
            UpdateMiddleCardPosition(0);

            // The set just added is taken to be the last row of middleSmallCardObjects, because
            // CreateOpenedCardsForAI appends a row when the set's index passes the current row
            // count.
            int index = middleSmallCardObjects.Count - 1;
            Debug.LogWarning("INDEX:"+index);

            // Small card a of the row is paired with big card a of the set, so both lists must
            // share their order and the row must be at least as long.
            for (int a = 0; a < GamePlayHelper.playerCardSets[i].bigCardGameObjectList.Count; a++)
            {
                if(middleSmallCardObjects[index][a])
                    middleSmallCardObjects[index][a].transform.DOComplete();


                GamePlayHelper.playerCardSets[i].bigCardGameObjectList[a].transform.DOScale(new Vector3(0.24f, 0.24f, 0.24f), GameCore.playSpeedSmallCardMove).SetDelay(i * GameCore.playSpeedTurn);
                GamePlayHelper.playerCardSets[i].bigCardGameObjectList[a].transform.DORotate(Vector3.zero, GameCore.playSpeedSmallCardMove, RotateMode.Fast).SetDelay(i * GameCore.playSpeedTurn);

                // The target is the small card's position shifted right by half of smallCardWidth
                // and down by half of smallCardHeight. With the small card's top-left pivot, that
                // is its centre.
                Tweener tw = GamePlayHelper.playerCardSets[i].bigCardGameObjectList[a].transform.DOMove(new Vector3(middleSmallCardObjects[index][a].transform.position.x + smallCardWidth / 2, middleSmallCardObjects[index][a].transform.position.y - smallCardHeight / 2, middleSmallCardObjects[index][a].transform.position.z), GameCore.playSpeedSmallCardMove).SetDelay(i * GameCore.playSpeedTurn+0.1f);
                GamePlayHelper.playerCardSets[i].bigCardGameObjectList[a].GetComponent<Image>().DOFade(0, GameCore.playSpeedSmallCardMove).SetDelay(i * GameCore.playSpeedTurn+0.2f);
                GamePlayHelper.playerCardSets[i].bigCardGameObjectList[a].transform.GetChild(0).gameObject.GetComponent<Image>().DOFade(0, GameCore.playSpeedSmallCardMove).SetDelay(i * GameCore.playSpeedTurn+0.2f);

                middleSmallCardObjects[index][a].GetComponent<Image>().DOFade(1, GameCore.playSpeedSmallCardMove * 0.7f).SetDelay(i * GameCore.playSpeedTurn+0.3f);

                // These are copies for the closures, because C# shares one for-loop variable
                // across iterations. Capturing i or a directly would yield their final values when
                // the tweens complete.
                int setIndex=i;
                int cardIndex = a;
                int rowIndex = index;

                // Only the last card of the last set gets onCardMoveCompleteAll. Its move starts
                // last and all moves share one duration, so it ends no earlier than any other.
                if (i == GamePlayHelper.playerCardSets.Count - 1 && a == GamePlayHelper.playerCardSets[i].bigCardGameObjectList.Count - 1)
                {
                    tw.OnComplete(delegate () { onCardMoveCompleteAll(setIndex,cardIndex,rowIndex,useFade); });
                }
                else
                {
                    tw.OnComplete(delegate () { onCardMoveComplete(setIndex, cardIndex, rowIndex); });
                }
            }
        }
        
        // Runs as soon as the tweens are scheduled. Each set object leaves the hand rows, and its
        // slot is cleared using the number after the first underscore in its name: Card_14 clears
        // playerCardList[14] and playerCards[0, 14]. int.Parse throws if no number sits there. The
        // objects themselves are destroyed in onCardMoveCompleteAll.
        foreach (var item in setGameObjects)
        {
            DeleteFromRowWhenHandOpened(item.gameObject);

            int digitIndex = int.Parse(item.gameObject.name.Split(new char[] { '_' })[1]);
            instance.playerCardList[digitIndex].cardNum = -1;
            GameLogic.playerCards[0, digitIndex] = -1;
        }
    }
    /// <summary>
    /// Completion of the final tween: hides that big card, shows its small card fully, finishes and
    /// destroys every set object, then runs OnCompleteOpenHandTween and the row refresh.
    /// </summary>
    private void onCardMoveCompleteAll(int setIndex, int cardIndex, int rowIndex,bool useFade)
    {
        GamePlayHelper.playerCardSets[setIndex].bigCardGameObjectList[cardIndex].SetActive(false);

        middleSmallCardObjects[rowIndex][cardIndex].GetComponent<Image>().color = new Color(1, 1, 1, 1);

        foreach (var item in setGameObjects)
        {
            item.transform.DOComplete();
            Destroy(item);
        }
     

        cardMoveAllAnimFinished = true;

        OnCompleteOpenHandTween(useFade);

        FixMissingRows();
        StartCoroutine(SetImageActivate(upperRow));
        StartCoroutine(SetImageActivate(middleRow));
    }
    /// <summary>
    /// Per-card completion: makes that small card fully opaque and refreshes the rows; the big card
    /// is not hidden here.
    /// </summary>
    private void onCardMoveComplete(int setIndex,int cardIndex,int rowIndex)
    {
        cardMoveAnimFinished = true;
        Debug.Log("i:" + setIndex +" a:" + cardIndex +" index:" + rowIndex);
        middleSmallCardObjects[rowIndex][cardIndex].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        Debug.Log("OncardMoveComp çalıştı.");
       

        FixMissingRows();
        StartCoroutine(SetImageActivate(upperRow));
        StartCoroutine(SetImageActivate(middleRow));
    }
    /// <summary>
    /// In the tutorial, fades the meld-area hint image and its first child's text together over 0.7
    /// s, then hides the hint and resumes the tutorial. DofadeThrowItems is skipped when both hand
    /// rows are empty.
    /// </summary>
    private void OnCompleteOpenHandTween(bool useFade)
    {
        if (tutorialManager.isTutorialActive)
        {
            Sequence s = DOTween.Sequence();
            s.Join(tutorialManager.yourMeldsAreaGo.GetComponent<Image>().DOFade(0, 0.7f));
            Text colorText = tutorialManager.yourMeldsAreaGo.transform.GetChild(0).GetComponent<Text>();
            s.Join(colorText.DOFade(0, 0.7f));
            s.OnComplete(delegate () { OnTutorialSeqComplete(); });
        }

        Debug.Log("OnCompleteOpenHandTween çalıştı");

        if (upperRow.Count + middleRow.Count != 0)
            DofadeThrowItems();
        WritePunishmentPoints();
        UpdateMiddleCardPosition(0);
    }
    private void OnTutorialSeqComplete()
    {
        tutorialManager.yourMeldsAreaGo.SetActive(false);
        tutorialManager.PlayTutorial();
    }
    /// <summary>
    /// Removes entries equal to item from upperRow and middleRow; the object itself is not
    /// destroyed.
    /// </summary>
    private void DeleteFromRowWhenHandOpened(GameObject item)
    {
        for (int i = 0; i < upperRow.Count; i++)
        {
            if (upperRow[i] == item)
            {
                upperRow.Remove(upperRow[i]);
            }
        }
        for (int i = 0; i < middleRow.Count; i++)
        {
            if (middleRow[i] == item)
            {
                middleRow.Remove(middleRow[i]);
            }
        }
    }
    /// <summary>
    /// Players 0 and 2 share middleCardSetList, and players 1 and 3 share middleCardSetList2. The
    /// set is appended first, so its index in that list, Count - 1, goes in as indexInCardSet, and
    /// each card's position in the set goes in as listIndex. Example: the team's third set with
    /// cards a, b and c creates small cards for set 2 at positions 0, 1 and 2.
    /// </summary>
    public void CardSetsToMiddle(MiddleCardSet ms, int playerID, float delayTime)
    {
        List<MiddleCardSet> ms_List;

        if (playerID == 0 || playerID == 2)
            ms_List = GameCore.middleCardSetList;
        else
            ms_List = GameCore.middleCardSetList2;

        Debug.Log("delayTime->" + delayTime);

        ms_List.Add(ms);

        int delayIndex = 0;
        foreach (var item in ms.cardNumbers)
        {
            Debug.LogWarning("Açılan item:" + item);
            OpenAIHand(item, ms.cardNumbers.Count, delayIndex, ms_List.Count - 1, playerID, delayTime);

            delayIndex++;
        }
    }
    /// <summary>
    /// Stores the set's size in countOfSet, then creates the small card under openedCards for
    /// players 0 and 2, or under openedCards_2 for players 1 and 3, with IsCardHandled false.
    /// </summary>
    void OpenAIHand(int cardNum, int countOfThisSet, int listIndex, int indexInCardSet, int playerID, float delayTime)
    {
        Debug.Log("OpenAIHandÇalıştı.");
        countOfSet = countOfThisSet;

        if (playerID == 0 || playerID == 2)
            CreateOpenedCardsForAI(openedCards.transform, cardNum, listIndex, indexInCardSet, playerID, delayTime, false);
        else
            CreateOpenedCardsForAI(openedCards_2.transform, cardNum, listIndex, indexInCardSet, playerID, delayTime, false);

    }

    /// <summary>
    /// Builds one small meld card named Element_&lt;indexInCardSet&gt;_&lt;listIndex&gt;, such as
    /// Element_2_1 for card 1 of set 2, and stores it at that row and position in the team's
    /// middleSmallCardObjects list.
    /// </summary>
    public void CreateOpenedCardsForAI(Transform _transform, int cardNum, int listIndex, int indexInCardSet, int playerID, float delayTime, bool IsCardHandled)
    {
        List<List<GameObject>> middleSmallCardObjects_List;

        if (playerID == 0 || playerID == 2)
            middleSmallCardObjects_List = middleSmallCardObjects;
        else middleSmallCardObjects_List = middleSmallCardObjects2;

        Card c = new Card(cardNum);

        string smallFileName = c.cardFileName;

        GameObject newCardGo = new GameObject("Element_" + indexInCardSet.ToString() + "_" + listIndex.ToString());

        if (playerID == 0 || playerID == 2)
        {
            // For the local team, the set and position indices are also appended to
            // indexInCardSetHolder and listIndexHolder.
            indexInCardSetHolder.Add(indexInCardSet);
            listIndexHolder.Add(listIndex);
        }

        CardNumberHolder cnh = newCardGo.AddComponent<CardNumberHolder>();
        cnh.numberOfCard = cardNum;
        // Player 0 cards are flagged as added by the main player, plus cardHandled when
        // IsCardHandled is true; cards from players 1, 2 and 3 are flagged as created by a bot.
        if (playerID == 0 && !IsCardHandled)
            cnh.isCardAddedFromMainPlayer = true;
        else if (playerID == 0 && IsCardHandled)
        {
            cnh.isCardAddedFromMainPlayer = true;
            cnh.cardHandled = true;
        }
        else
            cnh.isTileCreatedFromBot = true;

        foreach (var item in AllCardsHolder.instance.smallCardsSheet)
        {
            if (item.name == smallFileName)
            {
                newCardGo.AddComponent<Image>().sprite = item;
                break;
            }
        }

        newCardGo.GetComponent<Image>().SetNativeSize();
        // Small meld cards take no UI raycasts, so clicks pass through them.
        newCardGo.GetComponent<Image>().raycastTarget = false;

        if (playerID == 2) StartCoroutine(SetImageActivateOnBot(cardNum));
        

        // -1 means the scale isn't known yet, so the first card fixes it from its native size and
        // every later small card reuses it. Example: smallCardWidth 40 with a native 80 × 120
        // sprite gives scale 0.5 and smallCardHeight 60.
        if (smallCardScale == -1)
        {
            smallCardScale = smallCardWidth / newCardGo.GetComponent<RectTransform>().rect.width;
            smallCardHeight = newCardGo.GetComponent<RectTransform>().rect.height * smallCardScale;
        }

        newCardGo.transform.localScale = new Vector2(smallCardScale, smallCardScale);

        newCardGo.transform.SetParent(_transform, false);

        // Anchors and pivot sit at the top-left corner, so positions are measured from the card's
        // top-left.
        newCardGo.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
        newCardGo.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);

        newCardGo.GetComponent<RectTransform>().pivot = new Vector2(0, 1);

        // Starts transparent when a positive delay will reveal it later, or when -1 leaves the
        // reveal to the caller's fade tween; delay 0 shows it at once.
        if (delayTime > 0 || delayTime == -1)
            newCardGo.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        // The start position is where the cards come from: the score text for player 0, or the
        // matching AI card area for players 1 to 3. Other IDs keep the default position.
        switch (playerID)
        {
            case 0:
                newCardGo.transform.position = totalScoreText.transform.position;
                break;
            case 1:
                newCardGo.transform.position = AI_1_Cards.transform.position;
                break;
            case 2:
                newCardGo.transform.position = AI_2_Cards.transform.position;
                break;
            case 3:
                newCardGo.transform.position = AI_3_Cards.transform.position;
                break;

            default:
                break;
        }        

        // At most one row is added here, so indexInCardSet may be at most the current row count.
        if (middleSmallCardObjects_List.Count - 1 < indexInCardSet)
        {
            goList = new List<GameObject>();
            middleSmallCardObjects_List.Add(goList);
        }

        // Replaces an existing entry at listIndex or appends. An appended card sits at listIndex
        // only when listIndex equals the row's count.
        if (listIndex <= middleSmallCardObjects_List[indexInCardSet].Count - 1)
        {
            middleSmallCardObjects_List[indexInCardSet][listIndex] = newCardGo;
        }
        else
        {
            middleSmallCardObjects_List[indexInCardSet].Add(newCardGo);
        }

        // Positive delays are queued in gameobjects_delay together with the object.
        if (delayTime > 0)
        {
            GameobjectDelay gd = new GameobjectDelay(newCardGo, delayTime);
            gameobjects_delay.Add(gd);
        }

    }
    /// <summary>
    /// Runs the bot whose turn it is, passing its cards from GameLogic.toCardList and the number of
    /// the last dropped card, or -1 when none was dropped.
    /// </summary>
    public void PlayBotHand()
    {
        int droppedCardNum = -1;
        if (droppedCardList.Count > 0)
        {
            droppedCardNum = droppedCardList[droppedCardList.Count - 1].cardNum;
        }
        bool isActive = true;
        GameAI.BotAI(GameLogic.toCardList(GameLogic.in_game_player_turn), GameLogic.in_game_player_turn, droppedCardNum, isActive);        //botAI çalıştır.
    }
    public void InvokePlayBot()
    {
        // Invoke finds PlayBotHand by its name string, so renaming that method stops bot turns;
        // the delay is playSpeedTurn seconds.
        Invoke("PlayBotHand", GameCore.playSpeedTurn);
    }

    /// <summary>
    /// Ends a hand after delayTime real seconds, unaffected by Time.timeScale. Penalties are summed
    /// per team (0 with 2, 1 with 3), and the team of the player who went out gets finishBonus.
    /// Example: player 2 goes out with totalPointsThisTurn 350, redThreeBonus 100 and penalties 40,
    /// so the hand scores 350 + 100 + 100 − 40 = 510, which is added to totalPoints.
    /// </summary>
    public IEnumerator FinishGame(int playerId, float delayTime)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        Debug.LogWarning("Oyun bitti.Bitiren player:" + playerId);
        punishmentPoint = GameAI.getPunishmentPoint(0) + GameAI.getPunishmentPoint(2);
        punishmentPoint_Opponent = GameAI.getPunishmentPoint(1) + GameAI.getPunishmentPoint(3);

        // No team goes out when the deck runs out (playerId -1).
        int finishBonus = playerId == -1 ? 0 : 100;
        int playerHandScore=0;
        int opponentHandScore=0;

        if (playerId == 0 || playerId == 2)
        {
            playerHandScore = GameCore.totalPointsThisTurn + GameCore.redThreeBonus + finishBonus - punishmentPoint;
            GameCore.totalPoints += playerHandScore;

            opponentHandScore= GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent - punishmentPoint_Opponent;
            GameCore.AITotalPoints += opponentHandScore;
        }
        else
        {
            playerHandScore = GameCore.totalPointsThisTurn + GameCore.redThreeBonus - punishmentPoint;
            GameCore.totalPoints += playerHandScore;

            opponentHandScore = GameCore.AIPointsThisTurn + GameCore.redThreeBonusOpponent + finishBonus - punishmentPoint_Opponent;
            GameCore.AITotalPoints += opponentHandScore;
        }

        // From here on the per-turn fields hold the net hand scores, which the hand comparison
        // below uses.
        GameCore.totalPointsThisTurn = playerHandScore;
        GameCore.AIPointsThisTurn = opponentHandScore;

        // All three buttons are hidden first; then exactly one of new hand or new game is shown.
        resumeButton.SetActive(false);
        newGameButton.SetActive(false);
        newHandButton.SetActive(false);
        // While neither total has reached WIN_POINT and fewer hands than the game length (finishNum)
        // have been played, only the hand is compared and a new hand is offered; otherwise totals
        // decide the game and analytics are sent, except on a draw.
        if (GameCore.totalPoints < RulesOfCanasta.instance.WIN_POINT && GameCore.AITotalPoints < RulesOfCanasta.instance.WIN_POINT && GameCore.numOfPlayedGame < GameCore.finishNum)
        {
            newHandButton.SetActive(true);
            if (GameCore.totalPointsThisTurn != GameCore.AIPointsThisTurn)
            {
                if (GameCore.totalPointsThisTurn > GameCore.AIPointsThisTurn)
                {
                    OnGameWinEvent();
                }
                else
                {
                    OnGameLoseEvent();
                }
            }
            else
            {
                OnGameDrawEvent();
            }
        }
        else //new game button enable:
        {
            newGameButton.SetActive(true);
            if (GameCore.totalPoints != GameCore.AITotalPoints)
            {
                if (GameCore.totalPoints > GameCore.AITotalPoints)
                {
                    OnGameWinEvent();
                    // Fireworks start only when the whole game is won.
                    fireworksSpawner.enabled = true;

                    FireBaseManager.SendEventWhenGameFinishes(true,GameCore.totalPoints);
                }
                else
                {
                    OnGameLoseEvent();
                    FireBaseManager.SendEventWhenGameFinishes(false, GameCore.totalPoints);
                }
            }
            else
            {
                OnGameDrawEvent();
            }
        }
        ScoreBoardScript.instance.ShowScoreBoard();
        // Coins come from the cumulative total, not the hand score. The total is raised by half
        // when player 0 or 2 went out, then divided by 10. Example: a total of 1200 after player 0
        // goes out gives 1800, so 180 coins; with playerId -1 it gives 120.
        float totalEarned = GameCore.totalPoints;
        if (playerId == 0 || playerId == 2)
            totalEarned *= 1.5f;
        UpdateCoins(totalEarned / 10);
        // An interstitial is requested after every finished hand.
        AdManager.instance.ShowInterstitial();
    }

    /// <summary>
    /// Hides the cup, shows entry 26 of the selected language's text list and plays the cheer
    /// sound; any other language leaves the text unchanged.
    /// </summary>
    private void OnGameDrawEvent()
    {
        cupImg.gameObject.SetActive(false);

        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.Turkish:
                endGameText.text= endGameText.text = LanguageManager.instance.turkishList[26];
                break;
            case LanguageManager.Languages.English:
                endGameText.text = LanguageManager.instance.engList[26];
                break;
            case LanguageManager.Languages.German:
                endGameText.text = LanguageManager.instance.germanList[26];
                break;
            case LanguageManager.Languages.Spanish:
                endGameText.text = LanguageManager.instance.spanishList[26];
                break;
            default:
                break;
        }

        cheerSound.Play();
    }
    /// <summary>
    /// Uses entry 23 of the selected language's list, the win cup sprite and the win sound.
    /// </summary>
    private void OnGameWinEvent()
    {
        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.Turkish:
                endGameText.text = LanguageManager.instance.turkishList[23];
                break;
            case LanguageManager.Languages.English:
                endGameText.text = LanguageManager.instance.engList[23];
                break;
            case LanguageManager.Languages.German:
                endGameText.text = LanguageManager.instance.germanList[23];
                break;
            case LanguageManager.Languages.Spanish:
                endGameText.text = LanguageManager.instance.spanishList[23];
                break;
            default:
                break;
        }
        cupImg.gameObject.SetActive(true);
        cupImg.sprite = cupSpriteWin;

        winSound.Play();
    }
    /// <summary>
    /// Sets only the end text, to entry 25; the cup, sounds and buttons are left as they are.
    /// </summary>
    public void OnCardsFinished()
    {
        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.Turkish:
                endGameText.text = LanguageManager.instance.turkishList[25];
                break;
            case LanguageManager.Languages.English:
                endGameText.text = LanguageManager.instance.engList[25];
                break;
            case LanguageManager.Languages.German:
                endGameText.text = LanguageManager.instance.germanList[25];
                break;
            case LanguageManager.Languages.Spanish:
                endGameText.text = LanguageManager.instance.spanishList[25];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses entry 24, the lose cup sprite and the disappointment sound.
    /// </summary>
    private void OnGameLoseEvent()
    {
        switch (LanguageManager.instance.selectedLanguage)
        {
            case LanguageManager.Languages.Turkish:
                endGameText.text = LanguageManager.instance.turkishList[24];
                break;
            case LanguageManager.Languages.English:
                endGameText.text = LanguageManager.instance.engList[24];
                break;
            case LanguageManager.Languages.German:
                endGameText.text = LanguageManager.instance.germanList[24];
                break;
            case LanguageManager.Languages.Spanish:
                endGameText.text = LanguageManager.instance.spanishList[24];
                break;
            default:
                break;
        }
        cupImg.gameObject.SetActive(true);
        cupImg.sprite = cupSpriteLose;

        disappointmentSound.Play();
    }

    /// <summary>
    /// Starts FinishGame as a coroutine, since its wait only works when run that way.
    /// </summary>
    public void OnFinishAction(int playerId,float delayTime)
    {
        StartCoroutine(FinishGame(playerId,delayTime));
    }
}
