namespace GameScripts
{
    public class PanelTopMenu : BasePanelUI
    {
        public void MoveToMainMenu()
        {
        }
    }
}
