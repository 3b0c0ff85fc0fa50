/*
 * Shows one seat at the QQ table. The seat binds to the QqPlayer whose ChairIndex equals Index
 * when the game controller raises a sit event, and registers itself as that player's listener.
 * From then on the player's callbacks drive the name, chips, bid, state text, fold overlay and
 * result cards; a stand event unbinds the player and resets the seat to empty. A turn timer runs
 * as a coroutine that drains and recolours an image, and state changes that end a turn stop it.
 * Winner display is handed to WinnerSign.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CardGame.UI;
using CardGame.Utility;
using NewCardGame;
using SolvoZo.Game.Data;
using SolvoZo.Game.QQ;
using SolvoZo.Game.QQ.Enums;
using SolvoZo.Main.Game.QQ;
using SolvoZo.Main.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.Gameplay.QQ
{
    public class QQPlayerUI : MonoBehaviour, IQqPlayerListener, IListener
    {
        /// <summary>
        /// Chair index this seat represents; the sit and stand handlers compare it to each player's
        /// ChairIndex.
        /// </summary>
        public int Index;
        
        [Header("Profile")]
        public Text displayName;
        public Text chip;
        public Image profilePicture;
        public Sprite defaultProfilePicture;
        public GameObject ActiveMarker;
        public Text Bid;

        [Header("Timer")]
        public Image timer;

        [Header("Winner")]
        public WinnerSign winner;

        [Header("Card")]
        public GameObject fullSeat;
        public GameObject emptySeat;

        [Header("Card")]
        public GameObject fold, cardInTableObject;
        public GameObject[] cardInTable;

        [Header("Result")] public GameObject resultDisplay, fire;
        public Text resultLeft, resultRight;
        /// <summary>
        /// Result card images; their GameObject names are set to card names and used as lookup keys
        /// by OnCardsChanged.
        /// </summary>
        public List<Image> cardsResult;
        /// <summary>
        /// Slot positions for result cards, one per card index in the hand.
        /// </summary>
        public Transform[] cardResultBase;

        [Header("Result")] public GameObject playerBidStatus, foldText;
        public Text playerBidStatusText;

        public GameObject VipLabel;

        /// <summary>
        /// Reads through Player, so it needs a bound player.
        /// </summary>
        public UserData User => Player.Data;
        public QqPlayer Player { get; private set; }
        public string PhotoUrl => User == null ? null : User.Photo;

        private void Start()
        {
            // Every seat receives every sit and stand event and ignores those for other chairs.
            QQGameControl.Instance.OnPlayerSit += player => 
            {
                if (player.ChairIndex != Index) return;

                Player = player;
                player.AddListener(this);
                
                emptySeat.SetActive(false);
                fullSeat.SetActive(true);
                cardInTableObject.SetActive(true);
                fold.SetActive(true);
                ActiveMarker.SetActive(false);
                // The bid status area shows only for a player already in the current round.
                playerBidStatus.SetActive(player.IsPlaying);
                playerBidStatusText.text = string.Empty;
            };

            QQGameControl.Instance.OnPlayerStand += player => 
            {
                if (player.ChairIndex != Index) return;

                // Removes the listener before clearing Player so the departed player stops
                // updating this seat.
                player.RemoveListener(this);
                Player = null;

                resultDisplay.SetActive(false);
                cardInTableObject.SetActive(false);
                emptySeat.SetActive(true);
                fullSeat.SetActive(false);
                ActiveMarker.SetActive(false);
                displayName.text = string.Empty;
                chip.text = string.Empty;
                profilePicture.sprite = defaultProfilePicture;
                VipLabel.SetActive(false);

                foreach (var i in cardsResult)
                    i.gameObject.SetActive(false);

                foreach (var i in cardInTable)
                    i.SetActive(false);
            };
        }
        private void OnDestroy()
        {
            // Stops the bound player from calling into a destroyed component.
            if (Player != null)
                Player.RemoveListener(this);   
        }

        /// <summary>
        /// Loop flag of the Timer coroutine; clearing it ends the countdown on its next frame.
        /// </summary>
        private bool _isTimerOn;
        private Coroutine _timer;
        public void StartTimer(int time) 
        {
            // Stopping the old coroutine first keeps one countdown per seat when a new turn starts
            // before the last one ended.
            if (_timer != null)
                StopCoroutine(_timer);
            _timer = StartCoroutine(Timer(time));
        }
        /// <summary>
        /// Clears the flag rather than stopping the coroutine; the loop exits after its next resume
        /// and sets the fill to zero.
        /// </summary>
        public void StopTimer() 
        {
            _isTimerOn = false;
            timer.fillAmount = 0f;
            QqResource.ClockSound.Stop();
        }
        public void ShowResult(QqPlayer player) 
        {
            // A folded player's hand stays hidden. The check uses the seat's bound Player, while
            // the displayed values come from the passed player.
            if (Player.State == PlayerState.Fold)
                return;

            foreach (var i in cardInTable)
                i.SetActive(false);

            resultDisplay.SetActive(true);
            resultLeft.text = player.Cards.Left.ToString();
            resultRight.text = player.Cards.Right.ToString();

            foreach (var i in cardsResult)
                i.gameObject.SetActive(true);
        }
        public void ShowResultCardValue(string left, string right)
        {
            resultLeft.text = left;
            resultRight.text = right;
        }
        public void HideWinner() 
        {
            winner.HideWinner(); 
            fire.SetActive(false);
        }
        public void ShowWinner(QqCombo special, long prize) 
        { 
            // Prefixes the converted prize with '+'.
            winner.ShowWinner(special, '+' + ChipConverter.Chip2TextConverted(prize));
            // The fire effect appears only for a special combo.
            fire.SetActive(special != QqCombo.None);
        }
        public void HideResult() { resultDisplay.SetActive(false); }

        /// <summary>
        /// Each frame sets fill = 1 - elapsed/time, so with time 10 the image is half full at 5
        /// seconds. The colour goes from yellow to green over the first half and from green to red
        /// over the second; at 7.5 of 10 seconds it is (0.5, 0.5, 0). The clock sound starts once,
        /// when less than 4 seconds remain.
        /// </summary>
        private IEnumerator Timer(float time)
        {
            var currenTime = 0f;
            var isPlaying = false;
            
            _isTimerOn = true;
            while (_isTimerOn)
            {
                currenTime += Time.deltaTime;
                
                // The last frame may overshoot and give a negative fill, which the assignment
                // after the loop replaces with zero.
                if (currenTime > time)
                    _isTimerOn = false;

                timer.fillAmount = 1f - currenTime / time;
                if (time - currenTime < 4f && !isPlaying)
                {
                    QqResource.ClockSound.Play();
                    isPlaying = true;
                }

                Color color;
                if (currenTime < time / 2f)
                {
                    var x = currenTime / (time / 2f);
                    x = 1f - x;
                    color = new Color(x, 1f, 0f, 1f);
                }
                else
                {
                    var x = (currenTime - time / 2f) / (time / 2f);
                    color = new Color(x, 1f - x, 0f, 1f);
                }

                timer.color = color;

                yield return null;
            }

            timer.fillAmount = 0f;
        }

        public void SetProfilePicture()
        {
            // Resets to the default first so a previous occupant's avatar never remains. If the
            // avatar isn't loaded yet, loading is started, and the default stays until this method
            // runs again with Avatar set.
            profilePicture.sprite = defaultProfilePicture;
            
            if (!User.AvatarAvailable)
                return;

            if (User.Avatar != null)
                profilePicture.sprite = User.Avatar;
            else
                User.LoadAvatar();
        }
        public void ShowPlayer() 
        {
            if (Player != null)
                ProfilePanel.Instance.Show(User, profilePicture.sprite);
        }

        public void OnUserDataChanged(QqPlayer source, UserData data)
        {
            // Rebinds Player to the source before User is read below.
            Player = source;
            displayName.text = User.Name;
            chip.text = source.Chip.ToString().Chip2TextConverted();
            Bid.text = source.Bid.Money();
            VipLabel.SetActive(data.IsVip);
            SetProfilePicture();
        }
        public void OnPlayerStateChanged(QqPlayer source, PlayerState state)
        {
            // The fold overlay and fold text are cleared for every state; only Idle during a
            // running game and Fold turn them back on.
            fold.SetActive(false);
            foldText.SetActive(false);
            switch (state)
            {
                case PlayerState.Bid:
                    playerBidStatusText.text = string.Empty;
                    HideWinner();
                    HideResult();
                    Bid.gameObject.SetActive(true);
                    break;

                case PlayerState.Idle:
                    // A player who is idle while the game isn't idle is sitting out the current
                    // round, so the fold overlay marks them.
                    fold.SetActive(QQGameControl.Instance.Game.State != GameState.Idle);
                    playerBidStatusText.text = string.Empty;
                    HideWinner();
                    HideResult();
                    Bid.gameObject.SetActive(false);
                    break;

                case PlayerState.Ready:
                    fold.SetActive(false);
                    playerBidStatusText.text = string.Empty;
                    HideWinner();
                    HideResult();
                    Bid.gameObject.SetActive(false);
                    break;

                case PlayerState.Wait:
                    fold.SetActive(false);
                    playerBidStatusText.text = string.Empty;
                    HideWinner();
                    HideResult();
                    // Wait, Fold, Raise, Call and AllIn end this player's turn, so the timer and
                    // the raise panel are closed.
                    StopTimer();
                    RaisePanel.Instance.HidePanel();
                    Bid.gameObject.SetActive(true);
                    break;

                case PlayerState.Fold:
                    playerBidStatusText.text = string.Empty;
                    fold.SetActive(true);
                    foldText.SetActive(true);
                    StopTimer();
                    RaisePanel.Instance.HidePanel();
                    Bid.gameObject.SetActive(true);
                    break;

                case PlayerState.Raise:
                    playerBidStatusText.text = "<color=#00f2ff>Raise</color>";
                    StopTimer();
                    RaisePanel.Instance.HidePanel();
                    Bid.gameObject.SetActive(true);
                    break;

                case PlayerState.Call:
                    playerBidStatusText.text = "<color=#e1ff00>Call</color>";
                    StopTimer();
                    RaisePanel.Instance.HidePanel();
                    Bid.gameObject.SetActive(true);
                    break;

                case PlayerState.AllIn:
                    playerBidStatusText.text = "<color=#1ae500>AllIn</color>";
                    StopTimer();
                    RaisePanel.Instance.HidePanel();
                    Bid.gameObject.SetActive(true);
                    break;

                // Win and Lose keep the winner sign and result shown; only the bid status and bid
                // amount are hidden.
                case PlayerState.Win:
                case PlayerState.Lose:
                    playerBidStatusText.text = string.Empty;
                    Bid.gameObject.SetActive(false);
                    break;
            }
        }
        public void OnChipChanged(QqPlayer source, long chip)
        {
            this.chip.text = chip.Chip2TextConverted();
        }
        public void OnCardsChanged(QqPlayer source, QqCards cards)
        {
            // The values are cleared first, so an empty hand leaves both blank.
            resultLeft.text = resultRight.text = string.Empty;
            if (cards.Count == 0)
                return;

            // If any card name has no image with that name, ResetCard reassigns sprites and names
            // for all slots so the lookups below succeed.
            foreach (var card in cards)
            {
                if (!cardsResult.Exists(x => x.name.Equals(card.Name)))
                {
                    ResetCard(cards);
                    break;
                }
            }

            // Moves each card image to the slot for its position; cardsResult and cardResultBase
            // need at least cards.Count entries.
            for (var i = 0; i < cards.Count; i++)
            {
                var cardObject = cardsResult.Find(x => x.name.Equals(cards[i].Name)).gameObject;
                cardObject.transform.SetParent(cardResultBase[i]);
                cardObject.transform.localPosition = Vector3.zero;
            }

            resultLeft.text = cards.Left.ToString();
            // The right value shows "?" until the hand has four cards.
            resultRight.text = "?";
            if (cards.Count == 4) resultRight.text = cards.Right.ToString();
        }
        /// <summary>
        /// Gives slot i the sprite for card i and renames the image to that card's name, which is
        /// the key OnCardsChanged searches for.
        /// </summary>
        public void ResetCard(List<QqCard> cards)
        {
            for (var i = 0; i < cards.Count; i++)
            {
                cardsResult[i].GetComponent<Image>().sprite = QqResource.CardSprites[cards[i].Name];
                cardsResult[i].transform.SetParent(cardResultBase[i]);
                cardsResult[i].transform.localPosition = Vector3.zero;
                cardsResult[i].name = cards[i].Name;
            }
        }
        /// <summary>
        /// Unity's equality reports a destroyed component as null, so this turns false after
        /// destruction.
        /// </summary>
        public bool Alive { get { return this != null; } }
        /// <summary>
        /// Quit, bid, combo and chair-index notifications leave this seat's view unchanged.
        /// </summary>
        public void OnQuitChanged(QqPlayer source, bool quit) { }
        public void OnBidChanged(QqPlayer source, long delta) { }
        public void OnCardComboChanged(QqPlayer source, QqCombo combo) { }
        public void OnChairIndexChanged(QqPlayer source, int index) { }
    }
}
