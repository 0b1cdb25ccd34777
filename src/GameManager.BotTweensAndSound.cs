/*
 * Animates cards moving between the deck, the discard pile, the three bot seats (1 to 3) and the
 * human seat (0), and also handles the sound toggle and the saved player name. When a bot draws, a
 * temporary face-down card flies from the deck to that bot's seat and is then destroyed. When a
 * bot throws, a card that already exists is revealed and flown to the pile, and the turn then
 * moves on through NextPlayerMove. That method either arms the human's draw or asks the next bot
 * to play. While a card flies, its parent is raised to last sibling so it draws above the other
 * UI, and the saved sibling index is put back when the tween completes. Sound state is kept in
 * PlayerPrefs under "Sound", and only the value "On" counts as on.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Firebase.Messaging;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Seats 1, 2 and 3 get the same face-down card flight and differ only in target and final
    /// rotation. Any other playerId creates nothing and plays no sound.
    /// </summary>
    public void CreateTweenForAIBotsPull(int playerId)
    {
        // Integer Random.Range leaves out the upper bound, so this picks 0 or 1 and loads
        // BackCard_0 or BackCard_1.
        int cardBackIndex = UnityEngine.Random.Range(0, 2);

        GameObject flyingCard = null;

        switch (playerId)
        {
            case 1:

                flyingCard = new GameObject("TempGameObject");
                flyingCard.tag = "WillBeDeleted";
                Image tempImg = flyingCard.AddComponent<Image>();
                // Parenting with worldPositionStays false gives canvas-local layout, and moving it
                // to last sibling draws it above every other child of that canvas.
                flyingCard.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
                flyingCard.transform.SetAsLastSibling();

                tempImg.sprite = (Sprite)Resources.Load("Images/BackCard_" + cardBackIndex.ToString(), typeof(Sprite));
                tempImg.SetNativeSize();
                GameManager.instance.flipCard_3.Play();
                tempImg.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                // Set after parenting so the flight starts exactly at the deck's world position.
                flyingCard.transform.position = deck.transform.position;

                // The move (0.7s) and rotation (0.5s) run together, and the appended fade starts
                // only after the longer move. The whole flight therefore lasts 1.0s before the
                // card is destroyed.
                Sequence seqAI = DOTween.Sequence();
                seqAI.Append(flyingCard.transform.DOMove(new Vector3(card_Img_AI_1.position.x, card_Img_AI_1.position.y, card_Img_AI_1.position.z), 0.7f));
                // Seat 1 ends turned 90 degrees; seats 2 and 3 below use -180 and -90.
                seqAI.Join(flyingCard.transform.DORotate(new Vector3(0f, 0f, 90), 0.5f));
                seqAI.Append(flyingCard.GetComponent<Image>().DOFade(0f, 0.3f));
                seqAI.OnComplete(() =>
                {
                    DestroyOnAIPullCard(flyingCard);
                });

                break;

            case 2:
                flyingCard = new GameObject("TempGameObject");
                flyingCard.tag = "WillBeDeleted";
                Image tempImg_2 = flyingCard.AddComponent<Image>();
                flyingCard.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
                flyingCard.transform.SetAsLastSibling();

                tempImg_2.sprite = (Sprite)Resources.Load("Images/BackCard_" + cardBackIndex.ToString(), typeof(Sprite));
                tempImg_2.SetNativeSize();
                GameManager.instance.flipCard_3.Play();
                tempImg_2.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                flyingCard.transform.position = deck.transform.position;

                Sequence seqAI_2 = DOTween.Sequence();
                seqAI_2.Append(flyingCard.transform.DOMove(new Vector3(card_Img_AI_2.position.x, card_Img_AI_2.position.y, card_Img_AI_2.position.z), 0.7f));
                seqAI_2.Join(flyingCard.transform.DORotate(new Vector3(0f, 0f, -180), 0.5f));
                seqAI_2.Append(flyingCard.GetComponent<Image>().DOFade(0f, 0.3f));
                seqAI_2.OnComplete(() =>
                {
                    DestroyOnAIPullCard(flyingCard);
                });

                break;

            case 3:
                flyingCard = new GameObject("TempGameObject");
                flyingCard.tag = "WillBeDeleted";
                Image tempImg_3 = flyingCard.AddComponent<Image>();
                flyingCard.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
                flyingCard.transform.SetAsLastSibling();
                tempImg_3.sprite = (Sprite)Resources.Load("Images/BackCard_" + cardBackIndex.ToString(), typeof(Sprite));
                tempImg_3.SetNativeSize();
                instance.flipCard_3.Play();
                tempImg_3.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                flyingCard.transform.position = deck.transform.position;

                Sequence seqAI_3 = DOTween.Sequence();
                seqAI_3.Append(flyingCard.transform.DOMove(new Vector3(card_Img_AI_3.position.x, card_Img_AI_3.position.y, card_Img_AI_3.position.z), 0.7f));
                seqAI_3.Join(flyingCard.transform.DORotate(new Vector3(0f, 0f, -90), 0.5f));
                seqAI_3.Append(flyingCard.GetComponent<Image>().DOFade(0f, 0.3f));
                seqAI_3.OnComplete(() =>
                {
                    DestroyOnAIPullCard(flyingCard);
                });
                break;

            default:
                break;
        }
    }
    
    /// <summary>
    /// Completion target of the bot draw sequence; removes the temporary card once it has faded
    /// out.
    /// </summary>
    private void DestroyOnAIPullCard(GameObject go)
    {
        Destroy(go);
    }

    /// <summary>
    /// Only places the card at the bot seat and hides it. Without nextMove it stays invisible
    /// there, and neither the throw nor the turn change happens.
    /// </summary>
    public void CreateTweenForBotThrow(int playerId, GameObject card,float delayTime,bool nextMove,bool isWildCard)
    {
        switch (playerId)
        {
            case 1:
                card.transform.position = card_Img_AI_1.transform.position;
                break;
            case 2:
                card.transform.position = card_Img_AI_2.transform.position;
                break;
            case 3:
                card.transform.position = card_Img_AI_3.transform.position;
                break;
            default:
                break;
        }

        // Setting alpha to 0 keeps the colour, so DelayTime can reveal the card by restoring alpha
        // alone.
        card.GetComponent<Image>().color = new UnityEngine.Color(card.GetComponent<Image>().color.r, card.GetComponent<Image>().color.g, card.GetComponent<Image>().color.b, 0f);

        if (nextMove)
        {
            StartCoroutine(DelayTime(card,delayTime,isWildCard));
        }
    }
    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the wait runs even if the game's time
    /// scale is changed.
    /// </summary>
    IEnumerator DelayTime(GameObject card,float delayTime,bool isWildCard)
    {
        yield return new WaitForSecondsRealtime(delayTime);

        card.transform.localRotation = new Quaternion(0f, 0f, 180f, 0);
        card.GetComponent<Image>().color = new UnityEngine.Color(card.GetComponent<Image>().color.r, card.GetComponent<Image>().color.g, card.GetComponent<Image>().color.b, 1f);
        // The parent's index is saved before it is raised, so NextPlayerMove can return the parent
        // to its draw order after the throw.
        int indexOfCardParent = card.transform.parent.GetSiblingIndex();
        card.transform.parent.SetAsLastSibling();
        instance.flipCard_2.Play();
        Sequence throwSeq = DOTween.Sequence();


        // Gives a random tilt of -11 to 10 degrees; wild cards always land at 90.
        int rot = UnityEngine.Random.Range(-11, 11);
        if (isWildCard)
        {
            rot = 90;
        }

        // canChangeHandOfPlayer stays false from the start of the sequence until NextPlayerMove
        // sets it back on completion.
        throwSeq.OnStart(() =>
        {
            canChangeHandOfPlayer = false;
        });
        throwSeq.Append(card.transform.DOMove(new Vector3(thrownCardImgParent.transform.position.x, thrownCardImgParent.transform.position.y, thrownCardImgParent.transform.position.z), 0.7f));
        throwSeq.Join(card.transform.DORotate(new Vector3(0f, 0f, rot), 0.5f));
        throwSeq.OnComplete(() =>
        {

            // The parent is read when the sequence completes and passed back with its saved index.
            NextPlayerMove(card.transform.parent, indexOfCardParent);

        });
    }

    /// <summary>
    /// Ends a throw: it restores the pile's draw order, steps the turn and chooses who acts next.
    /// </summary>
    public void NextPlayerMove(Transform parent, int indexOfCardParent)
    {
        canChangeHandOfPlayer = true;

        parent.SetSiblingIndex(indexOfCardParent);

        // Turns count down with wrap: from 0 the value becomes -1 and is reset to 3, and from 1 it
        // becomes 0, the human seat. The order is therefore 0, 3, 2, 1, 0.
        GameLogic.in_game_player_turn--;
        if (GameLogic.in_game_player_turn < 0)
        {
            GameLogic.in_game_player_turn = 3;
        }

        // An empty main deck ends play through OnFinishAction(-1, ...) instead of passing the
        // turn.
        if (GameLogic.getNumOfCardsInMainDeck() < 1)
        {
            instance.OnFinishAction(-1, GameCore.playSpeedTurn);
        }
        else
        {
            if (GameLogic.in_game_player_turn == 0)
            {
                //Oyuncunun sırası, x göstergesi animasyonla yansın, tıklayınca kart çeksin

                arrowPull.SetActive(true);
                // The arrow starts transparent and fades in over one second.
                arrowPull.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 0);
                arrowPull.GetComponent<Image>().DOFade(1f, 1f);

                // Arms the human's draw and clears the card-added and from-corner flags before the
                // human acts.
                GameCore.canPullCard = true;
                PullCardFromDeckScript.instance.isCardAdded = false;
                instance.isCardPullFromCorner = false;
            }
            else
            {
                // Any seat other than 0 is played through InvokePlayBot.
                instance.InvokePlayBot();
            }

        }
        // Runs on every path, including the one where the deck has run out.
        UpdateTotalDeckCardsOnStartOfGame();

    }

    /// <summary>
    /// Takes the topmost pile card (the last child) back to a bot seat and destroys it there. The
    /// pile must have at least one child, or GetChild(-1) throws.
    /// </summary>
    public void TweenFromCorner(int playerID)
    {
        GameObject latestGo = thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject;
        Transform latestGoParent = latestGo.transform.parent;
        int indexOfLatestGoParent = latestGoParent.GetSiblingIndex();
        latestGoParent.transform.SetAsLastSibling();
        // Drops the last entry of droppedCardList to match the card leaving the pile; an empty
        // list is left as it is.
        if (droppedCardList.Count > 0)
        {
            droppedCardList.Remove(droppedCardList[droppedCardList.Count - 1]);
        }
        switch (playerID)
        {
            
            case 1:
                Sequence seqAI = DOTween.Sequence();
                // Travel time comes from GameCore.playSpeedFromCornerToBot, while the rotation is
                // fixed at 0.4s. Seats 1, 2 and 3 end at -90, 0 and 90 degrees.
                seqAI.Append(latestGo.transform.DOMove(new Vector3(card_Img_AI_1.position.x, card_Img_AI_1.position.y, card_Img_AI_1.position.z), GameCore.playSpeedFromCornerToBot));
                seqAI.Join(latestGo.transform.DORotate(new Vector3(0f, 0f, -90), 0.4f));
                seqAI.OnComplete(() =>
                {
                    DestroyOnTweenFromCornerFinish(latestGo, latestGoParent, indexOfLatestGoParent);
                });
                break;

            case 2:
                Sequence seqAI2 = DOTween.Sequence();
                seqAI2.Append(latestGo.transform.DOMove(new Vector3(card_Img_AI_2.position.x, card_Img_AI_2.position.y, card_Img_AI_2.position.z), GameCore.playSpeedFromCornerToBot));
                seqAI2.Join(latestGo.transform.DORotate(new Vector3(0f, 0f, 0), 0.4f));
                seqAI2.OnComplete(() =>
                {
                    DestroyOnTweenFromCornerFinish(latestGo, latestGoParent, indexOfLatestGoParent);
                });
                break;

            case 3:
                Sequence seqAI3 = DOTween.Sequence();
                seqAI3.Append(latestGo.transform.DOMove(new Vector3(card_Img_AI_3.position.x, card_Img_AI_3.position.y, card_Img_AI_3.position.z), GameCore.playSpeedFromCornerToBot));
                seqAI3.Join(latestGo.transform.DORotate(new Vector3(0f, 0f, 90), 0.4f));
                seqAI3.OnComplete(() =>
                {
                    DestroyOnTweenFromCornerFinish(latestGo, latestGoParent, indexOfLatestGoParent);
                });
                break;

            default:
                break;
        }

       

    }

    public void TweenFromCornerToTakeAll(int playerID)
    {
        // The top card is used only to find the pile's parent, so that the parent can be raised
        // now and put back later.
        GameObject latestGo = thrownCardImgParent.transform.GetChild(thrownCardImgParent.transform.childCount - 1).gameObject;
        Transform latestGoParent = latestGo.transform.parent;

        // Filled during the loop and captured by the last card's callback, which fires only after
        // the loop has listed every card.
        List<GameObject> goListToDestroy = new List<GameObject>();
        int indexOfLatestGoParent = latestGoParent.GetSiblingIndex();
        latestGoParent.transform.SetAsLastSibling();
        // childCount does not change inside the loop, because nothing is destroyed until the
        // callback, so every child gets a tween and a list entry.
        for (int a = 0; a < thrownCardImgParent.transform.childCount; a++)
        {
            switch (playerID)
            {
                case 1:
                    Sequence seqAI = DOTween.Sequence();
                    // Staggered start: with 4 cards the delays are 0.02, 0.04, 0.06 and 0.08
                    // seconds, so the cards leave one after another.
                    seqAI.Append(thrownCardImgParent.transform.GetChild(a).DOMove(new Vector3(card_Img_AI_1.position.x, card_Img_AI_1.position.y, card_Img_AI_1.position.z), GameCore.playSpeedFromCornerToBot).SetDelay((a + 1) * 0.02f));
                    goListToDestroy.Add(thrownCardImgParent.transform.GetChild(a).gameObject);
                    // The last card starts last and lands last; its arrival removes them all and
                    // puts the pile back at its draw order.
                    if (a == thrownCardImgParent.transform.childCount - 1)
                    seqAI.OnComplete(() =>
                    {
                        DestroyAllCornerCards(goListToDestroy);
                        latestGoParent.SetSiblingIndex(indexOfLatestGoParent);
                    });
                    break;

                case 2:
                    Sequence seqAI2 = DOTween.Sequence();
                    seqAI2.Append(thrownCardImgParent.transform.GetChild(a).DOMove(new Vector3(card_Img_AI_2.position.x, card_Img_AI_2.position.y, card_Img_AI_2.position.z), GameCore.playSpeedFromCornerToBot).SetDelay((a+1) * 0.02f));
                    goListToDestroy.Add(thrownCardImgParent.transform.GetChild(a).gameObject);
                    if (a == thrownCardImgParent.transform.childCount - 1)
                    seqAI2.OnComplete(() =>
                    {
                        DestroyAllCornerCards(goListToDestroy);
                        latestGoParent.SetSiblingIndex(indexOfLatestGoParent);
                    });
                    break;

                case 3:
                    Sequence seqAI3 = DOTween.Sequence();
                    seqAI3.Append(thrownCardImgParent.transform.GetChild(a).DOMove(new Vector3(card_Img_AI_3.position.x, card_Img_AI_3.position.y, card_Img_AI_3.position.z), GameCore.playSpeedFromCornerToBot).SetDelay((a + 1) * 0.02f));
                    goListToDestroy.Add(thrownCardImgParent.transform.GetChild(a).gameObject);
                    if (a == thrownCardImgParent.transform.childCount - 1)
                    seqAI3.OnComplete(() =>
                    {
                        DestroyAllCornerCards(goListToDestroy);
                        latestGoParent.SetSiblingIndex(indexOfLatestGoParent);
                    });
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Destroys the returned card first, then puts the pile parent back at its saved sibling index.
    /// </summary>
    private void DestroyOnTweenFromCornerFinish(GameObject latestGo,Transform latestGoParent, int indexOfLatestGoParent)
    {
        Destroy(latestGo);
        latestGoParent.SetSiblingIndex(indexOfLatestGoParent);
    }

    /// <summary>
    /// Destroys every card listed by TweenFromCornerToTakeAll in one pass.
    /// </summary>
    private void DestroyAllCornerCards(List<GameObject> goListToDestroy)
    {
        foreach (GameObject go in goListToDestroy)
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// Public single-object destroy for callers outside this class.
    /// </summary>
    public void DestroyCornerCard(GameObject go)
    {
        Destroy(go);
    }

    /// <summary>
    /// For a bot seat, writes 52 into the first empty (-1) slot among that seat's 15 entries of
    /// GameLogic.playerCards. If all 15 are filled, nothing is written but the animation still
    /// plays. Seat 0 changes no array entry here.
    /// </summary>
    public void CreateTweenForJokerAI(int playerID)
    {
        if(playerID != 0)
        {
            for(int a = 0; a < 15; a++)
            {
                if(GameLogic.playerCards[playerID, a] == -1)
                {
                    GameLogic.playerCards[playerID, a] = 52;
                    break;
                }
            }
        }

        Debug.Log("CreateTweenForJokerAI çalıştı");
        Card card = new Card(52);

        GameObject jokerGo = new GameObject("JokerToAI");
        jokerGo.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
        jokerGo.transform.SetAsLastSibling();

        Debug.Log("JokerX " + GamePlayHelper.jokerX.ToString() + " JokerY:" + GamePlayHelper.jokerY.ToString());

        // Starts at GamePlayHelper.jokerX and jokerY in world space, with z set to 0.
        jokerGo.transform.position = new Vector3(GamePlayHelper.jokerX , GamePlayHelper.jokerY);

        Image img = jokerGo.AddComponent<Image>();
        // The sprite is chosen by the name "joker"; if no sprite matches, the image keeps no
        // sprite.
        foreach (Sprite s in AllCardsHolder.instance.cards_spriteSheet)
        {
            if (s.name == "joker")
            {
                img.sprite = s;
                break;
            }
        }
        img.SetNativeSize(); //Eklediğim image dönüştürme.

        // Read before the resize below, so it holds the original scale that the card animates back
        // toward.
        float scale = jokerGo.transform.localScale.x;

        // Shrinks the native-size sprite to smallCardWidth. For example, a native width of 200 and
        // a smallCardWidth of 80 give a scale of 0.4.
        float cardLastXScaleWidth = smallCardWidth / jokerGo.transform.GetComponent<RectTransform>().rect.width;

        jokerGo.transform.localScale = new Vector3(cardLastXScaleWidth, cardLastXScaleWidth);

        switch (playerID)
        {
            case 0:
                // For the human, the card grows back to its original scale over 1s while flying
                // 1.1s to totalScoreText, and givePlayerJoker then receives the object.
                jokerGo.transform.DOScale(new Vector3(scale, scale), 1f);
                jokerGo.transform.DOMove(new Vector3(totalScoreText.transform.position.x, totalScoreText.transform.position.y, totalScoreText.transform.position.z), 1.1f).OnComplete(() =>
                {
                    givePlayerJoker(jokerGo);
                });
                break;

            case 1:
                // Bot seats shrink the card to 45% of its original scale during the flight and
                // destroy it on arrival.
                jokerGo.transform.DOScale(new Vector3(scale * 0.45f, scale * 0.45f), 1f);
                jokerGo.transform.DOMove(new Vector3(card_Img_AI_1.position.x, card_Img_AI_1.position.y, card_Img_AI_1.position.z), 1.1f).OnComplete(() =>
                {
                    Destroy(jokerGo);
                });
                break;

            case 2:
                jokerGo.transform.DOScale(new Vector3(scale * 0.45f, scale * 0.45f), 1f);
                jokerGo.transform.DOMove(new Vector3(card_Img_AI_2.position.x, card_Img_AI_2.position.y, card_Img_AI_2.position.z), 1.1f).OnComplete(() =>
                {
                    Destroy(jokerGo);
                });
                break;

            case 3:
                jokerGo.transform.DOScale(new Vector3(scale * 0.45f, scale * 0.45f), 1f);
                jokerGo.transform.DOMove(new Vector3(card_Img_AI_3.position.x, card_Img_AI_3.position.y, card_Img_AI_3.position.z), 1.1f).OnComplete(() =>
                {
                    Destroy(jokerGo);
                });

                break;

            default:
                break;
        }
    }


    /// <summary>
    /// Straightens dropCard, scales it to 1 and flies it to totalScoreText; the completion step
    /// only writes a log line.
    /// </summary>
    void GiveGostergeCardToPlayer()
    {
        dropCard.transform.DORotate(new Vector3(0f, 0f, 0f), 0.5f);
        dropCard.transform.DOScale(new Vector3(1f, 1f), 1f);
        dropCard.transform.DOMove(new Vector3(totalScoreText.transform.position.x, totalScoreText.transform.position.y, totalScoreText.transform.position.z), 1.1f).OnComplete(() =>
        {
            GiveGostergeCardToPlayerAfterAnimation();
        });
    }

    void GiveGostergeCardToPlayerAfterAnimation()
    {
        Debug.Log("Gösterge Kart verildi.");
    }

    /// <summary>
    /// Raises popUpPanel above its siblings so it draws in front of them.
    /// </summary>
    public void SetSiblingIndexOfPopUpPanel()
    {
        popUpPanel.transform.SetAsLastSibling();
    }

    private void SetAudioOnStartOfTheGame()
    {
        // Writing "On" here makes later starts take the else branch, and any stored value other
        // than "On" is read as off.
        if (!PlayerPrefs.HasKey("Sound")) //Uyg. ilk açıldığında burası çalışır.
        {
            PlayerPrefs.SetString("Sound", "On");
            // The icons switch by alpha, with one shown at 1 and the other at 0. On means volume
            // 0.5, not full volume.
            audioOpenGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 1);
            audioClosedGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 0);
            AudioListener.volume = 0.5f;
        }
        else
        {   //Uyg. artık ilk açılış değil.
            if (PlayerPrefs.GetString("Sound") == "On")
            {
                audioOpenGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 1);
                audioClosedGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 0);
                AudioListener.volume = 0.5f;
            }
            else
            {
                audioOpenGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 0);
                audioClosedGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 1);
                AudioListener.volume = 0f;
            }
        }
    }

    /// <summary>
    /// Saves the choice and applies the on-state icons and volume immediately, matching the startup
    /// logic.
    /// </summary>
    public void OpenSound()
    {
        PlayerPrefs.SetString("Sound", "On");
        audioOpenGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 1);
        audioClosedGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 0);
        AudioListener.volume = 0.5f;
    }

    /// <summary>
    /// Saves "Off" and mutes all audio through the global AudioListener volume.
    /// </summary>
    public void CloseSound()
    {
        PlayerPrefs.SetString("Sound", "Off");
        audioOpenGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 0);
        audioClosedGO.GetComponent<Image>().color = new UnityEngine.Color(1, 1, 1, 1);
        AudioListener.volume = 0f;
    }

    /// <summary>
    /// The label shows the value read back from PlayerPrefs, which equals the input text just
    /// stored.
    /// </summary>
    public void SavePlayerName()
    {
        PlayerPrefs.SetString("PlayerName", inputField.text);
        playerNameText.text = PlayerPrefs.GetString("PlayerName");
    }

}
