namespace GameScripts
{
    #region Game flow

    public enum GameState
    {
        GameStart,
        GameRestart,
        GameEnd,
        PlayerDie,
        PlayerReborn,
        AwakeBoss,
        StartBossBattle,
        KilledBoss,
        BossExplose,
        ClearStage,
        SwitchStage,
        ComeInPortal,
        ComeOutPortal
    }

    // Saved in PlayerPrefs ("tutorialStep"): 0, a new player's value, starts the tutorial.
    public enum TutorialStep
    {
        NONE = -1,
        Reset = 0,
        GamePlay = 1,
        OpenShop = 2,
        UpgradeCharacter = 3,
        Completed = 4
    }

    // Build indices of the scenes.
    public enum ScenesName
    {
        MainMenu = 0,
        LoadingScene = 1,
        LoadingStory = 2,
        Zone1 = 3,
        Zone2 = 4,
        Zone3 = 5,
        Zone4 = 6,
        TutorialZone = 8
    }

    #endregion

    #region Heroes

    // Saved in PlayerPrefs ("currentPlayer"): 0, a new player's value, is Raven, the free hero.
    public enum PlayerName
    {
        Raven = 0,
        Edger = 1,
        Thor = 2,
        Kenshin = 3,
        Worgen = 4
    }

    public enum CharacterState
    {
        Run,
        Jump,
        DoubleJump,
        Fall
    }

    public enum PlayerEffectType
    {
        Magnet,
        ProtectBySkill,
        ProtectByItem
    }

    public enum DamageMessageType
    {
        EnemyTakenDamage,
        PlayerTakenDamage
    }

    public enum Swipe
    {
        None
    }

    #endregion

    #region Items and money

    public enum StartBonusItemType
    {
        Health,
        Magnet,
        Shield,
        SkipZone1
    }

    public enum CollectiblesItemType
    {
        CoinItem,
        HealthItem,
        MagnetItem,
        ShieldItem
    }

    public enum MoneyType
    {
        Coin,
        Gem
    }

    public enum RewardType
    {
        Coin,
        Gem,
        Soul
    }

    #endregion
}
