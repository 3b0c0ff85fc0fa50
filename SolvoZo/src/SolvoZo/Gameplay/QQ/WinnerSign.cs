/*
 * Shows the winner sign with the prize text and one animator chosen by combo, hiding the others.
 * HideWinner hides the sign and every animator.
 */
using SolvoZo.Game.QQ;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.Gameplay.QQ
{
    public class WinnerSign : MonoBehaviour
    {
        public Animator[] Animators;
        public Text chipToAdd;

        public void ShowWinner(QqCombo special, string chipWin)
        {
            chipToAdd.text = chipWin;

            foreach (var i in Animators)
                i.gameObject.SetActive(false);

            // The combo value minus three picks the animator; e.g. a value of 5 picks
            // Animators[2], and values up to 3 all clamp to Animators[0].
            var idx = (int)special - 3;

            if (idx < 0)
                idx = 0;

            var animator = Animators[idx];
            animator.gameObject.SetActive(true);
            animator.playbackTime = 0f;
            gameObject.SetActive(true);
        }
        public void HideWinner()
        {
            gameObject.SetActive(false);
            foreach (var i in Animators)
                i.gameObject.SetActive(false);
        }
    }
}
