using CustomMessage;
using Spine;
using UnityEngine;

namespace GameScripts
{
    public static class BossStateUtils
    {
        // Moves the boss's local position (its parent follows the camera) toward target; true once there.
        public static bool MoveTo(BaseBoss boss, Vector3 target, float speed)
        {
            boss.m_Transform.localPosition = Vector3.MoveTowards(boss.m_Transform.localPosition, target, speed * Time.deltaTime);
            return (boss.m_Transform.localPosition - target).sqrMagnitude < 0.0001f;
        }

        public static bool Is(TrackEntry entry, string animationName)
        {
            return string.CompareOrdinal(entry.Animation.Name, animationName) == 0;
        }

        public static bool Is(Spine.Event e, string eventName)
        {
            return string.CompareOrdinal(e.Data.Name, eventName) == 0;
        }
    }

    // Before the boss wakes and while the player is dead: it idles.
    public class BossWaitState : SpineBaseState
    {
        protected BaseBoss boss;

        public BossWaitState(BaseBoss boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.isIdle = false;
            boss.PlayAnimation(boss.idleAnimationName, true);
        }
    }

    // Comes in from the right of the screen, immune, then starts the battle.
    public class BossAppearState : SpineBaseState
    {
        protected BaseBoss boss;

        public BossAppearState(BaseBoss boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.isIdle = false;
            boss.isImmuneDamage = true;
            boss.GetIdlePos();
            boss.PlayAnimation(boss.appearAnimationName, false);
        }

        public override void OnUpdateState()
        {
            BossStateUtils.MoveTo(boss, boss.localIdlePos, boss.moveSpeed.moveSpeed);
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.appearAnimationName))
            {
                boss.StartBattle();
            }
        }

        public override void OnExitState()
        {
            boss.isImmuneDamage = false;
        }
    }

    // Idles at a new place for the boss's current idle time, then goes on to the state queued after it.
    public class BossIdleState : SpineBaseState
    {
        protected BaseBoss boss;
        private float _idleTime;

        public BossIdleState(BaseBoss boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.isIdle = true;
            _idleTime = boss.currentIdleTime;
            boss.GetIdlePos();
            boss.PlayAnimation(boss.idleAnimationName, true);
        }

        public override void OnUpdateState()
        {
            BossStateUtils.MoveTo(boss, boss.localIdlePos, boss.moveSpeed.moveSpeed);
            _idleTime -= Time.deltaTime;
            if (_idleTime <= 0)
            {
                boss.fsm.ChangeState(boss.fsm.nextState);
            }
        }

        public override void OnExitState()
        {
            boss.isIdle = false;
        }
    }

    // Killed: the health bar goes, the boss staggers, then dies.
    public class BossGonnaDie : SpineBaseState
    {
        protected BaseBoss boss;

        public BossGonnaDie(BaseBoss boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.isIdle = false;
            boss.healthBar.gameObject.SetActive(false);
            boss.skeletonAnimation.state.ClearTrack(1);
            boss.PlayAnimation(boss.gonnaDieAnimation, false);
            boss.OnGonnaDieState();
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.gonnaDieAnimation))
            {
                boss.fsm.ChangeState(boss.dieState);
            }
        }
    }

    // The death animation, then the boss explodes: the level's portal may come.
    public class BossDie : SpineBaseState
    {
        protected BaseBoss boss;

        public BossDie(BaseBoss boss)
        {
            this.boss = boss;
        }

        public override void OnEnterState()
        {
            boss.PlayAnimation(boss.dieAnimationName, false);
        }

        public override void OnAnimationComplete(TrackEntry entry)
        {
            if (BossStateUtils.Is(entry, boss.dieAnimationName))
            {
                boss.OnDieState();
                MessageManager.Broadcast(MessageName.GameStateChange, GameState.BossExplose);
                Object.Destroy(boss.gameObject);
            }
        }
    }
}
