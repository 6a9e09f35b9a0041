using Spine;
using UnityEngine;

namespace GameScripts
{
    // The lasers go out with her.
    public class BossMedusaDie : BossDie
    {
        protected BossMedusa medusa;

        public BossMedusaDie(BossMedusa boss) : base(boss)
        {
            medusa = boss;
        }

        public override void OnEnterState()
        {
            medusa.rangeAttackLazer1.startColor = Color.clear;
            medusa.rangeAttackLazer2.startColor = Color.clear;
            base.OnEnterState();
        }
    }

    // Goes down to the line her lasers sweep, then readies them.
    public class BossMedusaReadyRangeAttack : SpineBaseState
    {
        protected BossMedusa boss;
        private bool _isReady;

        public BossMedusaReadyRangeAttack(BossMedusa boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            _isReady = false;
            boss.GetRangeAttackLocalPos();
            boss.PlayAnimation(boss.idleAnimationName, true);
        }

        public override void OnUpdateState()
        {
            if (!_isReady && BossStateUtils.MoveTo(boss, boss.localIdlePos, boss.moveSpeed.moveSpeed))
            {
                _isReady = true;
                boss.PlayAnimation(boss.readyRangeAttackAnimationName, false);
            }
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.readyRangeAttackAnimationName))
            {
                boss.fsm.ChangeState(boss.rangeAttackState);
            }
        }
    }

    // Two lasers across the screen for rangeAttackTime: the player in their line is hurt every rangeAttackDelayDmg.
    public class BossMedusaRangeAttack : SpineBaseState
    {
        protected BossMedusa boss;
        private float _currentAttackTime;
        private float _currentDelayDmg;
        private readonly Collider2D[] _hits = new Collider2D[1];

        public BossMedusaRangeAttack(BossMedusa boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            _currentAttackTime = boss.rangeAttackTime;
            _currentDelayDmg = boss.rangeAttackDelayDmg;
            boss.PlayAnimation(boss.rangeAttackAnimationName, true);
            boss.bossSound.SkillSound(0, true);
            boss.rangeAttackLazer1.startColor = Color.white;
            boss.rangeAttackLazer2.startColor = Color.white;
        }

        public override void OnUpdateState()
        {
            float length = 2f * Camera.main.orthographicSize * Camera.main.aspect;
            SetLazer(boss.rangeAttackLazer1, length);
            SetLazer(boss.rangeAttackLazer2, length);
            boss.ChangeLazerSize();

            _currentDelayDmg -= Time.deltaTime;
            if (_currentDelayDmg <= 0)
            {
                _currentDelayDmg = boss.rangeAttackDelayDmg;
                Vector3 from = boss.rangeAttackLazer1.transform.position;
                Vector2 center = new Vector2(from.x - length / 2f, from.y);
                int layerMask = 1 << (int)GameConstant.Layer.Player;
                if (Physics2D.OverlapBoxNonAlloc(center, new Vector2(length, boss.rangeAttackLazer1.widthMultiplier), 0f, _hits, layerMask) > 0)
                {
                    _hits[0].GetComponent<BaseCharacterTakeDamage>().TakeDamage(boss.rangeAttackDmg);
                    boss.efxHitPlayer.transform.position = _hits[0].transform.position + Vector3.up;
                    boss.efxHitPlayer.Play();
                }
            }

            _currentAttackTime -= Time.deltaTime;
            if (_currentAttackTime <= 0)
            {
                boss.GetWaitNextAttackTime();
                boss.MakeAttack();
            }
        }

        public override void OnExitState()
        {
            boss.rangeAttackLazer1.startColor = Color.clear;
            boss.rangeAttackLazer2.startColor = Color.clear;
            boss.bossSound.StopSound();
        }

        private void SetLazer(LineRenderer lazer, float length)
        {
            Vector3 from = lazer.transform.position;
            lazer.SetPosition(0, from);
            lazer.SetPosition(1, from + Vector3.left * length);
        }
    }
}
