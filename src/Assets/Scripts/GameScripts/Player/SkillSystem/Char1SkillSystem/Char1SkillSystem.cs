using System.Collections.Generic;
using UnityEngine;

namespace GameScripts
{
    public class Char1SkillSystem : SkillSystem
    {
        #region Variables

        [Header("Skill 1")]
        public Char1Skill1 skill1Aura;

        [Header("Skill 2")]
        public RavenSkill2 skill2Ship;
        public Char1Skill2 prefabSkill2Meteor;

        private readonly List<Char1Skill2> _listMeteor = new List<Char1Skill2>();
        private int _meteorLeft;
        private float _delayMeteor;

        #endregion

        #region Unity event

        protected override void Awake()
        {
            base.Awake();
            skill1Aura.damage = skillData.skill1.damage;
            skill2Ship.damage = skillData.skill2.damage;
        }

        private void Update()
        {
            // Mana and cooldowns show on the run's HUD: there is none before the zone (the story).
            if (!GamePlayUIController.instance) return;

            BaseUpdate();

            if (_meteorLeft > 0)
            {
                _delayMeteor -= Time.deltaTime;
                if (_delayMeteor <= 0)
                {
                    _meteorLeft--;
                    _delayMeteor = skillData.skill2.duration / skillData.skill2.addtionalDataInt1;
                    SpawnMeteor();
                }
            }
        }

        #endregion

        #region Skill

        protected override void ResetValue()
        {
            base.ResetValue();
            skill1Aura.gameObject.SetActive(false);
            _meteorLeft = 0;
        }

        protected override void AttackSkill1()
        {
            skill1Aura.gameObject.SetActive(true);
        }

        protected override void AttackSkill2()
        {
            skill2Ship.totalDuration = skillData.skill2.duration;
            skill2Ship.transform.position = playerController.transform.position;
            skill2Ship.gameObject.SetActive(true);

            _meteorLeft = skillData.skill2.addtionalDataInt1;
            _delayMeteor = 0;
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            switch (skillIndex)
            {
                case 1:
                    skill1Aura.gameObject.SetActive(false);
                    break;
                case 2:
                    _meteorLeft = 0;
                    break;
            }
        }

        public void OnSkill2Despawn(Char1Skill2 skill)
        {
            skill.gameObject.SetActive(false);
        }

        private void SpawnMeteor()
        {
            Char1Skill2 meteor = _listMeteor.Find(m => !m.gameObject.activeSelf);
            if (meteor == null)
            {
                meteor = Instantiate(prefabSkill2Meteor, GameController.instance.transform);
                meteor.skillSystem = this;
                foreach (DamageMessage damageMessage in meteor.GetComponentsInChildren<DamageMessage>(true))
                {
                    damageMessage.damage = skillData.skill2.damage;
                }
                _listMeteor.Add(meteor);
            }
            meteor.Spawn();
        }

        #endregion
    }
}
