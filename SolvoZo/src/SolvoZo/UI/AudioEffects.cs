/*
 * Plays interface and game sound clips through one AudioSource, reached through the static
 * Instance. The first AudioEffects to run Awake becomes the instance; later ones keep their own
 * source but are never registered. PlayOneShot lets clips overlap instead of cutting each other
 * off.
 */
using UnityEngine;
using SolvoZo.Game.QQ;
using UnityEngine.Events;

namespace SolvoZo.UI
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioEffects : MonoBehaviour
    {
        public AudioClip ButtonClip;
        public AudioClip ChatClip;
        public AudioClip ChipBidClip;
        public AudioClip ChipWinClip;
        public AudioClip FireClip;
        public AudioClip PopupClip;
        public AudioClip ShareCardClip;
        public AudioClip ShuffleCardClip;
        public AudioClip StartGameClip;

        [Header("Win Audios")]
        public AudioClip QiuQiu;
        public AudioClip Big;
        public AudioClip Small;
        public AudioClip Twin;
        public AudioClip SixDevil;
        private AudioSource _audioSource;

        private static AudioEffects _instance;
        /// <summary>
        /// Null until an AudioEffects has run Awake.
        /// </summary>
        public static AudioEffects Instance => _instance;

        public void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
            if (_instance == null)
            {
                _instance = this;
            }
        }

        public void PlayButton()
        {
            _audioSource.PlayOneShot(ButtonClip);
        }

        public void PlayPopUp()
        {
            _audioSource.PlayOneShot(PopupClip);
        }

        public void PlayWin(QqCombo combo)
        {
            // Five combos have their own clip; every other QqCombo value falls through to
            // ChipWinClip. Each case ends in break, so exactly one clip plays per call.
            switch (combo)
            {
                case QqCombo.QiuQiu:
                    _audioSource.PlayOneShot(QiuQiu);
                    break;

                case QqCombo.MurniBesar:
                    _audioSource.PlayOneShot(Big);
                    break;

                case QqCombo.MurniKecil:
                    _audioSource.PlayOneShot(Small);
                    break;

                case QqCombo.EmpatBalak:
                    _audioSource.PlayOneShot(Twin);
                    break;

                case QqCombo.EnamDewa:
                    _audioSource.PlayOneShot(SixDevil);
                    break;

                default:
                    _audioSource.PlayOneShot(ChipWinClip);
                    break;
            }
        }
    }
}
