/// <summary>
/// Static preloader show and hide calls, used without creating an instance.
/// </summary>
public class WP8NativeUtils
{
	public static void HidePreloader()
	{
	}

	public static void ShowPreloader()
	{
	}
}
