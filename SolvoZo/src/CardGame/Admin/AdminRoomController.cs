/*
 * Drives the two-seat admin room, where chips move between the admin and one player. Awake wires
 * the buttons and registers static NetworkCallback handlers, which OnDestroy clears. Server
 * updates flow through UpdateData into the two AdminPlayerUI seats. A transfer passes from the
 * request popup to TransferRequest, then to the other side's ReceiveTransferRequest and confirm
 * popup, and finally to OnTransferConfirm. OnTransferConfirm either shows the cancelled banner or
 * animates chips between the seats, with _transferValue carrying the amount across these steps.
 */
using Assets.Scripts.Admin;
using DigitalRuby.Tween;
using EnhancedUI.EnhancedScroller;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SolvoZo.Network;
using SolvoZo.Game.Data;
using SolvoZo.Network.Messages;
using SolvoZo.Locale.Messages;

namespace CardGame.Admin
{
    public class AdminRoomController : MonoBehaviour
    {
        /// <summary>
        /// Chip prefabs ordered from smallest to largest denomination; ChipValue[i] is the value of
        /// Chips[i].
        /// </summary>
        public Transform[] Chips;

        [HideInInspector] public int[] ChipValue;

        public Button LobbyButton;
        public Button TransferButton;
        public Button InviteButton;
        public Button CancelTransferButton;
        public Text InviteTimerText;
        public GameObject InvitingSign;
        public GameObject TransferInProgress;
        public GameObject TransferCancelled;
        public GameObject OnlineUserList;
        public SolvoZo.Helper.AnimationEventDispatcher CancelAnimationEvent;
        public TransferConfirmPopup TransferConfirmPopup;
        public TransferRequestPopup TransferRequestPopup;
        public AudioSource AudioSource;
        public AudioClip ChipSound;
        public AdminPlayerUI AdminUi;
        public AdminPlayerUI PlayerUi;

        [Header("Friends")]

        public CardGame.UI.AdminUserInviteList FriendList;
        public GameObject FriendListObject;

        /// <summary>
        /// Amount of the pending transfer, set when a request is sent or received and read by
        /// OnTransferConfirm for the animation. It is reset to 0 on rejection or when the player
        /// seat empties.
        /// </summary>
        long _transferValue;
        Coroutine _timerCoroutine;
        int _id;

        /// <summary>
        /// Each read increments and returns the counter, so every read gives a new number for chip
        /// names and tween keys.
        /// </summary>
        int Id
        {
            get { return _id += 1; }
        }

        static AdminRoomController _instance;

        public static void Invite(int id)
        {
            NetworkManager.InviteAdminRoom(id);
        }

        private void Awake()
        {
            _instance = this;

            LobbyButton.onClick.AddListener(() => { NetworkManager.QuitRoom(); });
            // The scene changes only after the server confirms leaving, not on the button click.
            NetworkCallback.OnQuitRoom = (msg) => SceneManager.LoadScene("Main_Menu");
            TransferButton.onClick.AddListener(() => 
            {
                ShowTransferPopup(NetworkManager.UserData.Chip);
            });
            CancelTransferButton.onClick.AddListener(() =>
            {
                NetworkManager.TransferConfirm(false);
            });
            InviteButton.onClick.AddListener(() =>
            {
                UI.LoadingPanel.Instance.ShowPanel(SolvoZo.Locale.Messages.Res.Get(ResType.PleaseWait));
                NetworkManager.GetFriendList();
            });

            // Denominations are powers of ten starting at 10: with three chip prefabs they are 10,
            // 100 and 1000.
            ChipValue = new int[Chips.Length];
            for (int i = 0; i < ChipValue.Length; i++)
            {
                ChipValue[i] = (int)Math.Pow(10, i + 1);
            }

            TransferRequestPopup.OnOkClicked = (value) => 
            {
                _transferValue = value;
                NetworkManager.TransferRequest(value);
            };
            TransferConfirmPopup.OnConfirm = NetworkManager.TransferConfirm;
            // These are single delegate fields assigned with =, so each assignment replaces any
            // handler set before.
            NetworkCallback.OnTransferRequest = ReceiveTransferRequest;
            NetworkCallback.OnAdminUpdate = UpdateData;
            NetworkCallback.OnTransferConfirm = OnTransferConfirm;
            NetworkCallback.OnGetFriendList = OnGetFriends;

            CancelAnimationEvent.OnEventFired = (string type) =>
            {
                TransferCancelled.SetActive(false);
            };

            TransferInProgress.SetActive(false);
            TransferCancelled.SetActive(false);
        }

