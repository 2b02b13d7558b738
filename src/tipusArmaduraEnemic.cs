/// <summary>
/// Three enemy armour kinds: aporellos at 0, gcivil at 1 and brimo at 2.
/// </summary>
public enum tipusArmaduraEnemic
{
	aporellos, gcivil, brimo
}
