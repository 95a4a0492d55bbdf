/// <summary>
/// The languages a language button can select.
/// </summary>
public enum GlobalLanguageSelection {Eng, Tur};
