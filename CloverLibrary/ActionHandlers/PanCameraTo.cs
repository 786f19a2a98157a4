/*
 * Pans the camera's focus point in a straight line from wherever it is when the handler fires to
 * Destination over Duration milliseconds. handleEvent must run before update: it finds the camera,
 * resets the clock, detaches the camera from the player, makes the player stand and records the
 * start point. update then moves the focus a little further each frame until it finishes.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.actorstates;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CloverLibrary.Actors;
using Microsoft.Xna.Framework;

namespace CloverLibrary.ActionHandlers
{
	public class PanCameraTo : ActionHandler
	{
		private Camera camera;
		private double elapsedTime;
		private Vector2 startPosition;

		public PanCameraTo()
		{
		}

		public Vector2 Destination { get; set; }
		public int Duration { get; set; }

		public override void update(GameTime gameTime)
		{
			elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;
			var totalDisplacement = (Destination - startPosition)*percentComplete();
			// Moves in whole pixels. Floor rounds toward negative infinity, so a displacement of
			// (30.7, -15.2) becomes (30, -16).
			totalDisplacement.X = (float) System.Math.Floor(totalDisplacement.X);
			totalDisplacement.Y = (float) System.Math.Floor(totalDisplacement.Y);
			camera.setFocusPoint(startPosition + totalDisplacement);
			if(elapsedTime >= Duration)
			{
				// Lands exactly on Destination, because flooring can leave the last interpolated
				// point a pixel short.
				camera.setFocusPoint(Destination);
				state = HandlerState.FINISHED;
			}
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			if(camera == null)
			{
				getCamera();
			}
			elapsedTime = 0.0;
			((CloverPlayer) MapManager.getInstance().ActiveMap.Player).disablePlayerFocus();
			MapManager.getInstance().ActiveMap.Player.State = new Standing(MapManager.getInstance().ActiveMap.Player);
			startPosition = camera.getFocusPoint();
			state = HandlerState.STARTED;
		}

		private void getCamera()
		{
			camera = (Camera) CommonLibrary.scenes.SceneManager.getInstance().Game.Services.GetService(typeof(Camera));
		}

		private float percentComplete()
		{
			// This is the fraction of Duration that has elapsed, clamped to 0..1. For example, 250
			// ms of 1000 gives 0.25, and running past the end stays at 1.
			return MathHelper.Clamp((float) elapsedTime/Duration, 0, 1.0f);
		}
	}
}
