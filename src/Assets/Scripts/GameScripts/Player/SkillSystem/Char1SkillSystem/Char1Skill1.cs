/*
 * Damages enemy-layer colliders inside this trigger: once on entry, then again while they stay,
 * with one shared one-second timer spacing the repeated hits.
 */
using Spine;
using UnityEngine;

namespace GameScripts
{
    public class Char1Skill1 : DamageMessage
    {
        private float _currentDelayDmg;
        private float delayDmg = 1;
        private int _dmgFrame;
        private void Update()
        {
            if (_currentDelayDmg > 0)
            {
                _currentDelayDmg -= Time.deltaTime;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.layer != (int)GameConstant.Layer.Enemy) return;

            other.GetComponent<EnemyHealth>().TakenDamage(damage);
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            // In the frame a tick fires, every staying enemy gets past this gate because _dmgFrame
            // matches Time.frameCount. After that, all of them wait until the shared timer runs
            // out.
            if (_currentDelayDmg > 0 && _dmgFrame != Time.frameCount) return;

            if (other.gameObject.layer != (int)GameConstant.Layer.Enemy) return;

            _currentDelayDmg = delayDmg;
            _dmgFrame = Time.frameCount;
            other.GetComponent<EnemyHealth>().TakenDamage(damage);
        }
    }
}
