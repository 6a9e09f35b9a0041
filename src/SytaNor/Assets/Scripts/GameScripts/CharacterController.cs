namespace GameScripts
{
    /// <summary>
    /// A character that runs, jumps and falls as the player does.
    /// </summary>
    public class CharacterController : BaseCharacterController
    {
    }
}