        private void Start()
        {
            NetworkManager.RequestAdminUpdate();
            // The invite button stays hidden until an admin update reports no pending invite and
            // an empty player seat.
            InviteButton.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            // Clearing the static callbacks keeps the network layer from calling into this
            // destroyed object after the scene is left.
            NetworkCallback.OnTransferRequest = null;
            NetworkCallback.OnAdminUpdate = null;
            NetworkCallback.OnTransferConfirm = null;
            NetworkCallback.OnGetFriendList = null;
            NetworkCallback.OnQuitRoom = null;

            _instance = null;
        }

        /// <summary>
        /// Ten-second invite countdown. The label shows the remaining time rounded up, so 9.2
        /// seconds left reads 10, and it reaches 0 only as the loop ends.
        /// </summary>
        IEnumerator InviteTimer()
        {
            InviteButton.gameObject.SetActive(false);
            InvitingSign.gameObject.SetActive(true);
            InviteTimerText.text = "10";
            float timer = 10f;
            do
            {
                yield return null;
                timer -= Time.deltaTime;
                InviteTimerText.text = Mathf.CeilToInt(timer).ToString();

            } while (timer > 0f);

            _timerCoroutine = null;
            InviteButton.gameObject.SetActive(true);
            InvitingSign.gameObject.SetActive(false);
        }

        void OnTransferConfirm(bool accept, bool admin)
        {
            Debug.Log("OnTransferConfirm accept=" + accept + " value=" + _transferValue);

            // A rejection closes both popups and shows the cancelled banner, which
            // CancelAnimationEvent hides again when its animation event fires.
            if (accept == false)
            {
                TransferInProgress.SetActive(false);

                TransferConfirmPopup.gameObject.SetActive(false);
                TransferRequestPopup.gameObject.SetActive(false);
                TransferCancelled.SetActive(true);

                _transferValue = 0;
                return;
            }

            // When admin is true, chips fly from the admin seat to the player seat; when it is
            // false, they fly the other way.
            if (admin)
            {
                SpawnChip(_transferValue, AdminUi, PlayerUi);
            }
            else
            {
                SpawnChip(_transferValue, PlayerUi, AdminUi);
            }
        }

        void ShowTransferPopup(long value)
        {
            TransferRequestPopup.Show(value);
        }

        void ReceiveTransferRequest(long value)
        {
            // A request arriving while the local request popup is open closes that popup, so only
            // the confirm popup is on screen.
            if (TransferRequestPopup.gameObject.activeInHierarchy)
            {
                TransferRequestPopup.gameObject.SetActive(false);
            }

            _transferValue = value;
            // The sender shown is the other seat: if the local user is the admin, the player's
            // name appears, otherwise the admin's. AdminUi must hold data here, and PlayerUi must
            // too when the local user is the admin.
            string sender = NetworkManager.UserData.Id == AdminUi.Data.Id ? PlayerUi.Data.Name : AdminUi.Data.Name;
            TransferConfirmPopup.Show(sender, value);
        }

        void UpdateData(Sfs2X.Entities.Data.ISFSObject data)
        {
            // The server object carries an admin entry and a player entry; a missing entry empties
            // that seat.
            AdminUi.UpdateData(data.GetSFSObject("admin"));
            PlayerUi.UpdateData(data.GetSFSObject("player"));

            bool invite = data.GetBool("invite");
            // Without a pending invite, any countdown is stopped, and an empty player seat brings
            // back the invite button and drops the pending transfer amount.
            if (invite == false)
            {
                if (_timerCoroutine != null)
                    StopCoroutine(_timerCoroutine);

                if (PlayerUi.Data == null)
                {
                    InviteButton.gameObject.SetActive(true);
                    _transferValue = 0;
                }
            }
        }

