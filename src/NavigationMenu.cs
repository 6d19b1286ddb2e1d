/// <summary>
/// The menus that a manager asks to start listening for inputs.
/// </summary>
public enum NavigationMenu
{
	mainMenu,
	gameOverMenu,
	settingsMenu
}
