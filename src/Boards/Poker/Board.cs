/*
 * A poker-themed match board: tokens act as cards, and a player claims a card by swapping it
 * within the move region. A run of four or more consecutive owned cards in a row or column, plus
 * the owner's hole card, is scored as a poker hand. Hole cards are drawn from the level's shuffle
 * bag, kept per player id in HoleCards, and saved and restored through the Writer and Deserialize
 * pair. A move goes through ValidMove and Swap. There SelectToken claims the dragged token and
 * AdvancePhase starts ResolveMove. DoResolveMove then repeats matching, animation, clearing, hole
 * card redeals and refilling until no hand is left. The input, touch-down and owner-change
 * handlers keep token colour and selection in step with ownership.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Events.Poker;
using BRIREVAN.Extensions;
using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Tokens;
using BRIREVAN.Tokens.Poker;
using Token = BRIREVAN.Tokens.Token;

namespace BRIREVAN.Boards.Poker {

    public class Board : Boards.Board {

        /// <summary>
        /// Keyed by player id, with one TokenSerializer per player. It is created in CreateTokens,
        /// and CreateInitialLayout clears and redeals it.
        /// </summary>
        public Dictionary<string, TokenSerializer> HoleCards { get; set; }
        /// <summary>
        /// Set in CreateRegions to four overlapping groups of 16 tile keys each.
        /// </summary>
        public List<List<string>> SearchRegions { get; set; }

        public Board() : base() {

        }

        protected override void CreateTokens() {
            base.CreateTokens();
            // Created after the base tokens so that CreateInitialLayout, Deserialize and Writer
            // find a non-null dictionary.
            HoleCards = new Dictionary<string, TokenSerializer>();
        }

        protected override void CreateInitialLayout() {
            base.CreateInitialLayout();
            // Clearing first drops entries for player ids that are no longer in Campaign.Players,
            // since dealing only overwrites the keys of current players.
            HoleCards.Clear();
            DealHoleCard();
        }

        /// <summary>
        /// Draws one card per call and replaces any existing entry. Under the SharedHoleCard rule,
        /// the drawn card is copied to every player and the player argument is used only in the
        /// error log.
        /// </summary>
        void DealHoleCard(IPlayer player) {

            TokenSerializer holeCard = Level.ShuffleBag.Next();

            // A null draw deals nothing, so each player keeps whatever hole card they already
            // held.
            if (holeCard == null) {
                Log.Error(string.Format("Poker.Board.DealHoleCard({0}) unable to deal card, shuffleBag empty?", player));
                return;
            }

            if (Rules.HasFlag(GameRules.SharedHoleCard)) {
                foreach (IPlayer p in Campaign.Players) {
                    // Each player gets a separate copy so that setting Owner on one copy does not
                    // change the others.
                    var holeCardCopy = new TokenSerializer(holeCard);
                    holeCardCopy.Owner = p.Id;
                    HoleCards[p.Id] = holeCardCopy;
                    Events.Raise(new BoardDealHoleCardsEvent() { Board = this, TokenSerializer = holeCardCopy, Player = p });

                }

            } else {
                holeCard.Owner = player.Id;
                HoleCards[player.Id] = holeCard;
                Events.Raise(new BoardDealHoleCardsEvent() { Board = this, TokenSerializer = holeCard, Player = player });
            }

        }

        /// <summary>
        /// Calls DealHoleCard once per player. Under SharedHoleCard each call draws again and
        /// overwrites every entry, so with three players three cards are drawn and the third one
        /// ends up shared.
        /// </summary>
        void DealHoleCard() {

            foreach (var player in Campaign.Players) {
                DealHoleCard(player);
            }
        }

        /// <summary>
        /// Writes a "holeCards" object keyed by player id. Each value is parsed back from
        /// Serialize() into JsonData so that it nests as an object, not as a quoted string.
        /// SortedDictionary gives a stable key order. If HoleCards is null, the property is
        /// skipped.
        /// </summary>
        public override JsonWriter Writer(JsonWriter writer) {
            if (HoleCards != null) {
                var result = new SortedDictionary<string, JsonData>();
                foreach (string s in HoleCards.Keys) {
                    result[s] = JsonMapper.ToObject(HoleCards[s].Serialize());
                }
                writer.WritePropertyName("holeCards");
                JsonMapper.ToJson(result, writer);
            }
            return base.Writer(writer);
        }

        public override bool Deserialize(JsonData data) {


            // Only restores hole cards when the key is present and the dictionary already exists.
            // Clearing first means ids that are missing from the saved data do not survive the
            // load.
            if (data.Keys.Contains("holeCards") && HoleCards != null) {
                JsonData holeCardData = data["holeCards"];

                HoleCards.Clear();
                foreach (string s in holeCardData.Keys) {
                    // Each entry is turned back into a JSON string because this TokenSerializer
                    // constructor takes JSON text.
                    HoleCards[s] = new TokenSerializer(holeCardData[s].ToJson());
                }

            }

            return base.Deserialize(data);
        }

        /// <summary>
        /// Runs a cascade. Each pass finds hands and animates them one after another, then releases
        /// the current player's claims in the move region. It then clears the matched keys, deals
        /// new hole cards to the winners and refills the board. The pass repeats until Matches
        /// returns nothing.
        /// </summary>
        protected override IEnumerator DoResolveMove() {
            // A set, so a player who wins several hands in one pass is dealt only one new hole
            // card.
            var newHoleCardOwners = new HashSet<string>();
            List<Hand> hands;
            List<List<string>> matches = Matches(Tokens, HoleCards, out hands);
            while (matches.Count > 0) {

                // matches and hands are parallel lists, so index i of one describes index i of the
                // other.
                for (int i = 0; i < matches.Count; ++i) {
                    Events.Raise(new BoardHandEvent() { Board = this, Campaign = Campaign, Hand = hands[i] });
                    yield return StartCoroutine(AnimateHand(hands[i], matches[i]));
                    // The owner of each hand earns a new hole card.
                    if (hands[i].Owner != null) {
                        newHoleCardOwners.Add(hands[i].Owner);
                    }
                }

                //  remove ownership of tokens in move region
                foreach (string key in Tokens.Keys) {
                    // Only the current player's tokens lose ownership here. Tokens owned by other
                    // players stay claimed.
                    if (MoveRegion.Contains(key)) {
                        Token token = Tokens[key];
                        if (token != null) {
                            if (token.Owner == Player.Id) {
                                token.Owner = null;
                            }
                        } else {
                            Debug.LogError(string.Format("Board.DoResolveMove() found missing token at {0}", key));
                        }

                    }

                }
                Events.Raise(new BoardMatchEvent() { Board = this, Campaign = Campaign, Matches = matches });
                //  clear out any matched pieces
                Clear(matches);

                //  check for new hole cards
                foreach (var player in Campaign.Players) {
                    // Remove returns true once per id, so each winning player is dealt at most
                    // once per pass. An owner id that matches no current player is never dealt.
                    if (newHoleCardOwners.Remove(player.Id)) {
                        DealHoleCard(player);
                    }
                }

                // State passes through Fill before it is set to Filling for the refill below.
                State = BoardState.Fill;
                State = BoardState.Filling;
                Fill(matches, true);
                // The search runs again only after the new tokens are ready or the wait in
                // WaitForTokens has timed out.
                yield return StartCoroutine(WaitForTokens());
                matches = Matches(Tokens, HoleCards, out hands);
            }
        }

        /// <summary>
        /// Builds serializers only for owned tokens, so unowned tokens leave gaps that break runs.
        /// Null tokens are logged and skipped.
        /// </summary>
        public virtual List<List<string>> Matches(Dictionary<string, Token> tokenDictionary, Dictionary<string, TokenSerializer> holeCards, out List<Hand> hands) {
            // First purify the collection
            var tokenSerializers = new Dictionary<string, TokenSerializer>();
            foreach (string s in tokenDictionary.Keys) {
                Token token = Tokens[s];
                if (token != null) {
                    if (!string.IsNullOrEmpty(token.Owner)) {
                        tokenSerializers[s] = new TokenSerializer(token);
                    }
                } else {
                    Debug.LogError(string.Format("Board.Matches() found missing token at {0}", s));
                }
            }

            return Matches(tokenSerializers, holeCards, out hands);
        }

        /// <summary>
        /// Poker matching needs hole cards, so callers must use the overloads that take them. This
        /// one always throws.
        /// </summary>
        public override List<List<string>> Matches(Dictionary<string, TokenSerializer> tokenSerializers) {
            throw new InvalidOperationException("not implemented");
        }

        /// <summary>
        /// Returns the keys of the longest consecutive owned run in the region, and the best hand
        /// that run makes with a hole card. When there is no run of four, it returns an empty list
        /// and a new empty Hand.
        /// </summary>
        public virtual List<string> MatchAt(List<string> region, Dictionary<string, TokenSerializer> tokenSerializers, Dictionary<string, TokenSerializer> holeCards, out Hand hand) {
            hand = new Hand();
            var result = new List<string>();
        
            //  filter the tokens in the region by the passed in tokenSerializers
            var tokens = new List<TokenSerializer>();
            foreach (string s in region) {
                if (tokenSerializers.ContainsKey(s)) {
                    // Stamps each serializer with its board key so the grouping can compare
                    // positions and the result can report keys. This changes the serializers in
                    // the dictionary that was passed in.
                    tokenSerializers[s].Coordinate = new Coordinate(s);
                    tokens.Add(tokenSerializers[s]);
                }
            }

            // Four board cards plus one hole card make the five cards of a hand.
            if (tokens.Count < 4) { return result; }

            //  groups the tokens into consecutively arranged tokens
            //  works for both rows and columns since the list has already been ordered that way
            List<TokenSerializer> tokenGroup = tokens
                .GroupWhile((a, b) => (b.Coordinate.Position - a.Coordinate.Position).magnitude == 1)
                .OrderByDescending(grp => grp.Count())
                .First()
                .ToList();

            // GroupWhile splits the ordered tokens into runs whose neighbours are exactly 1 apart,
            // and the longest run is kept. For example, owned cards at positions 1, 2, 3, 5 and 6
            // give runs [1,2,3] and [5,6]. The longest holds 3, so nothing matches.
            if (tokenGroup.Count < 4) { return result; }

            //  create the result list from the max region
            foreach (var t in tokenGroup) {
                // The result holds the whole run, including cards that are not used in the best
                // hand. AnimateHand later filters the run down to hand.Cards.
                result.Add(t.Coordinate.Key);
            }

            var evaluator = new HandEvaluator();
            // The evaluator decides whose run this is. If it names nobody, or an owner without a
            // hole card, the current Player's hole card is used instead.
            string owner = evaluator.Owner(tokenGroup);
            TokenSerializer holeCard = null;
            if (!string.IsNullOrEmpty(owner)) {
                if (holeCards.ContainsKey(owner)) {
                    holeCard = holeCards[owner];
                } else {
                    Log.Error(string.Format("Poker.Board.MatchAt unable to find holeCard for owner={0}", owner));
                }
            }

            if (holeCard == null) {
                holeCard = holeCards[Player.Id];
            }

            // Exactly four cards are scored once with the hole card. A run of five or six scores
            // every four-card subset plus the hole card, so six cards give 15 evaluations and five
            // give 5.
            if (tokenGroup.Count == 4) {
                tokenGroup.Add(holeCard);
                hand = evaluator.Evaluate(tokenGroup);
            } else {
                Hand bestHand = null;
                foreach (var combo in tokenGroup.Combinations(4)) {
                    List<TokenSerializer> cards = combo.ToList();
                    cards.Add(holeCard);
                    hand = evaluator.Evaluate(cards); 
                    if (bestHand == null) {
                        bestHand = hand;
                    } else {
                        // A higher Hand.Id counts as the better hand. The comparison is strict, so
                        // on a tie the earlier combination is kept.
                        if (hand.Id > bestHand.Id) {
                            bestHand = hand;
                        }
                    }
                }
                hand = bestHand;
            }

            return result;
        }

        /// <summary>
        /// Assuming all hands at index i belong to p1
        //  Returns all winning hands for all players
        /// </summary>
        /// <returns>List of winning hands, each winning hand</returns>
        /// <param name="tokenSerializers">List of all tokens</param>
        public virtual List<List<string>> Matches(Dictionary<string, TokenSerializer> tokenSerializers, Dictionary<string, TokenSerializer> holeCards, out List<Hand> hands) {
            hands = new List<Hand>();
            var results = new List<List<string>>();
            // With fewer than four owned tokens on the whole board, no region can hold a run of
            // four.
            if (tokenSerializers.Count < 4) { return results; }
          
            // Rows are searched in the reverse of Ranks order, followed by the columns in Files
            // order. A token can belong to both a row match and a column match in the same pass.
            var regions = Ranks.ToList();
            regions.Reverse();
            regions.AddRange(Files);
            for (int i = 0; i < regions.Count; ++i) {
                Hand hand;
                var match = MatchAt(regions[i], tokenSerializers, holeCards, out hand);
                if (match.Count > 0) {
                    results.Add(match);
                    hands.Add(hand);
                }
            }

            return results;
        }

        /// <summary>
        /// Animates the elements within the hand. Assumes all tokens within a hand are owned by the same player
        /// </summary>
        /// <returns>Iterator.</returns>
        /// <param name="hand">Winning hand.</param>
        /// <param name="keys">Keys whose tokens to animate.</param>
        public IEnumerator AnimateHand(Hand hand, List<string> keys) {

            // Only tokens whose Serializer is among hand.Cards are highlighted. The hole card is
            // not on the board, so it is never animated.
            var handTokens = new List<Token>();

            foreach(string key in keys) {
                if (hand.Cards.Contains(Tokens[key].Serializer)) {
                    handTokens.Add(Tokens[key]);
                }
            }

            Coroutine lastScaler = null;
            Vector3 scaleOriginal = Vector3.one;
            if (handTokens.Count > 0) {

                // Every token is later scaled back to the first token's designScale, so all hand
                // tokens are expected to share one design scale.
                scaleOriginal = handTokens.First().designScale;
            }

            foreach(Token token in handTokens) {
                Vector3 scaleTo = new Vector3(1.2f, 1.2f, 1.2f);
                // All tokens scale at the same time, with the same duration and easing. Only the
                // last coroutine is awaited because they all finish together.
                lastScaler = StartCoroutine(AutoMotion.Auto.ScaleTo(token.transform, scaleTo, animations.highlightDuration, animations.highlightEaseType));
            }

            if (lastScaler != null) {
                yield return lastScaler;
            }

            // The highlighted cards stay enlarged for 0.75 seconds before they shrink back.
            yield return BRIREVAN.WaitFor.Seconds(0.75f);

            foreach (Token token in handTokens) {
                lastScaler = StartCoroutine(AutoMotion.Auto.ScaleTo(token.transform, scaleOriginal, animations.highlightDuration, animations.highlightEaseType));
            }

            if (lastScaler != null) {
                yield return lastScaler;
            }
        }


        protected override void CreateCoordinateSelection() {
            CoordinateSelection = new CoordinateSelection(5);
        }

        /// <summary>
        /// Subclasses should override CreateRegions to create custom regions for animation and geometry 
        /// calculations. Subclasses can call base.CreateRegions() to use the Grid default maxMatch, ActiveTiles
        /// and SwapNeighbors, minSwapMagnitude implementations or override CreateRegions entirely for
        /// complete control
        /// </summary>
        protected override void CreateRegions() {
   
            // Keys are "column:row", as ToString builds them. The first four lists are columns 2
            // to 5, each covering rows 1 to 6. The last four are rows 2 to 5, each covering
            // columns 1 to 6.
            MatchRegions = new List<List<string>>() {
                new List<string>() {"2:1", "2:2", "2:3", "2:4", "2:5", "2:6"},
                new List<string>() {"3:1", "3:2", "3:3", "3:4", "3:5", "3:6"},
                new List<string>() {"4:1", "4:2", "4:3", "4:4", "4:5", "4:6"},
                new List<string>() {"5:1", "5:2", "5:3", "5:4", "5:5", "5:6"},
                new List<string>() {"1:2", "2:2", "3:2", "4:2", "5:2", "6:2"},
                new List<string>() {"1:3", "2:3", "3:3", "4:3", "5:3", "6:3"},
                new List<string>() {"1:4", "2:4", "3:4", "4:4", "5:4", "6:4"},
                new List<string>() {"1:5", "2:5", "3:5", "4:5", "5:5", "6:5"}
            };

            MatchRegion = new List<string>();
            foreach (List<string> region in MatchRegions) {
                // Union removes keys that are shared by a row and a column, such as "2:2". The
                // result is a 6x6 block without its four corners, 32 keys in all.
                MatchRegion = MatchRegion.Union(region).ToList();
            }

            MoveRegion = new List<string>();
            // MoveRegion becomes a separate list with the same keys as MatchRegion.
            MoveRegion = MoveRegion.Union(MatchRegion).ToList();

            SearchRegions = new List<List<string>>() {
                //  search column 2 and 5
                new List<string>() {"1:2", "1:3", 
                                    "2:1", "2:2", "2:3", 
                                    "3:1", "3:2", "3:3", 
                                    "4:1", "4:2", "4:3", 
                                    "5:1", "5:2", "5:3", 
                                    "6:2", "6:3"},
                //  search columns 3 and 4
                new List<string>() {"1:4", "1:5", 
                                    "2:4", "2:5", "2:6", 
                                    "3:4", "3:5", "3:6", 
                                    "4:4", "4:5", "4:6", 
                                    "5:4", "5:5", "5:6", 
                                    "6:4", "6:5"},
                //  search row 2, 3, 4
                new List<string>() {"1:2", "1:3", "1:4", "1:5", 
                                    "2:1", "2:2", "2:3", "2:4", "2:5", "2:6", 
                                    "3:1", "3:2", "3:3", "3:4", "3:5", "3:6"},
               //  search row 5
                new List<string>() {"6:2", "6:3", "6:4", "6:5",
                                    "5:1", "5:2", "5:3", "5:4", "5:5", "5:6", 
                                    "4:1", "4:2", "4:3", "4:4", "4:5", "4:6"},
            };
            HighlightedTiles = new List<string>();

        }

        /// <summary>
        /// Determines valid move between two coordinates
        /// </summary>
        /// <returns>If true can move</returns>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public override BoardMove ValidMove(Coordinate from, Coordinate to) {
            // A base rejection returns at once. After that, the move is refused if the source is
            // owned, if the target is owned by another player, or if either key is outside
            // MoveRegion. For example, dragging an unowned card onto another player's card gives
            // None.
            BoardMove result = base.ValidMove(from, to);
            if (result == BoardMove.None) {
                return result;
            }

            //  disable swapping of tokens that are owned
            if (!string.IsNullOrEmpty(TokenAt(from).Owner)) {
                return BoardMove.None;
            }

            //  only allow swap with a non-owned token or one that belongs to the player
            string targetOwner = TokenAt(to).Owner;
            if (!string.IsNullOrEmpty(targetOwner) && targetOwner != Player.Id) {
                return BoardMove.None;
            }

            //  disable swapping of tokens outside move region
            string fromKey = from.Key;
            string toKey = to.Key;
            if (!MoveRegion.Contains(fromKey) || !MoveRegion.Contains(toKey)) {
                return BoardMove.None;
            }

            //  ok to swap
            return BoardMove.Swap;
        }

        /// <summary>
        /// The casts mean every token on this board must be a BRIREVAN.Tokens.Poker.Token.
        /// </summary>
        protected override void OnBoardMoveCommand(BoardMoveCommandEvent e) {

            //  if the command was handled then the swap had become valid and the event needs to be 
            //  handed off to this board. If it wasn't handled, ignore it.
            if (e.Handled) {

                //  un-highlight selected tokens
                TokensReset();

                //  Set tokens to selectable, if token isn't owned
                TokensSetSelectable((BRIREVAN.Tokens.Poker.Token)TokenAt(e.From));
                // Casts to the poker token type, so every token on this board must be a
                // BRIREVAN.Tokens.Poker.Token.
                TokensSetSelectable((BRIREVAN.Tokens.Poker.Token)TokenAt(e.To));

            }

        }



        protected override void OnTokenSetOwner(TokenSetOwnerEvent e) {

            // An empty owner resets the token to white. A non-empty owner is looked up among the
            // campaign players, and an unknown id is logged and leaves the colour unchanged.
            if (string.IsNullOrEmpty(e.Token.Owner)) {
                ConfigureTokenFor(e.Token, null);

            } else {
                //  Find out if there's a player attached
                IPlayer player = null;
                player = Campaign.Players.Find(p => p.Id == e.Token.Owner);

                if (player != null) {
                    ConfigureTokenFor(e.Token, player);
                } else {
                    Log.Error(string.Format("Poker.Board.OnTokenSetOwner() player Id={0} not found", e.Token.Owner));
                }
            }

        }

        /// <summary>
        /// Also called by BoardPickupAnimation, so that a card shows the player's colour while it
        /// is held and white again when it is released.
        /// </summary>
        public virtual void ConfigureTokenFor(Token token, IPlayer player) {
            if (player == null) {
                token.Color = Color.white;

            } else {
                token.Color = player.Color;
            }
        }

        /// <summary>
        /// A raycast against the Tokens layer happens only on the frame the primary button goes
        /// down. A touch-down with Drag set is raised only for tokens that are Ready or Moving.
        /// </summary>
        protected override void HandleInput() {

            bool isTouchDown = Input.GetMouseButtonDown(0);
            bool isTouchHeld = false;
            if (!isTouchDown) {
                isTouchHeld = Input.GetMouseButton(0);
            }

            if (!isTouchDown && !isTouchHeld) {
                return;
            }

            int layerMask = 0;
            Token token = null;

            if (isTouchDown) {

                layerMask |= 1 << LayerMask.NameToLayer("Tokens");

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
                    token = hit.collider.GetComponent<Token>();
                    if (token != null) {
                        if (token.State == TokenState.Ready || token.State == TokenState.Moving) {
                            Events.Raise(new TokenTouchDownEvent() { Token = token, PointerLocation = Input.mousePosition, Drag = true });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Touches are handled only in the Ready or Select state, and a token without a board
        /// coordinate is ignored. Only the Ready state can start a pickup.
        /// </summary>
        public override void OnTokenTouchDown(TokenTouchDownEvent e) {
            Token token = e.Token;

            if (State == BoardState.Ready || State == BoardState.Select) {
                
                Coordinate touched = CoordinateAt(token);
                Coordinate selected = SelectedCoordinate();


                //  if token is of class Token and non-empty
                if (touched == null) {
                    return;
                }

                if (State == BoardState.Ready) {


                    bool tokenIsMovable = false;
                    // With SwapInMatchAreaOnly the check uses MatchRegion, otherwise MoveRegion.
                    // As CreateRegions builds them here, both lists hold the same keys.
                    if (Rules.HasFlag(GameRules.SwapInMatchAreaOnly)) {
                        if (MatchRegion.Contains(touched.Key)) {
                            tokenIsMovable = true;
                        }
                    } else {
                        if (MoveRegion.Contains(touched.Key)) {
                            tokenIsMovable = true;
                        }
                    }

                    if (tokenIsMovable) {


                        // The pickup event and animation fire only when the touched coordinate
                        // differs from the current selection. The selection is stored either way.
                        if (touched != selected) {

                            //  Animates the move
                            Events.Raise(new BoardPickupEvent() { Board = this, Token = token });
                            SetHurryTokens(token);
                            token.Pickup(e.PointerLocation, e.Drag);

                        }

                        SelectedCoordinate(touched);
                    }

                }

            }
        }

        /// <summary>
        /// SelectToken runs before base.Swap so that the token still at from, the dragged one, is
        /// the one claimed. Its AdvancePhase call can start resolving before the base swap runs.
        /// </summary>
        public override void Swap(Coordinate from, Coordinate to) {

            SelectToken(TokenAt(from));

            //  send in move, then select the token at to
            base.Swap(from, to);

        }

        /// <summary>
        /// Claims the token for the current player and advances the phase only when CanSelect
        /// allows it. Otherwise it does nothing.
        /// </summary>
        public virtual void SelectToken(Token token) {
            //  select tokens destined for placement in match regions
            if (CanSelect(token)) {

                token.Owner = Player.Id;
                AdvancePhase();

            }
        }

        /// <summary>
        /// True only for an unowned token whose coordinate key is in MoveRegion.
        /// </summary>
        public virtual bool CanSelect(Token token) {

            //  only applies to tokens without ownership (hole card type)
            if (!string.IsNullOrEmpty(token.Owner)) {
                return false;
            }

            //  only applies to tokens in tiles capable of matching
            Coordinate c = CoordinateAt(token);
            if (!MoveRegion.Contains(c.Key)) {
                return false;
            }
            return true;
        }

        public override void AdvancePhase(){

            // Move and Select both start the base ResolveMove coroutine. Resolve switches the
            // state to Filling, and LevelUp switches it to LevelingUp.
            switch (Phase) {
                case BoardPhase.None: {
                    //  Intentionally left blank
                    break;
                }
                case BoardPhase.LevelUp: {
                    State = BoardState.LevelingUp;
                    break;
                }
                case BoardPhase.Move: //  fallthrough
                case BoardPhase.Select: {
                    StartCoroutine(ResolveMove());
                    break;
                }
                case BoardPhase.Resolve: {
                    State = BoardState.Filling;
                    break;
                }
                default: {
                    Log.Error(string.Format("Poker.Board.AdvancePhase() unhandled BoardPhase"));
                    break;
                }
            }
        }

        /// <summary>
        /// Returns at once during a level-up. Otherwise it polls AreTokensReady every frame. A
        /// token and tile count mismatch is only warned about, and the waiting continues.
        /// </summary>
        public override IEnumerator WaitForTokens(bool allowMoving = true) {

            if (Level.IsLevelUp) {
                yield break;
            }

            //  Check the number of tokens is equal to the number of tiles. If not it could mean
            //  The tiles failed to be created, or the token spawned failed. Either way the behavior
            //  of the board is undefined.
            if (Tokens.Count != ActiveTiles.Count) {
                Log.Warning(string.Format("Poker.Board.WaitForTokens(allowMoving: {0}) tokens.Count ({1})!= ActiveTiles.Count ({2})", allowMoving, Tokens.Count, ActiveTiles.Count));
            }

            //  Set up a timer to fail-safe this endless loop and clear up stuck boards
            const float FAILSAFE_TIMEOUT = 3f;
            // The timer counts down frame time, so at 60 frames per second the loop gives up after
            // about 180 frames.
            var timer = FAILSAFE_TIMEOUT;

            
            while (!AreTokensReady(allowMoving)) {

                //  If a level up condition is detected, immediately break from the waitfor loop
                if (Level.IsLevelUp) {
                    yield break;
                }
                
                yield return null;
                
                //  Failsafe timer
                timer -= Time.deltaTime;
                if (timer <= 0f) {
                    Log.Error(string.Format("Poker.Board.WaitForTokens() failsafe timer aborting"));
                    break;
                }
            }
        }

        /// <summary>
        /// Tries swaps between each active tile and its south and east neighbours in both
        /// directions, keeping every pair that ValidMove accepts.
        /// </summary>
        protected override List<List<Coordinate>> GetMoves() {
            //  get all moves that initiate with a selectable token
            var moves = new List<List<Coordinate>>();

            //  Get swap in each direction and check validity
            foreach (string s in ActiveTiles) {

                //  Up/down
                Coordinate c1 = new Coordinate(s);
                Coordinate c2 = CoordinateAt(c1, Compass.South);
                if (ValidMove(c1, c2) != BoardMove.None) {
                    moves.Add(new List<Coordinate>() { c1, c2 });
                }
                if (ValidMove(c2, c1) != BoardMove.None) {
                    moves.Add(new List<Coordinate>() { c2, c1 });
                }

                //  Left/right
                c2 = CoordinateAt(c1, Compass.East);
                if (ValidMove(c1, c2) != BoardMove.None) {
                    moves.Add(new List<Coordinate>() { c1, c2 });
                }
                if (ValidMove(c2, c1) != BoardMove.None) {
                    moves.Add(new List<Coordinate>() { c2, c1 });
                }
            }

            //  order by token key
            return moves.OrderByDescending(m => m.First().Key).ToList();
        }


        /// <summary>
        /// Provides a 2 dimensional description of the board in a human readable format
        /// </summary>
        /// <returns>Human readable description</returns>
        public override string ToString() {

            // Rows are printed from height-1 down to 0 and columns from 0 up. Each cell is a card
            // notation padded to four characters, "?" for a null token, or four spaces when the
            // key is missing.
            if (Tokens == null) {
                return base.ToString();
            }

            var grid = new List<List<string>>();
            for (int row = height - 1; row >= 0; --row) {

                List<string> line = new List<string>();
                for (int column = 0; column < width; ++column) {
                    string address = string.Format("{0}:{1}", column, row);

                    if (Tokens.ContainsKey(address)) {
                        if (Tokens[address] == null) {
                            Log.Error(string.Format("Poker.Board.ToString() tried to reference null token at coordinate={0}", address));
                            line.Add("?");
                        } else {
                            var notation = new CardNotationSerializer();
                            line.Add(string.Format("{0,-4}", notation.ToNotation(Tokens[address].Serializer)));
                        }
                    } else {
                        line.Add("    ");
                    }

                }
                grid.Add(line);
            }

            List<string> lines = new List<string>();
            foreach(List<string> line in grid) {
                lines.Add(string.Join(" ", line.ToArray()));
            }

            // The first line of the output is "Board", followed by one line per row.
            return string.Format("Board\n{0}", string.Join("\n", lines.ToArray()));
        }
    }

}
