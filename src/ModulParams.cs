/// <summary>
/// The look of a piece. A struct: GhostMC copies it by value, then gives the copy new colors.
/// </summary>
public struct ModulParams {
	public TexTypes texType;
	public int[] colors;
}
