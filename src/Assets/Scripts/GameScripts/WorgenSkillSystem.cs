using UnityEngine;

namespace GameScripts
{
    public class WorgenSkillSystem : SkillSystem
    {
        #region Variables

        [Header("Skill 1")]
        public WorgenSkill1 skill1Rage;

        [Header("Skill 2")]
        public WorgenSkill2[] skill2Feast;

        private DamageMessage _baseAttackMessage;
        private int _feastCount;

        #endregion

        #region Unity event

        protected override void Awake()
        {
            base.Awake();
            _baseAttackMessage = baseAttackCollider.GetComponent<DamageMessage>();
            foreach (WorgenSkill2 wolf in skill2Feast)
            {
                wolf.worgenSkillSystem = this;
                wolf.liveTime = skillData.skill2.duration;
                wolf.damageMessage.damage = skillData.skill2.damage;
                wolf.isAutoMove = true;
            }
        }

        protected override void Start()
        {
            base.Start();
            skill1Rage.skeletonAnimation.state.Event += HandleEvent;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            skill1Rage.skeletonAnimation.state.Event -= HandleEvent;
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
            skill1Rage.Despawn();
            _baseAttackMessage.damage = skillData.baseAttack.damage;
            _feastCount = 0;
        }

        protected override void PlayAnimationBaseAttack()
        {
            if (_skill1Duration > 0)
            {
                skill1Rage.PlayAnimMeleeAttack();
            }
            else
            {
                base.PlayAnimationBaseAttack();
            }
        }

        protected override void AttackSkill1()
        {
            skill1Rage.Spawn();
            _baseAttackMessage.damage = skillData.skill1.damage;
        }

        protected override void AttackSkill2()
        {
            _feastCount = Mathf.Min(skillData.skill2.addtionalDataInt1, skill2Feast.Length);
            for (int i = 0; i < _feastCount; i++)
            {
                skill2Feast[i].Spawn(playerController.transform.position + Vector3.left * (i + 1));
            }
        }

        protected override void OnSkillEnd(int skillIndex)
        {
            base.OnSkillEnd(skillIndex);
            if (skillIndex == 1)
            {
                skill1Rage.Despawn();
                _baseAttackMessage.damage = skillData.baseAttack.damage;
            }
        }

        public void OnFeastDespawn()
        {
            _feastCount--;
            if (_feastCount <= 0 && _skill2Duration > 0)
            {
                OnSkillEnd(2);
            }
        }

        #endregion
    }
}
