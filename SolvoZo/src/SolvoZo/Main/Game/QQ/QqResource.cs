/*
 * Copies inspector-assigned card sprites, status text, table transform and clock sound into static
 * fields on Awake, so other code can reach them without a scene reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.Main.Game.QQ
{
    class QqResource : MonoBehaviour 
    {
        public static Dictionary<string, Sprite> CardSprites = new Dictionary<string, Sprite>();
        public static Text StatusText;
        public static RectTransform Table;
        public static AudioSource ClockSound;
        
        [SerializeField] private List<Sprite> _cardSprites;
        [SerializeField] private Text _statusText;
        [SerializeField] private RectTransform _table;
        [SerializeField] private AudioSource _clockSound;

        void Awake () 
        {
            // Clearing first drops sprites from an earlier scene; when sprites share a name, only
            // the last one in the list is kept.
            CardSprites.Clear();
            foreach (var cardSprite in _cardSprites)
            {
                CardSprites[cardSprite.name] = cardSprite;
            }

            StatusText = _statusText;
            Table = _table;
            ClockSound = _clockSound;
        }
    }
}
