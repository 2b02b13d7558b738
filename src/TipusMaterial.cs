public enum TipusMaterial
{
}
