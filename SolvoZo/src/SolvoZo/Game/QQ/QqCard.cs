/*
 * Models domino cards and a hand of them. QqCard keeps top and bottom pip counts, their sum and a
 * name joining the two numbers. QqCards scores the first two and last two cards by the last digit
 * of their pip sums. It rebuilds itself from server arrays and fires OnDataChanged only when the
 * cards differ.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace SolvoZo.Game.QQ
{
    [System.Serializable]
    public class QqCard
    {
        public QqCard(ISFSObject data)
        {
            Top = data.GetByte("top");
            Bottom = data.GetByte("bot");
            Total = Top + Bottom;
            Name = Top+""+Bottom;
        }

        public QqCard(int top, int bottom)
        {
            Top = top;
            Bottom = bottom;
            Total = Top + Bottom;
            Name = Top.ToString()+Bottom;
        }

        public int Top { get; private set; }
        public int Bottom { get; private set; }
        public int Total { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// Compares pips only. It does not override object.Equals, so List lookups still compare
        /// references.
        /// </summary>
        public bool Equals(QqCard card)
        {
            return Top == card.Top && Bottom == card.Bottom;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class QqCards : List<QqCard>
    {
        public int Left
        {
            // For example, cards 6/4 and 3/2 sum to 15, giving 5; a hand with fewer than two cards
            // throws.
            get { return (this[0].Total + this[1].Total) % 10; }
        }

        public int Right
        {
            get { return (this[2].Total + this[3].Total) % 10; }
        }

        public int Total
        {
            // A Left of 5 and a Right of 4 give 54.
            get { return Left*10 + Right; }
        }

        public System.Action OnDataChanged;

        public void Update(ISFSArray array)
        {
            // A null array is treated as an empty hand.
            if (array == null)
                array = new SFSArray();

            var newCards = new List<QqCard>();
            for (var i = 0; i < array.Size(); i++)
                newCards.Add(new QqCard(array.GetSFSObject(i)));

            // A different count or any differing card replaces the whole list; an identical hand
            // fires nothing.
            if (newCards.Count != Count)
            {
                Clear();
                AddRange(newCards);

                if (OnDataChanged != null)
                    OnDataChanged();
                return;
            }

            for (var i = 0; i < newCards.Count; i++)
            {
                if (!newCards[i].Equals(this[i]))
                {
                    Clear();
                    AddRange(newCards);

                    if (OnDataChanged != null)
                        OnDataChanged();
                    return;
                }
            }
        }

        public override string ToString()
        {
            var id = string.Empty;
            foreach (var card in this)
            {
                id += card + ":";
            }
            return id;
        }
    }
}
