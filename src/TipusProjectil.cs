/// <summary>
/// Three projectile kinds: ProjectilMG at 0, ArmaDeMa at 1, ObjecteQualsevol at 2.
/// </summary>
public enum TipusProjectil
{
    ProjectilMG,ArmaDeMa,ObjecteQualsevol
}
