public enum TexTypes {
	/// <summary>
	/// parent is the only member and equals 0, so default(TexTypes) is parent.
	/// </summary>
	parent
}
