using System;

/// <summary>
/// The resources a character owns; saved with its record.
/// </summary>
[Serializable]
public class RecursosPersonatge
{
}
