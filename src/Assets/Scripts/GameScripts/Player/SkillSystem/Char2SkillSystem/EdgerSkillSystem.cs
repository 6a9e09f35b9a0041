using UnityEngine;

namespace GameScripts
{
    public class EdgerSkillSystem : SkillSystem
    {
        #region Variables

        [Header("Skills")]
        public EdgerSkill3 skill1Flash;
        public EdgerSkill3 skill2Flash;

        #endregion

        #region Unity event

        protected override void Awake()
        {
            base.Awake();
            SetDamage(skill1Flash, skillData.skill1.damage);
            SetDamage(skill2Flash, skillData.skill2.damage);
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
            skill1Flash.gameObject.SetActive(false);
            skill2Flash.gameObject.SetActive(false);
        }

        protected override void AttackSkill1()
        {
            Flash(skill1Flash, skillData.skill1);
        }

        protected override void AttackSkill2()
        {
            Flash(skill2Flash, skillData.skill2);
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            switch (skillIndex)
            {
                case 1:
                    skill1Flash.gameObject.SetActive(false);
                    break;
                case 2:
                    skill2Flash.gameObject.SetActive(false);
                    break;
            }
        }

        private void Flash(EdgerSkill3 flash, SkillInfo skillInfo)
        {
            flash.transform.position = playerController.transform.position;
            flash.gameObject.SetActive(true);
            flash.flashCount = skillInfo.addtionalDataInt1;
            flash.skillWaitTime = skillInfo.duration;
            flash.isActiveSkill = true;
        }

        private static void SetDamage(EdgerSkill3 flash, int damage)
        {
            foreach (DamageMessage damageMessage in flash.GetComponentsInChildren<DamageMessage>(true))
            {
                damageMessage.damage = damage;
            }
        }

        #endregion
    }
}
