namespace GameScripts
{
    public class Char1SkillSystem : SkillSystem
    {
        public void OnSkill2Despawn(Char1Skill2 skill)
        {
        }
    }
}
