using UnityEngine;

namespace GameScripts
{
    public class KenshinSkillSystem : SkillSystem
    {
        #region Variables

        [Header("Skill 1")]
        public DominoSkill1 skill1Clone;

        [Header("Skill 2")]
        public DominoSkillTemp skill2Shuriken;

        #endregion

        #region Unity event

        protected override void Awake()
        {
            base.Awake();
            skill1Clone.skillData = skillData;
            skill1Clone.player = playerController.transform;
            skill1Clone.itemCollect.playerItemCollect = GetComponent<PlayerItemCollect>();
            skill2Shuriken.jumpCount = skillData.skill2.addtionalDataInt1;
            skill2Shuriken.sendDamage.damage = skillData.skill2.damage;
        }

        private void Update()
        {
            // Mana and cooldowns show on the run's HUD: there is none before the zone (the story).
            if (!GamePlayUIController.instance) return;

            BaseUpdate();
        }

        #endregion

        #region Skill

        protected override void ResetValue()
        {
            base.ResetValue();
            skill2Shuriken.gameObject.SetActive(false);
        }

        protected override void PlayAnimationBaseAttack()
        {
            base.PlayAnimationBaseAttack();
            skill1Clone.UseBaseAttack();
        }

        protected override void AttackSkill1()
        {
            skill1Clone.duration = skillData.skill1.duration;
            skill1Clone.Spawn(playerController.transform.position);
        }

        protected override void AttackSkill2()
        {
            skill2Shuriken.transform.position = playerController.transform.position + Vector3.up;
            skill2Shuriken.gameObject.SetActive(true);
            skill1Clone.UseSkill2();
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            if (skillIndex == 2)
            {
                skill2Shuriken.gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
