namespace GameScripts
{
    /// <summary>
    /// An enemy or trap that SpawnEnemyOnPlatform places on a platform: its EnemyHealth counts the kill
    /// and returns it to its pool; its death is heard.
    /// </summary>
    public class NormalEnemy : BaseEnemy
    {
        public override void OnDeath()
        {
            soundPlay.PlayOneShot(0);
        }
    }
}
