/// <summary>
/// Nine colour vision modes, numbered explicitly from Normal at 0 through 8.
/// </summary>
public enum ColorBlindMode { Normal = 0, Protanopia = 1, Protanomaly = 2, Deuteranopia = 3, Deuteranomaly = 4, Tritanopia = 5, Tritanomaly = 6, Achromatopsia = 7, Achromatomaly = 8 }
