public class BG
{
	/// <summary>
	/// Values for PlayerFootsteps.FootstepsType: 0 plays wood steps, any other value grass.
	/// </summary>
	public class FootstepsTypes
	{
		public const int Wood = 0;
		public const int Gravel = 1;
	}
}
