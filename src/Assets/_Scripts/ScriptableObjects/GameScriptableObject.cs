/*
 * Defines two assets made in the editor. SkillData groups one base attack with two skills.
 * PlayerUpgradeInfo describes a hero's unlock cost, text, icons and skill data, and it reads and
 * raises each skill's upgrade level. The upgrade methods change upgradeNumber on the referenced
 * SkillData asset, so the price properties reflect an upgrade at once.
 */
using UnityEngine;

namespace GameScripts
{
    [CreateAssetMenu(fileName = "SkillData", menuName = "ScriptableObject/SkillData")]
    public class SkillData : ScriptableObject
    {
        public BaseAttackInfo baseAttack;
        public SkillInfo skill1;
        public SkillInfo skill2;
    }

    [CreateAssetMenu(fileName = "UpgradeInfo", menuName = "ScriptableObject/UpgradeInfo")]
    public class PlayerUpgradeInfo : ScriptableObject
    {
        public PlayerName heroName;
        public MoneyType moneyType;
        public int unlockPrice;
        public NonComsumableItemName purchaseName;
        [TextArea]
        public string heroDescription;
        public SkillIcon skillIcon;
        public SkillData skillData;
        public bool isDeveloping = true;


        public int currentUpgradePriceSkill0
        {
            get
            {
                // Returns the price of the next level: upgradeNumber is clamped to [0, Length-2],
                // then 1 is added. With 5 entries, level 0 reads index 1. A maxed level 4 clamps
                // to 3 and reads index 4, so a maxed skill keeps reporting the last entry's price.
                int upNum = Mathf.Clamp(skillData.baseAttack.upgradeNumber, 0, skillData.baseAttack.upgradeInfo.Length - 2) + 1;
                return skillData.baseAttack.upgradeInfo[upNum].price;
            }
        }

        public int currentUpgradePriceSkill1
        {
            get
            {
                int upNum = Mathf.Clamp(skillData.skill1.upgradeNumber, 0, skillData.skill1.upgradeInfo.Length - 2) + 1;
                return skillData.skill1.upgradeInfo[upNum].price;
            }
        }

        public int currentUpgradePriceSkill2
        {
            get
            {
                int upNum = Mathf.Clamp(skillData.skill2.upgradeNumber, 0, skillData.skill2.upgradeInfo.Length - 2) + 1;
                return skillData.skill2.upgradeInfo[upNum].price;
            }
        }

        public bool isUnlocked
        {
            get
            {
                // A hero with unlockPrice of zero or less counts as unlocked without checking
                // saved prefs.
                return unlockPrice <= 0 || PlayerPrefManager.CheckUnlockedPlayer(heroName);
            }
        }

        public void UpgradeBaseAttack()
        {
            // Caps the level at the last valid index of upgradeInfo; further calls are ignored.
            if (skillData.baseAttack.upgradeNumber >= skillData.baseAttack.upgradeInfo.Length - 1)
                return;
            skillData.baseAttack.upgradeNumber++;
        }

        public void UpgradeSkill1()
        {
            if (skillData.skill1.upgradeNumber >= skillData.skill1.upgradeInfo.Length - 1)
                return;
            skillData.skill1.upgradeNumber++;
        }

        public void UpgradeSkill2()
        {
            if (skillData.skill2.upgradeNumber >= skillData.skill2.upgradeInfo.Length - 1)
                return;
            skillData.skill2.upgradeNumber++;
        }
    }
}
