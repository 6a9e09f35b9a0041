namespace GameScripts
{
    public class PanelUpgrade : BasePanelUI
    {
        public PlayerUpgradeInfo[] listPlayerInfo;
    }
}
