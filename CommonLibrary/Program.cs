namespace CommonLibrary {
#if WINDOWS || XBOX
	static class Program
	{

		static void Main(string[] args)
		{
			using (CloverGame game = new CloverGame())
			{
				game.Run();
			}
		}
	}
#endif
}
