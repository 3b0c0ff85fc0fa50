/*
 * Scrolls queued messages across a bar one at a time, repeating each as often as its numOfShow
 * asks. SetAnouncement appends to a list and starts playback only when idle. The text tweener's
 * loop event, hooked in Start, counts down the front item and then either sets up the next pass or
 * hides the bar. ShowBar and HideBar run once per busy period, not once per message.
 */
using JALTANIA.Unity;
using JALTANIA.Unity.UI;
using JALTANIA.Unity.Animation;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class AnouncementBar : Sequencer
    {
        public delegate void AnouncementDelegate(AnouncementItem item);
        public delegate void AnouncementFinishDelegate();

        [SerializeField] Text m_anouncementText;
        [SerializeField, NotEditable] bool m_anouncing;
        public bool isAnouncing
        {
            get => m_anouncing;
        }
        List<AnouncementItem> m_anouncementList = new List<AnouncementItem>();

        public AnouncementDelegate OnAnouncing;
        public AnouncementFinishDelegate OnFinishAnouncing;

        public static AnouncementBar INSTANCE;

        RectTransformTweener m_textTweener;
        RectTransform m_rectMe;

        protected override void Awake()
        {
            INSTANCE = this;
            m_textTweener = m_anouncementText.GetComponent<RectTransformTweener>();
            m_rectMe = GetComponent<RectTransform>();
            base.Awake();
        }

        void Start()
        {
            var tweener = m_textTweener.tweenLocalPosition.tweener;
            tweener.OnLoop += OnTextLoop;
        }

        public void SetAnouncement(string anouncement)
        {
            SetAnouncement(new AnouncementItem() { text = anouncement, numOfShow = 1 });
        }

        public void SetAnouncement(string anouncement, int numberOfShowed)
        {
            SetAnouncement(new AnouncementItem() { text = anouncement, numOfShow = numberOfShowed });
        }

        public void SetAnouncement(AnouncementItem anouncementItem)
        {
            m_anouncementList.Add(anouncementItem);
            // While a message is playing, the new item waits in the list until OnTextLoop reaches
            // it.
            if (!m_anouncing)
                DoAnounce();
        }

        void DoAnounce()
        {
            m_anouncementText.text = m_anouncementList[0].text;

            // Forces layout so the text rect's width matches the text just assigned before that
            // width is used.
            Canvas.ForceUpdateCanvases();
            RectCorner3D parentLocalCorner = m_rectMe.GetLocalCorner3D();
            // The start point is 100 units beyond the bar's upper-right corner. The controller
            // rect goes the text's width plus 50 past the upper-left corner, so both lie outside
            // the bar horizontally.
            m_textTweener.tweenLocalPosition.valueFrom = parentLocalCorner.UpperRight + Vector3.right * 100;
            m_textTweener.controllerRect.localPosition = parentLocalCorner.UpperLeft - Vector3.right * (m_anouncementText.rectTransform.rect.width + 50);
            if (OnAnouncing != null)
                OnAnouncing(m_anouncementList[0]);
            if (!m_anouncing)
            {
                m_anouncing = true;
                Sequence.Execute("ShowBar");
            }
        }

        void OnTextLoop()
        {
            // AnouncementItem is a class, so this counts down the caller's own object. With
            // numOfShow 2, the item is shown, drops to 1 and is replayed, then drops to 0 and is
            // removed. A value of 0 or less still gets one pass.
            m_anouncementList[0].numOfShow--;
            if (m_anouncementList[0].numOfShow <= 0)
                m_anouncementList.RemoveAt(0);
            if (m_anouncementList.Count <= 0)
                finishAnounce();
            else
                DoAnounce();
        }

        void finishAnounce()
        {
            m_anouncing = false;
            Sequence.Execute("HideBar");
            if (OnFinishAnouncing != null)
                OnFinishAnouncing();
        }
    }

    public class AnouncementItem
    {
        public string text;
        public int numOfShow;
    }

}
