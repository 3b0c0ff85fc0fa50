/*
 * Shows an admin's room invitation. Start registers OnInvite as the network callback and hides the
 * popup. Each invite shows the name, remembers the room and restarts a ten-second countdown.
 * Accept joins the remembered room; Refuse or the countdown running out only hides the popup. Both
 * buttons stop the running countdown first, so _timer is null whenever no countdown runs.
 */
using System.Collections;
using System.Collections.Generic;
using SolvoZo.Game.Data;
using SolvoZo.Helper;
using SolvoZo.Locale;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using JALTANIA.Unity;
using NewCardGame.UI;
using DigitalRuby.Tween;
using Assets;

namespace CardGame.Admin
{
    public class AdminInvitePopup : MonoBehaviour
    {
        static AdminInvitePopup _instance;

        public Text AdminName;
        public Text Countdown;
        public Button AcceptButton;
        public Button RefuseButton;

        string _adminRoom;
        Coroutine _timer;

        private void Awake()
        {
            // A second popup destroys its own object, so only the first one stays.
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;
        }

        private void Start()
        {
            // Plain assignment, so this replaces any handler set before.
            NetworkCallback.OnAdminInvite = OnInvite;
            AcceptButton.onClick.AddListener(
                () => 
                {
                    if (_timer != null)
                    {
                        StopCoroutine(_timer);
                        _timer = null;
                    }

                    gameObject.SetActive(false);
                    NetworkManager.JoinAdminRoom(_adminRoom);
                });
            RefuseButton.onClick.AddListener(
                () => 
                {
                    if (_timer != null)
                    {
                        StopCoroutine(_timer);
                        _timer = null;
                    }

                    gameObject.SetActive(false);
                });
            // Hidden only after the wiring is done; OnInvite shows it again.
            gameObject.SetActive(false);
        }

        private void OnInvite(string name, string room)
        {
            _adminRoom = room;
            AdminName.text = name;
            gameObject.SetActive(true);

            // A new invite during a countdown restarts it from 10.
            if (_timer != null)
                StopCoroutine(_timer);
            _timer = StartCoroutine(Timer());
        }

        System.Collections.IEnumerator Timer()
        {
            float timer = 10f;
            Countdown.text = "10";
            do
            {
                yield return null;

                timer -= Time.deltaTime;
                // Rounded up: with 9.2 seconds left it shows 10, and with 0.3 left it shows 1.
                Countdown.text = Mathf.CeilToInt(timer).ToString();

            } while (timer > 0f);

            // Cleared before hiding, so a later invite does not try to stop a finished coroutine.
            _timer = null;

            gameObject.SetActive(false);
        }
    }
}
