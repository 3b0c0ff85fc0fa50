/*
 * Seat view for one player at the table. It extends PlayerInfoGUI with a sit-here button, up to
 * cards.Length card images and a radial wait-progress fill. seated swaps the player panel and the
 * sit-here image, and openCardCount decides how many card images are active. showCard decides
 * whether those open cards show faces from cardCode or the card back. The wait tween is built in
 * Awake, advanced every frame in Update, and started or stopped through WaitProgressVisible.
 */
using UnityEngine;
using UnityEngine.UI;
using JALTANIA.Animation;
using JALTANIA.Unity.Animation;
using JALTANIA.Unity.Event;
using SolvoZo.Network;

namespace CardGame.UI
{
    public class PlayerGameUI : PlayerInfoGUI
    {
        public int id;
        public GameObject playerPanel;
        public GameObject imageSitHere;
        public Image loadingProgressImage;
        public Image[] cards;
        public TweenSetting waitProgressSetting;

        private bool m_isSeated;
        private bool m_isShowingWaitProgress;
        private bool m_isAllCardShowed;
        [SerializeField]
        private string[] m_cardCode = new string[4];
        /// <summary>
        /// Holds -1 until openCardCount is first set; the setter clamps it to at least 0.
        /// </summary>
        private int m_showedCard = -1;

        private UTweener<float> _waitProgressTween;

        public bool seated
        {
            get
            {
                return m_isSeated;
            }

            set
            {
                m_isSeated = value;

                playerPanel.SetActive(value);
                imageSitHere.SetActive(!value);
            }
        }

        public int openCardCount
        {
            get
            {
                return m_showedCard;
            }

            set
            {
                // Example with four images: setting 6 stores 4 and shows all four, while setting
                // -1 stores 0 and hides them.
                int max = cards.Length;
                m_showedCard = value;
                m_showedCard = Mathf.Clamp(m_showedCard, 0, max);

                for (int i = 0; i < max; i++)
                {
                    cards[i].gameObject.SetActive(i < m_showedCard);
                }
            }
        }

        public bool showCard
        {
            get
            {
                return m_isAllCardShowed;
            }

            set
            {
                if (value == true)
                {
                    // Card faces need codes in m_cardCode for every index below m_showedCard; the
                    // rest show the card back.
                    for (int i = 0; i < 4; i++)
                    {
                        if (i < m_showedCard)
                            cards[i].sprite = GetCardSprite(m_cardCode[i]);
                        else
                            cards[i].sprite = AppLibrary.INSTANCE.cardBack.sprite;
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        cards[i].sprite = AppLibrary.INSTANCE.cardBack.sprite;
                    }
                }
                m_isAllCardShowed = value;
            }
        }

        public string[] cardCode { get { return m_cardCode; } }

        public Button buttonSitHere
        {
            get
            {
                return imageSitHere.GetComponent<Button>();
            }
        }

        private void Awake()
        {
            _waitProgressTween = new UTweener<float>()
            {
                tweenSetting = waitProgressSetting,
                tweenDelegate = (ref float fill) =>
                {
                    // The fill rises linearly from 0 to 1 with the tween's progress.
                    fill = Tween.DoTween(0, 1, _waitProgressTween.progress, TweenType.Linear);
                    loadingProgressImage.fillAmount = fill;
                }
            };
        }

        private void Update()
        {
            _waitProgressTween.Update();
        }

        private Sprite GetCardSprite(string code)
        {
            // Looks the code up in AppLibrary's card table.
            return AppLibrary.INSTANCE.FindCard(code).sprite;
        }

        public bool WaitProgressVisible
        {
            get { return m_isShowingWaitProgress; }
            set
            {
                // Setting the same value is ignored, so the tween isn't restarted.
                if (value == m_isShowingWaitProgress)
                    return;
                m_isShowingWaitProgress = value;

                if (value)
                {
                    _waitProgressTween.Start();
                }
                else
                {
                    _waitProgressTween.Stop();
                }
                loadingProgressImage.gameObject.SetActive(value);
            }
        }
    }
}
