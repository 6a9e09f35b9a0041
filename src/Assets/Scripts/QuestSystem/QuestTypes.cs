// Names and callbacks of the quest system (used as PlayerPrefs keys by name: "total" + name).

public enum TrackingPropertyName
{
    CollectCoinCount,
    CollectItemMagnetCount,
    CollectItemShieldCount,
    BreakSoulBoxCount,
    DoubleJumpCount,
    UsingSkillCount,
    RunThroughPortalCount,
    WakeUpBossCount,
    WakeUpBossSlenderCount,
    WakeUpBossMedusaCount,
    KillBossCount
}

public enum ModifyType
{
    ADD,
    SET,
    HIGHEST,
    LOWEST
}

public enum CompleteType
{
    COMPLETE_IF_GREATER_OR_EQUALS,
    COMPLETE_IF_LESS_OR_EQUALS,
    COMPLETE_IF_EQUALS_TO,
    COMPLETE_IF_GREATER_THAN,
    COMPLETE_IF_LESS_THAN
}

public enum QuestName
{
    Jumper,
    CoinCollector,
    PortalRunner,
    BossHunter
}

public delegate void ModifyPropertyValue(TrackingPropertyName propertyName, ModifyType modifyType, int value);

public delegate void OnSubQuestComplete(SubQuest subQuest);

public delegate void OnQuestComplete(Quest quest);
