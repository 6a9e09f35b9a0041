namespace GameScripts
{
    public class WorgenSkillSystem : SkillSystem
    {
        public void OnFeastDespawn()
        {
        }
    }
}
