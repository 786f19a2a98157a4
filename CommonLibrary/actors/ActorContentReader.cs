using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actionhandlers;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// Reads the fields every actor has, before the readers of its subclasses read theirs, in this
	/// order:
	/// Identifier (string), TextureName (string, under "graphics/"), Position (Vector2),
	/// ParallaxDepth (float), WalkSpeed (int), AlwaysUpdate (bool),
	/// then by ReadObject: Behaviour (null for none), DrawStrategy (null for a
	/// SimpleActorDrawStrategy), Animations (a Dictionary of Animation by state name, keys equal
	/// to their StateName; null for none), and the Lists of ActionHandler PlayerUseHandlers,
	/// ItemDropHandlers, PlayerFirstIntersectHandlers and InventoryLookupHandlers (each may be
	/// null).
	/// </summary>
	public static class ActorContentReader
	{
		public static void populateInstance(ContentReader input, Actor actor)
		{
			actor.Identifier = input.ReadString();
			actor.TextureName = input.ReadString();
			actor.Position = input.ReadVector2();
			actor.ParallaxDepth = input.ReadSingle();
			actor.WalkSpeed = input.ReadInt32();
			actor.AlwaysUpdate = input.ReadBoolean();
			actor.Behaviour = input.ReadObject<Behaviour>();
			actor.DrawStrategy = input.ReadObject<AbstractActorDrawStrategy>() ?? actor.DrawStrategy;
			actor.Animations = input.ReadObject<Dictionary<string, Animation>>() ?? actor.Animations;
			actor.PlayerUseHandlers = input.ReadObject<List<ActionHandler>>();
			actor.ItemDropHandlers = input.ReadObject<List<ActionHandler>>();
			actor.PlayerFirstIntersectHandlers = input.ReadObject<List<ActionHandler>>();
			actor.InventoryLookupHandlers = input.ReadObject<List<ActionHandler>>();
		}
	}
}
