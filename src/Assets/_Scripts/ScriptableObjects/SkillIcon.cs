/*
 * Asset holding the sprites for a hero's base attack and two skill buttons, plus their overlays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SkillIcon", menuName = "ScriptableObject/SkillIcon")]
public class SkillIcon : ScriptableObject
{
    public Sprite baseAttackOverlay;
    public Sprite skillOverlay;
    public Sprite baseAttack;
    public Sprite skill1;
    public Sprite skill2;
}
