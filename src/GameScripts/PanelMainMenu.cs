namespace GameScripts
{
    public class PanelMainMenu : BasePanelUI
    {
    }
}
