/*
 * Applies collected items to the player. The CollectItem message or a direct call picks an action
 * by item type. That action plays a sound, updates coins, health or status effects, and adds to a
 * quest counter.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class PlayerItemCollect : BaseItemCollect
    {
        #region Variables

        public PlayerStatusEffect playerStatusEffect;
        public PlayerHealth playerHealth;
        public ParticleSystem ptsEfxCollectItem;
        public PlayerSound playerSound;

        #endregion 

        #region MonoBehaviour callbacks

        private void Awake()
        {
            MessageManager.AddListener<CollectiblesItemType>(MessageName.CollectItem, CollectItem);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<CollectiblesItemType>(MessageName.CollectItem, CollectItem);
        }

        #endregion

        #region Public Method

        public override void CollectItem(CollectiblesItemType itemType)
        {
            // The collect particle plays on every call, even for an item type with no case below.
            ptsEfxCollectItem.Play();
            switch (itemType)
            {
                case CollectiblesItemType.CoinItem:
                {
                    playerSound.CoinCollect();
                    // Each coin adds one to the running count held on GameController.
                    GameController.instance.coinCount++;
                    QuestManager.modifyPropertyValue(TrackingPropertyName.CollectCoinCount, ModifyType.ADD, 1);
                    break;
                }

                case CollectiblesItemType.HealthItem:
                {
                    playerSound.ItemCollect();
                    // Heals by a fixed amount; PlayerHealth.Healing caps the result at maximum
                    // health.
                    playerHealth.Healing(GameConstant.soulBoxHealthRestore);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.BreakSoulBoxCount, ModifyType.ADD, 1);
                    break;
                }

                case CollectiblesItemType.MagnetItem:
                {
                    playerSound.ItemCollect();
                    // Magnet and shield restart their full timers in PlayerStatusEffect rather
                    // than stacking.
                    playerStatusEffect.ApplyEffect(PlayerEffectType.Magnet);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.CollectItemMagnetCount, ModifyType.ADD,
                        1);
                    break;
                }

                case CollectiblesItemType.ShieldItem:
                {
                    playerSound.ItemCollect();
                    playerStatusEffect.ApplyEffect(PlayerEffectType.ProtectByItem);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.CollectItemShieldCount, ModifyType.ADD,
                        1);
                    break;
                }
            }
        }

        #endregion
    }
}
