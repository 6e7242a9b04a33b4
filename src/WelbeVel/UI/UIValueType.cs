namespace WelbeVel.UI
{
	/// <summary>
	/// Kind of value a MetaData entry carries.
	/// </summary>
	public enum UIValueType
	{
		Int,
		Float,
		Double,
		String,
		Object,
		Vector2,
		Vector3,
		Vector4,
		Transform,
		GameObject,
		Color,
		Boolean,
		Enum
	}
}
