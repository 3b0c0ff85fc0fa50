/*
 * Two popups for a chip transfer. TransferRequestPopup lets the user pick an amount with a slider
 * or a typed number and hands it to OnOkClicked. TransferConfirmPopup shows an incoming amount and
 * its sender and reports the answer through OnConfirm. Both hide themselves in Start and after any
 * button press, and their callbacks must be assigned before a button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using CardGame.Utility;
using SolvoZo.Network;

namespace CardGame.Admin
{
    public class TransferConfirmPopup : MonoBehaviour
    {
        public Text SenderText;
        public Text AmountText;
        public Button OkButton;
        public Button CancelButton;

        /// <summary>
        /// Receives true for Ok and false for Cancel; the popup hides after the call.
        /// </summary>
        public System.Action<bool> OnConfirm;

        void Start()
        {
            gameObject.SetActive(false);

            CancelButton.onClick.AddListener(() =>
            {
                OnConfirm.Invoke(false);
                gameObject.SetActive(false);
            });

            OkButton.onClick.AddListener(() =>
            {
                OnConfirm.Invoke(true);
                gameObject.SetActive(false);
            });
        }

        public void Show(string sender, long value)
        {
            SenderText.text = sender;
            AmountText.text = ChipConverter.Money(value);
            gameObject.SetActive(true);
        }
    }

    public class TransferRequestPopup : MonoBehaviour
    {
        public Text MinText;
        public Text MaxText;
        public InputField AmountText;
        public Slider AmountSlider;
        public Button OkButton;
        public Button CancelButton;

        public System.Action<long> OnOkClicked;

        void Start()
        {
            gameObject.SetActive(false);

            AmountSlider.onValueChanged.AddListener((value) =>
            {
                AmountText.text = ChipConverter.Money(AmountSlider.value);
            });

            // Typed input is applied through the slider, which limits it to the slider's range,
            // and the text is then rewritten from the slider. Text that does not parse as a whole
            // number reverts to the current slider amount.
            AmountText.onEndEdit.AddListener((text) =>
            {
                long textValue;
                if (long.TryParse(text, out textValue))
                {
                    AmountSlider.value = textValue;
                    AmountText.text = ChipConverter.Money(AmountSlider.value);
                }
                else
                {
                    AmountText.text = ChipConverter.Money(AmountSlider.value);
                }
            });

            CancelButton.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
            });

            OkButton.onClick.AddListener(() =>
            {
                // The slider's float value is cast to long before it is passed on.
                OnOkClicked((long)AmountSlider.value);
                gameObject.SetActive(false);
            });
        }

        public void Show(long maxValue)
        {
            MaxText.text = ChipConverter.Money(maxValue);
            MinText.text = ChipConverter.Money(AmountSlider.minValue);
            AmountSlider.maxValue = maxValue;
            // The slider starts at half the maximum: a maximum of 1001 gives 500.5, which
            // Mathf.RoundToInt rounds to 500.
            AmountSlider.value = Mathf.RoundToInt(maxValue / 2f);
            AmountText.text = ChipConverter.Money(AmountSlider.value);
            gameObject.SetActive(true);
        }
    }
}
