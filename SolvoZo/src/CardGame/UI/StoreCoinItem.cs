/*
 * Coin pack tile in the store. Each time it is enabled, it shows either a plain total or the
 * nominal amount, a localized bonus percentage and the bonus-inclusive total.
 */
using System;
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class StoreCoinItem : MonoBehaviour
    {
        /// <summary>
        /// Nominal
        /// </summary>
        public int Nominal;

        /// <summary>
        /// Bonus
        /// </summary>
        public double Bonus;

        /// <summary>
        /// Nominal field
        /// </summary>
        public Text NominalText;

        /// <summary>
        /// Bonus % field
        /// </summary>
        public Text BonusText;

        /// <summary>
        /// Total
        /// </summary>
        public Text TotalText;

        private void OnEnable()
        {
            // Without a bonus, only the total is shown, recentred at the anchor.
            if (Bonus.Equals(0.0))
            {
                BonusText.gameObject.SetActive(false);
                NominalText.gameObject.SetActive(false);
                TotalText.text = Nominal.ToString("n0");
                TotalText.rectTransform.anchoredPosition = Vector2.zero;
            }
            else
            {
                NominalText.text = (Nominal).ToString("n0");
                BonusText.text = LanguageManager.Locale == SolvoZo.Enums.Locale.En ? "+ " + (int)(Bonus * 100) + "% FREE" : "+ GRATIS " + (int)(Bonus * 100) + "%";
                // Example: a nominal of 1000 with a bonus of 0.25 shows a 25% bonus and a total of
                // 1250.
                TotalText.text = Math.Round((1 + Bonus) * Nominal).ToString("n0");
            }
        }
    }
}
