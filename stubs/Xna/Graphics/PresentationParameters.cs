// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.PresentationParameters.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The back buffer's settings; no multisampling.
	/// </summary>
	public class PresentationParameters
	{
		public int BackBufferWidth { get; set; }

		public int BackBufferHeight { get; set; }

		public MultiSampleType MultiSampleType { get; set; }

		public int MultiSampleQuality { get; set; }
	}
}
