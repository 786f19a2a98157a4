using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;
using CommonLibrary.actorstates;
using CommonLibrary.terrain;
using CommonLibrary.actionhandlers;

namespace CloverLibrary.Dialogue
{
	/// <summary>
	/// Reads in SpeechLine data.
	/// </summary>
	public class SpeechLineContentReader : ContentTypeReader<SpeechLine>
	{
		/// <summary>
		/// Read from an existing instance.
		/// </summary>
		/// <param name="input">The binary to read from</param>
		/// <param name="existingInstance">The instance to read into</param>
		/// <returns>The instance after returning</returns>
		protected override SpeechLine Read (ContentReader input, SpeechLine existingInstance)
		{
			// Returns the instance as it was, reading nothing from the stream; populateInstance
			// does the reading for readers that need it.
			return existingInstance;
		}

		/// <summary>
		/// Reads the speech line's cue name and line id into the instance.
		/// </summary>
		/// <param name="input">The binary to read from</param>
		/// <param name="existingInstance">The instance to read into</param>
		public static SpeechLine populateInstance(ContentReader input, SpeechLine existingInstance)
		{
		   // The cue name is read as an object so it can be null, while the line id is always read
		   // as a string; the read order must match the writer.
		   existingInstance.CueName = input.ReadObject<string>();
		   existingInstance.LineID  = input.ReadString();
		 return existingInstance;
		}
	}
}
