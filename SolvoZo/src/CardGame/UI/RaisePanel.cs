/*
 * Lets the local player pick a raise amount with a slider, a text field and pot-multiple buttons,
 * then sends it through QQGameControl.Instance.Raise on OK.
 */
using SolvoZo.Gameplay.QQ;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class RaisePanel : BasePanel
    {
        public Button Pot1Button;

        public Button Pot3Button;

        public Button Pot3XButton;

        public Button Pot4Button;

        public Button OkButton;

        public Button CancelButton;

        public float numMin;
        public float numMax;
        public float Bid;
        public float Pot;

        public Slider thisSlider;

        public InputField numDisplay;

        public static RaisePanel Instance;

        protected override void Initialize()
        {
            Pot1Button.onClick.AddListener(delegate () { SetPot(1); });
            Pot3Button.onClick.AddListener(delegate () { SetPot(3); });
            Pot3XButton.onClick.AddListener(delegate () { SetPot(3); });
            Pot4Button.onClick.AddListener(delegate () { SetPot(4); });

            OkButton.onClick.AddListener(delegate {
                HidePanel();
                // The panel hides before the raise is sent; the amount is the slider value cut to
                // a whole number.
                QQGameControl.Instance.Raise((long)thisSlider.value);
            });
            CancelButton.onClick.AddListener(HidePanel);

            numDisplay.onEndEdit.AddListener(delegate (string value) {
                float num;
                if (!float.TryParse(value, out num))
                    num = thisSlider.value;
                num = Mathf.Clamp(num, numMin, numMax);
                thisSlider.value = num;
                numDisplay.text = thisSlider.value.ToString();
            });

            thisSlider.onValueChanged.AddListener(delegate (float value) {
                numDisplay.text = thisSlider.value.ToString();
            });

            Instance = this;
        }

        public override void ShowPanel(bool forceExe)
        {
            gameObject.SetActive(true);
            base.ShowPanel(forceExe);

            var game = QQGameControl.Instance.Game;
            var me = QQGameControl.Instance.Me;
            // The minimum raise is the table blind plus the current table bid; a player with fewer
            // chips than that can't raise, so the panel closes at once.
            numMin = game.Blind + game.Bid;
            if(numMin > me.Chip)
            {
                HidePanel();
                return;
            }
            numMax = me.Chip;
            Pot = game.Bid;
            Bid = me.Bid;
            thisSlider.minValue = numMin;
            thisSlider.maxValue = numMax;
            thisSlider.value = numMin;
            numDisplay.text = numMin.ToString();
        }

        public void SetPot(int multiplier)
        {
            // Example: a pot of 150 with multiplier 4 gives 600, or 500 if the player holds only
            // 500 chips. The slider raises values below its minimum to that minimum.
            float bid = Pot * multiplier;
            if (bid > numMax)
                bid = numMax;
            thisSlider.value = (long)bid;
        }
    }
}
