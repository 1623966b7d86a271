/*
 * Drives the dealer character at a card table. Awake builds a random male look and finds the deck,
 * pot and rake objects; the Set overloads then react to server messages. A Dealer message starts a
 * shuffle, and two seconds later TrueSet picks the players to deal to; each later DealerCardThrow
 * call throws one card to the next of them. Draw and Disposition update the community cards and
 * the pot chips, Winners splits the pot and flies chips to the winners, and EndTradeRound shows
 * the rake. The _cards count links these steps, since the pose animation names encode the old and
 * new card counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net.Protocol;
using UnityEngine.Events;

public class DealerController : MonoBehaviour {
    public Transform Deck;

    /// <summary>
    /// Awake replaces this serialized value with the Animator on the same object.
    /// </summary>
    [SerializeField]
    Animator _animator;
    /// <summary>
    /// Animator of the instantiated deck prefab; it plays the same pose names as the dealer so the
    /// two stay in step.
    /// </summary>
    Animator _cardAnimator;

    /// <summary>
    /// Number of community cards currently shown. It is reset to 0 by TrueSet and Set(Winners), and
    /// set to the message's card count by Draw and Disposition.
    /// </summary>
    int _cards;

    DealerDeckCards _dealerCardsController;

    /// <summary>
    /// Cards still to throw this round; it counts down from _activePlayers.Count and ThrowACard
    /// uses it to pick the next player.
    /// </summary>
    int _throw;


    GameController _gameController;
    Transform _bank;
    ChipsController _chipsController;

    Transform _dealerChip;
    AudioSource _audio;

    List<PlayerControl> _activePlayers;

    public GameObject rake;

    void Awake()
    {
        rake = GameObject.Find("rake");

        var body = new Body();
        var items = new List<Item>();
        items.Add(new Item
                {
                    Id = ShuffleUtil.RandomGet(Singleton<GameFactory>.Instance.Gears.FindAll(it => it.Gender == MGenderType.Male && it.Group == "Heads")).Id,
                    Channels = new List<sbyte>(),
                });

        // The channel is taken from a second, separately drawn hair item, which need not be the
        // item whose Id is used here.
        items.Add(new Item
                {
                    Id = ShuffleUtil.RandomGet(Singleton<GameFactory>.Instance.Gears.FindAll(it => it.Gender == MGenderType.Male && it.Group == "Hairs")).Id,
                    Channels = new List<sbyte>
                    {
                        ShuffleUtil.RandomGet(ShuffleUtil.RandomGet(Singleton<GameFactory>.Instance.Gears.FindAll(it => it.Gender == MGenderType.Male && it.Group == "Hairs")).Channels)
                    }
                });

        items.Add(new Item
                {
                    Id = 316,
                    Channels = new List<sbyte>
                    {
                        51,
                        1
                    }
                });



        body.Gender = 2;
        body.GearSetId = 2;
        body.ItemList = items;

        GetComponent<Character>().Build(body, false);
	
        _animator = GetComponent<Animator>();
        SetAnimator();
        _animator.Play("DealerIdle", 0);
        _gameController = FindObjectOfType<GameController>();
        _chipsController = FindObjectOfType<ChipsController>();

        Deck = GameObject.Find("dealer_card_dec").transform;
        _bank = GameObject.Find("pot").transform;

		// The rake object may not exist yet; Set(EndTradeRound) looks it up again.
		if(rake != null) _gameController.GuiLogic.rakePos.TargetTransform = rake.transform;

        // The deck prefab is parented under Deck at zero local offset, and its Animator and
        // DealerDeckCards are kept for the later Set calls.
        var cardDeck = Resources.Load("DealerCardDeck/deck_dealer");
        var cardDeckObject = Instantiate(cardDeck) as GameObject;
        cardDeckObject.transform.parent = Deck;
        cardDeckObject.transform.localPosition = Vector3.zero;
        cardDeckObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _cardAnimator = cardDeckObject.GetComponent<Animator>();
        _dealerCardsController = cardDeckObject.GetComponent<DealerDeckCards>();
        // The dealer button chip is created once here and only moved and shown or hidden
        // afterwards.
        _dealerChip = _chipsController.CreateDealerChip();
    }

    void FixedUpdate() {
	
    }

    Dealer _dealer;

    /// <summary>
    /// Stores the message and starts the shuffle at once. TrueSet runs 2 seconds later through
    /// Invoke, which finds it by name, so renaming TrueSet breaks this call.
    /// </summary>
    internal void Set(Dealer msg) {
        _dealer = msg;
        _animator.CrossFade("Shuffle", 0.1f);
        Invoke("TrueSet", 2.0f);
        foreach(var p in _gameController.Players) {
            if(p) p.DestroyCards();
        }
        _cardAnimator.Play("pose_dealer_shuffle");
    }

    void TrueSet() {
        // _dealer is assigned only in Set(Dealer); while it is null, nothing is dealt.
        if(_dealer == null) {
            return;
        }
        SetAnimator();
        // Both the dealer and the deck restart at normalized time 0.5, which keeps the two
        // animations aligned.
        _animator.CrossFade("Shuffle", 0.05f, 0, 0.5f);
        _cardAnimator.Play("pose_dealer_shuffle", 0, 0.5f);
        _cards = 0;
        // A player is dealt in only if InSession is set and none of NewPlayer, WaitBB, Fold or
        // Timeout is set; for example, flags InSession|Fold exclude the player.
        _activePlayers = _gameController.ActivePlayers.FindAll(item => (item.Player.TableFlags & (int)AtTableFlags.InSession) != 0
                                                               && (item.Player.TableFlags & (int)AtTableFlags.NewPlayer) == 0
                                                               && (item.Player.TableFlags & (int)AtTableFlags.WaitBB) == 0
                                                               && (item.Player.TableFlags & (int)AtTableFlags.Fold) == 0
                                                               && (item.Player.TableFlags & (int)AtTableFlags.Timeout) == 0);
        _throw = _activePlayers.Count;
        // The button chip moves to the DealerButton point of the player at the dealer's seat.
        _dealerChip.position = _gameController.GetPlayerControl(_dealer.Seat).DealerButton.position;
        _dealerChip.gameObject.SetActive(true);

        foreach(var p in _activePlayers) {
            p.RoundBegin();
        }
    }

    // takes bank, cutting it and moving chips to players

    internal void Set(Winners msg) {
        SetAnimator();
        // The dealer animates from the current card count back to zero; with 5 cards the name is
        // "pose_dealer_5-0".
        var animationName = "pose_dealer_" + _cards + "-0";
        _animator.CrossFade(animationName, 0.1f);
        _cardAnimator.Play(animationName);
        _cards = 0;

        // Outstanding bets fly into the bank first, so the payout below starts from a gathered
        // pot.
        ClearChips(_bank.position);
        ClearRake();

        // Each winner gets an equal share, and the leftover goes to the winner at ModuloSeat. For
        // example, a bank of 101 with 2 winners gives a share of 50 and a remainder of 1, so that
        // seat gets 51.
        var winSum = (long)Mathf.Floor((float)(msg.GeneralBank / msg.GeneralBankWinners.Count));

        var remainder = msg.GeneralBank - winSum * msg.GeneralBankWinners.Count;

        foreach(var winner in msg.GeneralBankWinners) {
            var player = _gameController.GetPlayerControl(winner.Seat);
            // A winner whose seat has no PlayerControl is skipped, and that share is not animated.
            if(player == null) continue;
            var thatWinSum = winSum;
            if(winner.Seat == msg.ModuloSeat) thatWinSum += remainder;
            // SetStack builds chips at the bank for the amount. Each chip flies to the player's
            // stack point over 1 second and is hidden when it arrives.
            foreach(var chip in _chipsController.SetStack(_bank, thatWinSum)) {
                chip.GetComponent<CardController>().enabled = true;
                chip.GetComponent<CardController>().Set(_bank.position, player.StackPoint.position, _bank.position, chip.rotation, 1.0f).AddListener(()=>{
                    chip.gameObject.SetActive(false);
                });
            }
        }
        // Each side pot is split the same way, using its own winners and its own ModuloSeat.
        foreach(var pot in msg.SidePots) {
            var winSumPot = (long)Mathf.Floor((float)(pot.SidePotValue / pot.Winners.Count));

            var remainderPot = pot.SidePotValue - winSumPot * pot.Winners.Count;

            foreach(var winner in pot.Winners) {
                var player = _gameController.GetPlayerControl(winner.Seat);
                if(player == null) continue;
                var thatWinSum = winSumPot;
                if(winner.Seat == pot.ModuloSeat) thatWinSum += remainderPot;
                foreach(var chip in _chipsController.SetStack(_bank, thatWinSum)) {
                    chip.GetComponent<CardController>().enabled = true;
                    chip.GetComponent<CardController>().Set(_bank.position, player.StackPoint.position, _bank.position, chip.rotation, 1.0f).AddListener(()=>{
                        chip.gameObject.SetActive(false);
                    });
                }
            }
        }
    }

    internal void Set(Draw msg) {
        SetAnimator();
        // The name is the old count followed by the number of new cards; going from 3 to 4 cards
        // gives "pose_dealer_3-1".
        var animationName = "pose_dealer_" + _cards + "-" + (msg.Cards.Count - _cards);
        _animator.CrossFade(animationName, 0.1f);
        _cardAnimator.Play(animationName);
        _cards = msg.Cards.Count;
        ClearChips(_bank.position);

        // After the bets are swept in, the bank stack is rebuilt from the game controller's
        // current bank value.
        _chipsController.SetStack(_bank, _gameController.Bank.Value, _bank);
        // Card values are used directly as mesh indices in DealerDeckCards.
        if(_dealerCardsController!= null) _dealerCardsController.SetCards(msg.Cards.Select(x => (int)x).ToArray());
    }

    internal void Set(Disposition msg) {
        UnityEngine.Debug.Log("DISPOSITION");
        SetAnimator();
        // A full table snapshot: Play starts the new pose, and the deck jumps straight to its end
        // pose at normalized time 1.
        var animationName = "pose_dealer_" + _cards + "-" + (msg.Cards.Count - _cards);
        _animator.Play(animationName);
        _cardAnimator.Play(animationName, -1, 1.0f);
        _cards = msg.Cards.Count;
        if(_dealerCardsController!= null) _dealerCardsController.SetCards(msg.Cards.Select(x => (int)x).ToArray());

        long bets = 0;
        foreach(var b in msg.RoundBets) {
            bets += b.Dibs;
            // Players is indexed by Seat - 1, so seats count from 1.
            var player = _gameController.Players[b.Seat - 1];
            if(player && player.Player != null)
                player.Setbet(b.Dibs);
        }
        // The bank shows the pot minus the bets still in front of players; a pot of 500 with 120
        // in bets puts 380 in the bank.
        _chipsController.SetStack(_bank, msg.Pot - bets, _bank);
        var newDealerPlayer = _gameController.GetPlayerControl(msg.Dealer);

        // If no player sits at the new dealer seat, the button is hidden.
        if(newDealerPlayer != null) _dealerChip.position = newDealerPlayer.DealerButton.position;
        else _dealerChip.gameObject.SetActive(false);

        foreach(var p in _gameController.ActivePlayers) {
            if(p) {
                p.DestroyCards();
                p.GotCards();
                p.SetStack();
            }
        }

        Client.SetDispositionMissing(false);
    }

	internal void Set(EndTradeRound msg)
	{
		// The rake object is looked up lazily, because it may have been missing when Awake ran.
		if(rake == null)
		{
			rake = GameObject.Find("rake");
			if(rake != null) _gameController.GuiLogic.rakePos.TargetTransform = rake.transform;
		}

        // Without a rake object, the end of the round shows no rake.
        if(rake == null)
            return;

        ClearRake();
        _gameController.GuiLogic.rake.SetActive(true);
        _gameController.GuiLogic.rakeValue.text = MoneyUtil.Format(msg.PotRake);
        
        rake.SetActive(true);
        Debug.Log("RAKE "+msg.PotRake + " "+ rake.activeSelf);
        // Rake chips are stacked under the rake's own transform rather than the bank.
        _chipsController.SetStack(rake.transform, msg.PotRake, rake.transform);
    }

	internal void ClearRake()
	{
		// Set(Winners) calls this too, also on a table that has no rake.
		if(rake != null) rake.SetActive (false);
        _gameController.GuiLogic.rake.SetActive(false);
    }

	/// <summary>
	/// Every bet chip under each active player's BetPoint flies to endPosition over 0.6 seconds and
	/// is hidden on arrival; callers then rebuild the bank stack.
	/// </summary>
	void ClearChips(Vector3 endPosition) {
		foreach(var player in _gameController.ActivePlayers) {
			foreach(Transform bet in player.BetPoint) {
				bet.GetComponent<CardController>().enabled = true;	
				bet.GetComponent<CardController> ().Set (bet.position, endPosition, _bank.position, bet.rotation, 0.6f).AddListener (() => {
					bet.gameObject.SetActive(false);
				});
			}
        }

        _bank.OffChilds();
    }

    /// <summary>
    /// Fetches the Animator lazily and sets the "Dealer" flag before each pose change.
    /// </summary>
    void SetAnimator() {
        if(_animator == null) _animator = GetComponent<Animator>();
        if(_animator == null) return;
        _animator.SetBool("Dealer", true);
    }

    /// <summary>
    /// Loads a fresh card prefab at the deck, laid flat by a 270° X rotation, with a faint additive
    /// trail.
    /// </summary>
    CardController CreateCard() {
        var cardPrefab = Resources.Load("PlayerCards/card");
        var o = Instantiate(cardPrefab) as GameObject;
        o.transform.position = Deck.position;
        o.transform.rotation = Quaternion.Euler(270.0f, 0.0f, 0.0f);
        var tr = o.AddComponent<TrailRenderer>();
        
        tr.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
        tr.sharedMaterial.SetColor ("_TintColor", new Color(0.1f, 0.1f, 0.1f, 0.05f));
        return o.GetComponent<CardController>();
    }

    /// <summary>
    /// Index Count - _throw walks the list in order: with 3 players, _throw values 3, 2 and 1 pick
    /// indices 0, 1 and 2. Once _throw reaches 0, further calls do nothing.
    /// </summary>
    void ThrowACard() {
        if(_throw <= 0) return;
        var player = _activePlayers[_activePlayers.Count - _throw];
        var card = CreateCard();
        // GotCards runs on the player only after the card reaches them.
        card.Set(Deck.position, player.Cards.position, _bank.position, player.Cards.rotation, 0.15f).AddListener(() => {
            player.GotCards();
        });
        _animator.CrossFade("Shuffle", 0.01f, -1, 0.72f);
        _throw--;
    }

    /// <summary>
    /// Clears all player cards and flies one card from each active player back to the deck over 0.5
    /// seconds.
    /// </summary>
    void Shuffle() {
		foreach(var p in _gameController.Players) {
			if(p) p.DestroyCards();
		}
        foreach(var player in _gameController.ActivePlayers) {
            if(player) {
                var card = CreateCard();
                card.Set(player.Cards.position, Deck.position, _bank.position, Quaternion.Euler(270.0f, 0.0f, 0.0f), 0.5f);
            }
        }
    }

    public void OnBeginShuffle() {
        Shuffle();
    }

    public void OnEndThrow() {
        
    }

    public void OnStartThrow() {
    }

    public void DealerCardThrow() {
        ThrowACard();
    }
}
