using System.Linq;
using Xunit;
using static HostRun;

// In-process tests that touch the game's statics (GameLogic, GameCore, the instance fields, the
// prefs file) run one at a time in this collection and set up what they use.
[CollectionDefinition("statics", DisableParallelization = true)]
public class StaticsCollection { }

// Single game components, made without a scene: their Awake sets the instance the rules ask.
static class Parts
{
    public static RulesOfCanasta Rules() => new UnityEngine.GameObject("Rules").AddComponent<RulesOfCanasta>();

    public static GameManager Manager()
    {
        var gm = new UnityEngine.GameObject("GameManager").AddComponent<GameManager>();
        (gm.openedCards, gm.openedCards_2) = (new UnityEngine.GameObject("OurMelds"), new UnityEngine.GameObject("TheirMelds"));
        return gm;
    }

    public static MiddleCardSet Meld(params int[] cards) => new MiddleCardSet(cards.ToList(), 0, true);
}

// Dealing and shuffling (GameLogic).
[Collection("statics")]
public class DealTests
{
    static int[] Row(int seat) => Enumerable.Range(0, 108).Select(i => GameLogic.playerCards[seat, i]).ToArray();

    [Fact]
    public void Reset_BuildsTheDoubleDeck_AndTheShuffleKeepsEveryCard()
    {
        GameLogic.playerCards[2, 5] = 7;
        GameLogic.card_index = 40;
        GameLogic.resetGameElements();
        var fresh = GameLogic.CardsInMainDeck.ToArray();
        Assert.All(Enumerable.Range(0, 52), c => Assert.Equal(2, fresh.Count(x => x == c)));
        Assert.Equal(4, fresh.Count(x => x == 52));
        Assert.Equal(108, GameLogic.getNumOfCardsInMainDeck());
        Assert.All(Enumerable.Range(0, 4), s => Assert.All(Row(s), x => Assert.Equal(-1, x)));

        UnityEngine.Random.InitState(5);
        GameLogic.shuffleCards();
        Assert.NotEqual(fresh, GameLogic.CardsInMainDeck);
        Assert.Equal(fresh.OrderBy(x => x), GameLogic.CardsInMainDeck.OrderBy(x => x));
    }

    // Seed 1 draws seat 3 to start the game; the seat after it, which starts the first hand, is the person's.
    [Fact]
    public void StartSeat_AfterSeat3_IsThePerson()
    {
        var s = Shows(Run("wait 1\nclick Deck\nwait 2\nshow", 1, LaterPrefs()).Out)[0];
        Assert.Equal(12, Hand(s).Length);
    }

    [Fact]
    public void Deal_GivesElevenEach_PastTheRedThrees_SortedHighFirst()
    {
        GameLogic.resetGameElements();
        UnityEngine.Random.InitState(9);
        GameLogic.shuffleCards();
        // A red three comes first and another 20th: both are drawn past and go to no hand.
        var deck = GameLogic.CardsInMainDeck.Where(c => c != 1 && c != 27).ToList();
        deck.Insert(0, 1); deck.Insert(20, 27); deck.AddRange(new[] { 1, 27 });
        deck.CopyTo(GameLogic.CardsInMainDeck);
        var dealtFrom = deck.Take(46).Where(c => c != 1 && c != 27).OrderBy(c => c).ToArray();

        GameLogic.giveFirstCardsFromMainDeskToPlayers();

        Assert.Equal(108 - 46, GameLogic.getNumOfCardsInMainDeck());
        for (int s = 0; s < 4; s++)
        {
            var row = Row(s);
            Assert.All(row.Take(11), c => Assert.InRange(c, 0, 52));
            Assert.All(row.Skip(11), c => Assert.Equal(-1, c));
            Assert.Equal(row.OrderByDescending(c => c), row);
            Assert.Equal(row.Take(15), GameLogic.toCardList(s));
        }
        Assert.Equal(dealtFrom, Enumerable.Range(0, 4).SelectMany(s => Row(s).Take(11)).OrderBy(c => c));
    }
}
