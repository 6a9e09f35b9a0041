using UnityEngine;

namespace GameScripts
{
    public class ThorSkillSystem : SkillSystem
    {
        #region Variables

        [Header("Skill 1")]
        public Char2Skill1 skill1Lightning;
        public ZeusSkill1 skill1Bolt;

        [Header("Skill 2")]
        public Char2Skill2 skill2Cloud;

        #endregion

        #region Unity event

        protected override void Awake()
        {
            base.Awake();
            skill1Lightning.damage = skillData.skill1.damage;
            skill1Bolt.maxLightningChain = skillData.skill1.addtionalDataInt1;
            skill1Bolt.sendDamage.damage = skillData.skill1.damage;
            skill2Cloud.damage = skillData.skill2.damage;
            skill2Cloud.durationTime = skillData.skill2.duration;
        }

        private void Update()
        {
            // Mana and cooldowns show on the run's HUD: there is none before the zone (the story).
            if (!GamePlayUIController.instance) return;

            BaseUpdate();
        }

        #endregion

        #region Skill

        // The lightning takes its aim from the zone's camera: it wakes with the run's start.
        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);
            if (gameState == GameState.GameStart)
            {
                skill1Lightning.gameObject.SetActive(true);
                skill1Bolt.gameObject.SetActive(true);
                skill2Cloud.gameObject.SetActive(true);
            }
        }

        protected override void AttackSkill1()
        {
            skill1Lightning.Attack();
            skill1Bolt.Attack();
        }

        protected override void AttackSkill2()
        {
            skill2Cloud.Spawn();
        }

        #endregion
    }
}
