namespace GameScripts
{
    public class CharacterController : BaseCharacterController
    {
    }
}
