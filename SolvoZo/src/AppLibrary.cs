/*
 * Holds sprites assigned in the inspector (ping icons, named card faces and a card back) and
 * exposes them through the static INSTANCE set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppLibrary : MonoBehaviour
{
    [SerializeField] internal Sprite _PingNotConnected;
    [SerializeField] internal Sprite _PingLow;
    [SerializeField] internal Sprite _PingMed;
    [SerializeField] internal Sprite _PingHigh;

    public Sprite SignalNotConnected { get { return _PingNotConnected; } }
    public Sprite SignalMax { get { return _PingLow; } }
    public Sprite SignalMed { get { return _PingMed; } }
    public Sprite SignalLow { get { return _PingHigh; } }

    [SerializeField] List<CardSprite> _cardSprite = new List<CardSprite>();

    /// <summary>
    /// Serializable so the card list and card back can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class CardSprite
    {
        public string name;
        public Sprite sprite;
    }

    [SerializeField] CardSprite _cardBack;
    public CardSprite cardBack
    {
        get { return _cardBack; }
    }


    public static AppLibrary INSTANCE;

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// Linear scan with an exact, case-sensitive name comparison; returns the first match, or null
    /// when no card has that name.
    /// </summary>
    public CardSprite FindCard(string name)
    {
        foreach (CardSprite card in _cardSprite)
        {
            if (card.name == name)
                return card;
        }
        return null;
    }

}