        #region Animation

        /// <summary>
        /// Splits the amount greedily, largest denomination first. With ChipValue 10, 100, 1000 and
        /// an amount of 2350, the counts are 2, 3 and 5 with nothing left. Each count is capped at
        /// 50 chips, while total sums the uncapped counts.
        /// </summary>
        public void SpawnChip(long currenChip, AdminPlayerUI source, AdminPlayerUI target)
        {
            int total = 0;

            List<int> chips = new List<int>();
            for (int i = ChipValue.Length - 1; i >= 0; i--)
            {
                int ct = (int)(currenChip / ChipValue[i]);
                currenChip -= (long)ct * ChipValue[i];
                total += ct;

                ct = Mathf.Clamp(ct, 0, 50);
                chips.Add(ct);
            }

            // An amount below the smallest denomination, such as 7, still animates one chip: this
            // extra entry ends up on index 0, the smallest chip.
            if (total == 0)
            {
                chips.Add(1);
            }

            StartCoroutine(BidChipAnimation(chips, source.ChipTargetTransform, target.ChipTargetTransform));
        }

        /// <summary>
        /// Entries arrive largest denomination first, so counting down from the list size maps the
        /// first entry to the highest chip index. With the extra single-chip entry, the first index
        /// equals Chips.Length, which ChipAnimation clamps.
        /// </summary>
        IEnumerator BidChipAnimation(List<int> chipsList, RectTransform source, RectTransform target)
        {
            int denomination = chipsList.Count;
            foreach (var chip in chipsList)
            {
                denomination--;
                for (int i = 0; i < chip; i++)
                {
                    StartCoroutine(ChipAnimation(denomination, source, target));
                    AudioSource.PlayOneShot(ChipSound);
                    // The short wait delays each spawn by at least one frame, so chips start one
                    // after another.
                    yield return new WaitForSeconds(0.001f);
                }
            }
        }

        IEnumerator ChipAnimation(int chipIndex, RectTransform chipSource, RectTransform chipTarget)
        {
            if (chipIndex >= Chips.Length)
                chipIndex = Chips.Length - 1;

            GameObject newChip = Instantiate(Chips[chipIndex].gameObject, chipSource);
            newChip.SetActive(true);
            newChip.name = "Chip " + Id;

            RectTransform chipTransform = newChip.GetComponent<RectTransform>();
            // The chip starts at a random spot within 30 units of the source. It is then
            // reparented to the target, keeping its world position, so the tween runs in the
            // target's local space.
            chipTransform.anchoredPosition3D = UnityEngine.Random.insideUnitCircle * 30;
            chipTransform.SetParent(chipTarget, true);

            // The chip moves linearly for half a second to a random point within 5 units of the
            // target centre and is destroyed when the tween completes.
            Vector3 target = UnityEngine.Random.insideUnitCircle * 5;
            newChip.Tween("Chip " + Id, chipTransform.anchoredPosition3D, target, 0.5f, TweenScaleFunctions.Linear,
                delegate (ITween<Vector3> tween)
                {
                    chipTransform.anchoredPosition3D = tween.CurrentValue;
                    return;
                },
                delegate (ITween<Vector3> tween)
                {
                    Destroy(newChip);
                });

            yield return null;
        }
        #endregion

        private void OnGetFriends(FriendListMessage message)
        {
            List<UserData> list = message.Friends;

            // LINQ ordering is stable, so after the second sort friends are ranked by chips,
            // highest first, and equal chip counts stay ordered by wins.
            list = list.OrderByDescending(x => x.Win).ToList();
            list = list.OrderByDescending(x => x.Chip).ToList();

            FriendList.playerRankData.Clear();
            foreach (var data in list)
            {
                FriendList.playerRankData.Add(data);
            }
            UI.LoadingPanel.Instance.HidePanel();
            FriendListObject.SetActive(true);
            FriendList.Reload();
        }
    }
}
