// Stand-in for NGUI's NGUITools helpers: only the inclusive random range.
public static class NGUITools
{
	public static int RandomRange (int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}
}
