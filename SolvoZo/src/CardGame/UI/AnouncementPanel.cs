/*
 * Registers the panel as the static INSTANCE on Awake; Initialize adds nothing to BasePanel's show
 * and hide behaviour.
 */
using SolvoZo.UI;
using UnityEngine;

namespace CardGame.UI
{
    public class AnouncementPanel : BasePanel
    {
        public static AnouncementPanel INSTANCE;

        protected override void Awake()
        {
            INSTANCE = this;
            base.Awake();
        }

        protected override void Initialize()
        {
            
        }
    }
}
