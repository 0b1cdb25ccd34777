using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Lays out the freshly dealt hand: the first five children of playerCards go on the upper row
	/// and every later child goes on the middle row. Positions are read from the curve, so
	/// CreateElipsLine must have filled it first. Child index i is also used as the playerCardList
	/// index. This assumes at least five children exist.
	/// </summary>
	void SortCards()
	{
		int cardTotal = playerCards.transform.childCount;
		print("totalCards->" + cardTotal);

		// A hand of more than 9 cards is packed tighter, at 7 curve points per card instead of 10.
		if (cardSize > 9)
		{
			distanceBetweenCards = 7;
		}
		else
		{
			distanceBetweenCards = 10;
		}

		for (int i = 0; i < 5; i++)
		{
			// Five cards are centred on the curve's midpoint. With curve_size 90 and spacing 10,
			// the offset is 10*4/2 = 20, so the cards take points 25, 35, 45, 55 and 65.
			float[] p = GetCardPosition(curve_size / 2 + distanceBetweenCards * i - distanceBetweenCards * 4 / 2);
			GameObject card = playerCards.transform.GetChild(i).gameObject;
			card.transform.position = new Vector3(p[0], p[1], 0);
			// Rotate adds to the current rotation rather than setting it, which gives the right
			// tilt only on cards that have not been turned yet.
			card.transform.Rotate(new Vector3(0, 0, p[2]));
			upperRow.Add(card);
			// lineOfCard records the row: 0 is the upper row and 1 is the middle row.
			playerCardList[i].lineOfCard = 0;
		}

		for (int i = 5; i < cardTotal; i++)
		{
			// Middle-row cards reuse the same five slots by counting from i - 5. A sixth card
			// there lands at offset 5, past the centred five.
			float[] p = GetCardPosition(curve_size / 2 + distanceBetweenCards * (i - 5) - distanceBetweenCards * 4 / 2);
			GameObject card = playerCards.transform.GetChild(i).gameObject;
			// The middle row sits heightVariable below the upper row at the same curve points.
			card.transform.position = new Vector3(p[0], p[1] - heightVariable, 0);
			card.transform.Rotate(new Vector3(0, 0, p[2]));
			middleRow.Add(card);
			playerCardList[i].lineOfCard = 1;
		}
	}

	void SetSiblingIndexOfAdImage()
	{
		// In a UI hierarchy the last sibling draws on top, so the ad image covers the cards
		// created before it.
		adImageTransform.SetAsLastSibling();
	}

	/// <summary>
	/// Builds the discard-pile image for cardNum. It records a new Card in droppedCardList, adds
	/// the hidden marker child and a CardNumberHolder carrying the number, and picks the sprite
	/// whose name equals the card's file name.
	/// </summary>
	public void AddTopCardToThrownCards(int cardNum)
	{
		topCard = new Card(cardNum);

		dropCard = new GameObject("DropCard");
		dropCard.AddComponent<Image>();

		droppedCardList.Add(topCard);

		MarkCardsForDye(dropCard);
		CardNumberHolder numberHolder = dropCard.AddComponent<CardNumberHolder>();
		numberHolder.numberOfCard = cardNum;

		// There is no break, so the last sprite with a matching name is the one kept. With no
		// match the Image keeps no sprite.
		foreach (Sprite cardImg in AllCardsHolder.instance.cards_spriteSheet)
		{
			if (cardImg.name == topCard.cardFileName)
			{
				dropCard.GetComponent<Image>().sprite = cardImg;
			}
		}
		dropCard.GetComponent<Image>().SetNativeSize();
		// Turning off raycasts lets clicks pass through the discarded card to whatever lies under
		// it.
		dropCard.GetComponent<Image>().raycastTarget = false;
		dropCard.transform.SetParent(thrownCardImgParent.transform, false);
		// Parenting with worldPositionStays false keeps the local values. The world position is
		// then snapped onto the pile's anchor.
		dropCard.transform.position = thrownCardImgParent.transform.position;
		dropCard.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
	}

	public void UpdateTotalDeckCardsOnStartOfGame()
	{
		totalCardsOnDeckTxt.text = GameLogic.getNumOfCardsInMainDeck().ToString();
		AI_1_TotalCardsTxt.text = GameAI.countTheCards2(1).ToString();
		AI_2_TotalCardsTxt.text = GameAI.countTheCards(2).ToString();
		AI_3_TotalCardsTxt.text = GameAI.countTheCards(3).ToString();
	}

	void CreateCardsForAll()
	{
		// Column i of GameLogic.playerCards becomes index i in each seat's list, including -1
		// placeholder slots. The Card_i object names depend on that alignment.
		for (int i = 0; i < cardCount; i++)
		{
			playerCardList.Add(new Card(GameLogic.playerCards[0, i]));

			AI_1_CardList.Add(new Card(GameLogic.playerCards[1, i]));

			AI_2_CardList.Add(new Card(GameLogic.playerCards[2, i]));

			AI_3_CardList.Add(new Card(GameLogic.playerCards[3, i]));
		}
	}

	/// <summary>
	/// Creates one clickable UI object per non-placeholder slot of seat 0, named "Card_" plus the
	/// slot index. That number is what FindIndexOnThePlayerCardList, FindCardNum,
	/// UpdateLineNumForGameObject and SetNewLineForThisCard parse back to reach playerCardList.
	/// </summary>
	void CreateCardSprites()
	{
		for (int i = 0; i < cardCount; i++)
		{
			if (GameLogic.playerCards[0, i] != -1)
			{
				// The shared parent is only created while handling slot 0. Later cards are
				// attached to whatever playerCardsParent holds.
				if (i == 0)
				{
					playerCardsParent = new GameObject("Player_Cards");
					playerCards = playerCardsParent;
					playerCardsParent.transform.position = GameObject.Find("AnchorPanel").transform.position;
					// Because worldPositionStays is false, the anchor position assigned above is
					// kept as the local offset under the Canvas.
					playerCardsParent.transform.SetParent(FindObjectOfType<Canvas>().gameObject.transform, false);
				}
				GameObject cardObject = new GameObject("Card_" + i.ToString());
				cardObject.tag = "PlayerCard";
				Debug.Log("Card_" + i.ToString() + " card num:" + GameLogic.playerCards[0, i]);
				Image im = cardObject.AddComponent<Image>();
				// The card starts fully transparent and fades in over 0.5 seconds through the
				// DOFade call below.
				im.color = new Color(1f, 1f, 1f, 0f);
				Button button = cardObject.AddComponent<Button>();
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() =>
				{
					SelectCardToStack();
				});
				MarkCardsForDye(cardObject);
				// MarkForIsCard parses this object's name, so it has to run after the name is set
				// above.
				MarkForIsCard(cardObject);

				foreach (Sprite cardImg in AllCardsHolder.instance.cards_spriteSheet)
				{
					if (cardImg.name == playerCardList[i].cardFileName)
					{
						cardObject.GetComponent<Image>().sprite = cardImg;
						break;
					}
				}
				cardObject.GetComponent<Image>().SetNativeSize();
				cardObject.transform.SetParent(playerCardsParent.transform, false);
				im.DOFade(1, 0.5f);
			}
		}
	}

	/// <summary>
	/// Samples the upper half of an ellipse whose horizontal half-axis b is half the screen width
	/// and whose vertical half-axis is a. Each x is stored shifted by b, so the points run from 0
	/// up to the screen width. Cards are placed at these points by index.
	/// </summary>
	private void CreateElipsLine()
	{
		int b = Screen.width / 2;
		float a = heightOfReferanceImg * 0.55f * scaleX;
		Debug.Log("rB:" + a.ToString());

		Debug.Log("ra:" + b.ToString());
		// For a width of 1800 and the stepSize of 90 the step is 20, which gives 90 points. The
		// curve arrays must hold that many. curve_size is not reset here, so a second call appends
		// after the existing points.
		int step = Screen.width / stepSize;
		for (int x = -b; x < b; x += step)
		{
			// At the centre (x = 0) y equals show_startY. At the edges (x = -b) y drops to
			// show_startY - a, which bends both ends of the row downward.
			float y = Mathf.Sqrt(1 - Mathf.Pow(x, 2) / Mathf.Pow(b, 2)) * a + (show_startY - a);
			curve_points_x[curve_size] = x + b;
			curve_points_y[curve_size] = y;
			curve_size++;
		}
	}

	/// <summary>
	/// Returns {x, y, angle in degrees} for a curve index. Indexes below 0 are clamped to 0 and
	/// indexes at or past curve_size are clamped to curve_size - 2.
	/// </summary>
	public float[] GetCardPosition(int _order)
	{
		if (_order < 0)
			_order = 0;
		if (_order >= curve_size)
			_order = curve_size - 2;


		float x = curve_points_x[_order];
		float y = curve_points_y[_order];

		float angle = 0;

		// The tilt is the slope from the previous point. Index 0 has no previous point, so its
		// angle stays 0. Left of centre y rises with x, so the angle is positive there, and right
		// of centre it is negative.
		if (_order > 0)
		{
			angle = Mathf.Atan2(curve_points_y[_order] - curve_points_y[_order - 1], curve_points_x[_order] - curve_points_x[_order - 1]);
			angle = angle * 180 / Mathf.PI;
		}

		return new float[] { x, y, angle };
	}

	/// <summary>
	/// Only one pose is stored, so each call overwrites the last one. SendCardsFirstPosAndRot puts
	/// the card back to this pose.
	/// </summary>
	public void GetCurrentCardsPositionAndRotation(GameObject currentCard)
	{
		currentCardsFirstPosition = currentCard.transform.position;
		currentCardsFirstRotation = currentCard.transform.localRotation;
	}


	public void SendCardsFirstPosAndRot(GameObject currentCard)
	{
		currentCard.transform.position = currentCardsFirstPosition;
		currentCard.transform.localRotation = currentCardsFirstRotation;
		SortCardLayers();
	}

	/// <summary>
	/// Moving each card to the end of its sibling list makes the draw order follow list order. The
	/// upper row is done first, so middle-row cards end up drawn above it. Destroyed or null
	/// entries are skipped by the Unity bool check.
	/// </summary>
	public void SortCardLayers()
	{
		foreach (GameObject go in upperRow)
		{
			if (go)
			{
				go.transform.SetAsLastSibling();
			}
		}

		foreach (GameObject go in middleRow)
		{
			if (go)
			{
				go.transform.SetAsLastSibling();
			}
		}
	}

	public int GetLineSize(int lineNumber)
	{
		if (lineNumber == 0)
			return upperRow.Count;
		else if (lineNumber == 1)
			return middleRow.Count;
		else return 0;
	}

	/// <summary>
	/// Re-sorts one row by the cards' current x positions, so a card dropped between two others
	/// takes that slot. It then tweens every card to its centred spot over 0.3 seconds.
	/// </summary>
	public void SortLine(int lineNum)
	{
		FixMissingRows();
		switch (lineNum)
		{
			case 0:
				#region UPPER_ROW_SORT
				upperRow = upperRow.OrderBy(o => o.transform.position.x).ToList();

				if (upperRow.Count > (cardSize - 2))
				{
					distanceBetweenCards = 9;
				}
				else
				{
					distanceBetweenCards = 10;
				}

				for (int i = 0; i < upperRow.Count; i++)
				{
					// Integer division decides the centring. With 4 cards, spacing 9 and
					// curve_size 90, the offset is 9*3/2 = 13, giving points 32, 41, 50 and 59.
					float[] p = GetCardPosition(curve_size / 2 + distanceBetweenCards * i - distanceBetweenCards * (upperRow.Count - 1) / 2);

					// The dragged card is only rotated. Its target y goes into
					// cardBeingDragNewFirstY instead of being moved to.
					if (draggingCard && draggingCard == upperRow[i])
					{
						Debug.Log("Seçilen Kart:" + draggingCard.name);
						cardBeingDragNewFirstY = p[1];
						upperRow[i].transform.DORotate(new Vector3(0, 0, p[2]), .1f);
					}
					else
					{
						upperRow[i].transform.DOMove(new Vector3(p[0], p[1], 0), .3f);
						upperRow[i].transform.DORotate(new Vector3(0, 0, p[2]), .3f);
					}
				}
				#endregion
				break;
			case 1:
				#region MIDDLE_ROW_SORT
				middleRow = middleRow.OrderBy(o => o.transform.position.x).ToList();

				if (middleRow.Count > cardSize - 2)
				{
					distanceBetweenCards = 9;
				}
				else
				{
					distanceBetweenCards = 10;
				}

				for (int i = 0; i < middleRow.Count; i++)
				{
					float[] p = GetCardPosition(curve_size / 2 + distanceBetweenCards * i - distanceBetweenCards * (middleRow.Count - 1) / 2);
					if (draggingCard && draggingCard == middleRow[i])
					{
						middleRow[i].transform.DORotate(new Vector3(0, 0, p[2]), .1f);
						cardBeingDragNewFirstY = p[1] - (1 * heightVariable);
					}
					else
					{
						middleRow[i].transform.DOMove(new Vector3(p[0], p[1] - (1 * heightVariable), 0), 0.3f);
						middleRow[i].transform.DORotate(new Vector3(0, 0, p[2]), .3f);
					}
				}
				#endregion
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Spacing shrinks as the row grows. Below 7 cards it is 10, from 7 to 9 it is 8, at 10 or 11
	/// it is 6, and from 12 to 17 it is 4. From 18 to 30 it is 3, from 31 to 45 it is 2, and above
	/// 45 it is 1. A count of 17 takes the first range that matches, so it gets 4.
	/// </summary>
	private void SetDistanceBetweenCards(int rowCount)
	{
		if (rowCount < 7)
		{
			distanceBtwCards = 10;
		}
		else if (rowCount >= 7 && rowCount < 10)
		{
			distanceBtwCards = 8;
		}
		else if (rowCount == 11)
		{
			distanceBtwCards = 6;
		}
		else if (rowCount == 10)
		{
			distanceBtwCards = 6;
		}
		else if (rowCount >= 12 && rowCount <= 17)
		{
			distanceBtwCards = 4;
		}
		else if (rowCount >= 17 && rowCount <= 20)
		{
			distanceBtwCards = 3;
		}
		else if (rowCount >= 21 && rowCount <= 24)
		{
			distanceBtwCards = 3;
		}
		else if (rowCount >= 25 && rowCount <= 30)
		{
			distanceBtwCards = 3;
		}
		else if (rowCount >= 31 && rowCount <= 35)
		{
			distanceBtwCards = 2;
		}
		else if (rowCount >= 36 && rowCount <= 40)
		{
			distanceBtwCards = 2;
		}
		else if (rowCount >= 41 && rowCount <= 45)
		{
			distanceBtwCards = 2;
		}
		else
		{
			distanceBtwCards = 1;
		}
		Debug.LogWarning("DistanceBTWCards:" + distanceBtwCards.ToString());
	}

	/// <summary>
	/// Re-lays one row in its current list order, without sorting by x. The overload flag makes the
	/// spacing depend on the row size for this one call and is then cleared. Otherwise the spacing
	/// is 10. Both tween paths use animationTime_2.
	/// </summary>
	public void SortLineOnEndOfDrag(int lineNum, float animationTime_1, float animationTime_2, bool useAnimation)
	{
		switch (lineNum)
		{
			case 0:
				#region UPPER_ROW_SORT

				if (isUpperRowCountOverLoaded)
				{

					SetDistanceBetweenCards(upperRow.Count);
					isUpperRowCountOverLoaded = false;
				}
				else
				{
					distanceBtwCards = 10;
				}

				distanceBetweenCards = distanceBtwCards;

				for (int i = 0; i < upperRow.Count; i++)
				{
					// For example, a 12-card overloaded row gets spacing 4. The offset is 4*11/2 =
					// 22, which spreads the cards over points 23 to 67 on a 90-point curve.
					float[] p = GetCardPosition(curve_size / 2 + distanceBetweenCards * i - distanceBetweenCards * (upperRow.Count - 1) / 2);
					if (upperRow[i] && useAnimation)
					{
						Sequence sequen = DOTween.Sequence();
						sequen.Join(upperRow[i].transform.DOMove(new Vector3(p[0], p[1], 0), animationTime_2));
						sequen.Join(upperRow[i].transform.DORotate(new Vector3(0, 0, p[2]), animationTime_2));
						// Each card's sequence re-stacks the whole hand when it completes, so
						// SortCardLayers runs once per animated card.
						sequen.OnComplete(() =>
						{
							SortCardLayers();
						});
					}
					else if (upperRow[i] && !useAnimation)
					{
						upperRow[i].transform.DOMove(new Vector3(p[0], p[1], 0), animationTime_2);
						upperRow[i].transform.DORotate(new Vector3(0, 0, p[2]), animationTime_2);
					}
				}
				#endregion
				break;
			case 1:
				#region MIDDLE_ROW_SORT

				if (isMiddleRowCountOverloaded)
				{
					SetDistanceBetweenCards(middleRow.Count);
					isMiddleRowCountOverloaded = false;
				}
				else
				{
					distanceBtwCards = 10;
				}

				distanceBetweenCards = distanceBtwCards;

				for (int i = 0; i < middleRow.Count; i++)
				{
					float[] p = GetCardPosition(curve_size / 2 + distanceBetweenCards * i - distanceBetweenCards * (middleRow.Count - 1) / 2);
					if (middleRow[i] && useAnimation)
					{
						Sequence sequen = DOTween.Sequence();
						sequen.Join(middleRow[i].transform.DOMove(new Vector3(p[0], p[1] - (1 * heightVariable), 0), animationTime_2));
						sequen.Join(middleRow[i].transform.DORotate(new Vector3(0, 0, p[2]), animationTime_2));
						sequen.OnComplete(() =>
						{
							SortCardLayers();
						});
					}
					else if (middleRow[i] && !useAnimation)
					{
						middleRow[i].transform.DOMove(new Vector3(p[0], p[1] - (1 * heightVariable), 0), animationTime_2);
						middleRow[i].transform.DORotate(new Vector3(0, 0, p[2]), animationTime_2);
					}
				}
				#endregion
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The object name must be "Card_&lt;index&gt;". The parsed number selects the playerCardList
	/// entry whose row is updated.
	/// </summary>
	public void SetNewLineForThisCard(GameObject currentCard, int selectedLine)
	{
		string[] numString = currentCard.name.Split('_');
		
		int cardIndex = int.Parse(numString[1]);
		playerCardList[cardIndex].lineOfCard = selectedLine;
	}

    #region UI_BUTTON_FUNCS

    /// <summary>
    /// Clears the scores that carry across hands and then starts a new game. LoadNewHand does the
    /// same restart but keeps these totals.
    /// </summary>
    public void RestartGame()
	{
		ResetFireworks();	


		GameCore.numOfPlayedGame = 0;
		RulesOfCanasta.instance.playerTeamPoints.Clear();
		RulesOfCanasta.instance.opponentTeamPoints.Clear();
		GameCore.AITotalPoints = 0;
		GameCore.totalPoints = 0;
		GameCore.totalPointsThisTurn = 0;
		GameCore.AIPointsThisTurn = 0;
		popUpPanel.SetActive(false);

		if (scoreBoard && scoreBoard.gameObject)
		{
			scoreBoard.gameObject.SetActive(false);
		}

		OnGameStarted();

	}

	public void LoadNewHand()
	{
		if (scoreBoard && scoreBoard.gameObject)
		{
			scoreBoard.gameObject.SetActive(false);
		}
		OnGameStarted();
	}

	/// <summary>
	/// Lowers the number in every upper- and middle-row card name by one, stopping at 0. That
	/// number is the playerCardList index read by FindIndexOnThePlayerCardList and FindCardNum, so
	/// each card then resolves to the entry one place earlier.
	/// </summary>
	public void RenameAllCards()
	{
		Debug.LogWarning("Rename All Cards Çalıştı.");
		for (int i = 0; i < upperRow.Count; i++)
		{
			GameObject item = upperRow[i];
			string name = item.name;
			string[] nameArray = name.Split('_');
			int numForName = int.Parse(nameArray[1]);
			Debug.Log("UpperRow," + numForName.ToString());

			if (numForName > 0)
			{
				numForName -= 1;
			}
			item.name = "Card_" + numForName.ToString();
			upperRow[i] = item;
		}

		for (int i = 0; i < middleRow.Count; i++)
		{
			GameObject item = middleRow[i];
			string name = item.name;
			string[] nameArray = name.Split('_');
			int numForName = int.Parse(nameArray[1]);
			if (numForName > 0)
			{
				numForName -= 1;
			}
			item.name = "Card_" + numForName.ToString();
			middleRow[i] = item;
		}
	}

	public void WritePunishmentPoints()
	{
		// Only acts once this turn's points reach pointNeedToOpen. The punishment value is shown
		// only if seat 0 has already opened.
		if (GameCore.totalPointsThisTurn >= pointNeedToOpen)
		{
			GamePlayHelper.setCounter = 0;
			if (GameCore.playerData_didOpenned[0])
			{
				totalScoreText.text = GameAI.getPunishmentPoint(0).ToString();
			}
		}
	}

	//UI_BUTTON_FUNCS
	#endregion

	#region ALIGN_BUTTON_PRESSED

	List<int> ConvertPlayerListToInt(List<GameObject> list)
	{
		// Each call replaces tempList with a new list, so a list returned earlier is not changed
		// by a later call.
		tempList = new List<int>();
		foreach (GameObject item in list)
		{
			int searchIndex = FindIndexOnThePlayerCardList(item.name);
			tempList.Add(playerCardList[searchIndex].cardNum);
		}
		return tempList;
	}

	/// <summary>
	/// For example, "Card_7" gives 7. A name without an underscore or with a non-numeric part makes
	/// the indexing or int.Parse throw.
	/// </summary>
	public int FindIndexOnThePlayerCardList(string goName)
	{
		string[] divided = goName.Split('_');
		return int.Parse(divided[1]);
	}

	#endregion

	/// <summary>
	/// Adds a child image that has setSprite, a blue tint and alpha 0, so it starts invisible. Its
	/// raycasts are off, so clicks still reach the card's button.
	/// </summary>
	public void MarkCardsForDye(GameObject item)
	{
		GameObject setImageObject = new GameObject("SetImage");
		setImageObject.AddComponent<Image>();
		Image setImg = setImageObject.GetComponent<Image>();

		setImg.sprite = setSprite;
		setImg.color = new Color(Color.blue.r, Color.blue.g, Color.blue.b, 0);
		setImg.SetNativeSize();
		setImg.raycastTarget = false;

		setImageObject.transform.SetParent(item.transform, false);
	}

	/// <summary>
	/// Adds an invisible icon child at the top of the card's children, above the SetImage marker.
	/// The item's name must parse to a valid playerCardList index.
	/// </summary>
	public void MarkForIsCard(GameObject item)
	{
		int searchIndex = FindIndexOnThePlayerCardList(item.name);
		int cardNum = playerCardList[searchIndex].cardNum;

		GameObject isleImageObject = new GameObject("IsleImg");
		isleImageObject.AddComponent<Image>();
		Image isleImg = isleImageObject.GetComponent<Image>();
		isleImg.raycastTarget = false;

		isleImg.sprite = islerCardIcon;
		isleImg.SetNativeSize();
		isleImg.raycastTarget = false;

		isleImageObject.transform.SetParent(item.transform, false);
		isleImageObject.transform.SetAsLastSibling();

		isleImg.color = new Color(1f, 1f, 1f, 0);

	}

	/// <summary>
	/// Sends the real card numbers (placeholders of -1 are left out) to GameAI.BotAI. It then
	/// rebuilds the two rows from GameAI._upperRow and GameAI._middleRow and updates each card's
	/// lineOfCard.
	/// </summary>
	public void AlignOnButtonClick(bool sortAllLines)
	{
		List<int> cardNumbers = new List<int>();
		foreach (Card c in playerCardList)
		{
			if (c != null && c.cardNum != -1)
			{
				cardNumbers.Add(c.cardNum);
			}
		}


		GameAI.BotAI(cardNumbers, 0, -1, false);

		#region TEMİZLE_SAVA
		allCards = new List<GameObject>();

		// Iterating over a copy lets the row be emptied in the loop. Removing from a list while
		// enumerating it would throw.
		foreach (GameObject item in upperRow.ToArray())
		{
			allCards.Add(item);
			upperRow.Remove(item);
		}

		foreach (GameObject item in middleRow.ToArray())
		{
			allCards.Add(item);
			middleRow.Remove(item);
		}
		#endregion

		foreach (int item in GameAI._upperRow)
		{
			// Taking each found card out of the pool makes repeated card numbers map to different
			// objects. When no card is left, null comes back and UpdateLineNumForGameObject
			// ignores it.
			GameObject go = FindCardFromList(allCards, item);
			allCards.Remove(go);
			upperRow.Add(go);
			UpdateLineNumForGameObject(go, 0);
		}

		foreach (int item in GameAI._middleRow)
		{
			GameObject go = FindCardFromList(allCards, item);
			allCards.Remove(go);
			middleRow.Add(go);
			UpdateLineNumForGameObject(go, 1);
		}

		Debug.Log("AlignOnButtonClick çalıştı");
		if (sortAllLines)
		{
			// When false, only the row lists and lineOfCard change, and the cards stay where they
			// are on screen.
			SortAllLines(0.3f, 0.3f, true);
		}
		WritePunishmentPoints();
	}


	/// <summary>
	/// Groups the sorted hand into pairs first and unpaired cards after. It rebuilds the upper,
	/// middle and lower row lists from these groups, then re-lays and scores the hand.
	/// </summary>
	public void AlignPairsOnButtonClick()
	{
		List<int> cardNumbers = new List<int>();
		foreach (Card c in playerCardList)
		{
			if (c != null && c.cardNum != -1)
			{
				cardNumbers.Add(c.cardNum);
			}
		}

		cardNumbers.Sort();

		// Each pair is removed from cardNumbers by its first matching value, so duplicate card
		// numbers are removed once per occurrence and only the unpaired cards remain.
		List<List<int>> cift = GameAI.getCiftPairs(cardNumbers);

		for (int i = 0; i < cift.Count; i++)
		{
			for (int j = 0; j <= 1; j++)
			{
				for (int k = 0; k < cardNumbers.Count; k++)
				{
					if (cardNumbers[k] == cift[i][j])
					{
						cardNumbers.RemoveAt(k);
						break;
					}
				}
			}
		}
		List<int> line1 = new List<int>();
		List<int> line2 = new List<int>();
		List<int> line3 = new List<int>();


        int line1_max_capacity = 7;
		int line2_max_capacity = 6;
		int line3_max_capacity = 6;
		int index = 0;

		int currentLine = 0;
		// Pairs fill the lines two cards at a time. A new line starts when the next pair would
		// pass 6 cards, so 4 pairs put 6 cards on line 1 and the 4th pair on line 2. The second
		// line has no limit, as only two rows are laid out.
		for (int i = 0; i < cift.Count; ++i)
		{
			if ((index + 2 > line2_max_capacity) && currentLine != 1)
			{
				index = 0;
				currentLine++;
			}

			if (currentLine == 0)
			{
				line1.Add(cift[i][0]);
				line1.Add(cift[i][1]);
			}
			else if (currentLine == 1)
			{
				line2.Add(cift[i][0]);
				line2.Add(cift[i][1]);
			}
			else
			{
				line3.Add(cift[i][0]);
				line3.Add(cift[i][1]);
			}
			index += 2;
		}

		for (int i = 0; i < cardNumbers.Count; ++i)
		{
			if ((index + 1 > line3_max_capacity) && currentLine != 1)
			{
				index = 0;
				currentLine++;
			}

			if (currentLine == 0)
			{
				line1.Add(cardNumbers[i]);
			}
			else if (currentLine == 1)
			{
				line2.Add(cardNumbers[i]);
			}
			else
			{
				line3.Add(cardNumbers[i]);
			}
			++index;
		}

		allCards = new List<GameObject>();

		foreach (GameObject item in upperRow.ToArray())
		{
			allCards.Add(item);
			upperRow.Remove(item);
		}

		foreach (GameObject item in middleRow.ToArray())
		{
			allCards.Add(item);
			middleRow.Remove(item);
		}

		// The lower row is pooled too, so every card can be reassigned from scratch.
		foreach (GameObject item in lowerRow.ToArray())
		{
			allCards.Add(item);
			lowerRow.Remove(item);
		}


		foreach (int item in line1)
		{
			GameObject go = FindCardFromList(allCards, item);
			allCards.Remove(go);
			upperRow.Add(go);
			UpdateLineNumForGameObject(go, 0);
		}

		foreach (int item in line2)
		{
			GameObject go = FindCardFromList(allCards, item);
			allCards.Remove(go);
			middleRow.Add(go);
			UpdateLineNumForGameObject(go, 1);
		}

		foreach (int item in line3)
		{
			GameObject go = FindCardFromList(allCards, item);
			allCards.Remove(go);
			lowerRow.Add(go);
			UpdateLineNumForGameObject(go, 2);
		}

		Debug.Log("AlignPairsOnButtonClick çalıştı");
		SortAllLines(0.3f, 0.3f, true);
		WritePunishmentPoints();
	}

	private void UpdateLineNumForGameObject(GameObject go, int newLineNum)
	{
		if (go != null)
		{
			string[] searchNumString = go.name.Split('_');
			int searchNum = int.Parse(searchNumString[1]);
			playerCardList[searchNum].lineOfCard = newLineNum;
		}
	}

	/// <summary>
	/// Returns the first object in the list whose card number equals search_card. If none matches,
	/// it logs and returns null.
	/// </summary>
	public GameObject FindCardFromList(List<GameObject> allCards, int search_card)
	{
		for (int i = 0; i < allCards.Count; i++)
		{
			if (FindCardNum(allCards[i]) == search_card)
			{
				return allCards[i];
			}
		}
		Debug.Log(search_card.ToString() + " null geldi.");
		return null;
	}

	/// <summary>
	/// A row holding cardSize or more cards is flagged, and SortLineOnEndOfDrag tightens its
	/// spacing and clears the flag. The upper row is laid out before the middle row.
	/// </summary>
	public void SortAllLines(float animTime_1, float animTime_2, bool useAnimation)
	{
		if (middleRow.Count >= cardSize)
		{
			isMiddleRowCountOverloaded = true;
		}

		if (upperRow.Count >= cardSize)
		{
			isUpperRowCountOverLoaded = true;
		}

		SortLineOnEndOfDrag(0, animTime_1, animTime_2, useAnimation);
		SortLineOnEndOfDrag(1, animTime_1, animTime_2, useAnimation);
	}

	int FindCardNum(GameObject go)
	{
		string[] divided = go.name.Split('_');
		int searchIndex = int.Parse(divided[1]);

		return playerCardList[searchIndex].cardNum;
	}

#region ISLE_BUTTON_PRESSED

	/// <summary>
	/// Does nothing and returns false unless useIsle or isStackContainsOnlyWildCards is set.
	/// Otherwise it fills cardToIsle from the selected indexes and takes the selection's points
	/// back out of this turn. It then calls PlayerIsle and returns true.
	/// </summary>
	bool CanPlayerIsle(bool isStackContainsOnlyWildCards, List<int> openedCardsNums, int tile_index, bool useIsle)
	{
		if (useIsle || isStackContainsOnlyWildCards)
		{
			Debug.LogWarning("Tile Index:" + tile_index.ToString());
			cardToIsle.Clear();
			for (int i = 0; i < indexOfSelectedCards.Count; i++)
			{
				// With no natural card and more than one middle set, the first selected index is
				// added once for each selected card. In every other case all selected indexes are
				// copied in order.
				if (!instance.isStackContainsNaturalCard && GameCore.middleCardSetList.Count == 1)
				{
					cardToIsle.Add(indexOfSelectedCards[i]);
				}
				else if (!instance.isStackContainsNaturalCard && GameCore.middleCardSetList.Count > 1)
				{
					cardToIsle.Add(indexOfSelectedCards[0]);
				}
				else
				{
					cardToIsle.Add(indexOfSelectedCards[i]);
				}
			}

			// OpenHand counted the whole selection; PlayerIsle counts each card as it is laid.
			foreach (int card in selectedCardStack) GameCore.totalPointsThisTurn -= RulesOfCanasta.instance.FindCardPoint(card);
			AINameGenerator.instance.ourTeamText.text = AINameGenerator.instance.fullOurTeamText + "(" + (GameCore.totalPointsThisTurn + GameCore.redThreeBonus) + ")";
			PlayerIsle(tile_index);

			// With no natural card, only the first selected card leaves the selection and its
			// points leave the running total, so the rest stay selected. Otherwise the whole
			// selection and its score text are reset.
			if (!instance.isStackContainsNaturalCard && selectedCardStack.Count > 0)
			{
				int cardNum = selectedCardStack[0];
				indexOfSelectedCards.Remove(indexOfSelectedCards[0]);
				selectedCardStack.Remove(selectedCardStack[0]);
				int cardPoint = RulesOfCanasta.instance.FindCardPoint(cardNum);
				totalPointsBeforeOpenHandFunc -= cardPoint;
				totalScoreText.text = (totalPointsBeforeOpenHandFunc + GameCore.totalPointsThisTurn).ToString() + "/" + pointNeedToOpen.ToString();
			}
			else
			{
				indexOfSelectedCards.Clear();
				selectedCardStack.Clear();
				isStackContainsNaturalCard = false;
				totalScoreText.text = string.Empty;
				totalPointsBeforeOpenHandFunc = 0;
			}

			if (uncheckGameObject.activeInHierarchy)
			{
				uncheckGameObject.SetActive(false);
			}

			Debug.Log("CanPlayerIsle çalıştı");
			// Setting this to -1 clears the record of a discard-pile card sitting in the
			// selection.
			PullCardFromThrownCards.instance.indexOfThrownCardInSelectedCardStack = -1;
			SortAllLines(0.3f, 0.3f, true);
			WritePunishmentPoints();
			return true;
		}
		return false;
	}

#endregion
}
