namespace GameScripts
{
    public class NormalEnemy : BaseEnemy
    {
        public override void OnDeath()
        {
            soundPlay.PlayOneShot(0);
        }
    }
}
