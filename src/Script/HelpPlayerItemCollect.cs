/*
 * Handles each collected item through the base collector, then forwards the same item type to the
 * assigned playerItemCollect.
 */
using UnityEngine;

namespace GameScripts
{
    public class HelpPlayerItemCollect : BaseItemCollect
    {
        public PlayerItemCollect playerItemCollect { get; set; }

        public override void CollectItem(CollectiblesItemType itemType)
        {
            base.CollectItem(itemType);
            playerItemCollect.CollectItem(itemType);
        }
    }
}
