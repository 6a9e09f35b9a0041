// The menu scripts' namespace (PanelShop and PanelStartGameShop import it).
namespace Scripts.MainMenu
{
}
