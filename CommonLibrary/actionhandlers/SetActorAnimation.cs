using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a SetActorAnimation from map content.
	/// </summary>
	public class SetActorAnimationContentReader : ContentTypeReader<SetActorAnimation>
	{
		protected override SetActorAnimation Read(ContentReader input, SetActorAnimation existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new SetActorAnimation();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			existingInstance.TextureName = input.ReadString();
			existingInstance.AnimationsName = input.ReadString();
			return existingInstance;
		}
	}

	/// <summary>
	/// Gives the actor named by Identifier the texture TextureName and the animations loaded from the
	/// asset AnimationsName, then reloads its content so the new texture takes effect.
	/// </summary>
	public class SetActorAnimation : ActionHandler
	{
		/// <summary>
		/// The identifier of the actor, as in ObjectIndex.
		/// </summary>
		public string Identifier { get; set; }

		public string TextureName { get; set; }

		/// <summary>
		/// The asset holding the animations, a Dictionary of Animation by state name.
		/// </summary>
		public string AnimationsName { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			Actor actor = (Actor)ObjectIndex.getInstance().getObject(Identifier);
			ContentManager content = SceneManager.getInstance().Game.Content;
			actor.Animations = content.Load<Dictionary<string, Animation>>(AnimationsName);
			actor.TextureName = TextureName;
			actor.loadContent(content);
			state = HandlerState.COMPLETE;
		}
	}
}
