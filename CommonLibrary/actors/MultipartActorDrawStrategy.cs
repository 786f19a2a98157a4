using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// Draws an actor as separate parts, in the order of Parts, each turned and moved as the
	/// actor's MultipartAnimation says for its current frame (unturned and in place under any
	/// other animation).
	/// </summary>
	public class MultipartActorDrawStrategy : AbstractActorDrawStrategy
	{
		public MultipartActorDrawStrategy()
		{
			Parts = new Dictionary<string, ActorPart>();
		}

		/// <summary>
		/// The parts by name.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, ActorPart> Parts { get; set; }

		/// <summary>
		/// Parts for saves, found again by their Name on load.
		/// </summary>
		public ActorPart[] PartList
		{
			get
			{
				return new List<ActorPart>(Parts.Values).ToArray();
			}
			set
			{
				Parts = new Dictionary<string, ActorPart>();
				foreach (ActorPart part in value)
				{
					Parts[part.Name] = part;
				}
			}
		}

		public override void draw(SpriteBatch batch, Texture2D texture, Actor actor, Animation animation, Vector2 position)
		{
			MultipartAnimation multipart = animation as MultipartAnimation;
			foreach (KeyValuePair<string, ActorPart> named in Parts)
			{
				ActorPart part = named.Value;
				float rotation = 0;
				Vector2 offset = Vector2.Zero;
				PartAnimation moves;
				if (multipart != null && multipart.PartAnimations.TryGetValue(named.Key, out moves))
				{
					int frame = multipart.getFrameIndex();
					if (moves.Rotations != null && frame < moves.Rotations.Count)
					{
						rotation = moves.Rotations[frame];
					}
					if (moves.Offsets != null && frame < moves.Offsets.Count)
					{
						offset = moves.Offsets[frame];
					}
				}

				part.CurrentRotation = rotation;
				batch.Draw(texture, position + part.Position + offset, part.Source, Color.White, MathHelper.ToRadians(rotation), part.Origin, 1f, SpriteEffects.None, 0f);
			}
		}
	}
}
