/// <summary>
/// Names the target platforms, Android and iOS, with fixed numeric values.
/// </summary>
public enum Platform {
	Android = 0,
	iOS = 1,
}
