/// <summary>
/// The index comments assume default ordinal values; keep the order when adding cameras.
/// </summary>
public enum TipusCamera
{
    MenuCamera,      // Index 0
    MedielerCamera,  // Index 1
    FocusCamera,     // Index 2
    CinematicCamera, // Index 3
    NPCCamera,       // Index 4
    ArmaduraInventari// Index 5
}
