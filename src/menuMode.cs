/// <summary>
/// The screens of the main menu.
/// </summary>
public enum menuMode {menuBoard, menuRope, menuShop, menuCredits};
