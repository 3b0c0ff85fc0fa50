/*
 * The view of the Qiu Qiu table that QQGameControl drives from each snapshot: the pot, the state line,
 * the card backs dealt to each seat in the hand, the chips of each bid, swept into the pot when the
 * blinds are collected and when the hand ends, and the results with the winners ranked by QqPlayer.
 * The seats are the QQPlayerUI of each chair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CardGame.Utility;
using DigitalRuby.Tween;
using SolvoZo.Game.QQ;
using SolvoZo.Locale.Messages;
using SolvoZo.Main.Game.QQ;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.Gameplay.QQ
{
    public class QQGameUI : MonoBehaviour
    {
        /// <summary>
        /// One chip to copy per value, the smallest first (QQGameControl gives chip i the value 10^(i+1)).
        /// </summary>
        public Transform[] chips;
        public QQPlayerUI[] playerUI;
        public PlayPanel PlayPanel;
        public Text potText;

        private readonly List<GameObject> _bets = new List<GameObject>();
        private int _chipId;

        private QqGame Game => QQGameControl.Instance.Game;

        public void SetPotText(long pot) => potText.text = pot.Money();

        public void SetGameStateText(string text) => QqResource.StatusText.text = text;

        public IEnumerator Wait(Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        public void ShuffleCard(Action done)
        {
            SetGameStateText(Res.Get(ResType.DealCardMsg));
            ShowCards(Game, Game.OpenCards);
            done();
        }

        public void ShuffleCardOff(QqGame game) => ShowCards(game, 0);

        public void ShuffleCardFinish(QqGame game)
        {
            SetGameStateText(string.Empty);
            ShowCards(game, game.OpenCards);
        }

        private void ShowCards(QqGame game, int count)
        {
            for (var chair = 0; chair < playerUI.Length; chair++)
            {
                var player = game.Players[chair];
                var cards = playerUI[chair].cardInTable;
                for (var i = 0; i < cards.Length; i++)
                    cards[i].SetActive(player != null && player.IsPlaying && i < count);
            }
        }

        /// <summary>
        /// The blinds are in: the chips before the seats go into the pot.
        /// </summary>
        public void MovePlayer()
        {
            SetGameStateText(Res.Get(ResType.CollectBlindMsg));
            CollectBets();
        }

        /// <summary>
        /// chipCounts holds how many chips of each value, the largest first, fly from the seat to its bid.
        /// </summary>
        public void BidAnimation(List<int> chipCounts, int chair)
        {
            var seat = playerUI[chair];
            for (var i = 0; i < chipCounts.Count; i++)
            {
                var template = chips[Mathf.Clamp(chips.Length - 1 - i, 0, chips.Length - 1)].gameObject;
                for (var n = 0; n < chipCounts[i]; n++)
                {
                    var chip = Instantiate(template, seat.transform);
                    chip.SetActive(true);
                    _bets.Add(chip);
                    Fly(chip, seat.Bid.transform, false);
                }
            }
        }

        private void CollectBets()
        {
            foreach (var chip in _bets)
                Fly(chip, QqResource.Table, true);
            _bets.Clear();
        }

        private void Fly(GameObject chip, Transform target, bool destroy)
        {
            chip.transform.SetParent(target, true);
            chip.Tween("QQChip " + ++_chipId, chip.transform.localPosition, Vector3.zero, 0.5f, TweenScaleFunctions.Linear,
                t => chip.transform.localPosition = t.CurrentValue,
                t => { if (destroy) Destroy(chip); });
        }

        public void HideResult()
        {
            foreach (var seat in playerUI)
                seat.HideResult();
        }

        public void HideWinner()
        {
            foreach (var seat in playerUI)
                seat.HideWinner();
        }

        /// <summary>
        /// Shows the cards of every hand still in, ranked best first; the best (and any equal to it)
        /// win their prize.
        /// </summary>
        public void SetWinner()
        {
            var players = Game.Players.Where(p => p != null && p.IsPlaying && p.Cards.Count == 4).ToList();
            if (players.Count == 0)
                return;

            players.Sort();
            foreach (var player in players)
            {
                var seat = playerUI[player.ChairIndex];
                seat.ShowResult(player);
                if (player.CompareTo(players[0]) == 0)
                    seat.ShowWinner(player.CardCombination, player.Prize);
            }

            var me = QQGameControl.Instance.Me;
            if (players.Contains(me))
                SetGameStateText(Res.Get(me.CompareTo(players[0]) == 0 ? ResType.YouWin : ResType.YouLose));

            CollectBets();
        }
    }
}
