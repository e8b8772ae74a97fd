// Stand-in for NGUI (NGUITools): plain; only the shared sound volume, which soundsystem copies onto every AudioSource.
public static class NGUITools
{
	public static float soundVolume = 1f;
}
